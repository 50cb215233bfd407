namespace RenneVik.SuCo.Request;

/// <summary>
/// 工程报检主键请求
/// </summary>
[Description("工程报检主键请求"), DisplayName("工程报检主键请求")]
public class KeyProjectReportInspectionRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }
}

/// <summary>
/// 设置工程报检请求
/// </summary>
[Description("设置工程报检请求"), DisplayName("设置工程报检请求")]
public class SetProjectReportInspectionRequest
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
    /// 部位
    /// </summary>
    [DisplayName("部位")]
    public string? Location { get; set; }

    /// <summary>
    /// 开工编号
    /// </summary>
    [DisplayName("开工编号")]
    public string? StartUpNumber { get; set; }

    /// <summary>
    /// 工程名称
    /// </summary>
    [DisplayName("工程名称")]
    public string? ProjectName { get; set; }

    /// <summary>
    /// 整改参建公司
    /// </summary>
    [DisplayName("整改参建公司")]
    public string? ReformCompany { get; set; }

    /// <summary>
    /// 报检编号
    /// </summary>
    [DisplayName("报检编号")]
    public string? ApplicationNumber { get; set; }

    /// <summary>
    /// 报检位置
    /// </summary>
    [DisplayName("报检位置")]
    public string? Address { get; set; }

    /// <summary>
    /// 参考图纸编号
    /// </summary>
    [DisplayName("参考图纸编号")]
    public string? DrawingNumber { get; set; }

    /// <summary>
    /// 施工内容
    /// </summary>
    [DisplayName("施工内容")]
    public string? ConstructionContent { get; set; }

    /// <summary>
    /// 施工开始日期
    /// </summary>
    [DisplayName("施工开始日期")]
    public DateTime ConstructionStartDate { get; set; }

    /// <summary>
    /// 施工结束日期
    /// </summary>
    [DisplayName("施工结束日期")]
    public DateTime ConstructionEndDate { get; set; }

    /// <summary>
    /// 现场工程师Id
    /// </summary>
    [DisplayName("现场工程师Id")]
    public long FieldEngineerId { get; set; }

    /// <summary>
    /// 现场工程师
    /// </summary>
    [DisplayName("现场工程师")]
    public string? FieldEngineer { get; set; }

    /// <summary>
    /// 初次期望检查时间
    /// </summary>
    [DisplayName("初次期望检查时间")]
    public DateTime OldHopeCheckTime { get; set; }

    /// <summary>
    /// 期望检查时间
    /// </summary>
    [DisplayName("期望检查时间")]
    public DateTime HopeCheckTime { get; set; }

    /// <summary>
    /// 检查顾问Id
    /// </summary>
    [DisplayName("检查顾问Id")]
    public long CheckingConsultantId { get; set; }

    /// <summary>
    /// 检查顾问
    /// </summary>
    [DisplayName("检查顾问")]
    public string? CheckingConsultantName { get; set; }

    /// <summary>
    /// 报检附件
    /// </summary>
    [DisplayName("报检附件")]
    public string? Filepath { get; set; }

    /// <summary>
    /// 检查单附件
    /// </summary>
    [DisplayName("检查单附件")]
    public string? ChecklistAttachment { get; set; }

    /// <summary>
    /// 数量附件
    /// </summary>
    [DisplayName("数量附件")]
    public string? QuantityAttachment { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public int Status { get; set; }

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
    /// 整改说明
    /// </summary>
    [DisplayName("整改说明")]
    public string? RectificationDescribe { get; set; }

    /// <summary>
    /// 审核意见
    /// </summary>
    [DisplayName("审核意见")]
    public string? ReviewComments { get; set; }

    /// <summary>
    /// 审核状态
    /// </summary>
    [DisplayName("审核状态")]
    public int ReviewStatus { get; set; }

    /// <summary>
    /// 回复状态
    /// </summary>
    [DisplayName("回复状态")]
    public int ReplyStatus { get; set; }

    /// <summary>
    /// 最新回复时间
    /// </summary>
    [DisplayName("最新回复时间")]
    public DateTime TopReplyTime { get; set; }

    /// <summary>
    /// 创建人姓名
    /// </summary>
    [DisplayName("创建人姓名")]
    public string? CreateName { get; set; }

    /// <summary>
    /// 创建人岗位
    /// </summary>
    [DisplayName("创建人岗位")]
    public string? PositionName { get; set; }
}

