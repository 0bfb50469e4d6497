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
            return _http.Server.MapPath(virtualPath);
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

        /// <summary>The application's virtual path without its closing slash ("" at the site root).</summary>
        public static string SiteRoot
        {
            get { return HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/'); }
        }

        public static string UrlFor(string area, string controller, string action, NameValueCollection parameters)
        {
            string url = SiteRoot + "/" + (string.IsNullOrEmpty(area) ? "" : area + "/") + controller + "/" + action + ".rails";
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
