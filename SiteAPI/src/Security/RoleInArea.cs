/*
 * Links one role to one security area, with Allow choosing whether the link grants or denies
 * access. SecurityAreaManager builds one and hands it to the mapper when it adds or removes a
 * link.
 */
using System;
using SiteAPI.Json;

namespace SiteAPI.Security
{
    /// <summary>
    /// 安全角色
    /// </summary>
    public class RoleInArea : IJsonEntity
    {
        private int _securityAreaId = 0;

        private Guid _roleId = Guid.Empty;

        private bool _allow;

        public int SecurityAreaId
        {
            set { _securityAreaId = value; }
            get { return _securityAreaId; }
        }

        public Guid RoleId
        {
            set { _roleId = value; }
            get { return _roleId; }
        }

        public bool Allow
        {
            set { _allow = value; }
            get { return _allow; }
        }
    }
}
