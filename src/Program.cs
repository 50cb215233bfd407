/*
 * Builds and runs the web host. The "Default" connection string feeds both SqlSugar and CAP's
 * PostgreSQL storage, services are registered, and missing tables are created before controllers
 * are mapped and requests are served.
 */
using Furion.DependencyInjection;
using RenneVik.Authentification.Client;
using RenneVik.Message.Client;

var builder = WebApplication.CreateBuilder(args);
var connectionString = builder.Configuration.GetConnectionString("Default")!;

builder.Services.AddControllers().AddDynamicApiControllers();
builder.Services.AddTransients(typeof(Program).Assembly);
builder.Services.AddSqlSugar(connectionString, typeof(Program).Assembly);
builder.Services.AddScoped<IUserManager, HeaderUserManager>();
builder.Services.AddScoped<IAuthClient, ConfigAuthClient>();
builder.Services.AddSingleton<INotificationClient, LogNotificationClient>();
// Every concrete ICapSubscribe type in this assembly is registered as transient so the container
// can construct it.
foreach (var subscriber in typeof(Program).Assembly.GetTypes().Where(t => !t.IsAbstract && typeof(ICapSubscribe).IsAssignableFrom(t)))
    builder.Services.AddTransient(subscriber);
builder.Services.AddCap(options =>
{
    options.UsePostgreSql(connectionString);
    options.UseInMemoryMessageQueue();
});

var app = builder.Build();
// Runs before Run, so the tables exist when the first request arrives.
app.Services.CreateMissingTables();
app.MapControllers();
app.Run();

/// <summary>启动类（供测试使用）</summary>
public partial class Program;
