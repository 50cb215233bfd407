using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 巡检问题主服务接口
/// </summary>
public interface IInspectionIssuesService : IService
{
    /// <summary>
    /// 状态回写
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetStateAsync(ValueText<long, InspectionIssuesState> request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 获取逾期问题并发送消息
    /// </summary>
    /// <param name="overdueDate">逾期时间</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SendOverdueIssuesMsgAsync(DateTime overdueDate, CancellationToken cancellationToken = default);

    /// <summary>
    /// 收到咨询巡检问题确认
    /// </summary>
    /// <param name="id">巡检问题Id</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SendMsgByToBeConfirmedAsync(long id, CancellationToken cancellationToken = default);

    /// <summary>
    /// 咨询巡检抄送/收到咨询巡检整改
    /// </summary>
    /// <param name="id">巡检问题Id</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SendMsgByPassAsync(long id, CancellationToken cancellationToken = default);

    /// <summary>
    /// 根据业务条件发送消息
    /// </summary>
    /// <param name="id">整改记录Id</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SendMsgByBusinessAsync(long id, CancellationToken cancellationToken = default);

    /// <summary>
    /// 设置巡检问题主
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetAsync(SetInspectionIssuesRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 同步巡检问题主
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SyncAsync(SyncRequest<SetInspectionIssuesRequest> request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 删除巡检问题主
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> DeleteAsync(KeyInspectionIssuesRequest request, CancellationToken cancellationToken = default);
}
