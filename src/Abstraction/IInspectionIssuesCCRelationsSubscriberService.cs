namespace RenneVik.SuCo.Abstraction;

/// <summary>
/// 巡检问题抄送人关联订阅服务接口
/// </summary>
public interface IInspectionIssuesCCRelationsSubscriberService
{
}
