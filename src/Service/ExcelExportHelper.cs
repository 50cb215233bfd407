using MiniExcelLibs;

namespace RenneVik.SuCo.Service;

/// <summary>
/// Excel 导出帮助类
/// </summary>
public static class ExcelExportHelper
{
    /// <summary>
    /// 按列映射把数据写成 xlsx：每个映射一列（表头为键），每条数据一行
    /// </summary>
    /// <typeparam name="T">数据类型</typeparam>
    /// <param name="items">数据</param>
    /// <param name="fileName">文件名</param>
    /// <param name="columns">列映射：表头 → 取值函数</param>
    /// <returns>xlsx 内容</returns>
    public static byte[] ExportToExcelAsync<T>(IEnumerable<T> items, string fileName, Dictionary<string, Func<T, object>> columns)
    {
        var rows = items.Select(item => columns.ToDictionary(c => c.Key, c => c.Value(item))).ToList();
        using var stream = new MemoryStream();
        stream.SaveAs(rows);
        return stream.ToArray();
    }
}
