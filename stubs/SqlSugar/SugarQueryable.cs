// Stand-in for SqlSugar (not served): ISugarQueryable over an EF Core IQueryable, incl. the two-table InnerJoin form, GroupBy and SqlFunc.RowNumber.
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using RenneVik;
using RenneVik.Request;

namespace SqlSugar;

/// <summary>查询</summary>
public interface ISugarQueryable<T>
{
    ISugarQueryable<T> Where(Expression<Func<T, bool>> expression);
    ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);
    ISugarQueryable<T> OrderBy<TKey>(Expression<Func<T, TKey>> expression, OrderByType type = OrderByType.Asc);
    ISugarQueryable<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> expression);
    /// <summary>按同名属性投影（int 与枚举互转）</summary>
    ISugarQueryable<TResult> Select<TResult>();
    ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression);
    ISugarQueryable<T, T2> InnerJoin<T2>(Expression<Func<T, T2, bool>> joinExpression) where T2 : class;
    /// <summary>分组：随后的 Select 每个不同的键一行</summary>
    ISugarQueryable<T> GroupBy(Expression<Func<T, object>> expression);
    Task<List<T>> ToListAsync(CancellationToken cancellationToken = default);
    Task<T> FirstAsync(CancellationToken cancellationToken = default);
    Task<T> FirstAsync(Expression<Func<T, bool>> expression, CancellationToken cancellationToken = default);
    Task<IPagedList<T>> ToPagedListAsync(int pageNum, int pageSize, CancellationToken cancellationToken = default);
    Task<IPagedList<TResult>> ToPagedListAsync<TResult>(PageRequest request, CancellationToken cancellationToken = default);
}

/// <summary>两表联接查询</summary>
public interface ISugarQueryable<T, T2>
{
    ISugarQueryable<T, T2> Where(Expression<Func<T, T2, bool>> expression);
    ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression);
}

/// <summary>联接后的一行</summary>
public class JoinRow<T, T2>
{
    public T Left { get; set; }
    public T2 Right { get; set; }
}

/// <summary>基于 EF Core 的查询</summary>
public class SugarQueryable<T>(DbContext db, IQueryable<T> query, Action<List<T>> afterLoad = null) : ISugarQueryable<T>
{
    private bool _grouped;

    internal IQueryable<T> Query => query;

    public ISugarQueryable<T> Where(Expression<Func<T, bool>> expression) => new SugarQueryable<T>(db, query.Where(expression), afterLoad) { _grouped = _grouped };

