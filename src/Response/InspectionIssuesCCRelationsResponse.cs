namespace RenneVik.SuCo.Response;

/// <summary>
/// 巡检问题抄送人关联列表项响应
/// </summary>
[Description("巡检问题抄送人关联列表项响应"), DisplayName("巡检问题抄送人关联列表项响应")]
public class InspectionIssuesCCRelationsItemResponse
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
    /// 人员ID
    /// </summary>
    [DisplayName("人员ID")]
    public long UserId { get; set; }

    /// <summary>
    /// 人员姓名
    /// </summary>
    [DisplayName("人员姓名")]
    public string? UserName { get; set; }

    /// <summary>
    /// 岗位名称
    /// </summary>
    [DisplayName("岗位名称")]
    public string? PositionName { get; set; }

    /// <summary>
    /// 来源
    /// </summary>
    [DisplayName("来源")]
    public int SourceType { get; set; }
}

/// <summary>
/// 巡检问题抄送人关联响应
/// </summary>
[Description("巡检问题抄送人关联响应"), DisplayName("巡检问题抄送人关联响应")]
public class InspectionIssuesCCRelationsResponse : InspectionIssuesCCRelationsItemResponse
{
}
