/*
 * Stores security areas and their allow and deny role links through iBATIS mapped statements, and
 * caches what it reads in SiteCache. The full area list and each area's role lists sit under their
 * own keys, while areas looked up by name sit in one cache table. Each write clears the entries it
 * makes stale, so the next read reloads them. The class is marked Secure, and its write methods
 * name the "Filter.Area" filter with the "Area.Do" key.
 */
using System;
using System.Collections.Generic;
using IBatisNet.DataMapper;
using System.Collections;
using SiteAPI;
using SiteAPI.Model;
namespace SiteAPI.Security
{
	[Castle.Facilities.IBatisNetIntegration.UsesAutomaticSessionCreationAttribute]
	[Castle.Services.Transaction.Transactional]
	[Secure]
	public class SecurityAreaManager : ISecurityAreaManager
	{
		private static readonly string AllAreaKey = SiteGlobalKey.Global("AllArea");

		private static readonly string AllowRolesInAreaKey = SiteGlobalKey.Global("AllowRolesInArea-{0}");

		private static readonly string DenyRolesInAreaKey = SiteGlobalKey.Global("DenyRolesInArea-{0}");

		/// <summary>
		/// This key is used only inside the AreaTableKey cache table, and unlike the others it does
		/// not go through SiteGlobalKey.Global.
		/// </summary>
		private static readonly string AreaOfNameKey = "Name-{0}";

		private static readonly string AreaTableKey = SiteGlobalKey.Global("AreaTable");

		private SqlMapper _mapper;

		public SecurityAreaManager(SqlMapper mapper)
		{
			_mapper = mapper;
		}

		public virtual IList GetAllAreas()
		{
			IList values = SiteCache.Get(AllAreaKey) as IList;

			if (values == null)
			{
				values = _mapper.QueryForList("GetAllAreas", null);
				SiteCache.Max(AllAreaKey, values);
			}

			return values;
		}
		/// <summary>
		/// 创建安全区域
		/// </summary>
		/// <param name="secArea"></param>
		/// <returns></returns>
		[SecurityFilter(Info = "Area.Do", Filter = "Filter.Area")]
		public virtual void CreateArea(SecurityArea secArea)
		{
			_mapper.Insert("CreateArea", secArea);

			// The by-name table needs no reset here, because GetAreaByName caches only areas it
			// found, so a new name has no stale entry.
			SiteCache.Remove(AllAreaKey);
		}

		/// <summary>
		/// 更新安全区域
		/// </summary>
		/// <param name="secArea"></param>
		/// <returns></returns>
		[SecurityFilter(Info = "Area.Do", Filter = "Filter.Area")]
		public virtual void UpdateArea(SecurityArea secArea)
		{
			_mapper.Update("UpdateArea", secArea);

			SiteCache.Remove(AllAreaKey);
			// Resets the whole by-name table, since entries are keyed by name and a renamed or
			// deleted area would otherwise still resolve from the cache.
			SiteCache.ResetCacheTable(AreaTableKey);
		}

		/// <summary>
		/// 删除安全区域
		/// </summary>
		/// <param name="secArea"></param>
		[SecurityFilter(Info = "Area.Do", Filter = "Filter.Area")]
		public virtual int DeleteArea(SecurityArea secArea)
		{
			int result = _mapper.Delete("DeleteArea", secArea);

			SiteCache.Remove(AllAreaKey);
			SiteCache.ResetCacheTable(AreaTableKey);

			return result;
		}

		public virtual SecurityArea GetAreaByName(string name)
		{
			string key = String.Format(AreaOfNameKey, name);

			SecurityArea area = SiteCache.GetByTable(AreaTableKey, key) as SecurityArea;

			if (area == null)
			{
				area = _mapper.QueryForObject("GetAreaByName", name) as SecurityArea;

				// A missing area is not cached, so an unknown name is queried again on each
				// lookup, and an area created later is found at once.
				if (area != null)
				{
					SiteCache.SetByTable(AreaTableKey, key, area);
				}
			}

			return area;
		}

