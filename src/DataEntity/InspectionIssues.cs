using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RenneVik.Attributes;

namespace RenneVik.SuCo.DataEntity;
#region 巡检问题主数据模型实体类

/// <summary>
/// 巡检问题主数据模型实体类
/// <altername>InspectionIssues</altername>
/// </summary>
[SugarTable("InspectionIssues", "巡检问题主表"), Table("InspectionIssues")]
[Description("巡检问题主数据模型实体类")]
[DisplayName("巡检问题主数据模型实体类")]
[SysTable]
[Serializable]
[SugarIndex("IX_{table}_OWNER", nameof(OwnerId), OrderByType.Asc, nameof(ProjectId), OrderByType.Asc)]
public class InspectionIssues : IProjectId, IEntity, IOwnerId, IDataEntity, IBaseId, ICreateBy, ICreateUserName, ICreateTime, IModifyBy, IModifyTime
{
    #region ============ 属性

    /// <summary>
    /// 编号
    /// </summary>
    [Key, Required, Display(Name = ""), DisplayName("")]
    [SugarColumn(ColumnDescription = "", IsPrimaryKey = true)]
    public virtual long Id { get; set; }


    /// <summary>
    /// 企业Id
    /// </summary>
    [Display(Name = "企业Id"), DisplayName("企业Id")]
    [SugarColumn(ColumnDescription = "企业Id", DefaultValue = "0", IsNullable = false)]
    public virtual long OwnerId { get; set; }


    /// <summary>
    /// 项目Id
    /// </summary>
    [Display(Name = "项目Id"), DisplayName("项目Id")]
    [SugarColumn(ColumnDescription = "项目Id", DefaultValue = "0", IsNullable = false)]
    public virtual long ProjectId { get; set; }


    /// <summary>
    /// 标题
    /// </summary>
    [Display(Name = "标题"), DisplayName("标题")]
    [SugarColumn(ColumnDescription = "标题", DefaultValue = "", Length = 512, IsNullable = false)]
    [MaxLength(512)]
    public virtual string Title { get; set; }


    /// <summary>
    /// 位置所属类型
    /// </summary>
    [Display(Name = "位置所属类型"), DisplayName("位置所属类型")]
    [SugarColumn(ColumnDescription = "位置所属类型(0、地图经纬度，1、楼栋楼层主键Id)", DefaultValue = "0", IsNullable = false)]
    public virtual int AddressType { get; set; }


    /// <summary>
    /// 变更位置
    /// </summary>
    [Display(Name = "变更位置"), DisplayName("变更位置")]
    [SugarColumn(ColumnDescription = "变更位置", DefaultValue = "", Length = 1024, IsNullable = false)]
    [MaxLength(1024)]
    public virtual string Address { get; set; }


    /// <summary>
    /// 所在位置 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID
    /// </summary>
    [Display(Name = "所在位置 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID"), DisplayName("所在位置 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID")]
    [SugarColumn(ColumnDescription = "所在位置[0,0] 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID", DefaultValue = "[0,0]", Length = 128, IsNullable = false)]
    [MaxLength(128)]
    public virtual string LatAndLong { get; set; }


    /// <summary>
    /// 状态；2：已确认；3：待整改；4：已整改待审核；5：已验收；6：已关闭）
    /// </summary>
    [Display(Name = "状态；2：已确认；3：待整改；4：已整改待审核；5：已验收；6：已关闭）"), DisplayName("状态；2：已确认；3：待整改；4：已整改待审核；5：已验收；6：已关闭）")]
    [SugarColumn(ColumnDescription = "状态（-1：驳回；0： 待确认（问题上报）；2：已确认（现场经理审核）；3：待整改；4：已整改待审核（整改上报）；5：已验收；6：已关闭）", DefaultValue = "0", IsNullable = false)]
    public virtual int State { get; set; }


    /// <summary>
    /// 描述
    /// </summary>
    [Display(Name = "描述"), DisplayName("描述")]
    [SugarColumn(ColumnDescription = "描述", DefaultValue = "", Length = 4096, IsNullable = false)]
    [MaxLength(4096)]
    public virtual string Description { get; set; }


    /// <summary>
    /// 整改措施
    /// </summary>
    [Display(Name = "整改措施"), DisplayName("整改措施")]
    [SugarColumn(ColumnDescription = "整改措施", DefaultValue = "", Length = 4096, IsNullable = false)]
    [MaxLength(4096)]
    public virtual string RectificationMeasures { get; set; }


