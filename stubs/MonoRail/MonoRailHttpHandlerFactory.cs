// Stand-in for Castle MonoRail (Castle.MonoRail.Framework): the *.rails handler. It maps
// /[area/]controller/action.rails to a controller found in the loaded assemblies, makes it through the
// application's container when there is one, and lets it process the request.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using Castle.Windsor;

namespace Castle.MonoRail.Framework
{
    public class MonoRailHttpHandlerFactory : IHttpHandlerFactory
    {
        private static Dictionary<string, Type> _controllers;

        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            return new MonoRailHttpHandler();
        }

        public void ReleaseHandler(IHttpHandler handler)
        {
        }

        private class MonoRailHttpHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState
        {
            public bool IsReusable { get { return false; } }

            public void ProcessRequest(HttpContext context)
            {
                string appPath = RailsEngineContext.SiteRoot;
                string path = context.Request.Path;
                if (path.StartsWith(appPath + "/", StringComparison.OrdinalIgnoreCase))
                {
                    path = path.Substring(appPath.Length);
                }
                string[] parts = path.Trim('/').Split('/');
                string action = parts[parts.Length - 1];
                action = action.Substring(0, action.LastIndexOf('.') < 0 ? action.Length : action.LastIndexOf('.'));
                string name = parts.Length > 1 ? parts[parts.Length - 2] : "";
                string area = parts.Length > 2 ? string.Join("/", parts, 0, parts.Length - 2) : "";

                Type type = FindController(area, name);
                if (type == null)
                {
                    throw new HttpException(404, "No controller for " + context.Request.Path);
                }
                MethodInfo method = FindAction(type, action);
                if (method == null)
                {
                    throw new HttpException(404, "No action " + action + " on " + type.FullName);
                }

                Controller controller = CreateController(context, type);
                controller.Process((RailsEngineContext)ProcessEngine.CurrentContext, area, name, method);
            }
        }

        private static Controller CreateController(HttpContext context, Type type)
        {
            IContainerAccessor accessor = context.ApplicationInstance as IContainerAccessor;
            IWindsorContainer container = accessor == null ? null : accessor.Container;
            if (container != null && container.Kernel.HasComponent(type))
            {
                return (Controller)container.Resolve(type);
            }
            return (Controller)Activator.CreateInstance(type);
        }

        private static MethodInfo FindAction(Type type, string action)
        {
            // The first public method with the action's name in any letter case is taken, in the
            // order GetMethods gives, which is not fixed. MonoRail's SmartDispatcherController
            // instead chooses among overloads by the request's parameters.
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (method.Name.Equals(action, StringComparison.OrdinalIgnoreCase)
                    && method.DeclaringType.Assembly != typeof(Controller).Assembly
                    && method.DeclaringType != typeof(object) && !method.IsSpecialName)
                {
                    return method;
                }
            }
            return null;
        }

        private static Type FindController(string area, string name)
        {
            string key = (area + "/" + name).ToLowerInvariant();
            Dictionary<string, Type> map = _controllers;
            Type type;
            if (map != null && map.TryGetValue(key, out type))
            {
                return type;
            }
            // Assemblies may have been loaded since the last look: look again.
            map = new Dictionary<string, Type>();
            // Every assembly loaded in the application domain is searched for controllers;
            // MonoRail looks only in the assemblies named in its configuration.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types;
                }
                foreach (Type t in types)
                {
                    if (t == null || t.IsAbstract || !typeof(Controller).IsAssignableFrom(t) || t.Assembly == typeof(Controller).Assembly)
                    {
                        continue;
                    }
                    ControllerDetailsAttribute details = (ControllerDetailsAttribute)Attribute.GetCustomAttribute(t, typeof(ControllerDetailsAttribute));
                    string controllerName = details != null && details.Name != null ? details.Name
                        : t.Name.EndsWith("Controller") ? t.Name.Substring(0, t.Name.Length - "Controller".Length) : t.Name;
                    string controllerArea = details != null && details.Area != null ? details.Area : "";
                    map[(controllerArea + "/" + controllerName).ToLowerInvariant()] = t;
                }
            }
            _controllers = map;
            return map.TryGetValue(key, out type) ? type : null;
        }
    }
}
