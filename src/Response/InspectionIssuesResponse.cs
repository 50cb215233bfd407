namespace RenneVik.SuCo.Response;

/// <summary>
/// 巡检问题列表项响应
/// </summary>
[Description("巡检问题列表项响应"), DisplayName("巡检问题列表项响应")]
public class InspectionIssuesItemResponse
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }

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
    /// 标题
    /// </summary>
    [DisplayName("标题")]
    public string? Title { get; set; }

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
    /// 所在位置 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID
    /// </summary>
    [DisplayName("所在位置 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID")]
    public string? LatAndLong { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public int State { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    [DisplayName("描述")]
    public string? Description { get; set; }

    /// <summary>
    /// 整改措施
    /// </summary>
    [DisplayName("整改措施")]
    public string? RectificationMeasures { get; set; }

    /// <summary>
    /// 附件
    /// </summary>
    [DisplayName("附件")]
    public string? Attachment { get; set; }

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
    /// 整改提交时间
    /// </summary>
    [DisplayName("整改提交时间")]
    public DateTime RectificationApplyTime { get; set; }

    /// <summary>
    /// 审核意见
    /// </summary>
    [DisplayName("审核意见")]
    public string? ReviewComments { get; set; }

    /// <summary>
    /// 整改说明
    /// </summary>
    [DisplayName("整改说明")]
    public string? RectificationDescribe { get; set; }

    /// <summary>
    /// 创建人姓名
    /// </summary>
    [DisplayName("创建人姓名")]
    public string? CreateUserName { get; set; }

    /// <summary>
    /// 创建人
    /// </summary>
    [DisplayName("创建人")]
    public long CreateBy { get; set; }

    /// <summary>
    /// 创建日期
    /// </summary>
    [DisplayName("创建日期")]
    public DateTime CreateTime { get; set; }

    /// <summary>
    /// 创建人岗位
    /// </summary>
    [DisplayName("创建人岗位")]
    public string? PositionName { get; set; }

    /// <summary>
    /// 修改人
    /// </summary>
    [DisplayName("修改人")]
    public long ModifyBy { get; set; }

    /// <summary>
    /// 修改日期
    /// </summary>
    [DisplayName("修改日期")]
    public DateTime ModifyTime { get; set; }
}

/// <summary>
/// 巡检问题响应
/// </summary>
[Description("巡检问题响应"), DisplayName("巡检问题响应")]
public class InspectionIssuesResponse : InspectionIssuesItemResponse
{
}

/// <summary>
/// 巡检问题详情响应
/// </summary>
[Description("巡检问题详情响应"), DisplayName("巡检问题详情响应")]
public class InspectionIssuesDetailResponse : InspectionIssuesResponse
{
    /// <summary>
    /// 抄送人
    /// </summary>
    [DisplayName("抄送人")]
    public List<ValueText<string>>? CCRelationItems { get; set; }

    /// <summary>
    /// 整改记录
    /// </summary>
    [DisplayName("整改记录")]
    public IEnumerable<BaseRectificationRecordResponse>? RectificationRecords { get; set; }
}

/// <summary>
/// 咨询问题导出行
/// </summary>
[Description("咨询问题导出行"), DisplayName("咨询问题导出行")]
public class InspectionIssuesExportResponse
{
    /// <summary>
    /// 序号
    /// </summary>
    [DisplayName("序号")]
    public long RowNumber { get; set; }

    /// <summary>
    /// 标题
    /// </summary>
    [DisplayName("标题")]
    public string? Title { get; set; }

    /// <summary>
    /// 位置
    /// </summary>
    [DisplayName("位置")]
    public string? Address { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    [DisplayName("描述")]
    public string? Description { get; set; }

    /// <summary>
    /// 整改措施
    /// </summary>
    [DisplayName("整改措施")]
    public string? RectificationMeasures { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public int State { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    [DisplayName("创建时间")]
    public string? CreateTime { get; set; }

    /// <summary>
    /// 创建人
    /// </summary>
    [DisplayName("创建人")]
    public string? CreateUserName { get; set; }
}

/// <summary>
/// 状态分类统计响应
/// </summary>
[Description("状态分类统计响应"), DisplayName("状态分类统计响应")]
public class InspectionIssuesStateResponse
{
    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public int State { get; set; }

    /// <summary>
    /// 状态名称
    /// </summary>
    [DisplayName("状态名称")]
    public string? StateDesc { get; set; }

    /// <summary>
    /// 数量
    /// </summary>
    [DisplayName("数量")]
    public int Count { get; set; }

    /// <summary>
    /// 存在记录的数量
    /// </summary>
    [DisplayName("存在记录的数量")]
    public int RecordCount { get; set; }

    /// <summary>
    /// 待我整改的数量
    /// </summary>
    [DisplayName("待我整改的数量")]
    public int EndOfRectificationCount { get; set; }

    /// <summary>
    /// 逾期数量
    /// </summary>
    [DisplayName("逾期数量")]
    public int OverdueCount { get; set; }
}
