using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 变更影响关联服务接口
/// </summary>
public interface IChangeImpactMappingService : IService
{
    /// <summary>
    /// 设置变更影响关联
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetAsync(SetChangeImpactMappingRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 同步变更影响关联
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SyncAsync(SyncRequest<SetChangeImpactMappingRequest> request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 删除变更影响关联
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> DeleteAsync(KeyChangeImpactMappingRequest request, CancellationToken cancellationToken = default);
}
