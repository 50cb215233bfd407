namespace RenneVik.SuCo.Abstraction;

/// <summary>
/// 本次检查类型订阅服务接口
/// </summary>
public interface ITypeOfThisInspectionSubscriberService
{
}
