// Stand-in for Castle MonoRail (Castle.MonoRail.Framework): the controller base classes. A Controller
// runs its filters, invokes the action and renders its view inside its layout.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

namespace Castle.MonoRail.Framework
{
    public class Controller
    {
        private readonly IDictionary _propertyBag = new Hashtable(StringComparer.OrdinalIgnoreCase);
        private RailsEngineContext _context;
        private bool _viewCancelled;
        private bool _layoutCancelled;

        public IDictionary PropertyBag { get { return _propertyBag; } }

        public IRailsEngineContext Context { get { return _context; } }

        public IRequest Request { get { return _context.Request; } }

        public IResponse Response { get { return _context.Response; } }

        public string Name { get; private set; }

        public string AreaName { get; private set; }

        public string Action { get; private set; }

        public void RenderText(string contents)
        {
            CancelView();
            _context.UnderlyingContext.Response.Write(contents);
        }

        public void CancelView()
        {
            _viewCancelled = true;
        }

        public void CancelLayout()
        {
            _layoutCancelled = true;
        }

        public void RedirectToAction(string action)
        {
            RedirectToAction(action, null);
        }

        public void RedirectToAction(string action, NameValueCollection parameters)
        {
            _context.Redirect(RailsEngineContext.UrlFor(AreaName, Name, action, parameters));
        }

        /// <summary>The arguments of an action: a plain controller's actions take none.</summary>
        protected virtual object[] BuildMethodArguments(ParameterInfo[] parameters)
        {
            if (parameters.Length > 0)
            {
                throw new InvalidOperationException(GetType().Name + "." + Action + " takes arguments: its controller must be a SmartDispatcherController");
            }
            return new object[0];
        }

        internal void Process(RailsEngineContext context, string area, string name, MethodInfo action)
        {
            _context = context;
            AreaName = area;
            Name = name;
            Action = action.Name;

            foreach (FilterAttribute attribute in GetType().GetCustomAttributes(typeof(FilterAttribute), true))
            {
                // Only filters marked to run before the action are run here; MonoRail also runs
                // filters after the action and after rendering, and this stub has no such steps.
                if ((attribute.When & ExecuteEnum.BeforeAction) == 0)
                {
                    continue;
                }
                IFilter filter = (IFilter)Activator.CreateInstance(attribute.FilterType);
                IFilterAttributeAware aware = filter as IFilterAttributeAware;
                if (aware != null)
                {
                    aware.FilterAttribute = attribute;
                }
                if (!filter.Perform(ExecuteEnum.BeforeAction, context, this))
                {
                    return;
                }
            }

            try
            {
                action.Invoke(this, BuildMethodArguments(action.GetParameters()));
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }

            if (_viewCancelled || context.WasRedirected)
            {
                return;
            }
            LayoutAttribute layout = (LayoutAttribute)Attribute.GetCustomAttribute(action, typeof(LayoutAttribute))
                ?? (LayoutAttribute)Attribute.GetCustomAttribute(GetType(), typeof(LayoutAttribute));
            string layoutName = _layoutCancelled || layout == null ? null : layout.LayoutName;
            string view = (string.IsNullOrEmpty(area) ? "" : area + "/") + name + "/" + Action;
            context.UnderlyingContext.Response.Write(ViewEngine.Render(this, view.ToLowerInvariant(), layoutName));
        }
    }

    /// <summary>A controller whose action arguments are bound by name from the query string and the form.</summary>
    public class SmartDispatcherController : Controller
    {
        protected override object[] BuildMethodArguments(ParameterInfo[] parameters)
        {
            System.Web.HttpRequest request = Context.UnderlyingContext.Request;
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo p = parameters[i];
                DataBindAttribute bind = (DataBindAttribute)Attribute.GetCustomAttribute(p, typeof(DataBindAttribute));
                if (bind != null)
                {
                    args[i] = BindObject(p.ParameterType, bind.Prefix, request);
                }
                else if (p.ParameterType == typeof(System.Web.HttpPostedFile))
                {
                    System.Web.HttpPostedFile file = request.Files[p.Name];
                    args[i] = file != null && file.ContentLength > 0 ? file : null;
                }
                else
                {
                    args[i] = Convert(p.ParameterType, Field(request, p.Name));
                }
            }
            return args;
        }

        private static string Field(System.Web.HttpRequest request, string name)
        {
            return request.QueryString[name] ?? request.Form[name];
        }

        private static object BindObject(Type type, string prefix, System.Web.HttpRequest request)
        {
            object target = Activator.CreateInstance(type);
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                string value = Field(request, prefix + "." + property.Name);
                if (value != null && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(target, Convert(property.PropertyType, value), null);
                }
            }
            return target;
        }

        private static object Convert(Type type, string value)
        {
            if (type == typeof(string))
            {
                return value;
            }
            Type underlying = Nullable.GetUnderlyingType(type);
            if (string.IsNullOrEmpty(value))
            {
                return underlying != null || !type.IsValueType ? null : Activator.CreateInstance(type);
            }
            type = underlying ?? type;
            if (type == typeof(Guid))
            {
                return new Guid(value);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }
            if (type == typeof(bool))
            {
                return value == "on" || value.Split(',')[0].Equals("true", StringComparison.OrdinalIgnoreCase) || value == "1";
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
