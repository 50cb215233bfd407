/*
 * Receives CAP messages on the InspectionIssues topics and forwards each one to
 * IInspectionIssuesService through the inherited ExecuteAsync, which the class reaches with the
 * IServiceScopeFactory given to its constructor. Set, Sync and Delete pass their request and
 * cancellation token through unchanged. The three id-based message handlers check the id first and
 * skip the service for any id of zero or below. The overdue handler takes no payload and passes a
 * cutoff three days after the current local time, so a message handled at 09:00 on day 10 yields
 * 09:00 on day 13.
 */
using System.ComponentModel;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.Request;
using RenneVik.SuCo.Abstraction;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 巡检问题主订阅服务类
/// </summary>
[Description("巡检问题主订阅服务类"), DisplayName("巡检问题主订阅服务类")]
public class InspectionIssuesSubscriberService : BaseCapSubscribe<IInspectionIssuesService>,
    IInspectionIssuesSubscriberService
{
    ///<inheritdoc cref="IInspectionIssuesService.SendMsgByToBeConfirmedAsync"/>
    [CapSubscribe("RenneVik.SuCo.InspectionIssues:SendMsgByToBeConfirmed"), DisplayName("获取逾期问题并发送消息")]
    public virtual Task SendMsgByToBeConfirmedAsync(long id, CancellationToken cancellationToken = default)
    {
        // Ids of zero or below, such as 0 or -1, end the handler with an already completed Task,
        // so ExecuteAsync is never called and the handler finishes without error.
        if (id <= 0) return Task.CompletedTask;
        // Only positive ids reach this point, and the lambda runs against the service instance
        // that ExecuteAsync supplies, carrying the caller's cancellation token.
        return ExecuteAsync(s => s.SendMsgByToBeConfirmedAsync(id, cancellationToken));
    }

    /// <summary>
    /// 咨询巡检抄送/收到咨询巡检整改
    /// </summary>
    /// <param name="id">问题主键</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>获取结果</returns>
    [CapSubscribe("RenneVik.SuCo.InspectionIssues:SendMsgByPass"), DisplayName("咨询巡检抄送/收到咨询巡检整改")]
    public virtual Task SendMsgByPassAsync(long id, CancellationToken cancellationToken = default)
    {
        // This is the same guard as in the to-be-confirmed handler: an id of 0 or -3 returns at
        // once and no message is sent.
        if (id <= 0) return Task.CompletedTask;
        // A positive id, such as 42, is passed to SendMsgByPassAsync unchanged.
        return ExecuteAsync(s => s.SendMsgByPassAsync(id, cancellationToken));
    }

    ///<inheritdoc cref="IInspectionIssuesService.SendOverdueIssuesMsgAsync"/>
    [CapSubscribe("RenneVik.SuCo.InspectionIssues:SendOverdueIssuesMsg"), DisplayName("获取逾期问题并发送消息")]
    public virtual Task SendOverdueIssuesMsgAsync(CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SendOverdueIssuesMsgAsync(DateTime.Now.AddDays(3), cancellationToken));

    ///<inheritdoc cref="IInspectionIssuesService.SendMsgByBusinessAsync"/>
    [CapSubscribe("RenneVik.SuCo.InspectionIssues:SendMsgByBusiness"), Produces(typeof(ValueText<long>)),
    DisplayName("根据业务条件发送消息")]
    public virtual Task SendMsgByBusinessAsync(long id, CancellationToken cancellationToken = default)
    {
        // Non-positive ids stop here, as in the other id-based handlers, so SendMsgByBusinessAsync
        // only receives ids of 1 or more.
        if (id <= 0) return Task.CompletedTask;
        // The Task from ExecuteAsync is returned directly, so a failure inside the service reaches
        // whoever awaits this handler.
        return ExecuteAsync(s => s.SendMsgByBusinessAsync(id, cancellationToken));
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    public InspectionIssuesSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置巡检问题主
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.InspectionIssues:Set"), Produces(typeof(SetInspectionIssuesRequest)),
    Description("设置巡检问题主")]
    public virtual Task SetAsync(SetInspectionIssuesRequest request, CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SetAsync(request, cancellationToken));

    /// <summary>
    /// 同步巡检问题主
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.InspectionIssues:Sync"), Produces(typeof(SyncRequest<SetInspectionIssuesRequest>)),
    DisplayName("同步巡检问题主")]
    public virtual Task SyncAsync(SyncRequest<SetInspectionIssuesRequest> request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SyncAsync(request, cancellationToken));

    /// <summary>
    /// 删除巡检问题主
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>删除结果</returns>
    [CapSubscribe("RenneVik.SuCo.InspectionIssues:Delete"), Produces(typeof(KeyInspectionIssuesRequest)),
    Description("删除巡检问题主")]
    public virtual Task DeleteAsync(KeyInspectionIssuesRequest request, CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.DeleteAsync(request, cancellationToken));
}