/// <summary>
/// 新增工程上报问题请求
/// </summary>
[Description("新增工程上报问题请求"), DisplayName("新增工程上报问题请求")]
public class AddProjectReportInspectionRequest : SetProjectReportInspectionRequest
{
}

/// <summary>
/// 设置状态请求
/// </summary>
[Description("设置状态请求"), DisplayName("设置状态请求")]
public class SetProjectReportInspectionStatusRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public int Status { get; set; }
}

/// <summary>
/// 上传检查单附件请求
/// </summary>
[Description("上传检查单附件请求"), DisplayName("上传检查单附件请求")]
public class SetChecklistAttachmentRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }

    /// <summary>
    /// 检查单附件
    /// </summary>
    [DisplayName("检查单附件")]
    public string? ChecklistAttachment { get; set; }

    /// <summary>
    /// 数量附件
    /// </summary>
    [DisplayName("数量附件")]
    public string? QuantityAttachment { get; set; }
}

/// <summary>
/// 工程报检分页查询请求
/// </summary>
[Description("工程报检分页查询请求"), DisplayName("工程报检分页查询请求")]
public class PageProjectReportInspectionRequest : PageRequest
{
    /// <summary>
    /// 期望检查时间起
    /// </summary>
    [DisplayName("期望检查时间起")]
    public DateTime? HopeCheckTime_st { get; set; }

    /// <summary>
    /// 期望检查时间止
    /// </summary>
    [DisplayName("期望检查时间止")]
    public DateTime? HopeCheckTime_End { get; set; }

    /// <summary>
    /// 工程名称
    /// </summary>
    [DisplayName("工程名称")]
    public string? ProjectName { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public InspectionIssuesState? Status { get; set; }

    /// <summary>
    /// 部位
    /// </summary>
    [DisplayName("部位")]
    public string? Location { get; set; }

    /// <summary>
    /// 导出文件名
    /// </summary>
    [DisplayName("导出文件名")]
    public string? ExportStr { get; set; }
}

/// <summary>
/// App端工程报检分页查询请求
/// </summary>
[Description("App端工程报检分页查询请求"), DisplayName("App端工程报检分页查询请求")]
public class PageProjectReportInspectionByAppRequest : PageRequest
{
    /// <summary>
    /// 项目Id
    /// </summary>
    [DisplayName("项目Id")]
    public long? ProjectId { get; set; }

    /// <summary>
    /// 审核状态
    /// </summary>
    [DisplayName("审核状态")]
    public int? ReviewStatus { get; set; }

    /// <summary>
    /// 期望检查时间起
    /// </summary>
    [DisplayName("期望检查时间起")]
    public DateTime? HopeCheckTime_begin { get; set; }

    /// <summary>
    /// 期望检查时间止
    /// </summary>
    [DisplayName("期望检查时间止")]
    public DateTime? HopeCheckTime_end { get; set; }

    /// <summary>
    /// 回复状态
    /// </summary>
    [DisplayName("回复状态")]
    public int? ReplyStatus { get; set; }

    /// <summary>
    /// 工程名称
    /// </summary>
    [DisplayName("工程名称")]
    public string? ProjectName { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    [DisplayName("状态")]
    public InspectionIssuesState? Status { get; set; }

    /// <summary>
    /// 最新回复时间
    /// </summary>
    [DisplayName("最新回复时间")]
    public DateTime? TopReplyTime { get; set; }

    /// <summary>
    /// 部位
    /// </summary>
    [DisplayName("部位")]
    public string? Location { get; set; }
}

/// <summary>
/// 工程报检列表查询请求
/// </summary>
[Description("工程报检列表查询请求"), DisplayName("工程报检列表查询请求")]
public class ListProjectReportInspectionRequest
{
}

/// <summary>
/// 工程报检统计请求
/// </summary>
[Description("工程报检统计请求"), DisplayName("工程报检统计请求")]
public class ProjectReportInspectionStatRequest
{
    /// <summary>
    /// 项目Id
    /// </summary>
    [DisplayName("项目Id")]
    public long ProjectId { get; set; }

    /// <summary>
    /// 用户Id
    /// </summary>
    [DisplayName("用户Id")]
    public long UserId { get; set; }
}
