namespace RenneVik.SuCo.Request;

/// <summary>
/// 变更影响关联主键请求
/// </summary>
[Description("变更影响关联主键请求"), DisplayName("变更影响关联主键请求")]
public class KeyChangeImpactMappingRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }
}

/// <summary>
/// 设置变更影响关联请求
/// </summary>
[Description("设置变更影响关联请求"), DisplayName("设置变更影响关联请求")]
public class SetChangeImpactMappingRequest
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
}

/// <summary>
/// 变更影响关联分页查询请求
/// </summary>
[Description("变更影响关联分页查询请求"), DisplayName("变更影响关联分页查询请求")]
public class PageChangeImpactMappingRequest : PageRequest
{
}

/// <summary>
/// 变更影响关联列表查询请求
/// </summary>
[Description("变更影响关联列表查询请求"), DisplayName("变更影响关联列表查询请求")]
public class ListChangeImpactMappingRequest
{
}
