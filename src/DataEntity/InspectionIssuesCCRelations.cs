using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RenneVik.Attributes;

namespace RenneVik.SuCo.DataEntity;
#region 巡检问题抄送人关联数据模型实体类

/// <summary>
/// 巡检问题抄送人关联数据模型实体类
/// <altername>InspectionIssuesCCRelations</altername>
/// </summary>
[SugarTable("InspectionIssuesCCRelations", "巡检问题抄送人关联表"), Table("InspectionIssuesCCRelations")]
[Description("巡检问题抄送人关联数据模型实体类")]
[DisplayName("巡检问题抄送人关联数据模型实体类")]
[SysTable]
[Serializable]
public class InspectionIssuesCCRelations : IDataEntity, IBaseId
{
    #region ============ 属性

    /// <summary>
    /// 编号
    /// </summary>
    [Key, Required, Display(Name = ""), DisplayName("")]
    [SugarColumn(ColumnDescription = "", IsPrimaryKey = true)]
    public virtual long Id { get; set; }


    /// <summary>
    /// 巡检问题ID
    /// </summary>
    [Display(Name = "巡检问题ID"), DisplayName("巡检问题ID")]
    [SugarColumn(ColumnDescription = "巡检问题ID", DefaultValue = "0", IsNullable = false)]
    public virtual long IIId { get; set; }


    /// <summary>
    /// 人员ID
    /// </summary>
    [Display(Name = "人员ID"), DisplayName("人员ID")]
    [SugarColumn(ColumnDescription = "人员ID", DefaultValue = "0", IsNullable = false)]
    public virtual long UserId { get; set; }


    /// <summary>
    /// 人员姓名
    /// </summary>
    [Display(Name = "人员姓名"), DisplayName("人员姓名")]
    [SugarColumn(ColumnDescription = "人员姓名", DefaultValue = "", Length = 256, IsNullable = false)]
    [MaxLength(256)]
    public virtual string UserName { get; set; }


    /// <summary>
    /// 岗位名称
    /// </summary>
    [Display(Name = "岗位名称"), DisplayName("岗位名称")]
    [SugarColumn(ColumnDescription = "岗位名称", DefaultValue = "", Length = 512, IsNullable = false)]
    [MaxLength(512)]
    public virtual string PositionName { get; set; }


    /// <summary>
    /// 来源
    /// </summary>
    [Display(Name = "来源"), DisplayName("来源")]
    [SugarColumn(ColumnDescription = "来源(1:咨询巡检，2：工程报检)", DefaultValue = "1", IsNullable = false)]
    public virtual int SourceType { get; set; }
    #endregion
}
#endregion
