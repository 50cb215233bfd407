namespace RenneVik.SuCo.Request;

/// <summary>
/// 巡检问题主键请求
/// </summary>
[Description("巡检问题主键请求"), DisplayName("巡检问题主键请求")]
public class KeyInspectionIssuesRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }
}

/// <summary>
/// 巡检问题基础请求
/// </summary>
[Description("巡检问题基础请求"), DisplayName("巡检问题基础请求")]
public class BaseInspectionIssuesRequest
{
    /// <summary>
    /// 企业Id
    /// </summary>
    [DisplayName("企业Id")]
    public long OwnerId { get; set; }

    /// <summary>
    /// 项目Id
    /// </summary>
    [DisplayName("项目Id")]
    public long ProjectId { get; set; }

    /// <summary>
    /// 标题
    /// </summary>
    [DisplayName("标题")]
    public string? Title { get; set; }

    /// <summary>
    /// 位置所属类型
    /// </summary>
    [DisplayName("位置所属类型")]
    public int AddressType { get; set; }

    /// <summary>
    /// 变更位置
    /// </summary>
    [DisplayName("变更位置")]
    public string? Address { get; set; }

    /// <summary>
    /// 所在位置 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID
    /// </summary>
    [DisplayName("所在位置 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID")]
    public string? LatAndLong { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public int State { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    [DisplayName("描述")]
    public string? Description { get; set; }

    /// <summary>
    /// 整改措施
    /// </summary>
    [DisplayName("整改措施")]
    public string? RectificationMeasures { get; set; }

    /// <summary>
    /// 附件
    /// </summary>
    [DisplayName("附件"), AdaptMember("Attachment")]
    public string? AttachmentPath { get; set; }

    /// <summary>
    /// 整改负责人
    /// </summary>
    [DisplayName("整改负责人")]
    public long RectificationId { get; set; }

    /// <summary>
    /// 整改负责人姓名
    /// </summary>
    [DisplayName("整改负责人姓名")]
    public string? RectificationName { get; set; }

    /// <summary>
    /// 整改负责人岗位
    /// </summary>
    [DisplayName("整改负责人岗位")]
    public string? RectificationPositionName { get; set; }

    /// <summary>
    /// 整改截至时间
    /// </summary>
    [DisplayName("整改截至时间")]
    public DateTime RectificationEndTime { get; set; }

    /// <summary>
    /// 整改提交时间
    /// </summary>
    [DisplayName("整改提交时间")]
    public DateTime RectificationApplyTime { get; set; }

    /// <summary>
    /// 审核意见
    /// </summary>
    [DisplayName("审核意见")]
    public string? ReviewComments { get; set; }

    /// <summary>
    /// 整改说明
    /// </summary>
    [DisplayName("整改说明")]
    public string? RectificationDescribe { get; set; }

    /// <summary>
    /// 创建人姓名
    /// </summary>
    [DisplayName("创建人姓名")]
    public string? CreateUserName { get; set; }

    /// <summary>
    /// 创建人岗位
    /// </summary>
    [DisplayName("创建人岗位")]
    public string? PositionName { get; set; }
}

/// <summary>
/// 设置巡检问题请求
/// </summary>
[Description("设置巡检问题请求"), DisplayName("设置巡检问题请求")]
public class SetInspectionIssuesRequest : BaseInspectionIssuesRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }
}

/// <summary>
/// 巡检问题分页查询请求
/// </summary>
[Description("巡检问题分页查询请求"), DisplayName("巡检问题分页查询请求")]
public class PageInspectionIssuesRequest : PageRequest
{
    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public InspectionIssuesState? State { get; set; }

    /// <summary>
    /// 创建时间起
    /// </summary>
    [DisplayName("创建时间起")]
    public DateTime? BegTime { get; set; }

    /// <summary>
    /// 创建时间止
    /// </summary>
    [DisplayName("创建时间止")]
    public DateTime? EndTime { get; set; }

    /// <summary>
    /// 标题
    /// </summary>
    [DisplayName("标题")]
    public string? Title { get; set; }
}

/// <summary>
/// 巡检问题列表查询请求
/// </summary>
[Description("巡检问题列表查询请求"), DisplayName("巡检问题列表查询请求")]
public class ListInspectionIssuesRequest
{
}

/// <summary>
/// 发送消息请求
/// </summary>
[Description("发送消息请求"), DisplayName("发送消息请求")]
public class SendMessageVoRequest
{
    /// <summary>
    /// 接收人Id
    /// </summary>
    [DisplayName("接收人Id")]
    public long UserId { get; set; }

    /// <summary>
    /// 消息参数
    /// </summary>
    [DisplayName("消息参数")]
    public IDictionary<string, string>? Params { get; set; }

    /// <summary>
    /// 跳转参数
    /// </summary>
    [DisplayName("跳转参数")]
    public IDictionary<string, string>? Query { get; set; }
}

/// <summary>
/// 按业务条件发送消息的数据
/// </summary>
[Description("按业务条件发送消息的数据"), DisplayName("按业务条件发送消息的数据")]
public class SendMsgVoRequest
{
    /// <summary>
    /// 巡检问题Id
    /// </summary>
    [DisplayName("巡检问题Id")]
    public long Id { get; set; }

    /// <summary>
    /// 项目Id
    /// </summary>
    [DisplayName("项目Id")]
    public long ProjectId { get; set; }

    /// <summary>
    /// 问题描述
    /// </summary>
    [DisplayName("问题描述")]
    public string? Description { get; set; }

    /// <summary>
    /// 整改负责人
    /// </summary>
    [DisplayName("整改负责人")]
    public long RectificationId { get; set; }

    /// <summary>
    /// 整改负责人姓名
    /// </summary>
    [DisplayName("整改负责人姓名")]
    public string? RectificationName { get; set; }

    /// <summary>
    /// 创建人
    /// </summary>
    [DisplayName("创建人")]
    public long CreateBy { get; set; }

    /// <summary>
    /// 创建人姓名
    /// </summary>
    [DisplayName("创建人姓名")]
    public string? CreateUserName { get; set; }

    /// <summary>
    /// 整改记录子状态
    /// </summary>
    [DisplayName("整改记录子状态")]
    public int State { get; set; }

    /// <summary>
    /// 整改描述
    /// </summary>
    [DisplayName("整改描述")]
    public string? OrderDescription { get; set; }

    /// <summary>
    /// 整改记录类型
    /// </summary>
    [DisplayName("整改记录类型")]
    public int Type { get; set; }

    /// <summary>
    /// 整改记录创建人
    /// </summary>
    [DisplayName("整改记录创建人")]
    public long RCreateBy { get; set; }
}
