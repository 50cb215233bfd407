namespace RenneVik.Enums;

/// <summary>
/// 巡检问题/工程报检状态
/// </summary>
[Description("巡检问题/工程报检状态")]
public enum InspectionIssuesState
{
    /// <summary>
    /// 驳回
    /// </summary>
    [Description("驳回")]
    Reject = -1,

    /// <summary>
    /// 已驳回
    /// </summary>
    [Description("已驳回")]
    Check_denied = -1,

    /// <summary>
    /// 待确认
    /// </summary>
    [Description("待确认")]
    ToBeConfirmed = 0,

    /// <summary>
    /// 待审批
    /// </summary>
    [Description("待审批")]
    PendingCheck = 0,

    /// <summary>
    /// 已审批
    /// </summary>
    [Description("已审批")]
    PendingAudit = 1,

    /// <summary>
    /// 已确认
    /// </summary>
    [Description("已确认")]
    Confirmed = 2,

    /// <summary>
    /// 已确认
    /// </summary>
    [Description("已确认")]
    Audited = 2,

    /// <summary>
    /// 待整改
    /// </summary>
    [Description("待整改")]
    CreateAndSendPass = 3,

    /// <summary>
    /// 待整改
    /// </summary>
    [Description("待整改")]
    PendingReview = 3,

    /// <summary>
    /// 已整改待审核
    /// </summary>
    [Description("已整改待审核")]
    RectificationProposed = 4,

    /// <summary>
    /// 整改上报
    /// </summary>
    [Description("整改上报")]
    Reported = 4,

    /// <summary>
    /// 已整改待审核
    /// </summary>
    [Description("已整改待审核")]
    待审核 = 4,

    /// <summary>
    /// 已验收
    /// </summary>
    [Description("已验收")]
    Accepted = 5,

    /// <summary>
    /// 已验收
    /// </summary>
    [Description("已验收")]
    Completed = 5,

    /// <summary>
    /// 已关闭
    /// </summary>
    [Description("已关闭")]
    已关闭 = 6,

    /// <summary>
    /// 已超期
    /// </summary>
    [Description("已超期")]
    已超期 = 7,

    /// <summary>
    /// 已取消检查
    /// </summary>
    [Description("已取消检查")]
    CheckingCancelled = 8,

    /// <summary>
    /// 审批驳回
    /// </summary>
    [Description("审批驳回")]
    Rejected_By_Approval = 9,

    /// <summary>
    /// 审批中
    /// </summary>
    [Description("审批中")]
    Approval_Process = 10,

    /// <summary>
    /// 审核通过
    /// </summary>
    [Description("审核通过")]
    Audit_Passed = 11,
}
