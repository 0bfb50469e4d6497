/*
 * Holds one administrator account as plain data: an ID, login name and password, the IP and time
 * of the last login, an integer authority level and the name shown after login. Every property
 * reads and writes its own private field with no checks, so any value, null strings included, is
 * stored as given.
 */
using System;

namespace DorraRo.Components
{
	/// <summary>
	/// 管理员帐号
	/// </summary>
	public class Admin
	{
		public Admin()
		{

		}

		#region 对象属性
		private int _id;
		/// <summary>
		/// 管理员的ID
		/// </summary>
		public int ID
		{
			get{return this._id;}
			set{this._id = value;}
		}

		private String _adminname;
		/// <summary>
		/// 管理员登录名
		/// </summary>
		public String AdminName
		{
			get{return this._adminname;}
			set{this._adminname = value;}
		}

		private String _adminpass;
		/// <summary>
		/// 管理员登录密码
		/// </summary>
		public String AdminPass
		{
			get{return this._adminpass;}
			set{this._adminpass = value;}
		}

		private String _lastloginip;
		/// <summary>
		/// 最后登陆IP地址
		/// </summary>
		public String LastLoginIP
		{
			get{return this._lastloginip;}
			set{this._lastloginip = value;}
		}

		private DateTime _lastlogintime;
		/// <summary>
		/// 最后登陆时间
		/// </summary>
		public DateTime LastLoginTime
		{
			get{return this._lastlogintime;}
			set{this._lastlogintime = value;}
		}

		/// <summary>
		/// Authority is a bare integer, and this class gives its values no meaning or range, so
		/// callers decide what each number stands for.
		/// </summary>
		private int _authority;
		/// <summary>
		/// 管理员类型
		/// </summary>
		public int Authority
		{
			get{return this._authority;}
			set{this._authority = value;}
		}

		private string _username;
		/// <summary>
		/// 管理员登陆后显示的名称
		/// </summary>
		public string UserName{
			get{return this._username;}
			set{this._username = value;}
		}
		#endregion
	}
}
