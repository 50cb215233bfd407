/*
 * Builds value/text tags for an enum: one per distinct value, the text being the member's
 * [Description] or else its name.
 */
using System.Reflection;

namespace RenneVik.SuCo.Service.Dto;

/// <summary>
/// 枚举标签
/// </summary>
[Description("枚举标签"), DisplayName("枚举标签")]
public class TagEnumDto
{
    /// <summary>
    /// 枚举值
    /// </summary>
    [DisplayName("枚举值")]
    public int Value { get; set; }

    /// <summary>
    /// 枚举描述
    /// </summary>
    [DisplayName("枚举描述")]
    public string Text { get; set; }

    /// <summary>
    /// 获取枚举的标签：每个不同的值一个标签，多个名称同值时取先声明的名称的描述
    /// </summary>
    /// <typeparam name="T">枚举类型</typeparam>
    /// <returns></returns>
    public static List<TagEnumDto> GetTags<T>() where T : struct, Enum
    {
        // GroupBy keeps first-seen order, so sorting by MetadataToken decides each group's first
        // member; a long or uint member above Int32.MaxValue makes Convert.ToInt32 throw
        // OverflowException.
        return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
            .OrderBy(f => f.MetadataToken)
            .GroupBy(f => Convert.ToInt32(f.GetValue(null)))
            .Select(g => new TagEnumDto
            {
                Value = g.Key,
                Text = g.First().GetCustomAttribute<DescriptionAttribute>()?.Description ?? g.First().Name,
            })
            .ToList();
    }
}
