// Stand-in for the maker's message centre (a server that can't be had): each notification is written as one log line.
using Microsoft.Extensions.Logging;
using RenneVik.Message.Request;

namespace RenneVik.Message.Request
{
    /// <summary>按类型发送通知</summary>
    public class SendTypeNotificationRequest
    {
        public long UserId { get; set; }
        public long ProjectId { get; set; }
        public int Type { get; set; }
        public IDictionary<string, string> Params { get; set; }
        public IDictionary<string, string> Query { get; set; }
        public DateTime SendDate { get; set; }
    }
}

namespace RenneVik.Message.Client
{
    /// <summary>通知客户端</summary>
    public interface INotificationClient
    {
        Task SendAsync(SendTypeNotificationRequest request, CancellationToken cancellationToken = default);
    }

    /// <summary>把通知写入日志</summary>
    public class LogNotificationClient(ILogger<LogNotificationClient> logger) : INotificationClient
    {
        public Task SendAsync(SendTypeNotificationRequest request, CancellationToken cancellationToken = default)
        {
            static string Join(IDictionary<string, string> d) => d == null ? "" : string.Join(", ", d.Select(kv => $"{kv.Key}={kv.Value}"));
            logger.LogInformation("Notification type {Type} to user {UserId} in project {ProjectId}: params [{Params}] query [{Query}]",
                request.Type, request.UserId, request.ProjectId, Join(request.Params), Join(request.Query));
            return Task.CompletedTask;
        }
    }
}
