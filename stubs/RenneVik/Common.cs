// Stand-in for the maker's RenneVik framework (not served): error codes, sync status, localization, extensions, SysTable.
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace RenneVik.Enums
{
    /// <summary>错误码</summary>
    public enum ErrorCode
    {
        [Description("参数不能为空")] d1000,
        [Description("数据不存在")] d1005,
        [Description("数据不存在，无法删除")] d1020,
        [Description("参数错误")] D0007,
        [Description("请求参数不能为空")] D1002,
        [Description("整改记录不存在")] D2055,
        [Description("请求参数不能为空")] D4000,
        [Description("数据不存在")] D4005,
        [Description("请求参数错误")] D9999,
        [Description("请求参数错误")] R0001,
        [Description("数据不存在")] R0005,
    }

    /// <summary>同步状态</summary>
    public enum SyncStatus
    {
        [Description("失败")] Fail = 0,
        [Description("成功")] Success = 1,
    }
}

namespace RenneVik.Localization
{
    /// <summary>本地化文本（单一语言）</summary>
    public static class L
    {
        /// <summary>取得键对应的文本</summary>
        public static string Get(string key, string text) => text;
    }
}

namespace RenneVik.Attributes
{
    /// <summary>系统表标记</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SysTableAttribute : Attribute { }
}

namespace RenneVik.Extensions
{
    /// <summary>通用扩展</summary>
    public static class ObjectExtensions
    {
        /// <summary>是否有值：null、空白字符串、空集合及值类型默认值均为 false</summary>
        public static bool HasVal<T>(this T value)
        {
            object o = value;
            return o switch
            {
                null => false,
                string s => !string.IsNullOrWhiteSpace(s),
                IEnumerable e => e.GetEnumerator().MoveNext(),
                _ => !o.GetType().IsValueType || !o.Equals(Activator.CreateInstance(o.GetType())),
            };
        }

        /// <summary>字符串是否为空白</summary>
        public static bool IsEmpty(this string value) => string.IsNullOrWhiteSpace(value);

        /// <summary>枚举的描述文本</summary>
        public static string GetDescription(this Enum value) =>
            value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
    }
}
