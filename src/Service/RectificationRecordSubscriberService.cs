using System.ComponentModel;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.Request;
using RenneVik.SuCo.Abstraction;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 整改记录订阅服务类
/// </summary>
[Description("整改记录订阅服务类"), DisplayName("整改记录订阅服务类")]
public class RectificationRecordSubscriberService : BaseCapSubscribe<IRectificationRecordService>,
    IRectificationRecordSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    public RectificationRecordSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置整改记录
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.RectificationRecord:Set"), Produces(typeof(SetRectificationRecordRequest)),
    Description("设置整改记录")]
    public virtual Task SetAsync(SetRectificationRecordRequest request, CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SetAsync(request, cancellationToken));

    /// <summary>
    /// 同步整改记录
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.RectificationRecord:Sync"), Produces(typeof(SyncRequest<SetRectificationRecordRequest>)),
    DisplayName("同步整改记录")]
    public virtual Task SyncAsync(SyncRequest<SetRectificationRecordRequest> request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SyncAsync(request, cancellationToken));

    /// <summary>
    /// 删除整改记录
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>删除结果</returns>
    [CapSubscribe("RenneVik.SuCo.RectificationRecord:Delete"), Produces(typeof(KeyRectificationRecordRequest)),
    Description("删除整改记录")]
    public virtual Task DeleteAsync(KeyRectificationRecordRequest request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.DeleteAsync(request, cancellationToken));
}
