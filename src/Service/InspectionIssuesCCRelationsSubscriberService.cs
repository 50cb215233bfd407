using System.ComponentModel;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.Request;
using RenneVik.SuCo.Abstraction;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 巡检问题抄送人关联订阅服务类
/// </summary>
[Description("巡检问题抄送人关联订阅服务类"), DisplayName("巡检问题抄送人关联订阅服务类")]
public class InspectionIssuesCCRelationsSubscriberService : BaseCapSubscribe<IInspectionIssuesCCRelationsService>,
    IInspectionIssuesCCRelationsSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    public InspectionIssuesCCRelationsSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置巡检问题抄送人关联
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.InspectionIssuesCCRelations:Set"), Produces(typeof(SetInspectionIssuesCCRelationsRequest)),
    Description("设置巡检问题抄送人关联")]
    public virtual Task SetAsync(SetInspectionIssuesCCRelationsRequest request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SetAsync(request, cancellationToken));

    /// <summary>
    /// 同步巡检问题抄送人关联
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.InspectionIssuesCCRelations:Sync"),
    Produces(typeof(SyncRequest<SetInspectionIssuesCCRelationsRequest>)), DisplayName("同步巡检问题抄送人关联")]
    public virtual Task SyncAsync(SyncRequest<SetInspectionIssuesCCRelationsRequest> request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SyncAsync(request, cancellationToken));

    /// <summary>
    /// 删除巡检问题抄送人关联
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>删除结果</returns>
    [CapSubscribe("RenneVik.SuCo.InspectionIssuesCCRelations:Delete"),
    Produces(typeof(KeyInspectionIssuesCCRelationsRequest)),
    Description("删除巡检问题抄送人关联")]
    public virtual Task DeleteAsync(KeyInspectionIssuesCCRelationsRequest request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.DeleteAsync(request, cancellationToken));
}
