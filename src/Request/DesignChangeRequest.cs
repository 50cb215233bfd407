namespace RenneVik.SuCo.Request;

/// <summary>
/// 变更单主键请求
/// </summary>
[Description("变更单主键请求"), DisplayName("变更单主键请求")]
public class KeyDesignChangeRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }
}

/// <summary>
/// 设置变更单请求
/// </summary>
[Description("设置变更单请求"), DisplayName("设置变更单请求")]
public class SetDesignChangeRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }

    /// <summary>
    /// 变更单号
    /// </summary>
    [DisplayName("变更单号")]
    public string? ChangeNo { get; set; }

    /// <summary>
    /// 变更标题
    /// </summary>
    [DisplayName("变更标题")]
    public string? Title { get; set; }

    /// <summary>
    /// 关联分部分项表ID
    /// </summary>
    [DisplayName("关联分部分项表ID")]
    public long DId { get; set; }

    /// <summary>
    /// 关联分部分项表名称
    /// </summary>
    [DisplayName("关联分部分项表名称")]
    public string? DepartmentName { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public int Status { get; set; }

    /// <summary>
    /// 位置所属类型
    /// </summary>
    [DisplayName("位置所属类型")]
    public int AddressType { get; set; }

    /// <summary>
    /// 变更位置
    /// </summary>
    [DisplayName("变更位置")]
    public string? Address { get; set; }

    /// <summary>
    /// 位置坐标 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID
    /// </summary>
    [DisplayName("位置坐标 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID")]
    public string? LatAndLong { get; set; }

    /// <summary>
    /// 影响区域
    /// </summary>
    [DisplayName("影响区域")]
    public string? AffectedArea { get; set; }

    /// <summary>
    /// 变更原因
    /// </summary>
    [DisplayName("变更原因")]
    public string? ReasonChange { get; set; }

    /// <summary>
    /// 变更描述
    /// </summary>
    [DisplayName("变更描述")]
    public string? Notes { get; set; }

    /// <summary>
    /// 变更前附件
    /// </summary>
    [DisplayName("变更前附件")]
    public string? BeginAttachment { get; set; }

    /// <summary>
    /// 变更后附件
    /// </summary>
    [DisplayName("变更后附件")]
    public string? EndAttachment { get; set; }

    /// <summary>
    /// 确认人姓名
    /// </summary>
    [DisplayName("确认人姓名")]
    public string? ConfirmName { get; set; }

    /// <summary>
    /// 确认人
    /// </summary>
    [DisplayName("确认人")]
    public long ConfirmId { get; set; }

    /// <summary>
    /// 确认时间
    /// </summary>
    [DisplayName("确认时间")]
    public DateTime ConfirmTime { get; set; }

    /// <summary>
    /// 确认人岗位
    /// </summary>
    [DisplayName("确认人岗位")]
    public string? ConfirmPositionName { get; set; }

    /// <summary>
    /// 企业Id
    /// </summary>
    [DisplayName("企业Id")]
    public long OwnerId { get; set; }

    /// <summary>
    /// 项目Id
    /// </summary>
    [DisplayName("项目Id")]
    public long ProjectId { get; set; }

    /// <summary>
    /// 创建人姓名
    /// </summary>
    [DisplayName("创建人姓名")]
    public string? CreateByName { get; set; }

    /// <summary>
    /// 创建人岗位
    /// </summary>
    [DisplayName("创建人岗位")]
    public string? PositionName { get; set; }
}
