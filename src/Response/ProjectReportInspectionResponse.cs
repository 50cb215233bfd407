namespace RenneVik.SuCo.Response;

/// <summary>
/// 工程报检列表项响应
/// </summary>
[Description("工程报检列表项响应"), DisplayName("工程报检列表项响应")]
public class ProjectReportInspectionItemResponse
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
    /// 创建人
    /// </summary>
    [DisplayName("创建人")]
    public long CreateBy { get; set; }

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

    /// <summary>
    /// 创建时间
    /// </summary>
    [DisplayName("创建时间")]
    public DateTime CreateTime { get; set; }

    /// <summary>
    /// 修改人
    /// </summary>
    [DisplayName("修改人")]
    public long ModifyBy { get; set; }

    /// <summary>
    /// 修改时间
    /// </summary>
    [DisplayName("修改时间")]
    public DateTime ModifyTime { get; set; }

    /// <summary>
    /// 本次检查类型
    /// </summary>
    [DisplayName("本次检查类型")]
    public IEnumerable<TypeOfThisInspectionItemResponse>? TypeOfThisInspections { get; set; }
}

/// <summary>
/// 工程报检响应
/// </summary>
[Description("工程报检响应"), DisplayName("工程报检响应")]
public class ProjectReportInspectionResponse : ProjectReportInspectionItemResponse
{
    /// <summary>
    /// 整改记录
    /// </summary>
    [DisplayName("整改记录")]
    public IEnumerable<BaseRectificationRecordResponse>? RectificationRecords { get; set; }

    /// <summary>
    /// 抄送人
    /// </summary>
    [DisplayName("抄送人")]
    public IEnumerable<InspectionIssuesCCRelationsItemResponse>? ICCRelations { get; set; }
}

/// <summary>
/// 工程报检统计行
/// </summary>
[Description("工程报检统计行"), DisplayName("工程报检统计行")]
public record ProjectReportInspectionStatResponse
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
    public InspectionIssuesState Status { get; set; }

    /// <summary>
    /// 检查顾问Id
    /// </summary>
    [DisplayName("检查顾问Id")]
    public long UserId { get; set; }

    /// <summary>
    /// 整改负责人
    /// </summary>
    [DisplayName("整改负责人")]
    public long RectificationUserId { get; set; }

    /// <summary>
    /// 整改截至时间
    /// </summary>
    [DisplayName("整改截至时间")]
    public DateTime RectificationEndTime { get; set; }

    /// <summary>
    /// 是否有按钮权限
    /// </summary>
    [DisplayName("是否有按钮权限")]
    public bool? IsBtnAuth { get; set; }

    /// <summary>
    /// 是否存在记录
    /// </summary>
    [DisplayName("是否存在记录")]
    public bool IsExistsRecord { get; set; }

    /// <summary>
    /// 同步当前用户在这条数据上的按钮权限：待整改时由整改负责人操作，其余由检查顾问操作
    /// </summary>
    /// <param name="userId">当前用户Id</param>
    public void ValidationButtonAuth(long userId)
    {
        IsBtnAuth = Status == InspectionIssuesState.PendingReview
            ? RectificationUserId == userId
            : UserId == userId;
    }

    /// <summary>
    /// 审批过程中当前用户的实时权限
    /// </summary>
    /// <param name="userId">当前用户Id</param>
    /// <returns>是否有权限，及其审批动作</returns>
    public (bool, IsApprovalProcessAuth) ApprovalProcessAuthentication(long userId)
    {
        if (UserId != userId && RectificationUserId != userId)
        {
            return (false, default);
        }

        return Status switch
        {
            InspectionIssuesState.Check_denied => (true, IsApprovalProcessAuth.Reject),
            InspectionIssuesState.Audited => (true, IsApprovalProcessAuth.AcceptAndNextApproval),
            InspectionIssuesState.PendingReview => (true, IsApprovalProcessAuth.AcceptAndEnd),
            _ => (false, default),
        };
    }
}
