using System.ComponentModel;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.Request;
using RenneVik.SuCo.Abstraction;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 存储变更单基本信息，作为全流程核心关联订阅服务类
/// </summary>
[Description("存储变更单基本信息，作为全流程核心关联订阅服务类"),
 DisplayName("存储变更单基本信息，作为全流程核心关联订阅服务类")]
public class DesignChangeSubscriberService : BaseCapSubscribe<IDesignChangeExtendService>,
    IDesignChangeSubscriberService
{
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scopeFactory"></param>
    public DesignChangeSubscriberService(IServiceScopeFactory scopeFactory) : base(scopeFactory)
    {
    }

    /// <summary>
    /// 设置存储变更单基本信息，作为全流程核心关联
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.DesignChange:Set"), Produces(typeof(SetDesignChangeRequest)),
    Description("设置存储变更单基本信息，作为全流程核心关联")]
    public virtual Task SetAsync(SetDesignChangeRequest request, CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SetAsync(request, cancellationToken));

    /// <summary>
    /// 设置存储变更单基本信息，作为全流程核心关联启/禁用状态
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.DesignChange:SetStatus"),
    Produces(typeof(SetProjectReportInspectionStatusRequest)),
    Description("设置存储变更单基本信息，作为全流程核心关联启/禁用状态")]
    public virtual Task SetStatusAsync(SetProjectReportInspectionStatusRequest request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SetStatusAsync(request, cancellationToken));

    /// <summary>
    /// 同步存储变更单基本信息，作为全流程核心关联
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>操作结果</returns>
    [CapSubscribe("RenneVik.SuCo.DesignChange:Sync"), Produces(typeof(SyncRequest<SetDesignChangeRequest>)),
    DisplayName("同步存储变更单基本信息，作为全流程核心关联")]
    public virtual Task SyncAsync(SyncRequest<SetDesignChangeRequest> request,
        CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.SyncAsync(request, cancellationToken));

    /// <summary>
    /// 删除存储变更单基本信息，作为全流程核心关联
    /// </summary>
    /// <param name="request">参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>删除结果</returns>
    [CapSubscribe("RenneVik.SuCo.DesignChange:Delete"), Produces(typeof(KeyDesignChangeRequest)),
    Description("删除存储变更单基本信息，作为全流程核心关联")]
    public virtual Task DeleteAsync(KeyDesignChangeRequest request, CancellationToken cancellationToken = default)
        => ExecuteAsync(s => s.DeleteAsync(request, cancellationToken));
}
