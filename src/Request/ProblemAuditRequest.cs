namespace RenneVik.SuCo.Request;

/// <summary>
/// 审核基础请求
/// </summary>
[Description("审核基础请求"), DisplayName("审核基础请求")]
public class BaseProblemAuditRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }

    /// <summary>
    /// 审核意见
    /// </summary>
    [DisplayName("审核意见")]
    public string? ReviewComments { get; set; }
}

/// <summary>
/// 审核通过请求
/// </summary>
[Description("审核通过请求"), DisplayName("审核通过请求")]
public class ProblemAuditRequest : BaseProblemAuditRequest
{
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
    /// 整改说明
    /// </summary>
    [DisplayName("整改说明")]
    public string? RectificationDescribe { get; set; }

    /// <summary>
    /// 抄送人
    /// </summary>
    [DisplayName("抄送人")]
    public IEnumerable<ProblemAuditCCRelationRequest>? CCRelations { get; set; }
}

/// <summary>
/// 审核通过抄送人
/// </summary>
[Description("审核通过抄送人"), DisplayName("审核通过抄送人")]
public class ProblemAuditCCRelationRequest
{
    /// <summary>
    /// 人员ID
    /// </summary>
    [DisplayName("人员ID")]
    public long Id { get; set; }

    /// <summary>
    /// 人员姓名
    /// </summary>
    [DisplayName("人员姓名")]
    public string? Name { get; set; }

    /// <summary>
    /// 岗位名称
    /// </summary>
    [DisplayName("岗位名称")]
    public string? PositionName { get; set; }
}
