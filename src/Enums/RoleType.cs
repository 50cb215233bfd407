namespace RenneVik.Enums;

/// <summary>
/// 角色类型
/// </summary>
[Description("角色类型")]
public enum RoleType
{
    /// <summary>
    /// 整改单位
    /// </summary>
    [Description("整改单位")]
    RectificationUnit = 1,

    /// <summary>
    /// 经理部
    /// </summary>
    [Description("经理部")]
    ManagementDepartment = 2,
}
