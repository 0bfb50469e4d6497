using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Enterprise.Tests.Forum
{
    /// <summary>A visitor of the forum: keeps its cookies and the form fields of the last page.</summary>
    public class ForumBrowser
    {
        private readonly Dictionary<string, string> _cookies = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _hidden = new Dictionary<string, string>();

        public ForumResponse Last { get; private set; }

        public string Text { get { return HttpUtility.HtmlDecode(Last.Body); } }

        public void SignIn(string userName)
        {
            _cookies[".SITEAUTH"] = ForumHost.Instance.AuthenticationCookie(userName);
        }

        public ForumResponse Get(string pathAndQuery)
        {
            return Send("GET", pathAndQuery, null);
        }

        /// <summary>Posts the last page back with its hidden fields and the fields given.</summary>
        public ForumResponse PostBack(string pathAndQuery, params string[] fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>(_hidden);
            for (int i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> field in form)
            {
                body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(field.Key)).Append('=').Append(HttpUtility.UrlEncode(field.Value));
            }
            return Send("POST", pathAndQuery, body.ToString());
        }

        /// <summary>The name attribute of the first element whose id ends with the given one.</summary>
        public string NameOf(string idEnd)
        {
            Match match = Regex.Match(Last.Body, "<[^>]*\\bid=\"[^\"]*" + Regex.Escape(idEnd) + "\"[^>]*>");
            return Regex.Match(match.Value, "\\bname=\"([^\"]*)\"").Groups[1].Value;
        }

        private ForumResponse Send(string method, string pathAndQuery, string form)
        {
            string[] parts = pathAndQuery.Split(new[] { '?' }, 2);
            StringBuilder cookies = new StringBuilder();
            foreach (KeyValuePair<string, string> cookie in _cookies)
            {
                cookies.Append(cookies.Length == 0 ? "" : "; ").Append(cookie.Key).Append('=').Append(cookie.Value);
            }
            Last = ForumHost.Instance.Process(method, parts[0], parts.Length > 1 ? parts[1] : "", cookies.ToString(), form);
            foreach (KeyValuePair<string, string> cookie in Last.Cookies)
            {
                _cookies[cookie.Key] = cookie.Value;
            }
            _hidden.Clear();
            foreach (Match hidden in Regex.Matches(Last.Body ?? "", "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            {
                _hidden[hidden.Groups[1].Value] = HttpUtility.HtmlDecode(hidden.Groups[2].Value);
            }
            return Last;
        }
    }
}
