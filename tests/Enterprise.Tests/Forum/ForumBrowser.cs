/*
 * Acts as a visitor of the in-process forum. Every request goes through Send, which sends the
 * stored cookies to ForumHost.Instance.Process and keeps any cookies that come back. When the
 * returned page holds a form, Send also replaces the remembered hidden fields. PostBack and
 * PostBackFile build a body from those hidden fields plus the name/value pairs the caller gives,
 * so a page must be fetched before it is posted back. NameOf and ValueOf read attributes out of
 * the last page's markup by regex, which is how tests find the control names the server generates.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Enterprise.Tests.Forum
{
    /// <summary>A visitor of the forum: keeps its cookies and the form fields of the last page.</summary>
    public class ForumBrowser
    {
        /// <summary>
        /// Keyed by cookie name: a cookie that comes back later replaces the earlier value. SignIn
        /// also writes here.
        /// </summary>
        private readonly Dictionary<string, string> _cookies = new Dictionary<string, string>();
        /// <summary>
        /// Hidden fields of the last page that had a form. PostBack sends them unless a field given
        /// by the caller overrides them.
        /// </summary>
        private readonly Dictionary<string, string> _hidden = new Dictionary<string, string>();

        public ForumResponse Last { get; private set; }

        /// <summary>The visitor's address as a proxy in front of the site forwards it; null when it comes directly.</summary>
        public string ForwardedFor { get; set; }

        public string Text { get { return HttpUtility.HtmlDecode(Last.Body); } }

        /// <summary>The captcha text of the last captcha image this visitor was shown.</summary>
        public string Captcha
        {
            get
            {
                string session;
                // Reads the captcha text straight out of the server-side session. It is null until
                // some response has set the session cookie.
                return _cookies.TryGetValue("ASP.NET_SessionId", out session) ? ForumHost.Instance.SessionValue(session, "CaptchaImageText") : null;
            }
        }

        public void SignIn(string userName)
        {
            // Puts a forms-authentication cookie in place without going through the login page.
            // Every later request carries it.
            _cookies[".SITEAUTH"] = ForumHost.Instance.AuthenticationCookie(userName);
        }

        public ForumResponse Get(string pathAndQuery)
        {
            return Send("GET", pathAndQuery, null, null);
        }

        /// <summary>Posts the last page back with its hidden fields and the fields given.</summary>
        public ForumResponse PostBack(string pathAndQuery, params string[] fields)
        {
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> field in Form(fields))
            {
                // Each key and value is URL-encoded, and the pairs are joined with '&'.
                body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(field.Key)).Append('=').Append(HttpUtility.UrlEncode(field.Value));
            }
            return Send("POST", pathAndQuery, "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(body.ToString()));
        }

        /// <summary>Posts the last page back as multipart/form-data, with a file and the fields given.</summary>
        public ForumResponse PostBackFile(string pathAndQuery, string fileField, string fileName, byte[] content, params string[] fields)
        {
            // A new boundary for each body, built from a GUID.
            string boundary = "----forum" + System.Guid.NewGuid().ToString("N");
            MemoryStream body = new MemoryStream();
            foreach (KeyValuePair<string, string> field in Form(fields))
            {
                // Field values go in as raw UTF-8 text, with no encoding.
                Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field.Key + "\"\r\n\r\n" + field.Value + "\r\n");
            }
            Write(body, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            body.Write(content, 0, content.Length);
            Write(body, "\r\n--" + boundary + "--\r\n");
            return Send("POST", pathAndQuery, "multipart/form-data; boundary=" + boundary, body.ToArray());
        }

        /// <summary>The name attribute of the first element whose id ends with the given one.</summary>
        public string NameOf(string idEnd)
        {
            string name = AttributeOf(idEnd, "name");
            // When no element's id ends with idEnd, falls back to a name attribute ending in "$"
            // plus idEnd without its leading underscores. For example, "_Title" matches
            // name="...$Title". Gives "" when neither is found.
            return name.Length > 0 ? name
                : Regex.Match(Last.Body, "name=\"([^\"]*\\$" + Regex.Escape(idEnd.TrimStart('_')) + ")\"").Groups[1].Value;
        }

        /// <summary>The value attribute of the first element whose id ends with the given one.</summary>
        public string ValueOf(string idEnd)
        {
            return HttpUtility.HtmlDecode(AttributeOf(idEnd, "value"));
        }

        private string AttributeOf(string idEnd, string attribute)
        {
            // Takes the first tag whose id value ends with idEnd. When nothing matches,
            // match.Value is "", so the attribute lookup below yields "".
            Match match = Regex.Match(Last.Body, "<[^>]*\\bid=\"[^\"]*" + Regex.Escape(idEnd) + "\"[^>]*>");
            return Regex.Match(match.Value, "\\b" + attribute + "=\"([^\"]*)\"").Groups[1].Value;
        }

        private Dictionary<string, string> Form(string[] fields)
        {
            // Starts from a copy of the hidden fields, so a postback carries the page's state
            // without changing _hidden.
            Dictionary<string, string> form = new Dictionary<string, string>(_hidden);
            // fields alternate name, value, name, value; an odd count throws at fields[i + 1]. A
            // null value is kept and posted as an empty value.
            for (int i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            return form;
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private ForumResponse Send(string method, string pathAndQuery, string contentType, byte[] body)
        {
            // Splits on the first '?' only, so the query string may contain further '?'.
            string[] parts = pathAndQuery.Split(new[] { '?' }, 2);
            StringBuilder cookies = new StringBuilder();
            foreach (KeyValuePair<string, string> cookie in _cookies)
            {
                cookies.Append(cookies.Length == 0 ? "" : "; ").Append(cookie.Key).Append('=').Append(cookie.Value);
            }
            Last = ForumHost.Instance.Process(method, parts[0], parts.Length > 1 ? parts[1] : "", cookies.ToString(), contentType, body, ForwardedFor);
            foreach (KeyValuePair<string, string> cookie in Last.Cookies)
            {
                _cookies[cookie.Key] = cookie.Value;
            }
            // Responses without a form (redirects, the captcha image) leave the hidden fields of
            // the previous page in place. That is why fetching a captcha between a page and its
            // postback does not lose them.
            if (Last.Body == null || !Last.Body.Contains("<form"))
            {
                return Last;
            }
            // Cleared first, so fields of an earlier form do not leak into this page's postbacks.
            _hidden.Clear();
            // Relies on hidden inputs being written with attributes in the order type, name, id,
            // value; inputs written any other way are not picked up.
            foreach (Match hidden in Regex.Matches(Last.Body, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            {
                _hidden[hidden.Groups[1].Value] = HttpUtility.HtmlDecode(hidden.Groups[2].Value);
            }
            return Last;
        }
    }
}
