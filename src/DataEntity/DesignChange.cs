using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RenneVik.Attributes;

namespace RenneVik.SuCo.DataEntity;
#region 存储变更单基本信息，作为全流程核心关联数据模型实体类

/// <summary>
/// 存储变更单基本信息，作为全流程核心关联数据模型实体类
/// <altername>DesignChange</altername>
/// </summary>
[SugarTable("DesignChange", "存储变更单基本信息，作为全流程核心关联表"), Table("DesignChange")]
[Description("存储变更单基本信息，作为全流程核心关联数据模型实体类")]
[DisplayName("存储变更单基本信息，作为全流程核心关联数据模型实体类")]
[SysTable]
[Serializable]
[SugarIndex("IX_{table}_OWNER", nameof(OwnerId), OrderByType.Asc, nameof(ProjectId), OrderByType.Asc)]
public class DesignChange : IProjectId, IEntity, IOwnerId, IDataEntity, IBaseId, INotes, ICreateBy, ICreateTime, IModifyBy, IModifyTime
{
    #region ============ 属性

    /// <summary>
    /// 编号
    /// </summary>
    [Key, Required, Display(Name = ""), DisplayName("")]
    [SugarColumn(ColumnDescription = "", IsPrimaryKey = true)]
    public virtual long Id { get; set; }


    /// <summary>
    /// 变更单号
    /// </summary>
    [Display(Name = "变更单号"), DisplayName("变更单号")]
    [SugarColumn(ColumnDescription = "变更单号", DefaultValue = "", Length = 64, IsNullable = false)]
    [MaxLength(64)]
    public virtual string ChangeNo { get; set; }


    /// <summary>
    /// 变更标题
    /// </summary>
    [Display(Name = "变更标题"), DisplayName("变更标题")]
    [SugarColumn(ColumnDescription = "变更标题", DefaultValue = "", Length = 1024, IsNullable = false)]
    [MaxLength(1024)]
    public virtual string Title { get; set; }


    /// <summary>
    /// 关联分部分项表ID
    /// </summary>
    [Display(Name = "关联分部分项表ID"), DisplayName("关联分部分项表ID")]
    [SugarColumn(ColumnDescription = "关联分部分项表ID", DefaultValue = "0", IsNullable = false)]
    public virtual long DId { get; set; }


    /// <summary>
    /// 关联分部分项表名称
    /// </summary>
    [Display(Name = "关联分部分项表名称"), DisplayName("关联分部分项表名称")]
    [SugarColumn(ColumnDescription = "关联分部分项表名称", DefaultValue = "", Length = 2048)]
    [MaxLength(2048)]
    public virtual string DepartmentName { get; set; }


    /// <summary>
    /// 变更状态 这里是经理确认操作
    /// </summary>
    [Display(Name = "变更状态 这里是经理确认操作"), DisplayName("变更状态 这里是经理确认操作")]
    [SugarColumn(ColumnDescription = "变更状态 这里是经理确认操作（0、待确认，1确认，-1 驳回）", DefaultValue = "0", IsNullable = false)]
    public virtual int Status { get; set; }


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
    /// 位置坐标 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID
    /// </summary>
    [Display(Name = "位置坐标 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID"), DisplayName("位置坐标 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID")]
    [SugarColumn(ColumnDescription = "位置坐标[0,0] 第一个0表示经度/楼栋ID,第二个0表示纬度/楼层ID", DefaultValue = "[0,0]", Length = 128, IsNullable = false)]
    [MaxLength(128)]
    public virtual string LatAndLong { get; set; }


    /// <summary>
    /// 影响区域
    /// </summary>
    [Display(Name = "影响区域"), DisplayName("影响区域")]
    [SugarColumn(ColumnDescription = "影响区域", DefaultValue = "", Length = 1024, IsNullable = false)]
    [MaxLength(1024)]
    public virtual string AffectedArea { get; set; }


    /// <summary>
    /// 变更原因
    /// </summary>
    [Display(Name = "变更原因"), DisplayName("变更原因")]
    [SugarColumn(ColumnDescription = "变更原因", DefaultValue = "", Length = 4096, IsNullable = false)]
    [MaxLength(4096)]
    public virtual string ReasonChange { get; set; }


    /// <summary>
    /// 变更描述
    /// </summary>
    [Display(Name = "变更描述"), DisplayName("变更描述")]
    [SugarColumn(ColumnDescription = "变更描述", DefaultValue = "", Length = 4096, IsNullable = false)]
    [MaxLength(4096)]
    public virtual string Notes { get; set; }


    /// <summary>
    /// 变更前附件
    /// </summary>
    [Display(Name = "变更前附件"), DisplayName("变更前附件")]
    [SugarColumn(ColumnDescription = "变更前附件", DefaultValue = "", Length = 4096, IsNullable = false)]
    [MaxLength(4096)]
    public virtual string BeginAttachment { get; set; }


    /// <summary>
    /// 变更后附件
    /// </summary>
    [Display(Name = "变更后附件"), DisplayName("变更后附件")]
    [SugarColumn(ColumnDescription = "变更后附件", DefaultValue = "", Length = 4096, IsNullable = false)]
    [MaxLength(4096)]
    public virtual string EndAttachment { get; set; }


    /// <summary>
    /// 确认人姓名
    /// </summary>
    [Display(Name = "确认人姓名"), DisplayName("确认人姓名")]
    [SugarColumn(ColumnDescription = "确认人姓名", DefaultValue = "", Length = 256, IsNullable = false)]
    [MaxLength(256)]
    public virtual string ConfirmName { get; set; }


    /// <summary>
    /// 确认人
    /// </summary>
    [Display(Name = "确认人"), DisplayName("确认人")]
    [SugarColumn(ColumnDescription = "确认人", DefaultValue = "0", IsNullable = false)]
    public virtual long ConfirmId { get; set; }


    /// <summary>
    /// 确认时间
    /// </summary>
    [Display(Name = "确认时间"), DisplayName("确认时间")]
    [SugarColumn(ColumnDescription = "确认时间", DefaultValue = "1753-01-01 00:00:00", IsNullable = false)]
    public virtual DateTime ConfirmTime { get; set; }


    /// <summary>
    /// 确认人岗位
    /// </summary>
    [Display(Name = "确认人岗位"), DisplayName("确认人岗位")]
    [SugarColumn(ColumnDescription = "确认人岗位", DefaultValue = "", Length = 512)]
    [MaxLength(512)]
    public virtual string ConfirmPositionName { get; set; }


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
    [SugarColumn(ColumnDescription = "项目Id", DefaultValue = "0")]
    public virtual long ProjectId { get; set; }


    /// <summary>
    /// 创建人姓名
    /// </summary>
    [Display(Name = "创建人姓名"), DisplayName("创建人姓名")]
    [SugarColumn(ColumnDescription = "创建人姓名", DefaultValue = "", Length = 256, IsNullable = false)]
    [MaxLength(256)]
    public virtual string CreateByName { get; set; }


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
    [SugarColumn(ColumnDescription = "创建人岗位", DefaultValue = "", Length = 512)]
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
