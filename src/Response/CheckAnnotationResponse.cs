namespace RenneVik.SuCo.Response;

/// <summary>
/// 检查批注列表项响应
/// </summary>
[Description("检查批注列表项响应"), DisplayName("检查批注列表项响应")]
public class CheckAnnotationItemResponse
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
/// 检查批注响应
/// </summary>
[Description("检查批注响应"), DisplayName("检查批注响应")]
public class CheckAnnotationResponse : CheckAnnotationItemResponse
{
}
