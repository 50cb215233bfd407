namespace RenneVik.Enums;

/// <summary>
/// 消息类型
/// </summary>
[Description("消息类型")]
public enum MessageTypeEnum
{
    /// <summary>
    /// 问题上报被驳回
    /// </summary>
    [Description("问题上报被驳回")]
    CreateReject = 1,

    /// <summary>
    /// 问题待确认
    /// </summary>
    [Description("问题待确认")]
    CreateProblemConfirmed = 2,

    /// <summary>
    /// 问题整改逾期
    /// </summary>
    [Description("问题整改逾期")]
    IssueOverdue = 3,

    /// <summary>
    /// 问题抄送
    /// </summary>
    [Description("问题抄送")]
    IssueCarbonCopy = 4,

    /// <summary>
    /// 审核通过待整改
    /// </summary>
    [Description("审核通过待整改")]
    IsPassNeedRectification = 5,

    /// <summary>
    /// 接收整改
    /// </summary>
    [Description("接收整改")]
    NeedRectification = 6,

    /// <summary>
    /// 整改已完成
    /// </summary>
    [Description("整改已完成")]
    IssCarbonCopyComplete = 7,

    /// <summary>
    /// 整改审核不通过
    /// </summary>
    [Description("整改审核不通过")]
    IssueReviewFailedRectify = 8,

    /// <summary>
    /// 问题状态变更
    /// </summary>
    [Description("问题状态变更")]
    IssueStateChange = 9,
}
