using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SqlSugar;
using RenneVik.Attributes;

namespace RenneVik.SuCo.DataEntity;



/// <summary>
/// 工程报检数据模型实体类
/// </summary>
[Description("工程报检数据模型实体类")]
[DisplayName("工程报检数据模型实体类")]
[Serializable]
[SugarTable("ProjectReportInspection", "工程报检表")]
[SugarIndex("IX_{table}_OWNER", nameof(OwnerId), OrderByType.Asc, nameof(ProjectId), OrderByType.Asc, IsUnique = false)]
[Table("ProjectReportInspection")]
[SysTable()]
public class ProjectReportInspection : IDataEntity, IBaseId, IProjectId, IOwnerId, ICreateBy,
	ICreateTime, IModifyBy, IModifyTime
{
	/// <summary>  
	/// 主键 
	/// </summary>  
	[Required]
	[Key]
	[Display(Name = "主键")]
	[DisplayName("主键")]
	[SugarColumn(ColumnDescription = "主键", IsPrimaryKey = true)]
	public virtual long Id { get; set; }

	/// <summary>  
	/// 企业Id 
	/// </summary>  
	[Display(Name = "企业Id")]
	[DisplayName("企业Id")]
	[SugarColumn(ColumnDescription = "企业Id", DefaultValue = "0")]
	public virtual long OwnerId { get; set; }

	/// <summary>  
	/// 项目Id 
	/// </summary>  
	[Display(Name = "项目Id")]
	[DisplayName("项目Id")]
	[SugarColumn(ColumnDescription = "项目Id", DefaultValue = "0")]
	public virtual long ProjectId { get; set; }

	/// <summary>  
	/// 部位 
	/// </summary>  
	[Display(Name = "部位")]
	[DisplayName("部位")]
	[SugarColumn(ColumnDescription = "部位", DefaultValue = "", Length = 256)]
	[MaxLength(256)]
	public virtual string Location { get; set; }

	/// <summary>  
	/// 开工编号
	/// </summary>  
	[Display(Name = "开工编号")]
	[DisplayName("开工编号")]
	[SugarColumn(ColumnDescription = "开工编号", DefaultValue = "", Length = 512)]
	[MaxLength(512)]
	public virtual string StartUpNumber { get; set; }

	/// <summary>  
	/// 工程名称 
	/// </summary>  
	[Display(Name = "工程名称")]
	[DisplayName("工程名称")]
	[SugarColumn(ColumnDescription = "工程名称", DefaultValue = "", Length = 512)]
	[MaxLength(512)]
	public virtual string ProjectName { get; set; }

	/// <summary>  
	/// 整改参建公司 
	/// </summary>  
	[Display(Name = "整改参建公司")]
	[DisplayName("整改参建公司")]
	[SugarColumn(ColumnDescription = "整改参建公司", DefaultValue = "", Length = 512)]
	[MaxLength(512)]
	public virtual string ReformCompany { get; set; }

	/// <summary>  
	/// 报检编号 
	/// </summary>  
	[Display(Name = "报检编号")]
	[DisplayName("报检编号")]
	[SugarColumn(ColumnDescription = "报检编号", DefaultValue = "", Length = 1024)]
	[MaxLength(1024)]
	public virtual string ApplicationNumber { get; set; }

	/// <summary>  
	/// 报检位置 
	/// </summary>  
	[Display(Name = "报检位置")]
	[DisplayName("报检位置")]
	[SugarColumn(ColumnDescription = "报检位置", DefaultValue = "", Length = 1024)]
	[MaxLength(1024)]
	public virtual string Address { get; set; }

	/// <summary>  
	/// 参考图纸编号 
	/// </summary>  
	[Display(Name = "参考图纸编号")]
	[DisplayName("参考图纸编号")]
	[SugarColumn(ColumnDescription = "参考图纸编号", DefaultValue = "", Length = 1024)]
	[MaxLength(1024)]
	public virtual string DrawingNumber { get; set; }

	/// <summary>  
	/// 施工内容 
	/// </summary>  
	[Display(Name = "施工内容")]
	[DisplayName("施工内容")]
	[SugarColumn(ColumnDescription = "施工内容", DefaultValue = "", Length = 2048)]
	[MaxLength(2048)]
	public virtual string ConstructionContent { get; set; }

	/// <summary>  
	/// 施工开始日期 
	/// </summary>  
	[Display(Name = "施工开始日期")]
	[DisplayName("施工开始日期")]
	[SugarColumn(ColumnDescription = "施工开始日期", DefaultValue = "1753-01-01 00:00:00")]
	public virtual DateTime ConstructionStartDate { get; set; }

	/// <summary>  
	/// 施工结束日期 
	/// </summary>  
	[Display(Name = "施工结束日期")]
	[DisplayName("施工结束日期")]
	[SugarColumn(ColumnDescription = "施工结束日期", DefaultValue = "1753-01-01 00:00:00")]
	public virtual DateTime ConstructionEndDate { get; set; }

	/// <summary>  
	/// 现场工程师Id 
	/// </summary>  
	[Display(Name = "现场工程师Id")]
	[DisplayName("现场工程师Id")]
	[SugarColumn(ColumnDescription = "现场工程师Id", DefaultValue = "0")]
	public virtual long FieldEngineerId { get; set; }

	/// <summary>  
	/// 现场工程师 
	/// </summary>  
	[Display(Name = "现场工程师")]
	[DisplayName("现场工程师")]
	[SugarColumn(ColumnDescription = "现场工程师", DefaultValue = "", Length = 256)]
	[MaxLength(256)]
	public virtual string FieldEngineer { get; set; }

	/// <summary>  
	/// 初次期望检查时间 
	/// </summary>  
	[Display(Name = "初次期望检查时间")]
	[DisplayName("初次期望检查时间")]
	[SugarColumn(ColumnDescription = "期望检查时间", DefaultValue = "1753-01-01 00:00:00")]
	public virtual DateTime OldHopeCheckTime { get; set; }

	/// <summary>  
	/// 期望检查时间 
	/// </summary>  
	[Display(Name = "期望检查时间")]
	[DisplayName("期望检查时间")]
	[SugarColumn(ColumnDescription = "期望检查时间", DefaultValue = "1753-01-01 00:00:00")]
	public virtual DateTime HopeCheckTime { get; set; }

	/// <summary>  
	/// 检查顾问Id 
	/// </summary>  
	[Display(Name = "检查顾问Id")]
	[DisplayName("检查顾问Id")]
	[SugarColumn(ColumnDescription = "检查顾问Id", DefaultValue = "0")]
	public virtual long CheckingConsultantId { get; set; }

	/// <summary>  
	/// 检查顾问 
	/// </summary>  
	[Display(Name = "检查顾问")]
	[DisplayName("检查顾问")]
	[SugarColumn(ColumnDescription = "检查顾问", DefaultValue = "", Length = 256)]
	[MaxLength(256)]
	public virtual string CheckingConsultantName { get; set; }

	/// <summary>  
	/// 报检附件 
	/// </summary>  
	[Display(Name = "报检附件")]
	[DisplayName("报检附件")]
	[SugarColumn(ColumnDescription = "报检附件", DefaultValue = "", Length = 2048)]
	[MaxLength(2048)]
	public virtual string Filepath { get; set; }

	/// <summary>  
	/// 检查单附件
	/// </summary>  
	[Display(Name = "检查单附件")]
	[DisplayName("检查单附件")]
	[SugarColumn(ColumnDescription = "检查单附件", Length = 4096)]
	[MaxLength(4096)]
	public virtual string ChecklistAttachment { get; set; }

	/// <summary>  
	/// 数量附件 
	/// </summary>  
	[Display(Name = "数量附件")]
	[DisplayName("数量附件")]
	[SugarColumn(ColumnDescription = "数量附件", Length = 4096)]
	[MaxLength(4096)]
	public virtual string QuantityAttachment { get; set; }

	/// <summary>  
	/// 状态： 
	/// </summary>  
	[Display(Name = "状态：")]
	[DisplayName("状态：")]
	[SugarColumn(ColumnDescription = "状态：(-1 - 已驳回；0 - 待审批（发起报检） ；1 - 已审批（咨询代表检查）；2 - 已确认（现场经理审核）；3：待整改；4：已整改待审核（整改上报）；5：已验收；6：已关闭)", DefaultValue = "0")]
	public virtual int Status { get; set; }

	#region 整改

	/// <summary>  
	/// 整改负责人 
	/// </summary>  
	[Display(Name = "整改负责人")]
	[DisplayName("整改负责人")]
	[SugarColumn(ColumnDescription = "整改负责人", DefaultValue = "0")]
	public virtual long RectificationId { get; set; }

	/// <summary>  
	/// 整改负责人姓名 
	/// </summary>  
	[Display(Name = "整改负责人姓名")]
	[DisplayName("整改负责人姓名")]
	[SugarColumn(ColumnDescription = "整改负责人姓名", DefaultValue = "", Length = 256)]
	[MaxLength(256)]
	public virtual string RectificationName { get; set; }

	/// <summary>  
	/// 整改负责人岗位 
	/// </summary>  
	[Display(Name = "整改负责人岗位")]
	[DisplayName("整改负责人岗位")]
	[SugarColumn(ColumnDescription = "整改负责人岗位", DefaultValue = "", Length = 512)]
	[MaxLength(512)]
	public virtual string RectificationPositionName { get; set; }

	/// <summary>  
	/// 整改截至时间 
	/// </summary>  
	[Display(Name = "整改截至时间")]
	[DisplayName("整改截至时间")]
	[SugarColumn(ColumnDescription = "整改截至时间", DefaultValue = "1753-01-01 00:00:00")]
	public virtual DateTime RectificationEndTime { get; set; }

	/// <summary>  
	/// 整改提交时间 
	/// </summary>  
	[Display(Name = "整改提交时间")]
	[DisplayName("整改提交时间")]
	[SugarColumn(ColumnDescription = "整改提交时间", DefaultValue = "1753-01-01 00:00:00")]
	public virtual DateTime RectificationApplyTime { get; set; }

	/// <summary>  
	/// 整改说明 
	/// </summary>  
	[Display(Name = "整改说明")]
	[DisplayName("整改说明")]
	[SugarColumn(ColumnDescription = "整改说明", DefaultValue = "", Length = 4096)]
	[MaxLength(4096)]
	public virtual string RectificationDescribe { get; set; }
	#endregion

	/// <summary>  
	/// 审核意见
	/// </summary>  
	[Display(Name = "审核意见")]
	[DisplayName("审核意见")]
	[SugarColumn(ColumnDescription = "审核意见", DefaultValue = "0")]
	public virtual string ReviewComments { get; set; }

	/// <summary>  
	/// 审核状态 
	/// </summary>  
	[Display(Name = "审核状态")]
	[DisplayName("审核状态")]
	[SugarColumn(ColumnDescription = "审核状态", DefaultValue = "0")]
	public virtual int ReviewStatus { get; set; }

	/// <summary>  
	/// 回复状态 
	/// </summary>  
	[Display(Name = "回复状态")]
	[DisplayName("回复状态")]
	[SugarColumn(ColumnDescription = "回复状态", DefaultValue = "0")]
	public virtual int ReplyStatus { get; set; }

	/// <summary>  
	/// 最新回复时间 
	/// </summary>  
	[Display(Name = "最新回复时间")]
	[DisplayName("最新回复时间")]
	[SugarColumn(ColumnDescription = "最新回复时间", DefaultValue = "1753-01-01 00:00:00")]
	public virtual DateTime TopReplyTime { get; set; }



	#region 创建信息
	/// <summary>  
	/// 创建人 
	/// </summary>  
	[Display(Name = "创建人")]
	[DisplayName("创建人")]
	[SugarColumn(ColumnDescription = "创建人", DefaultValue = "0", IsOnlyIgnoreUpdate = true)]
	public virtual long CreateBy { get; set; }

	/// <summary>  
	/// 创建人姓名
	/// </summary>  
	[Display(Name = "创建人姓名")]
	[DisplayName("创建人姓名")]
	[SugarColumn(ColumnDescription = "创建人姓名", DefaultValue = "", Length = 256)]
	[MaxLength(256)]
	public virtual string CreateName { get; set; }

	/// <summary>  
	/// 创建人岗位 
	/// </summary>  
	[Display(Name = "创建人岗位")]
	[DisplayName("创建人岗位")]
	[SugarColumn(ColumnDescription = "创建人岗位", DefaultValue = "", Length = 256)]
	[MaxLength(256)]
	public virtual string PositionName { get; set; }

	/// <summary>  
	/// 创建时间
	/// </summary>  
	[Display(Name = "创建时间")]
	[DisplayName("创建时间")]
	[SugarColumn(ColumnDescription = "创建时间", DefaultValue = "1753-01-01 00:00:00", IsOnlyIgnoreUpdate = true)]
	public virtual DateTime CreateTime { get; set; }
	#endregion

	#region 修改信息
	/// <summary>  
	/// 修改人 
	/// </summary>  
	[Display(Name = "修改人")]
	[DisplayName("修改人")]
	[SugarColumn(ColumnDescription = "修改人", DefaultValue = "0")]
	public virtual long ModifyBy { get; set; }

	/// <summary>  
	/// 修改时间 
	/// </summary>  
	[Display(Name = "修改时间")]
	[DisplayName("修改时间")]
	[SugarColumn(ColumnDescription = "修改时间", DefaultValue = "1753-01-01 00:00:00")]
	public virtual DateTime ModifyTime { get; set; }
	#endregion
}
