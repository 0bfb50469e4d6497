/*
 * Pairs a board ID with a role ID, the role's name and an integer permission value. It sorts by
 * RoleID ascending, so a list of entries can be ordered role by role.
 */
using System;

namespace DorraRo.Components
{
	/// <summary>
	/// BoardPermission表的数据访问
	/// </summary>
	public class BoardPermission : IComparable
	{
		#region  Property

		private int _BoardID;
		/// <summary>
		/// 版块ID
		/// </summary>
		public int BoardID
		{
			set
			{
				this._BoardID = value;
			}
			get
			{
				return this._BoardID;
			}
		}

		private int _RoleID;
		/// <summary>
		/// 角色ID
		/// </summary>
		public int RoleID
		{
			set
			{
				this._RoleID = value;
			}
			get
			{
				return this._RoleID;
			}
		}
		
		/// <summary>
		/// An entry created without setting Permissions carries 0.
		/// </summary>
		private int _Permissions = 0;
		/// <summary>
		/// 权限值
		/// </summary>
		public int Permissions
		{
			set
			{
				this._Permissions = value;
			}
			get
			{
				return this._Permissions;
			}
		}
		#endregion
		#region IComparable 成员

		/// <summary>
		/// Compares RoleID only, so role 2 against role 7 returns -1. BoardID is ignored, so
		/// entries for different boards with the same role compare equal. A null argument returns
		/// 1.
		/// </summary>
		public int CompareTo(object value) 
		{
			if (value == null)
				return 1;
			int compareOrder = ((BoardPermission)value).RoleID;
			if (this.RoleID == compareOrder )
				return 0;
			else if ((this.RoleID < compareOrder ))
				return -1;
			else if (this.RoleID > compareOrder )
				return 1;
			return 0; // 到达末尾
		}

		#endregion
		
		private string _RoleName;
		/// <summary>
		/// 角色名称
		/// </summary>
		public string RoleName
		{
			set
			{
				this._RoleName = value;
			}
			get
			{
				return this._RoleName;
			}
		}

	}
}
