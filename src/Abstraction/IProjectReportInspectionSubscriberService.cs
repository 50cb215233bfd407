namespace RenneVik.SuCo.Abstraction;

/// <summary>
/// 工程报检订阅服务接口
/// </summary>
public interface IProjectReportInspectionSubscriberService
{
}