		public virtual IList GetDenyRoles(SecurityArea secArea)
		{
			// An id of 0 means only the name is known, so the area is first resolved by name; an
			// unknown name yields an empty list rather than null.
			if (secArea.SecurityAreaId == 0)
			{
				secArea = GetAreaByName(secArea.Area);

				if (secArea == null)
					return new ArrayList();
			}

			// The {0} placeholder survives SiteGlobalKey.Global and is filled here with the area
			// id, so each area's deny list has its own cache entry.
			string key = String.Format(DenyRolesInAreaKey, secArea.SecurityAreaId);

			IList result = SiteCache.Get(key) as IList;

			if (result == null)
			{
				result = _mapper.QueryForList("GetDenyRoles", secArea);

				// A null query result is returned without being cached.
				if (result != null)
				{
					SiteCache.Max(key, result);
				}
			}

			return result;
		}

		public virtual IList GetAllowRoles(SecurityArea secArea)
		{
			if (secArea.SecurityAreaId == 0)
			{
				secArea = GetAreaByName(secArea.Area);

				if (secArea == null)
					return new ArrayList();
			}

			string key = String.Format(AllowRolesInAreaKey, secArea.SecurityAreaId);

			IList result = SiteCache.Get(key) as IList;

			if (result == null)
			{
				result = _mapper.QueryForList("GetAllowRoles", secArea);

				if (result != null)
				{
					SiteCache.Max(key, result);
				}
			}

			return result;
		}

		public virtual RolesInSecurityInfo GetAllRolesOfSecurity(SecurityArea secArea)
		{
			RolesInSecurityInfo rs = new RolesInSecurityInfo();
			rs.AllowRoles = GetAllowRoles(secArea);
			rs.DenyRoles = GetDenyRoles(secArea);
			return rs;
		}

		[SecurityFilter(Info = "Area.Do", Filter = "Filter.Area")]
		public virtual void AddRoleToArea(SecurityArea secArea, Role role, bool allow)
		{
			RoleInArea rs = new RoleInArea();
			// Only the id is read here, so the caller must pass an area whose SecurityAreaId is
			// already set; unlike the readers, this method does not resolve an id of 0 by name.
			rs.SecurityAreaId = secArea.SecurityAreaId;
			rs.RoleId = role.RoleId;
			rs.Allow = allow;

			_mapper.Insert("AddRoleToArea", rs);

			// Only the list named by allow is cleared, since a new link changes just that one.
			string key = String.Format(allow ? AllowRolesInAreaKey : DenyRolesInAreaKey, secArea.SecurityAreaId);

			SiteCache.Remove(key);
		}

		[SecurityFilter(Info = "Area.Do", Filter = "Filter.Area")]
		public virtual void RemoveRoleFromArea(SecurityArea secArea, Role role, bool allow)
		{
			RoleInArea rs = new RoleInArea();
			rs.SecurityAreaId = secArea.SecurityAreaId;
			rs.RoleId = role.RoleId;
			rs.Allow = allow;

			// Both cached lists are cleared below, whatever the value of allow.
			_mapper.Delete("RemoveRoleFromArea", rs);

			// reset cached that stored allow roles become dirty
			string key = String.Format(AllowRolesInAreaKey, secArea.SecurityAreaId);
			SiteCache.Remove(key);

			// reset cached that stored deny roles
			key = String.Format(DenyRolesInAreaKey, secArea.SecurityAreaId);
			SiteCache.Remove(key);
		}

		public virtual void AddAllowRole(SecurityArea secArea, Role role)
		{
			AddRoleToArea(secArea, role, true);
		}

		public virtual void AddDenyRole(SecurityArea secArea, Role role)
		{
			AddRoleToArea(secArea, role, false);
		}

		public virtual void RemoveAllowRole(SecurityArea secArea, Role role)
		{
			RemoveRoleFromArea(secArea, role, true);
		}

		public virtual void RemoveDenyRole(SecurityArea secArea, Role role)
		{
			RemoveRoleFromArea(secArea, role, false);
		}
	}
}
