using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 存储变更单基本信息，作为全流程核心关联服务接口
/// </summary>
public interface IDesignChangeExtendService : IService
{
    /// <summary>
    /// 设置存储变更单基本信息，作为全流程核心关联
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetAsync(SetDesignChangeRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 设置存储变更单基本信息，作为全流程核心关联启/禁用状态
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetStatusAsync(SetProjectReportInspectionStatusRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 同步存储变更单基本信息，作为全流程核心关联
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SyncAsync(SyncRequest<SetDesignChangeRequest> request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 删除存储变更单基本信息，作为全流程核心关联
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> DeleteAsync(KeyDesignChangeRequest request, CancellationToken cancellationToken = default);
}
