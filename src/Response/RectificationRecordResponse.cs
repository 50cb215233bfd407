namespace RenneVik.SuCo.Response;

/// <summary>
/// 整改记录基础响应
/// </summary>
[Description("整改记录基础响应"), DisplayName("整改记录基础响应")]
public class BaseRectificationRecordResponse
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }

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
    [DisplayName("附件")]
    public string? Attachment { get; set; }

    /// <summary>
    /// 来源
    /// </summary>
    [DisplayName("来源")]
    public int SourceType { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public int State { get; set; }

    /// <summary>
    /// 创建人姓名
    /// </summary>
    [DisplayName("创建人姓名")]
    public string? CreateUserName { get; set; }

    /// <summary>
    /// 创建人
    /// </summary>
    [DisplayName("创建人")]
    public long CreateBy { get; set; }

    /// <summary>
    /// 创建人岗位
    /// </summary>
    [DisplayName("创建人岗位")]
    public string? PositionName { get; set; }

    /// <summary>
    /// 创建日期
    /// </summary>
    [DisplayName("创建日期")]
    public DateTime CreateTime { get; set; }
}

/// <summary>
/// 整改记录列表项响应
/// </summary>
[Description("整改记录列表项响应"), DisplayName("整改记录列表项响应")]
public class RectificationRecordItemResponse : BaseRectificationRecordResponse
{
}

/// <summary>
/// 整改记录响应
/// </summary>
[Description("整改记录响应"), DisplayName("整改记录响应")]
public class RectificationRecordResponse : RectificationRecordItemResponse
{
}
