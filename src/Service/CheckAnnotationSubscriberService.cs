using System.ComponentModel;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.Request;
using RenneVik.SuCo.Abstraction;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 检查批注订阅服务类
/// </summary>
[Description("检查批注订阅服务类"), DisplayName("检查批注订阅服务类")]
public class CheckAnnotationSubscriberService : BaseCapSubscribe<ICheckAnnotationService>,
    ICheckAnnotationSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    public CheckAnnotationSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置检查批注
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.CheckAnnotation:Set"), Produces(typeof(SetCheckAnnotationRequest)),
    Description("设置检查批注")]
    public virtual Task SetAsync(SetCheckAnnotationRequest request, CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SetAsync(request, cancellationToken));

    /// <summary>
    /// 同步检查批注
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.CheckAnnotation:Sync"), Produces(typeof(SyncRequest<SetCheckAnnotationRequest>)),
    DisplayName("同步检查批注")]
    public virtual Task SyncAsync(SyncRequest<SetCheckAnnotationRequest> request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SyncAsync(request, cancellationToken));

    /// <summary>
    /// 删除检查批注
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>删除结果</returns>
    [CapSubscribe("RenneVik.SuCo.CheckAnnotation:Delete"), Produces(typeof(KeyCheckAnnotationRequest)),
    Description("删除检查批注")]
    public virtual Task DeleteAsync(KeyCheckAnnotationRequest request, CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.DeleteAsync(request, cancellationToken));
}
