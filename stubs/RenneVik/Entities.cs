// Stand-in for the maker's RenneVik framework (not served): the entity interfaces, ValueText, IPagedList and SyncResult.
using RenneVik.Enums;

namespace RenneVik;

/// <summary>实体标记</summary>
public interface IEntity { }

/// <summary>数据实体标记</summary>
public interface IDataEntity { }

/// <summary>主键</summary>
public interface IBaseId { long Id { get; set; } }

/// <summary>创建人</summary>
public interface ICreateBy { long CreateBy { get; set; } }

/// <summary>创建人姓名</summary>
public interface ICreateUserName { string CreateUserName { get; set; } }

/// <summary>创建时间</summary>
public interface ICreateTime { DateTime CreateTime { get; set; } }

/// <summary>修改人</summary>
public interface IModifyBy { long ModifyBy { get; set; } }

/// <summary>修改时间</summary>
public interface IModifyTime { DateTime ModifyTime { get; set; } }

/// <summary>项目Id</summary>
public interface IProjectId { long ProjectId { get; set; } }

/// <summary>企业Id</summary>
public interface IOwnerId { long OwnerId { get; set; } }

/// <summary>备注</summary>
public interface INotes { string Notes { get; set; } }

/// <summary>值/文本</summary>
public class ValueText<T>
{
    public T Value { get; set; }
    public string Text { get; set; }
}

/// <summary>值/文本</summary>
public class ValueText<TValue, TText>
{
    public TValue Value { get; set; }
    public TText Text { get; set; }
}

/// <summary>分页结果</summary>
public interface IPagedList<T>
{
    int PageNum { get; }
    int PageSize { get; }
    long TotalCount { get; }
    IList<T> Items { get; }
}

/// <summary>分页结果</summary>
public class PagedList<T>(int pageNum, int pageSize, long totalCount, IList<T> items) : IPagedList<T>
{
    public int PageNum { get; } = pageNum;
    public int PageSize { get; } = pageSize;
    public long TotalCount { get; } = totalCount;
    public IList<T> Items { get; } = items;
}

/// <summary>数据同步结果</summary>
public class SyncResult
{
    public string TableName { get; set; }
    public long Id { get; set; }
    public long BusinessId { get; set; }
    public SyncStatus SyncStatus { get; set; }

    public static SyncResult Success(string tableName, long id, long businessId) => new() { TableName = tableName, Id = id, BusinessId = businessId, SyncStatus = SyncStatus.Success };

    public static SyncResult Fail(string tableName, long id, long businessId) => new() { TableName = tableName, Id = id, BusinessId = businessId, SyncStatus = SyncStatus.Fail };
}
