using System.ComponentModel;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.Request;
using RenneVik.SuCo.Abstraction;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 本次检查类型订阅服务类
/// </summary>
[Description("本次检查类型订阅服务类"), DisplayName("本次检查类型订阅服务类")]
public class TypeOfThisInspectionSubscriberService : BaseCapSubscribe<ITypeOfThisInspectionService>,
    ITypeOfThisInspectionSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    public TypeOfThisInspectionSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置本次检查类型
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.TypeOfThisInspection:Set"), Produces(typeof(SetTypeOfThisInspectionRequest)),
    Description("设置本次检查类型")]
    public virtual Task SetAsync(SetTypeOfThisInspectionRequest request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SetAsync(request, cancellationToken));

    /// <summary>
    /// 设置本次检查类型启/禁用状态
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.TypeOfThisInspection:SetStatus"),
    Produces(typeof(SetProjectReportInspectionStatusRequest)),
    Description("设置本次检查类型启/禁用状态")]
    public virtual Task SetStatusAsync(SetProjectReportInspectionStatusRequest request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SetStatusAsync(request, cancellationToken));

    /// <summary>
    /// 同步本次检查类型
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.TypeOfThisInspection:Sync"), Produces(typeof(SyncRequest<SetTypeOfThisInspectionRequest>)),
    DisplayName("同步本次检查类型")]
    public virtual Task SyncAsync(SyncRequest<SetTypeOfThisInspectionRequest> request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SyncAsync(request, cancellationToken));

    /// <summary>
    /// 删除本次检查类型
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>删除结果</returns>
    [CapSubscribe("RenneVik.SuCo.TypeOfThisInspection:Delete"), Produces(typeof(KeyTypeOfThisInspectionRequest)),
    Description("删除本次检查类型")]
    public virtual Task DeleteAsync(KeyTypeOfThisInspectionRequest request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.DeleteAsync(request, cancellationToken));
}
