// Stand-in for Furion (not served): App service location and the registration of ITransient classes.
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Furion
{
    /// <summary>全局应用</summary>
    public static class App
    {
        internal static IServiceProvider RootServices { get; set; }

        /// <summary>从当前请求的作用域解析服务，没有请求时从应用根容器解析</summary>
        public static T GetRequiredService<T>() where T : notnull
            => (new HttpContextAccessor().HttpContext?.RequestServices ?? RootServices).GetRequiredService<T>();
    }

    /// <summary>记录应用根容器</summary>
    internal class AppStartupFilter : IStartupFilter
    {
        public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
        {
            App.RootServices = app.ApplicationServices;
            next(app);
        };
    }
}

namespace Furion.DependencyInjection
{
    /// <summary>瞬时服务标记</summary>
    public interface ITransient { }

    /// <summary>依赖注入扩展</summary>
    public static class DependencyInjectionServiceCollectionExtensions
    {
        /// <summary>把程序集中实现 ITransient 的类注册为自身及其接口（瞬时）</summary>
        public static IServiceCollection AddTransients(this IServiceCollection services, Assembly assembly)
        {
            services.AddHttpContextAccessor();
            services.AddTransient<IStartupFilter, AppStartupFilter>();
            foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && typeof(ITransient).IsAssignableFrom(t)))
            {
                services.AddTransient(type);
                foreach (var contract in type.GetInterfaces().Where(i => i != typeof(ITransient)))
                    services.AddTransient(contract, type);
            }
            return services;
        }
    }
}
