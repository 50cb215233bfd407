namespace RenneVik.Enums;

/// <summary>
/// 审批过程权限
/// </summary>
[Description("审批过程权限")]
public enum IsApprovalProcessAuth
{
    /// <summary>
    /// 驳回
    /// </summary>
    [Description("驳回")]
    Reject = 1,

    /// <summary>
    /// 通过并进入下一级审批
    /// </summary>
    [Description("通过并进入下一级审批")]
    AcceptAndNextApproval = 2,

    /// <summary>
    /// 通过并结束
    /// </summary>
    [Description("通过并结束")]
    AcceptAndEnd = 3,
}
