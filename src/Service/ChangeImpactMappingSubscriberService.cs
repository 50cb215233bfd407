using System.ComponentModel;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.Request;
using RenneVik.SuCo.Abstraction;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 变更影响关联订阅服务类
/// </summary>
[Description("变更影响关联订阅服务类"), DisplayName("变更影响关联订阅服务类")]
public class ChangeImpactMappingSubscriberService : BaseCapSubscribe<IChangeImpactMappingService>,
    IChangeImpactMappingSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    public ChangeImpactMappingSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置变更影响关联
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.ChangeImpactMapping:Set"), Produces(typeof(SetChangeImpactMappingRequest)),
    Description("设置变更影响关联")]
    public virtual Task SetAsync(SetChangeImpactMappingRequest request, CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SetAsync(request, cancellationToken));

    /// <summary>
    /// 同步变更影响关联
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.ChangeImpactMapping:Sync"), Produces(typeof(SyncRequest<SetChangeImpactMappingRequest>)),
    DisplayName("同步变更影响关联")]
    public virtual Task SyncAsync(SyncRequest<SetChangeImpactMappingRequest> request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SyncAsync(request, cancellationToken));

    /// <summary>
    /// 删除变更影响关联
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>删除结果</returns>
    [CapSubscribe("RenneVik.SuCo.ChangeImpactMapping:Delete"), Produces(typeof(KeyChangeImpactMappingRequest)),
    Description("删除变更影响关联")]
    public virtual Task DeleteAsync(KeyChangeImpactMappingRequest request, CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.DeleteAsync(request, cancellationToken));
}
