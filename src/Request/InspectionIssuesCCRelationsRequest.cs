namespace RenneVik.SuCo.Request;

/// <summary>
/// 巡检问题抄送人关联主键请求
/// </summary>
[Description("巡检问题抄送人关联主键请求"), DisplayName("巡检问题抄送人关联主键请求")]
public class KeyInspectionIssuesCCRelationsRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }
}

/// <summary>
/// 设置巡检问题抄送人关联请求
/// </summary>
[Description("设置巡检问题抄送人关联请求"), DisplayName("设置巡检问题抄送人关联请求")]
public class SetInspectionIssuesCCRelationsRequest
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
/// 巡检问题抄送人关联分页查询请求
/// </summary>
[Description("巡检问题抄送人关联分页查询请求"), DisplayName("巡检问题抄送人关联分页查询请求")]
public class PageInspectionIssuesCCRelationsRequest : PageRequest
{
}

/// <summary>
/// 巡检问题抄送人关联列表查询请求
/// </summary>
[Description("巡检问题抄送人关联列表查询请求"), DisplayName("巡检问题抄送人关联列表查询请求")]
public class ListInspectionIssuesCCRelationsRequest
{
    /// <summary>
    /// 巡检问题ID
    /// </summary>
    [DisplayName("巡检问题ID")]
    public long IIId { get; set; }

    /// <summary>
    /// 来源
    /// </summary>
    [DisplayName("来源")]
    public int SourceType { get; set; }
}
