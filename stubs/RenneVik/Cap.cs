// Stand-in for the maker's RenneVik.CAP helpers on the real DotNetCore.CAP: subscriber base class and sync-result publishing.
using DotNetCore.CAP;
using Furion;
using Microsoft.Extensions.DependencyInjection;

namespace RenneVik.CAP;

/// <summary>CAP 订阅基类：每条消息在新的 DI 作用域中执行服务</summary>
public abstract class BaseCapSubscribe<TService>(IServiceScopeFactory scopeFactory) : ICapSubscribe where TService : notnull
{
    /// <summary>在新作用域中解析服务并执行</summary>
    protected async Task ExecuteAsync(Func<TService, Task> action)
    {
        await using var scope = scopeFactory.CreateAsyncScope();
        await action(scope.ServiceProvider.GetRequiredService<TService>());
    }
}

/// <summary>消息中心</summary>
public static class MessageCenter
{
    /// <summary>在指定主题上发布同步结果</summary>
    public static Task PublishSyncResultAsync(string topic, SyncResult result, CancellationToken cancellationToken = default)
        => App.GetRequiredService<ICapPublisher>().PublishAsync(topic, result, cancellationToken: cancellationToken);
}
