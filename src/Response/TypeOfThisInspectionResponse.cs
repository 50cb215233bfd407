namespace RenneVik.SuCo.Response;

/// <summary>
/// 本次检查类型列表项响应
/// </summary>
[Description("本次检查类型列表项响应"), DisplayName("本次检查类型列表项响应")]
public class TypeOfThisInspectionItemResponse
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }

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
    /// 创建人
    /// </summary>
    [DisplayName("创建人")]
    public long CreateBy { get; set; }

    /// <summary>
    /// 创建人姓名
    /// </summary>
    [DisplayName("创建人姓名")]
    public string? CreateName { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    [DisplayName("创建时间")]
    public DateTime CreateTime { get; set; }

    /// <summary>
    /// 修改人
    /// </summary>
    [DisplayName("修改人")]
    public long ModifyBy { get; set; }

    /// <summary>
    /// 修改时间
    /// </summary>
    [DisplayName("修改时间")]
    public DateTime ModifyTime { get; set; }
}

/// <summary>
/// 本次检查类型响应
/// </summary>
[Description("本次检查类型响应"), DisplayName("本次检查类型响应")]
public class TypeOfThisInspectionResponse : TypeOfThisInspectionItemResponse
{
}
