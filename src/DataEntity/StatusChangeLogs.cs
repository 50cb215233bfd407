using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SqlSugar;
using RenneVik.Attributes;

namespace RenneVik.SuCo.DataEntity;



/// <summary>
/// 状态变更StatusChangeLogs数据模型实体类
/// </summary>
[Description("状态变更StatusChangeLogs数据模型实体类")]
[DisplayName("状态变更StatusChangeLogs数据模型实体类")]
[Serializable]
[SugarTable("StatusChangeLogs", "StatusChangeLogs")]
[Table("StatusChangeLogs")]
[SysTable()]
public class StatusChangeLogs : IDataEntity, IBaseId, ICreateBy,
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
	/// 需求表Id 
	/// </summary>  
	[Display(Name = "需求表Id")]
	[DisplayName("需求表Id")]
	[SugarColumn(ColumnDescription = "需求表Id", DefaultValue = "0")]
	public virtual long OrderId { get; set; }

	/// <summary>  
	/// 修改前的数 
	/// </summary>  
	[Display(Name = "修改前的数")]
	[DisplayName("修改前的数")]
	[SugarColumn(ColumnDescription = "修改前的数", DefaultValue = "0")]
	public virtual int Status { get; set; }

	/// <summary>  
	/// 状态名称 
	/// </summary>  
	[Display(Name = "状态名称")]
	[DisplayName("状态名称")]
	[SugarColumn(ColumnDescription = "状态名称", DefaultValue = "0")]
	public virtual string StatusName { get; set; }

	/// <summary>  
	/// 内容 
	/// </summary>  
	[Display(Name = "内容")]
	[DisplayName("内容")]
	[SugarColumn(ColumnDescription = "内容", DefaultValue = "", Length = 4000)]
	[MaxLength(4000)]
	public virtual string MessageStr { get; set; }

	/// <summary>  
	/// 创建人 
	/// </summary>  
	[Display(Name = "创建人")]
	[DisplayName("创建人")]
	[SugarColumn(ColumnDescription = "创建人", DefaultValue = "", Length = 4000)]
	[MaxLength(4000)]
	public virtual string CreateName { get; set; }

	/// <summary>  
	/// 来源（1、订单状态变更，） 
	/// </summary>  
	[Display(Name = "来源（1、订单状态变更，）")]
	[DisplayName("来源（1、订单状态变更，）")]
	[SugarColumn(ColumnDescription = "来源（1、订单状态变更，）", DefaultValue = "0")]
	public virtual int SourceType { get; set; }

	#region 创建信息
	/// <summary>  
	/// 创建人 
	/// </summary>  
	[Display(Name = "创建人")]
	[DisplayName("创建人")]
	[SugarColumn(ColumnDescription = "创建人", DefaultValue = "0", IsOnlyIgnoreUpdate = true)]
	public virtual long CreateBy { get; set; }

	/// <summary>
	/// 修改人 
	/// </summary>  
	[Display(Name = "修改人")]
	[DisplayName("修改人")]
	[SugarColumn(ColumnDescription = "修改人", DefaultValue = "0")]
	public virtual long ModifyBy { get; set; }

	/// <summary>
	/// 创建时间
	/// </summary>  
	[Display(Name = "创建时间")]
	[DisplayName("创建时间")]
	[SugarColumn(ColumnDescription = "创建时间", DefaultValue = "1753-01-01 00:00:00", IsOnlyIgnoreUpdate = true)]
	public virtual DateTime CreateTime { get; set; } = DateTime.Now;


	/// <summary>  
	/// 修改时间 
	/// </summary>  
	[Display(Name = "修改时间")]
	[DisplayName("修改时间")]
	[SugarColumn(ColumnDescription = "修改时间")]
	public virtual DateTime ModifyTime { get; set; } = DateTime.Now;
	#endregion




}
