/*
 * Carries an intercepted call and its argument array from SecurityInterceptor to the security
 * filters, which read the method name and the arguments from it.
 */
using Castle.DynamicProxy;

namespace SiteAPI.Security
{
    public class InvokeContext
    {
        private IInvocation _invocation;

        private object[] _args;

        public IInvocation MethodInvocation
        {
            get { return _invocation; }
            set { _invocation = value; }
        }

        public object[] Args
        {
            get { return _args; }
            set { _args = value; }
        }
    }
}
