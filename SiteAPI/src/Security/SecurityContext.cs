/*
 * Bundles what a security filter needs for one check: the calling user, the Info text from the
 * SecurityFilter attribute, and the intercepted call with its arguments. SecurityInterceptor
 * builds a fresh one for each attribute.
 */
using SiteAPI.Model;
using Castle.DynamicProxy;

namespace SiteAPI.Security
{
    /// <summary>
    /// 安全的上下文，包涵当前用户和提示信息
    /// </summary>
    public class SecurityContext
    {
        private User _user;

        private string _extendMessage;

        private InvokeContext _callContext;

        public User CurrentUser
        {
            get { return _user; }
            set { _user = value; }
        }

        public string ExtendMessage
        {
            get { return _extendMessage; }
            set { _extendMessage = value; }
        }

        public InvokeContext CallContext
        {
            get { return _callContext; }
            set { _callContext = value; }
        }
    }
}
