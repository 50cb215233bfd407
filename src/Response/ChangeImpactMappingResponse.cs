namespace RenneVik.SuCo.Response;

/// <summary>
/// 变更影响关联列表项响应
/// </summary>
[Description("变更影响关联列表项响应"), DisplayName("变更影响关联列表项响应")]
public class ChangeImpactMappingItemResponse
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }

    /// <summary>
    /// 变更主表Id
    /// </summary>
    [DisplayName("变更主表Id")]
    public long DCId { get; set; }

    /// <summary>
    /// 枚举类型
    /// </summary>
    [DisplayName("枚举类型")]
    public long ITId { get; set; }

    /// <summary>
    /// 影响类型名称
    /// </summary>
    [DisplayName("影响类型名称")]
    public string? ImpactTypeName { get; set; }

    /// <summary>
    /// 影响内容
    /// </summary>
    [DisplayName("影响内容")]
    public string? ImpactContext { get; set; }

    /// <summary>
    /// 创建人
    /// </summary>
    [DisplayName("创建人")]
    public long CreateBy { get; set; }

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
}

/// <summary>
/// 变更影响关联响应
/// </summary>
[Description("变更影响关联响应"), DisplayName("变更影响关联响应")]
public class ChangeImpactMappingResponse : ChangeImpactMappingItemResponse
{
}
