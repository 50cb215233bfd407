using RenneVik.SuCo.Request;
using RenneVik.SuCo.Response;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 整改记录服务接口
/// </summary>
public interface IRectificationRecordService : IService
{
    /// <summary>
    /// 根据巡检Id获取关联的数据信息
    /// </summary>
    /// <param name="iid">iid</param>
    /// <param name="sourceType">巡检类型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<IEnumerable<BaseRectificationRecordResponse>> GetListAsync(long iid, int sourceType, CancellationToken cancellationToken = default);

    /// <summary>
    /// 新增整改记录
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> AddAsync(BaseSetRectificationRecordRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 设置整改记录
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetAsync(SetRectificationRecordRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 同步整改记录
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SyncAsync(SyncRequest<SetRectificationRecordRequest> request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 删除整改记录
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> DeleteAsync(KeyRectificationRecordRequest request, CancellationToken cancellationToken = default);
}
