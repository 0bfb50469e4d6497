// Stand-in for Castle MonoRail (Castle.MonoRail.Framework): the request context that controllers,
// filters and the project's code see, over System.Web's HttpContext.
using System.Collections.Specialized;
using System.Web;

namespace Castle.MonoRail.Framework
{
    public interface IRailsEngineContext
    {
        IServerUtility Server { get; }

        IRequest Request { get; }

        IResponse Response { get; }

        HttpContext UnderlyingContext { get; }
    }

    public interface IServerUtility
    {
        string HtmlEncode(string content);

        string UrlEncode(string content);

        string MapPath(string virtualPath);
    }

    public interface IRequest
    {
        NameValueCollection QueryString { get; }
    }

    public interface IResponse
    {
        string Charset { get; set; }

        void Redirect(string controller, string action);
    }

    /// <summary>Gives the context of the request being served.</summary>
    public static class ProcessEngine
    {
        private const string ContextKey = "Castle.MonoRail.Framework.Context";

        public static IRailsEngineContext CurrentContext
        {
            get
            {
                HttpContext http = HttpContext.Current;
                if (http == null)
                {
                    return null;
                }
                IRailsEngineContext context = http.Items[ContextKey] as IRailsEngineContext;
                if (context == null)
                {
                    context = new RailsEngineContext(http);
                    http.Items[ContextKey] = context;
                }
                return context;
            }
        }
    }

    internal class RailsEngineContext : IRailsEngineContext, IServerUtility, IRequest, IResponse
    {
        private readonly HttpContext _http;

        public RailsEngineContext(HttpContext http)
        {
            _http = http;
        }

        public HttpContext UnderlyingContext { get { return _http; } }

        public IServerUtility Server { get { return this; } }

        public IRequest Request { get { return this; } }

        public IResponse Response { get { return this; } }

        /// <summary>Set once the response was redirected: nothing more is rendered.</summary>
        public bool WasRedirected { get; private set; }

        public string HtmlEncode(string content)
        {
            return HttpUtility.HtmlEncode(content);
        }

        public string UrlEncode(string content)
        {
            return HttpUtility.UrlEncode(content);
        }

        public string MapPath(string virtualPath)
        {
            string root = HttpRuntime.AppDomainAppPath;
            string appPath = HttpRuntime.AppDomainAppVirtualPath ?? "/";
            string path = virtualPath.StartsWith("~") ? virtualPath.Substring(1) : virtualPath;
            if (!path.StartsWith("/"))
            {
                path = VirtualPathUtility.GetDirectory(_http.Request.FilePath) + path;
            }
            else if (path.StartsWith(appPath, System.StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(appPath.Length);
            }
            return System.IO.Path.Combine(root, path.TrimStart('/').Replace('/', System.IO.Path.DirectorySeparatorChar));
        }

        public NameValueCollection QueryString { get { return _http.Request.QueryString; } }

        public string Charset
        {
            get { return _http.Response.Charset; }
            set { _http.Response.Charset = value; }
        }

        public void Redirect(string controller, string action)
        {
            Redirect(UrlFor(null, controller, action, null));
        }

        public void Redirect(string url)
        {
            WasRedirected = true;
            _http.Response.Redirect(url, false);
        }

        public static string UrlFor(string area, string controller, string action, NameValueCollection parameters)
        {
            string appPath = (HttpRuntime.AppDomainAppVirtualPath ?? "/").TrimEnd('/');
            string url = appPath + "/" + (string.IsNullOrEmpty(area) ? "" : area + "/") + controller + "/" + action + ".rails";
            if (parameters != null && parameters.Count > 0)
            {
                string[] pairs = new string[parameters.Count];
                for (int i = 0; i < parameters.Count; i++)
                {
                    pairs[i] = HttpUtility.UrlEncode(parameters.GetKey(i)) + "=" + HttpUtility.UrlEncode(parameters[i]);
                }
                url += "?" + string.Join("&", pairs);
            }
            return url;
        }
    }
}
