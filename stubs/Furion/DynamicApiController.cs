// Stand-in for Furion (not served): every public IDynamicApiController class becomes an MVC controller at api/{Module}/{Controller}/{Action}.
using System.Collections;
using System.Reflection;
using Furion.FriendlyException;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;

namespace Furion.DynamicApiController;

/// <summary>动态 API 控制器标记</summary>
public interface IDynamicApiController { }

/// <summary>接口描述：分组、模块与动作名</summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
public class ApiDescriptionSettingsAttribute(params string[] groups) : Attribute
{
    public string[] Groups { get; } = groups;
    public string Module { get; set; }
    public string Name { get; set; }
}

/// <summary>把实现 IDynamicApiController 的公开类视为控制器</summary>
internal class DynamicApiControllerFeatureProvider : ControllerFeatureProvider
{
    protected override bool IsController(TypeInfo typeInfo)
        => typeInfo.IsClass && typeInfo.IsPublic && !typeInfo.IsAbstract && !typeInfo.ContainsGenericParameters
           && typeof(IDynamicApiController).IsAssignableFrom(typeInfo);
}

/// <summary>路由、谓词与参数绑定约定</summary>
internal class DynamicApiControllerConvention : IApplicationModelConvention
{
    public void Apply(ApplicationModel application)
    {
        foreach (var controller in application.Controllers.Where(c => typeof(IDynamicApiController).IsAssignableFrom(c.ControllerType)))
        {
            var module = controller.ControllerType.GetCustomAttribute<ApiDescriptionSettingsAttribute>()?.Module;
            var name = controller.ControllerType.Name;
            controller.ControllerName = name.EndsWith("Service") ? name[..^"Service".Length] : name;
            foreach (var action in controller.Actions)
            {
                var method = action.ActionMethod;
                action.ActionName = method.GetCustomAttribute<ApiDescriptionSettingsAttribute>()?.Name
                                    ?? (method.Name.EndsWith("Async") ? method.Name[..^"Async".Length] : method.Name);
                var isGet = false;
                foreach (var selector in action.Selectors)
                {
                    var verbs = selector.ActionConstraints.OfType<HttpMethodActionConstraint>().SelectMany(c => c.HttpMethods).ToList();
                    // Every action with no verb attribute gets POST here, while Furion itself
                    // infers the verb from the method-name prefix, such as GET for Get… and DELETE
                    // for Delete….
                    if (verbs.Count == 0) selector.ActionConstraints.Add(new HttpMethodActionConstraint(["POST"]));
                    isGet |= verbs.Contains("GET");
                    // Route segments keep the names' casing and any verb prefix, while Furion by
                    // default drops the verb prefix and writes lower-case, dash-split segments.
                    selector.AttributeRouteModel = new AttributeRouteModel(new RouteAttribute(
                        string.Join('/', new[] { "api", module, controller.ControllerName, action.ActionName }.Where(s => !string.IsNullOrEmpty(s)))));
                }
                foreach (var parameter in action.Parameters.Where(p => p.BindingInfo?.BindingSource == null && p.ParameterType != typeof(CancellationToken)))
                {
                    var type = Nullable.GetUnderlyingType(parameter.ParameterType) ?? parameter.ParameterType;
                    var complex = type != typeof(string) && (type.IsClass || type.IsInterface || typeof(IEnumerable).IsAssignableFrom(type));
                    parameter.BindingInfo ??= new BindingInfo();
                    parameter.BindingInfo.BindingSource = complex && !isGet ? BindingSource.Body : BindingSource.Query;
                }
            }
        }
    }
}

/// <summary>动态 API 注册</summary>
public static class DynamicApiControllerMvcBuilderExtensions
{
    /// <summary>注册动态 API 控制器与友好异常</summary>
    public static IMvcBuilder AddDynamicApiControllers(this IMvcBuilder builder)
    {
        builder.ConfigureApplicationPartManager(m => m.FeatureProviders.Add(new DynamicApiControllerFeatureProvider()));
        builder.Services.Configure<MvcOptions>(o =>
        {
            o.Conventions.Add(new DynamicApiControllerConvention());
            o.Filters.Add<FriendlyExceptionFilter>();
        });
        return builder;
    }
}
