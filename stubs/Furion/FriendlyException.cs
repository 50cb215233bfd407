// Stand-in for Furion (not served): friendly exceptions, answered as HTTP 400 with { code, message }.
using System.ComponentModel;
using System.Reflection;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Furion.FriendlyException;

/// <summary>友好异常</summary>
public class AppFriendlyException(string message, object errorCode) : Exception(message)
{
    /// <summary>错误码</summary>
    public object ErrorCode { get; } = errorCode;
}

/// <summary>抛出友好异常</summary>
public static class Oops
{
    /// <summary>以错误码的 [Description] 为消息</summary>
    public static AppFriendlyException Oh(Enum errorCode)
        => new(errorCode.GetType().GetField(errorCode.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? errorCode.ToString(), errorCode.ToString());

    /// <summary>以文本为消息</summary>
    public static AppFriendlyException Oh(string errorMessage) => new(errorMessage, 400);
}

/// <summary>把友好异常转为 400 响应</summary>
public class FriendlyExceptionFilter : IExceptionFilter
{
    public void OnException(ExceptionContext context)
    {
        if (context.Exception is not AppFriendlyException ex) return;
        context.Result = new BadRequestObjectResult(new { code = ex.ErrorCode, message = ex.Message });
        context.ExceptionHandled = true;
    }
}
