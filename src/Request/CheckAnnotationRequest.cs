namespace RenneVik.SuCo.Request;

/// <summary>
/// 检查批注主键请求
/// </summary>
[Description("检查批注主键请求"), DisplayName("检查批注主键请求")]
public class KeyCheckAnnotationRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }
}

/// <summary>
/// 设置检查批注请求
/// </summary>
[Description("设置检查批注请求"), DisplayName("设置检查批注请求")]
public class SetCheckAnnotationRequest
{
    /// <summary>
    /// 主键
    /// </summary>
    [DisplayName("主键")]
    public long Id { get; set; }

    /// <summary>
    /// 批注标题
    /// </summary>
    [DisplayName("批注标题")]
    public string? Title { get; set; }

    /// <summary>
    /// 批注内容
    /// </summary>
    [DisplayName("批注内容")]
    public string? Content { get; set; }
}

/// <summary>
/// 检查批注分页查询请求
/// </summary>
[Description("检查批注分页查询请求"), DisplayName("检查批注分页查询请求")]
public class PageCheckAnnotationRequest : PageRequest
{
}

/// <summary>
/// 检查批注列表查询请求
/// </summary>
[Description("检查批注列表查询请求"), DisplayName("检查批注列表查询请求")]
public class ListCheckAnnotationRequest
{
}
