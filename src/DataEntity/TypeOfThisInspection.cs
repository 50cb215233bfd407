using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SqlSugar;
using RenneVik.Attributes;

namespace RenneVik.SuCo.DataEntity;

/// <summary>
/// 本次检查类型数据模型实体类
/// </summary>
[Description("本次检查类型数据模型实体类")]
[DisplayName("本次检查类型数据模型实体类")]
[Serializable]
[SugarTable("TypeOfThisInspection", "本次检查类型表")]
[Table("TypeOfThisInspection")]
[SysTable()]
public class TypeOfThisInspection : IDataEntity, IBaseId,  ICreateBy, ICreateTime, IModifyBy, IModifyTime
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
    /// 工程报检Id 
    /// </summary>  
    [Display(Name = "工程报检Id")]
    [DisplayName("工程报检Id")]
    [SugarColumn(ColumnDescription = "工程报检Id", DefaultValue = "0")]
    public virtual long ProjectReportInspectionId { get; set; }

    /// <summary>  
    /// 检查类型Id 
    /// </summary>  
    [Display(Name = "检查类型Id")]
    [DisplayName("检查类型Id")]
    [SugarColumn(ColumnDescription = "检查类型Id", DefaultValue = "0")]
    public virtual long CheckTypeId { get; set; }

    /// <summary>  
    /// 检查类型名称 
    /// </summary>  
    [Display(Name = "检查类型名称")]
    [DisplayName("检查类型名称")]
    [SugarColumn(ColumnDescription = "检查类型名称", DefaultValue = "", Length = 512)]
    [MaxLength(512)]
    public virtual string CheckTypeName { get; set; }

    /// <summary>  
    /// 状态 
    /// </summary>  
    [Display(Name = "状态")]
    [DisplayName("状态")]
    [SugarColumn(ColumnDescription = "状态(1：批准，2、按批注批准，-1：不批准)", DefaultValue = "1")]
    public virtual int Status { get; set; }


    /// <summary>  
    /// 是否签到
    /// </summary>  
    [Display(Name = "是否签到")]
    [DisplayName("是否签到")]
    [SugarColumn(ColumnDescription = "是否签到", DefaultValue = "0")]
    public virtual bool IsCheck { get; set; }

    /// <summary>  
    /// 签到图片
    /// </summary>  
    [Display(Name = "签到图片")]
    [DisplayName("签到图片")]
    [SugarColumn(ColumnDescription = "签到图片", DefaultValue = "", Length = 4096)]
    [MaxLength(4096)]
    public virtual string CheckInImage { get; set; }



    /// <summary>  
    /// 检查批注
    /// </summary>  
    [Display(Name = "检查批注")]
    [DisplayName("检查批注")]
    [SugarColumn(ColumnDescription = "检查批注", DefaultValue = "", Length = 2048)]
    [MaxLength(2048)]
    public virtual string Comments { get; set; }

    /// <summary>  
    /// 拍照时间
    /// </summary>  
    [Display(Name = "拍照时间")]
    [DisplayName("拍照时间")]
    [SugarColumn(ColumnDescription = "拍照时间", DefaultValue = "1753-01-01 00:00:00")]
    public virtual DateTime PhotoTime { get; set; }

    /// <summary>  
    /// 拍照位置
    /// </summary>  
    [Display(Name = "拍照位置")]
    [DisplayName("拍照位置")]
    [MaxLength(256)]
    public virtual string PhotoLocation { get; set; }

    /// <summary>  
    /// 是否已复核
    /// </summary>  
    [Display(Name = "是否已复核")]
    [DisplayName("是否已复核")]
    public virtual bool IsReviewed { get; set; }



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
    [MaxLength(256)]
    public virtual string CreateName { get; set; }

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
