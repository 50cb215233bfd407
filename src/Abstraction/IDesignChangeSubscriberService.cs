namespace RenneVik.SuCo.Abstraction;

/// <summary>
/// 存储变更单基本信息，作为全流程核心关联订阅服务接口
/// </summary>
public interface IDesignChangeSubscriberService
{
}
