// Stand-in for the maker's RenneVik framework (not served): the service base class with the current user and Excel results.
using System.ComponentModel;
using System.Reflection;
using Furion.DependencyInjection;
using Furion.DynamicApiController;
using Microsoft.Extensions.DependencyInjection;
using MiniExcelLibs;
using RenneVik.Authentification.Client;
using RenneVik.Response;

namespace RenneVik.Service;

/// <summary>服务标记</summary>
public interface IService { }

/// <summary>服务基类：动态 API、瞬时注册、当前用户与 Excel 导出</summary>
public abstract class BaseService(IServiceProvider provider) : IDynamicApiController, ITransient
{
    /// <summary>当前用户</summary>
    protected IUserManager User { get; } = provider.GetRequiredService<IUserManager>();

    /// <summary>把数据导出为 xlsx，表头取 [DisplayName] 或属性名</summary>
    protected XlsxFileResult Excel<T>(IEnumerable<T> items)
    {
        var props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
        var rows = items.Select(item => props.ToDictionary(
            p => p.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? p.Name,
            p => p.GetValue(item))).ToList();
        using var stream = new MemoryStream();
        stream.SaveAs(rows);
        return Excel(stream.ToArray(), $"{typeof(T).Name}-{DateTime.Now:yyyyMMddHHmmss}");
    }

    /// <summary>把 xlsx 内容作为文件返回</summary>
    protected XlsxFileResult Excel(byte[] bytes, string fileName) => new(bytes, fileName);
}
