using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RenneVik.Attributes;

namespace RenneVik.SuCo.DataEntity;
#region 变更影响关联数据模型实体类

/// <summary>
/// 变更影响关联数据模型实体类
/// <altername>ChangeImpactMapping</altername>
/// </summary>
[SugarTable("ChangeImpactMapping", "变更影响关联表"), Table("ChangeImpactMapping")]
[Description("变更影响关联数据模型实体类")]
[DisplayName("变更影响关联数据模型实体类")]
[SysTable]
[Serializable]
public class ChangeImpactMapping : IDataEntity, IBaseId, ICreateBy, ICreateTime, IModifyBy, IModifyTime
{
    #region ============ 属性

    /// <summary>
    /// 编号
    /// </summary>
    [Key, Required, Display(Name = ""), DisplayName("")]
    [SugarColumn(ColumnDescription = "", IsPrimaryKey = true)]
    public virtual long Id { get; set; }

    /// <summary>
    /// 变更主表Id
    /// </summary>
    [Display(Name = "变更主表Id"), DisplayName("变更主表Id")]
    [SugarColumn(ColumnDescription = "变更主表Id", DefaultValue = "0")]
    public virtual long DCId { get; set; }


    /// <summary>
    /// 枚举类型
    /// </summary>
    [Display(Name = "枚举类型"), DisplayName("枚举类型")]
    [SugarColumn(ColumnDescription = "枚举类型", DefaultValue = "0")]
    public virtual long ITId { get; set; }


    /// <summary>
    /// 影响类型名称
    /// </summary>
    [Display(Name = "影响类型名称"), DisplayName("影响类型名称")]
    [SugarColumn(ColumnDescription = "影响类型名称", DefaultValue = "", Length = 256, IsNullable = false)]
    [MaxLength(256)]
    public virtual string ImpactTypeName { get; set; }


    /// <summary>
    /// 影响内容
    /// </summary>
    [Display(Name = "影响内容"), DisplayName("影响内容")]
    [SugarColumn(ColumnDescription = "影响内容", DefaultValue = "", Length = 2048, IsNullable = false)]
    [MaxLength(2048)]
    public virtual string ImpactContext { get; set; }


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
