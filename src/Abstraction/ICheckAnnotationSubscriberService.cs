namespace RenneVik.SuCo.Abstraction;

/// <summary>
/// 检查批注订阅服务接口
/// </summary>
public interface ICheckAnnotationSubscriberService
{
}
