using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RenneVik.Attributes;

namespace RenneVik.SuCo.DataEntity;
#region 检查批注数据模型实体类

/// <summary>
/// 检查批注数据模型实体类
/// <altername>CheckAnnotation</altername>
/// </summary>
[SugarTable("CheckAnnotation", "检查批注表"), Table("CheckAnnotation")]
[Description("检查批注数据模型实体类")]
[DisplayName("检查批注数据模型实体类")]
[SysTable]
[Serializable]
public class CheckAnnotation : IDataEntity, IBaseId, ICreateBy, ICreateTime, IModifyBy, IModifyTime
{
    #region ============ 属性

    /// <summary>
    /// 编号
    /// </summary>
    [Key, Required, Display(Name = "主键"), DisplayName("主键")]
    [SugarColumn(ColumnDescription = "主键", IsPrimaryKey = true)]
    public virtual long Id { get; set; }


    /// <summary>
    /// 批注标题
    /// </summary>
    [Display(Name = "批注标题"), DisplayName("批注标题")]
    [SugarColumn(ColumnDescription = "批注标题", DefaultValue = "", Length = 512, IsNullable = false)]
    [MaxLength(512)]
    public virtual string Title { get; set; }


    /// <summary>
    /// 批注内容
    /// </summary>
    [Display(Name = "批注内容"), DisplayName("批注内容")]
    [SugarColumn(ColumnDescription = "批注内容", DefaultValue = "", Length = 2048, IsNullable = false)]
    [MaxLength(2048)]
    public virtual string Content { get; set; }


    /// <summary>
    /// 创建人
    /// </summary>
    [Display(Name = "创建人"), DisplayName("创建人")]
    [SugarColumn(ColumnDescription = "创建人", DefaultValue = "0", IsNullable = false, IsOnlyIgnoreUpdate = true)]
    public virtual long CreateBy { get; set; }


    /// <summary>
    /// 创建时间
    /// </summary>
    [Display(Name = "创建时间"), DisplayName("创建时间")]
    [SugarColumn(ColumnDescription = "创建时间", DefaultValue = "1753-01-01 00:00:00", IsNullable = false, IsOnlyIgnoreUpdate = true)]
    public virtual DateTime CreateTime { get; set; }


    /// <summary>
    /// 修改人
    /// </summary>
    [Display(Name = "修改人"), DisplayName("修改人")]
    [SugarColumn(ColumnDescription = "修改人", DefaultValue = "0", IsNullable = false)]
    public virtual long ModifyBy { get; set; }


    /// <summary>
    /// 修改时间
    /// </summary>
    [Display(Name = "修改时间"), DisplayName("修改时间")]
    [SugarColumn(ColumnDescription = "修改时间", DefaultValue = "1753-01-01 00:00:00", IsNullable = false)]
    public virtual DateTime ModifyTime { get; set; }
    #endregion
}
#endregion
