/*
 * Reads the request's query-string parameters once, in the constructor, into fields that forum
 * pages read through mostly read-only properties. GetIntQueryString and GetStrQueryString do the
 * parsing: a missing key gives 0 or an empty string, and a bad number gives 0, so a page never
 * sees a parse exception. Current returns the instance stored in the request's Items under
 * "BoardContext", or builds a detached one outside a request. StartTime and QueryNum are static,
 * so every instance and request in the application domain shares them.
 */
namespace DorraRo.Components
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Security;

    public class BoardContext
    {
        private int boardid;
        private HttpContext context;
        private int id;
        private int messageid;
        /// <summary>
        /// Static, so all requests share one counter; QueryNum only stores and returns it, and
        /// nothing here increments it.
        /// </summary>
        private static int _Query = 0;
        private int _RoleID;
        private int manageType;
        private int pageIndex;
        private int postid;
        private string returnUrl;
        private static DateTime _StartTime;
        private string name;
        private int userid;
        private string username;

        public BoardContext()
        {
            // Outside a request every field keeps its default: ints are 0, and UserName and
            // ReturnUrl are null rather than the empty string the parser would give.
            this.context = HttpContext.Current;
            if (this.context == null)
            {
                return;
            }
            boardid = GetIntQueryString(this.context, "boardid");
            username = GetStrQueryString(this.context, "username");
            id = GetIntQueryString(this.context, "id");
            messageid = GetIntQueryString(this.context, "msgid");
            manageType = GetIntQueryString(this.context, "manageType");
            postid = GetIntQueryString(this.context, "postid");
            pageIndex = GetIntQueryString(this.context, "PageIndex");
            _RoleID = GetIntQueryString(this.context, "RoleID");
            returnUrl = GetStrQueryString(this.context, "ReturnUrl");
            userid = GetIntQueryString(this.context, "userid");

        }

        /// <summary>
        /// Returns 0 for a missing key or any value Convert.ToInt32 rejects, such as an empty,
        /// non-numeric or out-of-range value. A '#' after the first character cuts the value there,
        /// so "12#top" gives 12, while "#5" is left whole, fails to convert and gives 0.
        /// </summary>
        public static int GetIntQueryString(HttpContext context, string key)
        {
            int i = 0;
            string str = context.Request.QueryString[key];
            if (str == null)
            {
                return i;
            }
            try
            {
                if (str.IndexOf("#") > 0)
                    str = str.Substring(0, str.IndexOf("#"));
                i = Convert.ToInt32(str);
            }
            catch {; }
            return i;
        }

        public static string GetStrQueryString(HttpContext context, string key)
        {
            string str = context.Request.QueryString[key];
            if (str == null)
            {
                return "";
            }
            // Doubles every single quote, so "O'Neil" comes back as "O''Neil"; all other
            // characters pass through unchanged.
            return str.Replace("'", "''");
        }

        public HttpContext Context
        {
            get
            {
                // With no request this returns a newly built context instead of null, and each
                // call builds another one.
                if (this.context == null)
                {
                    return new HttpContext((HttpWorkerRequest)null);
                }
                return this.context;
            }
        }

        public int BoardID
        {
            get
            {
                return boardid;

            }
        }

        public int ManageType
        {
            get
            {
                return manageType;
            }
        }

        public int MessageID
        {
            get
            {
                return messageid;
            }
        }
        public int UserID
        {
            get
            {
                return userid;
            }
        }
        public int ID
        {
            get
            {
                return id;
            }
        }

        public int PostID
        {
            get
            {
                return postid;
            }
        }

        public string UserName
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
            }
        }
        /// <summary>
        /// Not read from the query string, so it stays null until it is set.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        //当前页码
        public int PageIndex
        {
            set
            {
                pageIndex = value;
            }
            get
            {
                return pageIndex;
            }
        }

        public string ReturnUrl
        {
            get
            {
                return returnUrl;
            }
        }

        public static DateTime StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                _StartTime = value;
            }
        }

        public static int QueryNum
        {
            get
            {
                return _Query;
            }
            set
            {
                _Query = value;
            }
        }

        public int RoleID
        {
            get
            {
                return this._RoleID;
            }
        }

        public static BoardContext Current
        {
            get
            {
                // Inside a request this only reads Items["BoardContext"] and never creates or
                // stores an instance, so it yields null until one has been stored under that key.
                // Outside a request each call returns a fresh instance with default fields.
                return (HttpContext.Current == null ? new BoardContext() : (BoardContext)HttpContext.Current.Items["BoardContext"]);
            }
        }
    }
}
