using Castle.Model.Interceptor;

namespace SiteAPI.Security
{
    public class InvokeContext
    {
        private IMethodInvocation _invocation;

        private object[] _args;

        public IMethodInvocation MethodInvocation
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
