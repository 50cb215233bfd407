// Stand-in for SqlSugar (not served): the client, and the update and insert builders handed on to EF Core (ExecuteUpdate, SaveChanges).
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;

namespace SqlSugar;

/// <summary>数据库客户端</summary>
public interface ISqlSugarClient
{
    ISugarQueryable<T> Queryable<T>() where T : class;
}

/// <summary>基于 EF Core 的客户端</summary>
public class SqlSugarClient(DbContext db) : ISqlSugarClient
{
    public ISugarQueryable<T> Queryable<T>() where T : class => new SugarQueryable<T>(db, db.Set<T>());
}

/// <summary>更新</summary>
public interface IUpdateable<T>
{
    /// <summary>只更新这些列：it => new { it.A, it.B } 或 it => it.A</summary>
    IUpdateable<T> UpdateColumns(Expression<Func<T, object>> columns);
    /// <summary>ignoreAllNullColumns：跳过该实体上为 null 的列（其余参数保持默认行为）</summary>
    IUpdateable<T> IgnoreColumns(bool ignoreAllNullColumns, bool isOffIdempotent = false, bool ignoreAllDefaultValue = false, bool useLine = false, bool ignoreAllTimeColumn = false);
    IUpdateable<T> IgnoreNullColumns(bool ignoreAllNullColumns = true);
    /// <summary>执行前先对每个实体应用</summary>
    IUpdateable<T> ReSetValue(Action<T> setValue);
    IUpdateable<T> Where(Expression<Func<T, bool>> expression);
    /// <summary>返回受影响行数</summary>
    Task<int> ExecuteCommandAsync(CancellationToken cancellationToken = default);
}

/// <summary>插入</summary>
public interface IInsertable<T>
{
    /// <summary>返回插入行数</summary>
    Task<int> ExecuteCommandAsync(CancellationToken cancellationToken = default);
}

/// <summary>按主键逐个更新实体（EF Core ExecuteUpdate）</summary>
public class SugarUpdateable<T>(DbContext db, IEnumerable<T> entities) : IUpdateable<T> where T : class
{
    private List<string> _columns;
    private bool _ignoreNull;
    private Action<T> _reset;
    private readonly List<Expression<Func<T, bool>>> _where = [];

    public IUpdateable<T> UpdateColumns(Expression<Func<T, object>> columns)
    {
        var body = SugarQueryable<T>.StripConvert(columns.Body);
        _columns = body is NewExpression n ? n.Arguments.Select(a => ((MemberExpression)SugarQueryable<T>.StripConvert(a)).Member.Name).ToList() : [((MemberExpression)body).Member.Name];
        return this;
    }

    public IUpdateable<T> IgnoreColumns(bool ignoreAllNullColumns, bool isOffIdempotent = false, bool ignoreAllDefaultValue = false, bool useLine = false, bool ignoreAllTimeColumn = false)
    {
        // Only the null flag is kept; passing ignoreAllDefaultValue true still writes zero and
        // default values, which SqlSugar would leave out of the update.
        _ignoreNull = ignoreAllNullColumns;
        return this;
    }

    public IUpdateable<T> IgnoreNullColumns(bool ignoreAllNullColumns = true) => IgnoreColumns(ignoreAllNullColumns);

    public IUpdateable<T> ReSetValue(Action<T> setValue)
    {
        _reset = setValue;
        return this;
    }

    public IUpdateable<T> Where(Expression<Func<T, bool>> expression)
    {
        _where.Add(expression);
        return this;
    }

    public async Task<int> ExecuteCommandAsync(CancellationToken cancellationToken = default)
    {
        var entityType = db.Model.FindEntityType(typeof(T))!;
        var key = entityType.FindPrimaryKey()!.Properties[0].Name;
        var properties = entityType.GetProperties()
            .Where(p => p.Name != key && p.PropertyInfo?.GetCustomAttribute<SugarColumnAttribute>()?.IsOnlyIgnoreUpdate != true)
            .Where(p => _columns == null || _columns.Contains(p.Name))
            .Select(p => p.PropertyInfo!).ToList();
        var setProperty = typeof(UpdateSettersBuilder<T>).GetMethods()
            .First(m => m.Name == nameof(UpdateSettersBuilder<T>.SetProperty) && m.GetParameters()[1].ParameterType.IsGenericParameter);
        var rows = 0;
        foreach (var entity in entities)
        {
            _reset?.Invoke(entity);
            // The key is read as long, so an entity with an int, string or Guid key throws here,
            // while SqlSugar updates by a primary key of any type.
            var id = (long)typeof(T).GetProperty(key)!.GetValue(entity)!;
            var query = db.Set<T>().Where(e => EF.Property<long>(e, key) == id);
            foreach (var where in _where) query = query.Where(where);
            var columns = properties.Where(p => !_ignoreNull || p.GetValue(entity) != null).ToList();
            if (columns.Count == 0) continue;
            rows += await query.ExecuteUpdateAsync(setters =>
            {
                foreach (var column in columns)
                {
                    var e = Expression.Parameter(typeof(T), "e");
                    setProperty.MakeGenericMethod(column.PropertyType)
                        .Invoke(setters, [Expression.Lambda(Expression.Property(e, column), e), column.GetValue(entity)]);
                }
            }, cancellationToken);
        }
        return rows;
    }
}

/// <summary>插入实体（EF Core SaveChanges）</summary>
public class SugarInsertable<T>(DbContext db, IEnumerable<T> entities) : IInsertable<T> where T : class
{
    public async Task<int> ExecuteCommandAsync(CancellationToken cancellationToken = default)
    {
        var list = entities.ToList();
        db.Set<T>().AddRange(list);
        try
        {
            return await db.SaveChangesAsync(cancellationToken);
        }
        finally
        {
            foreach (var entity in list) db.Entry(entity).State = EntityState.Detached;
        }
    }
}