    /// <summary>
    /// 附件
    /// </summary>
    [Display(Name = "附件"), DisplayName("附件")]
    [SugarColumn(ColumnDescription = "附件", DefaultValue = "", Length = 4096)]
    [MaxLength(4096)]
    public virtual string Attachment { get; set; }


    /// <summary>
    /// 整改负责人
    /// </summary>
    [Display(Name = "整改负责人"), DisplayName("整改负责人")]
    [SugarColumn(ColumnDescription = "整改负责人", DefaultValue = "0", IsNullable = false)]
    public virtual long RectificationId { get; set; }


    /// <summary>
    /// 整改负责人姓名
    /// </summary>
    [Display(Name = "整改负责人姓名"), DisplayName("整改负责人姓名")]
    [SugarColumn(ColumnDescription = "整改负责人姓名", DefaultValue = "", Length = 256)]
    [MaxLength(256)]
    public virtual string RectificationName { get; set; }


    /// <summary>
    /// 整改负责人岗位
    /// </summary>
    [Display(Name = "整改负责人岗位"), DisplayName("整改负责人岗位")]
    [SugarColumn(ColumnDescription = "整改负责人岗位", DefaultValue = "", Length = 512)]
    [MaxLength(512)]
    public virtual string RectificationPositionName { get; set; }


    /// <summary>
    /// 整改截至时间
    /// </summary>
    [Display(Name = "整改截至时间"), DisplayName("整改截至时间")]
    [SugarColumn(ColumnDescription = "整改截至时间", DefaultValue = "1753-01-01 00:00:00", IsNullable = false)]
    public virtual DateTime RectificationEndTime { get; set; }


    /// <summary>
    /// 整改提交时间
    /// </summary>
    [Display(Name = "整改提交时间"), DisplayName("整改提交时间")]
    [SugarColumn(ColumnDescription = "整改提交时间", DefaultValue = "1753-01-01 00:00:00", IsNullable = false)]
    public virtual DateTime RectificationApplyTime { get; set; }


    /// <summary>
    /// 审核意见
    /// </summary>
    [Display(Name = "审核意见"), DisplayName("审核意见")]
    [SugarColumn(ColumnDescription = "审核意见", DefaultValue = "", Length = 4096, IsNullable = false)]
    [MaxLength(4096)]
    public virtual string ReviewComments { get; set; }


    /// <summary>
    /// 整改说明
    /// </summary>
    [Display(Name = "整改说明"), DisplayName("整改说明")]
    [SugarColumn(ColumnDescription = "整改说明", DefaultValue = "", Length = 4096, IsNullable = false)]
    [MaxLength(4096)]
    public virtual string RectificationDescribe { get; set; }


    /// <summary>
    /// 创建人姓名
    /// </summary>
    [Display(Name = "创建人姓名"), DisplayName("创建人姓名")]
    [SugarColumn(ColumnDescription = "创建人姓名", DefaultValue = "", Length = 256, IsNullable = false)]
    [MaxLength(256)]
    public virtual string CreateUserName { get; set; }


    /// <summary>
    /// 创建人
    /// </summary>
    [Display(Name = "创建人"), DisplayName("创建人")]
    [SugarColumn(ColumnDescription = "创建人", DefaultValue = "0", IsNullable = false, IsOnlyIgnoreUpdate = true)]
    public virtual long CreateBy { get; set; }


    /// <summary>
    /// 创建日期
    /// </summary>
    [Display(Name = "创建日期"), DisplayName("创建日期")]
    [SugarColumn(ColumnDescription = "创建日期", DefaultValue = "1753-01-01 00:00:00", IsNullable = false, IsOnlyIgnoreUpdate = true)]
    public virtual DateTime CreateTime { get; set; }


    /// <summary>
    /// 创建人岗位
    /// </summary>
    [Display(Name = "创建人岗位"), DisplayName("创建人岗位")]
    [SugarColumn(ColumnDescription = "创建人岗位", DefaultValue = "", Length = 512, IsNullable = false)]
    [MaxLength(512)]
    public virtual string PositionName { get; set; }


    /// <summary>
    /// 修改人
    /// </summary>
    [Display(Name = "修改人"), DisplayName("修改人")]
    [SugarColumn(ColumnDescription = "修改人", DefaultValue = "0", IsNullable = false)]
    public virtual long ModifyBy { get; set; }


    /// <summary>
    /// 修改日期
    /// </summary>
    [Display(Name = "修改日期"), DisplayName("修改日期")]
    [SugarColumn(ColumnDescription = "修改日期", DefaultValue = "1753-01-01 00:00:00", IsNullable = false)]
    public virtual DateTime ModifyTime { get; set; }
    #endregion
}
#endregion
