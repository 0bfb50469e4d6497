using System;

namespace DorraRo.Components
{
	/// <summary>
	/// 在线表
	/// </summary>
	public class Online
	{
		/// <summary>
		/// One row for a visitor who is online, keyed by the session.
		/// </summary>
		public Online()
		{
		}
		#region 对象属性
		private int _ID;
		/// <summary>
		/// 主键
		/// </summary>
		public int ID{
			get{return this._ID;}
			set{this._ID = value;}
		}

		private string _sessionid;
		/// <summary>
		/// session标示
		/// </summary>
		public string SessionID{
			get{return this._sessionid;}
			set{this._sessionid = value;}
		}			
		private string _Browser;
		/// <summary>
		/// 浏览器
		/// </summary>
		public string Browser{
			get{return this._Browser;}
			set{this._Browser = value;}
		}

		private string _username;
		/// <summary>
		/// 用户名
		/// </summary>
		public string UserName{
			get{return this._username;}
			set{this._username = value;}
		}

		private DateTime _logintime;
		/// <summary>
		/// 登陆时间
		/// </summary>
		public DateTime LoginTime{
			get{return this._logintime;}
			set{this._logintime = value;}
		}

		/// <summary>
		/// Compared with LoginTime it tells how long the visitor has been active; nothing here
		/// expires the row.
		/// </summary>
		private DateTime _lastrefreshtime;
		/// <summary>
		/// 最后刷新时间
		/// </summary>
		public DateTime LastRefreshTime{
			get{return this._lastrefreshtime;}
			set{this._lastrefreshtime = value;}
		}

		private string _nowaction;
		/// <summary>
		/// 现在做的行为
		/// </summary>
		public string NowAction{
			get{return this._nowaction;}
			set{this._nowaction = value;}
		}

		/// <summary>
		/// RoleID and Role are set on their own, and nothing keeps them in step.
		/// </summary>
		private int _roleid;
		/// <summary>
		/// 角色
		/// </summary>
		public int RoleID{
			get{return this._roleid;}
			set{this._roleid = value;}
		}
		
		/// <summary>
		/// May stay null while only RoleID is filled.
		/// </summary>
		private Role _Role ;
		/// <summary>
		/// 角色
		/// </summary>
		public Role Role{
			get{return this._Role;}
			set{this._Role = value;}
		}

		/// <summary>
		/// Board the visitor is currently viewing.
		/// </summary>
		private int _boardid;
		/// <summary>
		/// 来自版块ID
		/// </summary>
		public int BoardID{
			get{return this._boardid;}
			set{this._boardid = value;}
		}		

		/// <summary>
		/// When true, the visitor is meant to be left out of public online lists.
		/// </summary>
		private bool _ishide;
		/// <summary>
		/// 是否隐身
		/// </summary>
		public bool IsHide{
			get{return this._ishide;}
			set{this._ishide = value;}
		}
		#endregion
	}
}
