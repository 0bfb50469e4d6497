/*
 * Runs every SecurityFilter check on a method before the call goes through. For each attribute it
 * resolves the named filter from the container and hands it the current user, the attribute's Info
 * and the invocation. It throws a NoAuthority exception at the first refusal.
 */
using System;
using System.Reflection;
using Castle.DynamicProxy;
using SiteAPI.Model;

namespace SiteAPI.Security
{
    /// <summary>
    /// 安全拦截器：调用有SecurityFilter的方法前，由对应的安全过滤器检查当前用户的权限
    /// </summary>
    public class SecurityInterceptor : IInterceptor
    {
        public void Intercept(IInvocation invocation)
        {
            // Prefers the target's own method so attributes placed on the implementation are found
            // even when the proxied method belongs to an interface.
            MethodInfo method = invocation.MethodInvocationTarget ?? invocation.Method;
            object[] filters = method.GetCustomAttributes(typeof(SecurityFilterAttribute), true);

            foreach (SecurityFilterAttribute attribute in filters)
            {
                ISecurityFilter filter = IocContainer.Instance.Resolve<ISecurityFilter>(attribute.Filter);

                InvokeContext callContext = new InvokeContext();
                callContext.MethodInvocation = invocation;
                callContext.Args = invocation.Arguments;

                SecurityContext context = new SecurityContext();
                context.CurrentUser = SiteContext.CurrentUser;
                context.ExtendMessage = attribute.Info;
                context.CallContext = callContext;

                if (!filter.HasAuthority(context))
                {
                    throw new SiteException(SiteExceptionType.NoAuthority);
                }
            }

            // Reached only when every check passes or the method has none.
            invocation.Proceed();
        }
    }
}
