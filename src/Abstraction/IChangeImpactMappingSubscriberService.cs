namespace RenneVik.SuCo.Abstraction;

/// <summary>
/// 变更影响关联订阅服务接口
/// </summary>
public interface IChangeImpactMappingSubscriberService
{
}
