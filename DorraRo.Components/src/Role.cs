namespace DorraRo.Components
{
	/// <summary>
	/// 角色类
	/// </summary>
	public class Role
	{
		/// <summary>
		/// 新注册用户的角色ID
		/// </summary>
		public const int RegisterUsers = 4;

		/// <summary>
		/// A user role; Online refers to it through RoleID and Role.
		/// </summary>
		public Role()
		{

		}
		#region 对象属性
		private int _RoleID;
		/// <summary>
		/// 角色ID
		/// </summary>
		public int RoleID{
			get{return _RoleID;}
			set{this._RoleID = value;}
		}
		private string _RoleName;
		/// <summary>
		/// 角色名称
		/// </summary>
		public string RoleName{
			get{return this._RoleName;}
			set{this._RoleName = value;}
		}
		
		private string _Description;
		/// <summary>
		/// 角色描述
		/// </summary>
		public string Description{
			get{return this._Description;}
			set{this._Description = value;}
		}

		/// <summary>
		/// Image shown beside online users who have this role.
		/// </summary>
		private string _OnlineImg;
		/// <summary>
		/// 角色图片在线ONLINE
		/// </summary>
		public string OnlineImg{
			get{return this._OnlineImg;}
			set{this._OnlineImg = value;}
		}
		#endregion
	}
}
