namespace RenneVik.Enums;

/// <summary>
/// 整改来源
/// </summary>
[Description("整改来源")]
public enum QualityAssuranceSource
{
    /// <summary>
    /// 咨询巡检
    /// </summary>
    [Description("咨询巡检")]
    UrbanConstructionSafetyInspection = 1,
}
