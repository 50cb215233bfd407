// Stand-in for the maker's sign-in service (not rebuilt): the current user from request headers, users and permissions from appsettings.
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace RenneVik.Authentification.Client;

/// <summary>当前登录用户</summary>
public interface IUserManager
{
    long UserId { get; }
    string RealName { get; }
    long ProjectId { get; }
}

/// <summary>用户</summary>
public class AuthUser
{
    public long Id { get; set; }
    public string Name { get; set; }
    public List<string> Permissions { get; set; } = [];
}

/// <summary>权限客户端</summary>
public interface IAuthClient
{
    /// <summary>当前用户是否持有每个键对应的权限码</summary>
    Task<Dictionary<int, bool>> HasPermissionAsync(Dictionary<int, string> permissions, long projectId = 0, CancellationToken cancellationToken = default);

    /// <summary>持有任一权限码的用户</summary>
    Task<List<AuthUser>> GetUsersWithPermissionsAsync(IEnumerable<string> permissions, long projectId, CancellationToken cancellationToken = default);
}

/// <summary>从请求头 X-User-Id、X-User-Name、X-Project-Id 读取当前用户（姓名可 URL 编码）</summary>
public class HeaderUserManager(IHttpContextAccessor accessor) : IUserManager
{
    private string Header(string name) => Uri.UnescapeDataString(accessor.HttpContext?.Request.Headers[name].ToString() ?? "");

    public long UserId => long.TryParse(Header("X-User-Id"), out var id) ? id : 0;
    public string RealName => Header("X-User-Name");
    public long ProjectId => long.TryParse(Header("X-Project-Id"), out var id) ? id : 0;
}

/// <summary>用户与权限来自配置 Auth:Users</summary>
public class ConfigAuthClient(IConfiguration configuration, IUserManager userManager) : IAuthClient
{
    private List<AuthUser> Users => configuration.GetSection("Auth:Users").Get<List<AuthUser>>() ?? [];

    public Task<Dictionary<int, bool>> HasPermissionAsync(Dictionary<int, string> permissions, long projectId = 0, CancellationToken cancellationToken = default)
    {
        var user = Users.FirstOrDefault(u => u.Id == userManager.UserId);
        return Task.FromResult(permissions.ToDictionary(p => p.Key, p => user?.Permissions.Contains(p.Value) == true));
    }

    public Task<List<AuthUser>> GetUsersWithPermissionsAsync(IEnumerable<string> permissions, long projectId, CancellationToken cancellationToken = default)
        => Task.FromResult(Users.Where(u => u.Permissions.Any(permissions.Contains)).ToList());
}
