/*
 * Marks a class for security interception: SecurityComponentInspector adds SecurityInterceptor to
 * any component whose implementation carries this attribute.
 */
using System;
using Castle.DynamicProxy;
using Castle.Facilities.IBatisNetIntegration;
using Castle.Services.Transaction;
using SiteAPI.Model;
namespace SiteAPI.Security
{
	[System.AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class SecureAttribute : Attribute
	{
		public SecureAttribute()
		{
		}
	}
}
