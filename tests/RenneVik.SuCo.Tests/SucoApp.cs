/*
 * Hosts the service in memory against a PostgreSQL test database whose public and cap schemas the
 * constructor drops before the host is built, so every run starts from empty tables. One instance
 * is shared by all classes in the "app" collection. Tests act through HTTP clients from As and the
 * Api extensions, publish CAP messages with Publish, and check effects by reading rows through a
 * fresh service scope. They also read CAP's published table directly, which SyncResult and
 * Eventually poll. NotificationLog hooks into the host's logging to capture the structured entries
 * of the notification client.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Npgsql;
using SqlSugar;

namespace RenneVik.SuCo.Tests;

/// <summary>The service on database suco_test, emptied when the run begins; notifications are read from its log.</summary>
public class SucoApp : WebApplicationFactory<Program>
{
    private const string Connection = "Host=127.0.0.1;Port=5432;Database=suco_test;Username=postgres;Password=postgres";

    /// <summary>
    /// Registered as a logging provider in ConfigureWebHost, so every logger the host creates
    /// passes through it.
    /// </summary>
    public NotificationLog Notifications { get; } = new();

    public SucoApp()
    {
        // The double underscore maps to the configuration key ConnectionStrings:Default, and the
        // variable is set here so that it is in place when the host is built on its first use.
        Environment.SetEnvironmentVariable("ConnectionStrings__Default", Connection);
        using var connection = new NpgsqlConnection(Connection);
        connection.Open();
        // Wiping both schemas removes rows from earlier runs; the tables come back when the host
        // starts, as the table-list test checks.
        using var command = new NpgsqlCommand("DROP SCHEMA IF EXISTS cap CASCADE; DROP SCHEMA public CASCADE; CREATE SCHEMA public;", connection);
        command.ExecuteNonQuery();
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder)
        => builder.ConfigureLogging(logging => logging.AddProvider(Notifications));

    /// <summary>
    /// Each call yields a new client whose headers give the user id, a derived user name and the
    /// project (100 unless given).
    /// </summary>
    public HttpClient As(long userId, long projectId = 100)
    {
        var client = CreateClient();
        client.DefaultRequestHeaders.Add("X-User-Id", userId.ToString());
        client.DefaultRequestHeaders.Add("X-User-Name", $"user{userId}");
        client.DefaultRequestHeaders.Add("X-Project-Id", projectId.ToString());
        return client;
    }

    /// <summary>Reads stored rows through the service's own database context.</summary>
    public async Task<List<T>> Rows<T>(System.Linq.Expressions.Expression<Func<T, bool>> where) where T : class
    {
        // A new scope per read means a new context, so tracked entities from an earlier read
        // cannot hide the current stored values.
        using var scope = Services.CreateScope();
        return await scope.ServiceProvider.GetRequiredService<SugarDbContext>().Set<T>().Where(where).ToListAsync();
    }

    public async Task Publish<T>(string topic, T content)
    {
        using var scope = Services.CreateScope();
        await scope.ServiceProvider.GetRequiredService<DotNetCore.CAP.ICapPublisher>().PublishAsync(topic, content);
    }

    /// <summary>The contents published on a CAP topic.</summary>
    public async Task<List<JsonElement>> Published(string topic)
    {
        await using var connection = new NpgsqlConnection(Connection);
        await connection.OpenAsync();
        await using var command = new NpgsqlCommand("SELECT \"Content\" FROM cap.published WHERE \"Name\" = @name", connection);
        command.Parameters.AddWithValue("name", topic);
        var result = new List<JsonElement>();
        await using var reader = await command.ExecuteReaderAsync();
        while (await reader.ReadAsync()) result.Add(JsonDocument.Parse(reader.GetString(0)).RootElement.GetProperty("Value"));
        return result;
    }

    /// <summary>Publishes a sync request and returns the one result answered on its ResultEventId.</summary>
    public async Task<JsonElement> SyncResult<T>(string topic, RenneVik.Request.SyncRequest<T> request)
    {
        // A fresh result topic replaces any caller-set one, so the Single below can only see this
        // request's answer.
        request.ResultEventId = "test.sync." + Guid.NewGuid().ToString("N");
        await Publish(topic, request);
        await Eventually(async () => (await Published(request.ResultEventId)).Count == 1, "sync result");
        return (await Published(request.ResultEventId)).Single();
    }

    /// <summary>Waits until the condition holds (CAP handlers run in the background).</summary>
    public static async Task Eventually(Func<Task<bool>> condition, string what)
    {
        // Up to 100 checks 150 ms apart, roughly 15 seconds plus the time of the checks, before
        // the test fails with the given description.
        for (var i = 0; i < 100; i++)
        {
            if (await condition()) return;
            await Task.Delay(150);
        }
        Assert.Fail("timed out waiting for " + what);
    }
}

/// <summary>
/// xUnit builds one SucoApp for the "app" collection and runs that collection's tests one after
/// another against it.
/// </summary>
[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<SucoApp>;

/// <summary>Notifications the message-centre stand-in writes to the log.</summary>
public class NotificationLog : ILoggerProvider
{
    public record Sent(int Type, long UserId, long ProjectId, string Params);

    /// <summary>
    /// Locked by both the recorder and Of, because log calls may come from background handler
    /// threads.
    /// </summary>
    private readonly List<Sent> _sent = [];

    /// <summary>
    /// Returns a filtered copy made under the lock, so the caller can enumerate it while logging
    /// goes on.
    /// </summary>
    public List<Sent> Of(int type, long projectId) { lock (_sent) return _sent.Where(s => s.Type == type && s.ProjectId == projectId).ToList(); }

    /// <summary>
    /// Only categories ending in "LogNotificationClient" get a recording logger; all others get a
    /// no-op logger.
    /// </summary>
    public ILogger CreateLogger(string categoryName) => categoryName.EndsWith("LogNotificationClient") ? new Recorder(this) : Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;

    public void Dispose() { }

    private class Recorder(NotificationLog log) : ILogger
    {
        public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // The state is read as the template's named values, and the casts below throw if Type,
            // UserId, ProjectId or Params is missing or has another type.
            var values = ((IEnumerable<KeyValuePair<string, object>>)state).ToDictionary(kv => kv.Key, kv => kv.Value);
            lock (log._sent) log._sent.Add(new Sent((int)values["Type"], (long)values["UserId"], (long)values["ProjectId"], (string)values["Params"]));
        }
    }
}

/// <summary>HTTP calls on api/suco/…: POST with a JSON body unless a method is given.</summary>
public static class Api
{
    /// <summary>
    /// Starts at 1000, so the first NewProject returns 1001; Interlocked keeps the values unique
    /// across parallel callers.
    /// </summary>
    private static long _project = 1000;

    /// <summary>A project of the test's own, so that its rows and notifications stand apart.</summary>
    public static long NewProject() => Interlocked.Increment(ref _project);

    /// <summary>
    /// A null body sends no content, and a null method means POST.
    /// </summary>
    public static Task<HttpResponseMessage> Send(this HttpClient client, string path, object body = null, HttpMethod method = null)
        => client.SendAsync(new HttpRequestMessage(method ?? HttpMethod.Post, "/api/suco/" + path) { Content = body == null ? null : JsonContent.Create(body) });

    public static async Task<JsonElement> Ok(this HttpClient client, string path, object body = null, HttpMethod method = null)
    {
        var response = await client.Send(path, body, method);
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{path}: {(int)response.StatusCode} {text}");
        // An empty response body yields a default JsonElement, whose ValueKind is Undefined.
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement;
    }

    /// <summary>Asserts HTTP 400 with a message, and returns the message.</summary>
    public static async Task<string> Refused(this HttpClient client, string path, object body = null, HttpMethod method = null)
    {
        var response = await client.Send(path, body, method);
        Assert.Equal(System.Net.HttpStatusCode.BadRequest, response.StatusCode);
        // The refusal body must carry a non-empty "message" string.
        var message = (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("message").GetString();
        Assert.False(string.IsNullOrEmpty(message));
        return message;
    }
}
