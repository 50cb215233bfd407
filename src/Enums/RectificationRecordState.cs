namespace RenneVik.Enums;

/// <summary>
/// 整改记录子状态
/// </summary>
[Description("整改记录子状态")]
public enum RectificationRecordState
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
    /// 问题上报
    /// </summary>
    [Description("问题上报")]
    ToBeConfirmed = 0,

    /// <summary>
    /// 发起报检
    /// </summary>
    [Description("发起报检")]
    Without_operation = 0,

    /// <summary>
    /// 已确认
    /// </summary>
    [Description("已确认")]
    Audited = 20,

    /// <summary>
    /// 已确认待整改
    /// </summary>
    [Description("已确认待整改")]
    CreateAndSendPass = 30,

    /// <summary>
    /// 已确认待整改
    /// </summary>
    [Description("已确认待整改")]
    Continue = 30,

    /// <summary>
    /// 驳回待整改
    /// </summary>
    [Description("驳回待整改")]
    RectificationReject = 31,

    /// <summary>
    /// 已整改待审核
    /// </summary>
    [Description("已整改待审核")]
    已整改 = 40,

    /// <summary>
    /// 已验收
    /// </summary>
    [Description("已验收")]
    Accepted = 50,

    /// <summary>
    /// 已关闭
    /// </summary>
    [Description("已关闭")]
    整改闭环 = 60,

    /// <summary>
    /// 超期整改
    /// </summary>
    [Description("超期整改")]
    超期整改 = 70,
}
