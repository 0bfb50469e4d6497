/*
 * Marks a method for a security check. Filter names the container component that performs the
 * check, and Info is passed to that filter as its extra message; several attributes may sit on one
 * method.
 */
using System;

namespace SiteAPI.Security
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class SecurityFilterAttribute:Attribute
    {
        private string _filter;

        private string _info;

        public SecurityFilterAttribute()
        {
        }

        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }

        public string Filter
        {
            set { _filter = value; }
            get { return _filter; }
        }
    }
}
