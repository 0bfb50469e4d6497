using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;
using System.Web.SessionState;

namespace Enterprise.Tests.Forum
{
    /// <summary>What a forum request answered.</summary>
    [Serializable]
    public class ForumResponse
    {
        public int Status;
        public string Location;
        public string ContentType;
        public string Body;
        public Dictionary<string, string> Cookies = new Dictionary<string, string>();
    }

    /// <summary>
    /// An ASP.NET application over the output folder (a copy of web/ without Global.asax, so the
    /// requests start behind the licence check of GlobalApplication): the forum's pages run through
    /// the modules that web.config names, BoardHttpModule among them.
    /// </summary>
    public class ForumHost : MarshalByRefObject
    {
        private static ForumHost _instance;

        public static ForumHost Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = (ForumHost)ApplicationHost.CreateApplicationHost(typeof(ForumHost), "/", AppDomain.CurrentDomain.BaseDirectory);
                }
                return _instance;
            }
        }

        public ForumHost()
        {
            // What GlobalApplication does once it has passed the licence check.
            SiteAPI.IocContainer.Build();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public ForumResponse Process(string method, string page, string query, string cookies, string contentType, byte[] body, string forwardedFor)
        {
            ForumWorkerRequest request = new ForumWorkerRequest(method, page.TrimStart('/'), query, cookies, contentType, body, forwardedFor);
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne(TimeSpan.FromSeconds(60));
            return request.Response;
        }

        /// <summary>
        /// A value in the session of the given id: Mono keeps in-process sessions in the runtime's
        /// internal cache under "@@@InProc@" and the id.
        /// </summary>
        public string SessionValue(string sessionId, string key)
        {
            object cache = typeof(HttpRuntime).GetProperty("InternalCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
            object item = ((System.Web.Caching.Cache)cache)["@@@InProc@" + sessionId];
            if (item == null)
            {
                return null;
            }
            SessionStateItemCollection items = (SessionStateItemCollection)item.GetType().GetField("items").GetValue(item);
            return items[key] as string;
        }

        /// <summary>Drops what the forum keeps in the application's cache (settings, boards, moderators), so the next request reads it anew.</summary>
        public void ForgetCache()
        {
            foreach (System.Collections.DictionaryEntry entry in HttpRuntime.Cache)
            {
                HttpRuntime.Cache.Remove((string)entry.Key);
            }
        }

        /// <summary>The forms authentication cookie value that signs the user in.</summary>
        public string AuthenticationCookie(string userName)
        {
            return FormsAuthentication.Encrypt(new FormsAuthenticationTicket(userName, false, 30));
        }

        private class ForumWorkerRequest : SimpleWorkerRequest
        {
            private readonly string _method;
            private readonly string _page;
            private readonly string _cookies;
            private readonly string _contentType;
            private readonly byte[] _form;
            private readonly string _forwardedFor;
            private readonly MemoryStream _body = new MemoryStream();

            public ForumWorkerRequest(string method, string page, string query, string cookies, string contentType, byte[] body, string forwardedFor)
                : base(page, query, TextWriter.Null)
            {
                _forwardedFor = forwardedFor;
                _method = method;
                _page = page;
                _cookies = cookies;
                _contentType = contentType;
                _form = body;
                Response = new ForumResponse { Status = 200 };
                Done = new ManualResetEvent(false);
            }

            public ForumResponse Response { get; private set; }

            public ManualResetEvent Done { get; private set; }

            public override string GetHttpVerbName() { return _method; }

            // The page path is the whole path: SimpleWorkerRequest would take a page in a folder
            // (User/ControlPanel.aspx) for the folder and path info.
            public override string GetUriPath() { return "/" + _page; }

            public override string GetFilePath() { return GetUriPath(); }

            public override string GetPathInfo() { return ""; }

            public override string GetFilePathTranslated() { return Path.Combine(GetAppPathTranslated(), _page); }

            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderCookie) return _cookies;
                if (_form != null && index == HeaderContentType) return _contentType;
                if (_form != null && index == HeaderContentLength) return _form.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }

            /// <summary>The header that a proxy in front of the site adds, when the visitor comes through one.</summary>
            public override string[][] GetUnknownRequestHeaders()
            {
                return _forwardedFor == null ? null : new[] { new[] { "X-Forwarded-For", _forwardedFor } };
            }

            public override byte[] GetPreloadedEntityBody() { return _form; }

            public override bool IsEntireEntityBodyIsPreloaded() { return true; }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                Response.Status = statusCode;
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                if (name.Equals("Location", StringComparison.OrdinalIgnoreCase))
                {
                    Response.Location = value;
                }
                else if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    Response.ContentType = value;
                }
                else if (name.Equals("Set-Cookie", StringComparison.OrdinalIgnoreCase))
                {
                    string pair = value.Split(';')[0];
                    int equals = pair.IndexOf('=');
                    Response.Cookies[pair.Substring(0, equals)] = pair.Substring(equals + 1);
                }
            }

            public override void SendResponseFromMemory(byte[] data, int length)
            {
                _body.Write(data, 0, length);
            }

            public override void EndOfRequest()
            {
                Response.Body = Encoding.UTF8.GetString(_body.ToArray());
                Done.Set();
            }
        }
    }
}
