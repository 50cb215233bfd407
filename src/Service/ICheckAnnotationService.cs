using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 检查批注服务接口
/// </summary>
public interface ICheckAnnotationService : IService
{
    /// <summary>
    /// 设置检查批注
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetAsync(SetCheckAnnotationRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 同步检查批注
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SyncAsync(SyncRequest<SetCheckAnnotationRequest> request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 删除检查批注
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> DeleteAsync(KeyCheckAnnotationRequest request, CancellationToken cancellationToken = default);
}
