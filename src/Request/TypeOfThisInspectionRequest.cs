namespace RenneVik.SuCo.Request;

/// <summary>
/// 本次检查类型主键请求
/// </summary>
[Description("本次检查类型主键请求"), DisplayName("本次检查类型主键请求")]
public class KeyTypeOfThisInspectionRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }
}

/// <summary>
/// 设置本次检查类型请求
/// </summary>
[Description("设置本次检查类型请求"), DisplayName("设置本次检查类型请求")]
public class SetTypeOfThisInspectionRequest : AddOpinionRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }
}

/// <summary>
/// 本次检查类型分页查询请求
/// </summary>
[Description("本次检查类型分页查询请求"), DisplayName("本次检查类型分页查询请求")]
public class PageTypeOfThisInspectionRequest : PageRequest
{
}

/// <summary>
/// 本次检查类型列表查询请求
/// </summary>
[Description("本次检查类型列表查询请求"), DisplayName("本次检查类型列表查询请求")]
public class ListTypeOfThisInspectionRequest
{
    /// <summary>
    /// 工程报检Id
    /// </summary>
    [DisplayName("工程报检Id")]
    public long ProjectReportInspectionId { get; set; }

    /// <summary>
    /// 工程报检Id集合
    /// </summary>
    [DisplayName("工程报检Id集合")]
    public IEnumerable<long>? ProjectReportInspectionIds { get; set; }
}

/// <summary>
/// 设置咨询代表意见请求
/// </summary>
[Description("设置咨询代表意见请求"), DisplayName("设置咨询代表意见请求")]
public class AddOpinionRequest
{
    /// <summary>
    /// 工程报检Id
    /// </summary>
    [DisplayName("工程报检Id")]
    public long ProjectReportInspectionId { get; set; }

    /// <summary>
    /// 检查类型Id
    /// </summary>
    [DisplayName("检查类型Id")]
    public long CheckTypeId { get; set; }

    /// <summary>
    /// 检查类型名称
    /// </summary>
    [DisplayName("检查类型名称")]
    public string? CheckTypeName { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public int Status { get; set; }

    /// <summary>
    /// 是否签到
    /// </summary>
    [DisplayName("是否签到")]
    public bool IsCheck { get; set; }

    /// <summary>
    /// 签到图片
    /// </summary>
    [DisplayName("签到图片")]
    public string? CheckInImage { get; set; }

    /// <summary>
    /// 检查批注
    /// </summary>
    [DisplayName("检查批注")]
    public string? Comments { get; set; }

    /// <summary>
    /// 拍照时间
    /// </summary>
    [DisplayName("拍照时间")]
    public DateTime PhotoTime { get; set; }

    /// <summary>
    /// 拍照位置
    /// </summary>
    [DisplayName("拍照位置")]
    public string? PhotoLocation { get; set; }

    /// <summary>
    /// 是否已复核
    /// </summary>
    [DisplayName("是否已复核")]
    public bool IsReviewed { get; set; }

    /// <summary>
    /// 创建人姓名
    /// </summary>
    [DisplayName("创建人姓名")]
    public string? CreateName { get; set; }
}

/// <summary>
/// 修改咨询代表意见请求
/// </summary>
[Description("修改咨询代表意见请求"), DisplayName("修改咨询代表意见请求")]
public class UpdateOpinionRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public int Status { get; set; }

    /// <summary>
    /// 检查批注
    /// </summary>
    [DisplayName("检查批注")]
    public string? Comments { get; set; }
}

/// <summary>
/// 咨询代表签到请求
/// </summary>
[Description("咨询代表签到请求"), DisplayName("咨询代表签到请求")]
public class CheckinRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }

    /// <summary>
    /// 签到图片
    /// </summary>
    [DisplayName("签到图片")]
    public string? CheckInImage { get; set; }

    /// <summary>
    /// 拍照时间
    /// </summary>
    [DisplayName("拍照时间")]
    public DateTime PhotoTime { get; set; }

    /// <summary>
    /// 拍照位置
    /// </summary>
    [DisplayName("拍照位置")]
    public string? PhotoLocation { get; set; }
}
