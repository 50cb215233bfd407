// Stand-in for SqlSugar (not served): the mapping attributes, OrderByType and SqlFunc, read by the EF Core model below.
namespace SqlSugar;

/// <summary>排序方向</summary>
public enum OrderByType
{
    Asc,
    Desc,
}

/// <summary>表映射</summary>
[AttributeUsage(AttributeTargets.Class)]
public class SugarTableAttribute(string tableName, string tableDescription = null) : Attribute
{
    public string TableName { get; } = tableName;
    public string TableDescription { get; } = tableDescription;
}

/// <summary>列映射</summary>
[AttributeUsage(AttributeTargets.Property)]
public class SugarColumnAttribute : Attribute
{
    public string ColumnDescription { get; set; }
    public bool IsPrimaryKey { get; set; }
    public string DefaultValue { get; set; }
    public bool IsNullable { get; set; }
    public int Length { get; set; }
    /// <summary>只在插入时写入，更新时忽略</summary>
    public bool IsOnlyIgnoreUpdate { get; set; }
}

/// <summary>索引：{table} 换成表名</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class SugarIndexAttribute(string indexName, string fieldName1, OrderByType sortType1, string fieldName2, OrderByType sortType2) : Attribute
{
    public string IndexName { get; } = indexName;
    public string[] Fields { get; } = [fieldName1, fieldName2];
    public bool[] Descending { get; } = [sortType1 == OrderByType.Desc, sortType2 == OrderByType.Desc];
    public bool IsUnique { get; set; }
}

/// <summary>查询函数</summary>
public static class SqlFunc
{
    /// <summary>按参数排序的行号（从 1 开始），只能在 Select 表达式中使用</summary>
    public static int RowNumber(object orderByField) => throw new NotSupportedException("SqlFunc.RowNumber is only valid inside Select");
}
