// Stand-in for the maker's RenneVik.DataAccess.SqlSugar (not served): the repository, ordering and paging helpers, and [UnitOfWork].
using System.Linq.Expressions;
using DotNetCore.CAP.Internal;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.Authentification.Client;
using RenneVik.Request;
using SqlSugar;

namespace RenneVik.DataAccess.SqlSugar;

/// <summary>仓储</summary>
public interface ISqlSugarRepository<T> where T : class, new()
{
    ISugarQueryable<T> AsQueryable();
    ISqlSugarClient AsSugarClient();
    IUpdateable<T> AsUpdateable(T entity);
    IUpdateable<T> AsUpdateable(List<T> entities);
    IInsertable<T> AsInsertable(T entity);
    Task<bool> IsAnyAsync(Expression<Func<T, bool>> whereExpression, CancellationToken cancellationToken = default);
    /// <summary>没有时返回 null</summary>
    Task<T> GetByIdAsync(long id, CancellationToken cancellationToken = default);
    /// <summary>删除了行时返回 true</summary>
    Task<bool> DeleteAsync(Expression<Func<T, bool>> whereExpression, CancellationToken cancellationToken = default);
    Task<bool> InsertAsync(T entity, CancellationToken cancellationToken = default);
    Task<bool> InsertRangeAsync(List<T> entities, CancellationToken cancellationToken = default);
}

/// <summary>基于 EF Core 的仓储：新实体补上主键与审计字段</summary>
public class SqlSugarRepository<T>(SugarDbContext db, IUserManager user) : ISqlSugarRepository<T> where T : class, new()
{
    private static readonly SnowflakeId Ids = new();

    public ISugarQueryable<T> AsQueryable() => new SugarQueryable<T>(db, db.Set<T>());

    public ISqlSugarClient AsSugarClient() => new SqlSugarClient(db);

    public IUpdateable<T> AsUpdateable(T entity) => new SugarUpdateable<T>(db, [entity]);

    public IUpdateable<T> AsUpdateable(List<T> entities) => new SugarUpdateable<T>(db, entities);

    public IInsertable<T> AsInsertable(T entity) => new SugarInsertable<T>(db, [Prepare(entity)]);

    public Task<bool> IsAnyAsync(Expression<Func<T, bool>> whereExpression, CancellationToken cancellationToken = default)
        => db.Set<T>().AnyAsync(whereExpression, cancellationToken);

    public Task<T> GetByIdAsync(long id, CancellationToken cancellationToken = default)
    {
        var key = db.Model.FindEntityType(typeof(T))!.FindPrimaryKey()!.Properties[0].Name;
        return db.Set<T>().FirstOrDefaultAsync(e => EF.Property<long>(e, key) == id, cancellationToken);
    }

    public async Task<bool> DeleteAsync(Expression<Func<T, bool>> whereExpression, CancellationToken cancellationToken = default)
        => await db.Set<T>().Where(whereExpression).ExecuteDeleteAsync(cancellationToken) > 0;

    public async Task<bool> InsertAsync(T entity, CancellationToken cancellationToken = default)
        => await AsInsertable(entity).ExecuteCommandAsync(cancellationToken) > 0;

    public async Task<bool> InsertRangeAsync(List<T> entities, CancellationToken cancellationToken = default)
        => await new SugarInsertable<T>(db, entities.Select(Prepare)).ExecuteCommandAsync(cancellationToken) > 0;

    private T Prepare(T entity)
    {
        var now = DateTime.Now;
        if (entity is IBaseId { Id: 0 } id) id.Id = Ids.NextId();
        if (entity is ICreateBy { CreateBy: 0 } createBy) createBy.CreateBy = user.UserId;
        if (entity is ICreateUserName createUserName && string.IsNullOrEmpty(createUserName.CreateUserName)) createUserName.CreateUserName = user.RealName;
        if (entity is ICreateTime createTime && createTime.CreateTime <= new DateTime(1753, 1, 1)) createTime.CreateTime = now;
        if (entity is IModifyBy { ModifyBy: 0 } modifyBy) modifyBy.ModifyBy = user.UserId;
        if (entity is IModifyTime modifyTime && modifyTime.ModifyTime <= new DateTime(1753, 1, 1)) modifyTime.ModifyTime = now;
        return entity;
    }
}

/// <summary>排序与分页</summary>
public static class SugarQueryableExtensions
{
    /// <summary>按请求的排序字段（"属性名" 或 "属性名 desc"）排序；为空时不改变顺序</summary>
    public static ISugarQueryable<T> OrderBuilder<T>(this ISugarQueryable<T> queryable, PageRequest request)
    {
        var parts = request?.Sort?.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var property = parts?.Length > 0 ? typeof(T).GetProperties().FirstOrDefault(p => p.Name.Equals(parts[0], StringComparison.OrdinalIgnoreCase)) : null;
        if (property == null) return queryable;
        var x = Expression.Parameter(typeof(T), "x");
        var direction = parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase) ? OrderByType.Desc : OrderByType.Asc;
        return (ISugarQueryable<T>)typeof(ISugarQueryable<T>).GetMethod(nameof(ISugarQueryable<T>.OrderBy))!.MakeGenericMethod(property.PropertyType)
            .Invoke(queryable, [Expression.Lambda(Expression.Property(x, property), x), direction])!;
    }

    /// <summary>总数与第 PageNum 页（每页 PageSize 行），映射为 TResult</summary>
    public static Task<IPagedList<TResult>> ToPagedListAsync<TEntity, TResult>(this ISugarQueryable<TEntity> queryable, PageRequest request, CancellationToken cancellationToken = default)
        => queryable.ToPagedListAsync<TResult>(request, cancellationToken);
}

/// <summary>把动作放在一个事务中：正常返回时提交，抛出异常时回滚</summary>
[AttributeUsage(AttributeTargets.Method)]
public class UnitOfWorkAttribute : Attribute, IAsyncActionFilter
{
    public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        var db = context.HttpContext.RequestServices.GetRequiredService<SugarDbContext>();
        await using var transaction = await db.Database.BeginTransactionAsync();
        var executed = await next();
        if (executed.Exception == null) await transaction.CommitAsync();
        else await transaction.RollbackAsync();
    }
}
