namespace RenneVik.SuCo.Abstraction;

/// <summary>
/// 巡检问题主订阅服务接口
/// </summary>
public interface IInspectionIssuesSubscriberService
{
}
