/*
 * Hooks into Castle's component model building. For an implementation marked Secure, it registers
 * SecurityInterceptor as a dependency and attaches it as an interceptor. When the first service is
 * a class rather than an interface, registration fails unless every public method declared on the
 * implementation with a SecurityFilter attribute is virtual, since a class proxy can intercept
 * only virtual methods.
 */
using System;
using System.Linq;
using System.Reflection;
using Castle.Facilities.IBatisNetIntegration;
using Castle.MicroKernel;
using Castle.MicroKernel.Facilities;
using Castle.MicroKernel.ModelBuilder;
using Castle.Core;
using Castle.DynamicProxy;
using Castle.Services.Transaction;
using System.Collections;
using SiteAPI.Model;


namespace SiteAPI.Security
{
	public class SecurityComponentInspector : IContributeComponentModelConstruction
	{
		public SecurityComponentInspector()
		{
		}

		#region IContributeComponentModelConstruction Members

		public void ProcessModel(IKernel kernel, ComponentModel model)
		{
			if (model.Implementation.IsDefined(typeof(SecureAttribute), true))
			{
				// Only the first service decides whether the virtual check runs; any other
				// services the component exposes are not looked at.
				EnsureRelevantMethodsAreVirtual(model.Services.First(), model.Implementation);
				model.Dependencies.Add(new DependencyModel(null, typeof(SecurityInterceptor), false));
				model.Interceptors.Add(new InterceptorReference(typeof(SecurityInterceptor)));
			}
		}

		private void EnsureRelevantMethodsAreVirtual(Type service, Type implementation)
		{
			if (service.IsInterface)
			{
				// as we're proxying with interface proxy, every method 
				// is already virtual, and so we have nothing to ensure here
				return;
			}
			// DeclaredOnly leaves out inherited methods, so filter attributes on base-class
			// methods are not checked.
			MethodInfo[] methods = implementation.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
			ArrayList notVirtualMethods = new ArrayList();
			foreach (MethodInfo method in methods)
			{
				if (method.IsVirtual == false && method.IsDefined(typeof(SecurityFilterAttribute), true))
				{
					notVirtualMethods.Add(method.Name);
				}
			}
			if (notVirtualMethods.Count != 0)
			{
				string[] methodNames = (string[])notVirtualMethods.ToArray(typeof(string));

				string ex = string.Format(
					"The class {0} wants to use security interception, however the methods must be marked as virtual in order to do so. Please correct the following methods: {1}",
					implementation.FullName,
					string.Join(", ", methodNames));
				throw new FacilityException(ex);
			}
		}

		#endregion
	}
}
