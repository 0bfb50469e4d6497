/*
 * Describes a role by id, name and memo, with fixed names for the guest, member, admin and
 * super-admin roles. Equals and GetHashCode both follow RoleName alone. As a result, list lookups
 * such as IList.Contains and hash tables treat two Role objects with the same name as one role,
 * whatever their RoleId.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using SiteAPI.Json;
namespace SiteAPI.Model
{
	/// <summary>
	/// 角色
	/// </summary>
	public class Role : IJsonEntity
	{
		public static readonly string GuestName = "Guest";

		public static readonly string MemberName = "Member";

		public static readonly string AdminName = "Admin";

		public static readonly string SuperAdminName = "SuperAdmin";

		private Guid _roleid;
		private string _rolename;
		private string _rolememo;

		public Role()
		{
			_roleid = Guid.Empty;
			_rolename = null;
			_rolememo = null;
		}

		/// <summary>
		/// The flag's value is ignored, so any call gives the guest role: an empty id, the
		/// GuestName name and a fixed memo.
		/// </summary>
		public Role(bool isGuest)
		{
			_roleid = Guid.Empty;
			_rolename = GuestName;
			_rolememo = "游客";
		}

		/// <summary>
		/// 角色id
		/// </summary>
		public Guid RoleId
		{
			set { _roleid = value; }
			get { return _roleid; }
		}

		/// <summary>
		/// 角色昵称
		/// </summary>
		public string RoleName
		{
			set { _rolename = value; }
			get { return _rolename; }
		}

		/// <summary>
		/// 角色简介
		/// </summary>
		public string RoleMemo
		{
			set { _rolememo = value; }
			get { return _rolememo; }
		}

		public override bool Equals(object obj)
		{
			Role objSet = obj as Role;

			if (objSet != null)
			{
				if (objSet.GetHashCode() == this.GetHashCode())
					return true;
			}

			return false;
		}

		public override int GetHashCode()
		{
			// Reads RoleName directly, so a role made with the parameterless constructor needs a
			// name before it is compared or hashed.
			return this.RoleName.GetHashCode();
		}
	}
}
