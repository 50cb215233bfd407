namespace RenneVik.SuCo.Request;

/// <summary>
/// 整改记录主键请求
/// </summary>
[Description("整改记录主键请求"), DisplayName("整改记录主键请求")]
public class KeyRectificationRecordRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }
}

/// <summary>
/// 整改记录基础请求
/// </summary>
[Description("整改记录基础请求"), DisplayName("整改记录基础请求")]
public class BaseSetRectificationRecordRequest
{
    /// <summary>
    /// 巡检问题ID
    /// </summary>
    [DisplayName("巡检问题ID")]
    public long IIId { get; set; }

    /// <summary>
    /// 类型
    /// </summary>
    [DisplayName("类型")]
    public int Type { get; set; }

    /// <summary>
    /// 整改描述
    /// </summary>
    [DisplayName("整改描述")]
    public string? Description { get; set; }

    /// <summary>
    /// 附件
    /// </summary>
    [DisplayName("附件"), AdaptMember("Attachment")]
    public string? AttachmentPath { get; set; }

    /// <summary>
    /// 来源
    /// </summary>
    [DisplayName("来源")]
    public int SourceType { get; set; }

    /// <summary>
    /// 子状态
    /// </summary>
    [DisplayName("子状态")]
    public RectificationRecordState State { get; set; }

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
/// 设置整改记录请求
/// </summary>
[Description("设置整改记录请求"), DisplayName("设置整改记录请求")]
public class SetRectificationRecordRequest : BaseSetRectificationRecordRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }
}

/// <summary>
/// 整改记录分页查询请求
/// </summary>
[Description("整改记录分页查询请求"), DisplayName("整改记录分页查询请求")]
public class PageRectificationRecordRequest : PageRequest
{
}

/// <summary>
/// 整改记录列表查询请求
/// </summary>
[Description("整改记录列表查询请求"), DisplayName("整改记录列表查询请求")]
public class ListRectificationRecordRequest
{
}