    public ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression) => isWhere ? Where(expression) : this;

    /// <summary>
    /// Each call is a LINQ OrderBy rather than ThenBy, so the latest key becomes the primary sort;
    /// in SqlSugar successive OrderBy calls append further ORDER BY columns.
    /// </summary>
    public ISugarQueryable<T> OrderBy<TKey>(Expression<Func<T, TKey>> expression, OrderByType type = OrderByType.Asc)
        => new SugarQueryable<T>(db, type == OrderByType.Desc ? query.OrderByDescending(expression) : query.OrderBy(expression), afterLoad);

    public ISugarQueryable<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> expression) => OrderBy(expression, OrderByType.Desc);

    public ISugarQueryable<TResult> Select<TResult>() => Select(SameNameProjection<T, TResult>());

    public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression)
    {
        var source = query;
        Action<List<TResult>> numbering = null;
        // SqlFunc.RowNumber(x)：按 x 排序，读出后依次编号 1..n
        if (expression.Body is MemberInitExpression init
            && init.Bindings.OfType<MemberAssignment>().FirstOrDefault(b => StripConvert(b.Expression) is MethodCallExpression m && m.Method.DeclaringType == typeof(SqlFunc)) is { } rowNumber)
        {
            var key = StripConvert(((MethodCallExpression)StripConvert(rowNumber.Expression)).Arguments[0]);
            source = (IQueryable<T>)typeof(Queryable).GetMethods().First(m => m.Name == nameof(Queryable.OrderBy) && m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(T), key.Type).Invoke(null, [source, Expression.Lambda(key, expression.Parameters)])!;
            expression = Expression.Lambda<Func<T, TResult>>(Expression.MemberInit(init.NewExpression, init.Bindings.Where(b => b != rowNumber)), expression.Parameters);
            var member = (PropertyInfo)rowNumber.Member;
            // Row numbers are set in memory after loading, and only ToListAsync runs this, so
            // FirstAsync and the paged queries leave the property at its default; SqlSugar
            // computes ROW_NUMBER() in the SQL instead.
            numbering = rows =>
            {
                for (var i = 0; i < rows.Count; i++) member.SetValue(rows[i], Convert.ChangeType(i + 1, member.PropertyType));
            };
        }
        var projected = source.Select(expression);
        return new SugarQueryable<TResult>(db, _grouped ? projected.Distinct() : projected, numbering);
    }

    public ISugarQueryable<T, T2> InnerJoin<T2>(Expression<Func<T, T2, bool>> joinExpression) where T2 : class
    {
        // (a, b) => keyOfB == keyOfA：按两边的键做等值联接
        var (left, right) = (joinExpression.Parameters[0], joinExpression.Parameters[1]);
        // Only a body that is one equality between a key of each side is handled, as this cast
        // throws for anything else; SqlSugar's InnerJoin accepts any join condition.
        var equal = (BinaryExpression)joinExpression.Body;
        var uses = (Expression e) => new ParameterReplacer(new() { [left] = Expression.Default(left.Type) }).Visit(e) != e;
        var (leftKey, rightKey) = uses(equal.Left) ? (equal.Left, equal.Right) : (equal.Right, equal.Left);
        var row = (Expression<Func<T, T2, JoinRow<T, T2>>>)((l, r) => new JoinRow<T, T2> { Left = l, Right = r });
        var join = Expression.Call(typeof(Queryable), nameof(Queryable.Join), [typeof(T), typeof(T2), leftKey.Type, typeof(JoinRow<T, T2>)],
            query.Expression, db.Set<T2>().AsQueryable().Expression,
            Expression.Quote(Expression.Lambda(leftKey, left)), Expression.Quote(Expression.Lambda(rightKey, right)), Expression.Quote(row));
        return new SugarQueryable<T, T2>(db, query.Provider.CreateQuery<JoinRow<T, T2>>(join));
    }

    /// <summary>
    /// The key expression is not used here; the next Select only applies Distinct to whole
    /// projected rows, whereas SqlSugar emits GROUP BY on the given columns.
    /// </summary>
    public ISugarQueryable<T> GroupBy(Expression<Func<T, object>> expression) => new SugarQueryable<T>(db, query, afterLoad) { _grouped = true };

    public async Task<List<T>> ToListAsync(CancellationToken cancellationToken = default)
    {
        var rows = await query.ToListAsync(cancellationToken);
        afterLoad?.Invoke(rows);
        return rows;
    }

    public Task<T> FirstAsync(CancellationToken cancellationToken = default) => query.FirstOrDefaultAsync(cancellationToken);

    public Task<T> FirstAsync(Expression<Func<T, bool>> expression, CancellationToken cancellationToken = default) => query.FirstOrDefaultAsync(expression, cancellationToken);

    public async Task<IPagedList<T>> ToPagedListAsync(int pageNum, int pageSize, CancellationToken cancellationToken = default)
    {
        var total = await query.LongCountAsync(cancellationToken);
        var items = await query.Skip((Math.Max(pageNum, 1) - 1) * pageSize).Take(pageSize).ToListAsync(cancellationToken);
        return new PagedList<T>(pageNum, pageSize, total, items);
    }

    public Task<IPagedList<TResult>> ToPagedListAsync<TResult>(PageRequest request, CancellationToken cancellationToken = default)
        => Select<TResult>().ToPagedListAsync(request.PageNum, request.PageSize, cancellationToken);

    internal static Expression StripConvert(Expression expression) => expression is UnaryExpression { NodeType: ExpressionType.Convert } u ? u.Operand : expression;

    /// <summary>x => new TResult { P = x.P, … }：同名、可写且类型一致（含 int 与枚举、可空）的属性</summary>
    internal static Expression<Func<TSource, TResult>> SameNameProjection<TSource, TResult>()
    {
        static Type Core(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsEnum ? Enum.GetUnderlyingType(t) : t;
        }
        var x = Expression.Parameter(typeof(TSource), "x");
        var bindings = new List<MemberBinding>();
        foreach (var target in typeof(TResult).GetProperties().Where(p => p.CanWrite))
        {
            var source = typeof(TSource).GetProperty(target.Name);
            if (source == null || Core(source.PropertyType) != Core(target.PropertyType)) continue;
            Expression value = Expression.Property(x, source);
            bindings.Add(Expression.Bind(target, value.Type == target.PropertyType ? value : Expression.Convert(value, target.PropertyType)));
        }
        return Expression.Lambda<Func<TSource, TResult>>(Expression.MemberInit(Expression.New(typeof(TResult)), bindings), x);
    }
}

/// <summary>基于 EF Core 的两表联接查询</summary>
public class SugarQueryable<T, T2>(DbContext db, IQueryable<JoinRow<T, T2>> query) : ISugarQueryable<T, T2>
{
    public ISugarQueryable<T, T2> Where(Expression<Func<T, T2, bool>> expression) => new SugarQueryable<T, T2>(db, query.Where(OverRow<bool>(expression)));

    public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression) => new SugarQueryable<TResult>(db, query.Select(OverRow<TResult>(expression)));

    /// <summary>(a, b) => body 改写为 row => body[a := row.Left, b := row.Right]</summary>
    private static Expression<Func<JoinRow<T, T2>, TResult>> OverRow<TResult>(LambdaExpression expression)
    {
        var row = Expression.Parameter(typeof(JoinRow<T, T2>), "row");
        var body = new ParameterReplacer(new()
        {
            [expression.Parameters[0]] = Expression.Property(row, nameof(JoinRow<T, T2>.Left)),
            [expression.Parameters[1]] = Expression.Property(row, nameof(JoinRow<T, T2>.Right)),
        }).Visit(expression.Body);
        return Expression.Lambda<Func<JoinRow<T, T2>, TResult>>(body, row);
    }

}

/// <summary>把参数换成给定的表达式</summary>
internal class ParameterReplacer(Dictionary<ParameterExpression, Expression> map) : ExpressionVisitor
{
    protected override Expression VisitParameter(ParameterExpression node) => map.TryGetValue(node, out var e) ? e : node;
}
