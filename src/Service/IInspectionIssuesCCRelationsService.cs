using RenneVik.SuCo.Request;
using RenneVik.SuCo.Response;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 巡检问题抄送人关联服务接口
/// </summary>
public interface IInspectionIssuesCCRelationsService : IService
{
    /// <summary>
    /// 根据主表Id获取关联的数据信息
    /// </summary>
    /// <param name="iid">问题主Id</param>
    /// <param name="sourceType">主表类型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<IEnumerable<InspectionIssuesCCRelationsItemResponse>> GetListAsync(long iid, int sourceType, CancellationToken cancellationToken = default);

    /// <summary>
    /// 设置巡检问题抄送人关联
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetAsync(SetInspectionIssuesCCRelationsRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 同步巡检问题抄送人关联
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SyncAsync(SyncRequest<SetInspectionIssuesCCRelationsRequest> request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 删除巡检问题抄送人关联
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> DeleteAsync(KeyInspectionIssuesCCRelationsRequest request, CancellationToken cancellationToken = default);
}
