// Stand-in for the message broker (can't be had here): an in-process CAP transport that hands each published message to every subscribed group.
using System.Collections.Concurrent;
using System.Threading.Channels;
using DotNetCore.CAP;
using DotNetCore.CAP.Messages;
using DotNetCore.CAP.Transport;
using Microsoft.Extensions.DependencyInjection;

namespace RenneVik.CAP;

/// <summary>进程内队列：每个消费组一个通道</summary>
public class InMemoryQueue
{
    private readonly ConcurrentDictionary<string, (HashSet<string> Topics, Channel<TransportMessage> Channel)> _groups = new();
    // 尚无消费组订阅其主题的消息，等订阅时再投递
    private readonly List<TransportMessage> _pending = [];

    internal Channel<TransportMessage> Subscribe(string group, IEnumerable<string> topics)
    {
        var entry = _groups.GetOrAdd(group, _ => ([], Channel.CreateUnbounded<TransportMessage>()));
        lock (entry.Topics) entry.Topics.UnionWith(topics);
        lock (_pending)
        {
            var claimed = _pending.Where(m => topics.Contains(m.GetName())).ToList();
            _pending.RemoveAll(claimed.Contains);
            claimed.ForEach(Send);
        }
        return entry.Channel;
    }

    internal void Send(TransportMessage message)
    {
        var delivered = false;
        foreach (var (group, entry) in _groups)
        {
            bool subscribed;
            lock (entry.Topics) subscribed = entry.Topics.Contains(message.GetName());
            if (!subscribed) continue;
            var headers = new Dictionary<string, string>(message.Headers) { [Headers.Group] = group };
            delivered = entry.Channel.Writer.TryWrite(new TransportMessage(headers, message.Body));
        }
        if (!delivered) lock (_pending) _pending.Add(message);
    }
}

/// <summary>发送端</summary>
public class InMemoryTransport(InMemoryQueue queue) : ITransport
{
    public BrokerAddress BrokerAddress => new("InMemory", "localhost");

    public Task<OperateResult> SendAsync(TransportMessage message)
    {
        queue.Send(message);
        return Task.FromResult(OperateResult.Success);
    }
}

/// <summary>消费端工厂</summary>
public class InMemoryConsumerClientFactory(InMemoryQueue queue) : IConsumerClientFactory
{
    public Task<IConsumerClient> CreateAsync(string groupName, byte groupConcurrent) => Task.FromResult<IConsumerClient>(new InMemoryConsumerClient(queue, groupName));
}

/// <summary>消费端：读取本组通道并交给 CAP</summary>
public class InMemoryConsumerClient(InMemoryQueue queue, string groupName) : IConsumerClient
{
    private Channel<TransportMessage> _channel;

    public BrokerAddress BrokerAddress => new("InMemory", "localhost");
    public Func<TransportMessage, object, Task> OnMessageCallback { get; set; }
    public Action<LogMessageEventArgs> OnLogCallback { get; set; }

    public Task<ICollection<string>> FetchTopicsAsync(IEnumerable<string> topicNames) => Task.FromResult<ICollection<string>>(topicNames.ToList());

    public Task SubscribeAsync(IEnumerable<string> topics)
    {
        _channel = queue.Subscribe(groupName, topics);
        return Task.CompletedTask;
    }

    public async Task ListeningAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        _channel ??= queue.Subscribe(groupName, []);
        await foreach (var message in _channel.Reader.ReadAllAsync(cancellationToken))
            await OnMessageCallback(message, null);
    }

    public Task CommitAsync(object sender) => Task.CompletedTask;
    public Task RejectAsync(object sender) => Task.CompletedTask;
    public ValueTask DisposeAsync() => ValueTask.CompletedTask;
}

/// <summary>注册进程内传输</summary>
public class InMemoryQueueOptionsExtension : ICapOptionsExtension
{
    public void AddServices(IServiceCollection services)
    {
        services.AddSingleton(new CapMessageQueueMakerService("InMemory"));
        services.AddSingleton<InMemoryQueue>();
        services.AddSingleton<ITransport, InMemoryTransport>();
        services.AddSingleton<IConsumerClientFactory, InMemoryConsumerClientFactory>();
    }
}

/// <summary>CAP 选项扩展</summary>
public static class InMemoryQueueCapOptionsExtensions
{
    /// <summary>使用进程内消息队列</summary>
    public static CapOptions UseInMemoryMessageQueue(this CapOptions options)
    {
        options.RegisterExtension(new InMemoryQueueOptionsExtension());
        return options;
    }
}
