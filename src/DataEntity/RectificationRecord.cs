/*
 * Maps one row of the RectificationRecord table through SqlSugar, recording a single step of a
 * rectification flow. IIId links the row to the record the column description calls an inspection
 * issue. SourceType tells which flow it came from: 1 or 2 per that description, defaulting to 1.
 * Type and State hold the step kind and a sub-status code from the lists written in their column
 * descriptions. Only creation data is kept, with no modifier fields. CreateBy and CreateTime are
 * marked IsOnlyIgnoreUpdate, so SqlSugar updates leave their inserted values alone. CreateTime is
 * set to the local DateTime.Now when the object is constructed, so an insert stores that moment
 * unless the caller overwrites it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SqlSugar;
using RenneVik.Attributes;

namespace RenneVik.SuCo.DataEntity;



/// <summary>
/// 整改记录数据模型实体类
/// </summary>
[Description("整改记录数据模型实体类")]
[DisplayName("整改记录数据模型实体类")]
[Serializable]
[SugarTable("RectificationRecord", "整改记录表")]
[Table("RectificationRecord")]
[SysTable()]
public class RectificationRecord : IDataEntity, IBaseId, ICreateUserName, ICreateBy,
	ICreateTime
{
	/// <summary>
	/// Primary key. It is not marked IsIdentity, so the database is not told to generate it, and
	/// the value must be set before insert. Two records given the same Id would collide on this
	/// key.
	/// </summary>
	[Required]
	[Key]
	[Display(Name = "")]
	[DisplayName("")]
	[SugarColumn(ColumnDescription = "", IsPrimaryKey = true)]
	public virtual long Id { get; set; }

	/// <summary>  
	/// 巡检问题ID 
	/// </summary>  
	[Display(Name = "巡检问题ID")]
	[DisplayName("巡检问题ID")]
	[SugarColumn(ColumnDescription = "巡检问题ID", DefaultValue = "0")]
	public virtual long IIId { get; set; }

	/// <summary>  
	/// 类型 
	/// </summary>  
	[Display(Name = "类型")]
	[DisplayName("类型")]
	[SugarColumn(ColumnDescription = "类型（0：其他；1：经理部意见；2：整改上报；3：整改复核）", DefaultValue = "0")]
	public virtual int Type { get; set; }

	/// <summary>  
	/// 整改描述 
	/// </summary>  
	[Display(Name = "整改描述")]
	[DisplayName("整改描述")]
	[SugarColumn(ColumnDescription = "整改描述", DefaultValue = "", Length = 4096)]
	[MaxLength(4096)]
	public virtual string Description { get; set; }

	/// <summary>  
	/// 附件
	/// </summary>  
	[Display(Name = "附件")]
	[DisplayName("附件")]
	[SugarColumn(ColumnDescription = "附件", DefaultValue = "", Length = 4096)]
	[MaxLength(4096)]
	public virtual string Attachment { get; set; }

	/// <summary>  
	/// 来源 
	/// </summary>  
	[Display(Name = "来源")]
	[DisplayName("来源")]
	[SugarColumn(ColumnDescription = "来源(1:咨询巡检，2：工程报检)", DefaultValue = "1")]
	public virtual int SourceType { get; set; }

	/// <summary>  
	/// 子状态 
	/// </summary>  
	[Display(Name = "子状态")]
	[DisplayName("子状态")]
	[SugarColumn(ColumnDescription = "子状态（-1：驳回；0：问题上报/发起报检；10：已审批；20：已确认；30：已确认待整改；31：驳回待整改；40：已整改待审核；50：已验收；60：已关闭）", DefaultValue = "0")]
	public virtual int State { get; set; }

	#region
	#region 创建信息
	/// <summary>  
	/// 创建人姓名 
	/// </summary>  
	[Display(Name = "创建人姓名")]
	[DisplayName("创建人姓名")]
	[SugarColumn(ColumnDescription = "创建人姓名", DefaultValue = "", Length = 256)]
	[MaxLength(256)]
	public virtual string CreateUserName { get; set; }


	/// <summary>  
	/// 创建人 
	/// </summary>  
	[Display(Name = "创建人")]
	[DisplayName("创建人")]
	[SugarColumn(ColumnDescription = "创建人", DefaultValue = "0", IsOnlyIgnoreUpdate = true)]
	public virtual long CreateBy { get; set; }

	/// <summary>  
	/// 创建人岗位 
	/// </summary>  
	[Display(Name = "创建人岗位")]
	[DisplayName("创建人岗位")]
	[SugarColumn(ColumnDescription = "创建人岗位", DefaultValue = "", Length = 512)]
	[MaxLength(512)]
	public virtual string PositionName { get; set; }

	/// <summary>  
	/// 创建日期 
	/// </summary>  
	[Display(Name = "创建日期")]
	[DisplayName("创建日期")]
	[SugarColumn(ColumnDescription = "创建日期", DefaultValue = "1753-01-01 00:00:00", IsOnlyIgnoreUpdate = true)]
	public virtual DateTime CreateTime { get; set; } = DateTime.Now;
	#endregion
	#endregion
}
