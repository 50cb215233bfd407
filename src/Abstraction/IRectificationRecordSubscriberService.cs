namespace RenneVik.SuCo.Abstraction;

/// <summary>
/// 整改记录订阅服务接口
/// </summary>
public interface IRectificationRecordSubscriberService
{
}
