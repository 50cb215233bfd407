using RenneVik.SuCo.Request;
using RenneVik.SuCo.Response;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 工程报检服务接口
/// </summary>
public interface IProjectReportInspectionService : IService
{
    /// <summary>
    /// 获取单条工程报检对象实例
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<ProjectReportInspectionResponse> GetAsync(KeyProjectReportInspectionRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> ChangeStateAsync(ValueText<long, InspectionIssuesState> request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 设置工程报检
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetAsync(SetProjectReportInspectionRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 设置工程报检启/禁用状态
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetStatusAsync(SetProjectReportInspectionStatusRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 同步工程报检
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SyncAsync(SyncRequest<SetProjectReportInspectionRequest> request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 删除工程报检
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> DeleteAsync(KeyProjectReportInspectionRequest request, CancellationToken cancellationToken = default);
}
