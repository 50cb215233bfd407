using System.ComponentModel;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.Request;
using RenneVik.SuCo.Abstraction;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 工程报检订阅服务类
/// </summary>
[Description("工程报检订阅服务类"), DisplayName("工程报检订阅服务类")]
public class ProjectReportInspectionSubscriberService : BaseCapSubscribe<IProjectReportInspectionService>,
    IProjectReportInspectionSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    public ProjectReportInspectionSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置工程报检
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.ProjectReportInspection:Set"), Produces(typeof(SetProjectReportInspectionRequest)),
    Description("设置工程报检")]
    public virtual Task SetAsync(SetProjectReportInspectionRequest request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SetAsync(request, cancellationToken));

    /// <summary>
    /// 设置工程报检启/禁用状态
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.ProjectReportInspection:SetStatus"),
    Produces(typeof(SetProjectReportInspectionStatusRequest)),
    Description("设置工程报检启/禁用状态")]
    public virtual Task SetStatusAsync(SetProjectReportInspectionStatusRequest request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SetStatusAsync(request, cancellationToken));

    /// <summary>
    /// 同步工程报检
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.ProjectReportInspection:Sync"), Produces(typeof(SyncRequest<SetProjectReportInspectionRequest>)),
    DisplayName("同步工程报检")]
    public virtual Task SyncAsync(SyncRequest<SetProjectReportInspectionRequest> request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SyncAsync(request, cancellationToken));

    /// <summary>
    /// 删除工程报检
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>删除结果</returns>
    [CapSubscribe("RenneVik.SuCo.ProjectReportInspection:Delete"), Produces(typeof(KeyProjectReportInspectionRequest)),
    Description("删除工程报检")]
    public virtual Task DeleteAsync(KeyProjectReportInspectionRequest request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.DeleteAsync(request, cancellationToken));
}
