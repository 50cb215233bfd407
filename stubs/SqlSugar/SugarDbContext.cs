// Stand-in for SqlSugar (not served): one EF Core + Npgsql DbContext whose model holds every [SugarTable] class; missing tables are created at start.
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.DataAccess.SqlSugar;

namespace SqlSugar;

/// <summary>数据库上下文</summary>
public class SugarDbContext(DbContextOptions<SugarDbContext> options) : DbContext(options)
{
    internal static List<Type> EntityTypes { get; } = [];

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        foreach (var type in EntityTypes)
        {
            var entity = modelBuilder.Entity(type);
            var table = type.GetCustomAttribute<SugarTableAttribute>()!.TableName;
            entity.ToTable(table);
            foreach (var property in type.GetProperties())
            {
                if (property.GetCustomAttribute<SugarColumnAttribute>()?.IsPrimaryKey == true)
                {
                    entity.HasKey(property.Name);
                    entity.Property(property.Name).ValueGeneratedNever();
                }
                // Here string columns are always nullable and other columns follow their CLR type;
                // IsNullable, Length, DefaultValue and the descriptions are never read, whereas
                // SqlSugar's code-first table creation applies them to the columns.
                if (property.PropertyType == typeof(string)) entity.Property(property.Name).IsRequired(false);
            }
            foreach (var index in type.GetCustomAttributes<SugarIndexAttribute>())
                entity.HasIndex(index.Fields).HasDatabaseName(index.IndexName.Replace("{table}", table)).IsDescending(index.Descending).IsUnique(index.IsUnique);
        }
    }
}

/// <summary>注册与建表</summary>
public static class SqlSugarServiceCollectionExtensions
{
    /// <summary>注册数据库上下文与仓储，实体取自程序集中的 [SugarTable] 类</summary>
    public static IServiceCollection AddSqlSugar(this IServiceCollection services, string connectionString, Assembly entityAssembly)
    {
        // DateTime 按 timestamp without time zone 读写
        AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        SugarDbContext.EntityTypes.AddRange(entityAssembly.GetTypes().Where(t => t.GetCustomAttribute<SugarTableAttribute>() != null).Except(SugarDbContext.EntityTypes));
        services.AddDbContext<SugarDbContext>(o => o.UseNpgsql(connectionString).UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking));
        services.AddScoped(typeof(ISqlSugarRepository<>), typeof(SqlSugarRepository<>));
        return services;
    }

    /// <summary>创建模型中尚不存在的表（及其索引）</summary>
    public static void CreateMissingTables(this IServiceProvider services)
    {
        using var scope = services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<SugarDbContext>();
        var existing = db.Database.SqlQueryRaw<string>("SELECT table_name AS \"Value\" FROM information_schema.tables WHERE table_schema = current_schema()").ToList();
        var model = db.GetService<IDesignTimeModel>().Model;
        // A table whose name already exists is skipped whole, so properties added later get no
        // column, unlike SqlSugar's CodeFirst.InitTables, which adds missing columns to existing
        // tables.
        var operations = db.GetService<IMigrationsModelDiffer>().GetDifferences(null, model.GetRelationalModel())
            .Where(o => o switch
            {
                CreateTableOperation t => !existing.Contains(t.Name),
                CreateIndexOperation i => !existing.Contains(i.Table),
                _ => false,
            }).ToList();
        if (operations.Count == 0) return;
        var commands = db.GetService<IMigrationsSqlGenerator>().Generate(operations, model);
        db.GetService<IMigrationCommandExecutor>().ExecuteNonQuery(commands, db.GetService<IRelationalConnection>());
    }
}
