namespace RenneVik.Enums;

/// <summary>
/// 整改记录类型
/// </summary>
[Description("整改记录类型")]
public enum QualityAssuranceType
{
    /// <summary>
    /// 经理部意见
    /// </summary>
    [Description("经理部意见")]
    ManagementDepartment = 1,
}
