using System;

namespace DorraRo.Components
{
	/// <summary>
	/// 认证用户
	/// </summary>
	public class AttestationUser
	{
		/// <summary>
		/// Links a user to a board; the class itself enforces no uniqueness of the pair.
		/// </summary>
		public AttestationUser()
		{

		}

		#region 对象属性
		private int _boardid;
		private int userid;
		/// <summary>
		/// 用户ID
		/// </summary>
		public int UserID{
			get{return userid;}
			set{userid = value;}
		}
		/// <summary>
		/// 版块ID
		/// </summary>
		public int BoardID{
			get{return this._boardid;}
			set{this._boardid = value;}
		}

		private String _username;
		/// <summary>
		/// 用户名
		/// </summary>
		public String UserName{
			get{return this._username;}
			set{this._username = value;}
		}
		#endregion
	}
}
