using System;

namespace DorraRo.Components
{
	/// <summary>
	/// BBS回复帖
	/// </summary>
	public class BBSArticle 
	{
		/// <summary>
		/// One post inside a topic; ParentID ties it to the topic it belongs to.
		/// </summary>
		public BBSArticle()
		{

		}

		#region 对象属性
		private int _ID;
		/// <summary>
		/// 贴子ID
		/// </summary>
		public int ID{
			get{return this._ID;}
			set{this._ID = value;}
		}

		private int _BoardID;
		/// <summary>
		/// 版块ID
		/// </summary>
		public int BoardID{
			get{return this._BoardID;}
			set{this._BoardID = value;}
		}

		private int _ParentID;
		/// <summary>
		/// 父节点ID
		/// </summary>
		public int ParentID{
			get{return this._ParentID;}
			set{this._ParentID = value;}
		}

		/// <summary>
		/// Defaults to false, so a post counts as a reply unless this is set.
		/// </summary>
		private bool _IsFirstPost = false;
		/// <summary>
		/// 是否是父节点
		/// </summary>
		public bool IsFirstPost{
			get{return this._IsFirstPost;}
			set{this._IsFirstPost = value;}
		}

		private string _Title;
		/// <summary>
		/// 标题
		/// </summary>
		public string Title
		{
			get{return this._Title;}
			set{this._Title = value;}
		}

		private string _Content;
		/// <summary>
		/// 内容
		/// </summary>
		public string Content
		{
			get{return this._Content;}
			set{this._Content = value;}
		}

		/// <summary>
		/// Whatever length the caller sets is kept; it is not worked out from Content.
		/// </summary>
		private int _Length;
		/// <summary>
		/// 贴子长度
		/// </summary>
		public int Length{
			get{return this._Length;}
			set{this._Length = value;}
		}

		private bool _IsDigest;
		/// <summary>
		/// 是否精华
		/// </summary>
		public bool IsDigest{
			get{return this._IsDigest;}
			set{this._IsDigest = value;}
		}

		private bool _IsShield;
		/// <summary>
		/// 是否屏蔽
		/// </summary>
		public bool IsShield{
			get{return this._IsShield;}
			set{this._IsShield = value;}
		}


		private int _UserID;
		/// <summary>
		/// 发表人ID
		/// </summary>
		public int UserID{
			get{return this._UserID;}
			set{this._UserID = value;}
		}

		private string _UserName;
		/// <summary>
		/// 发表人
		/// </summary>
		public string UserName{
			get{return this._UserName;}
			set{this._UserName = value;}
		}

		/// <summary>
		/// Can be null until something fills it; UserID and UserName hold the same author on their
		/// own.
		/// </summary>
		private User _User;
		/// <summary>
		/// 发表人
		/// </summary>
		public User User{
			get{return this._User;}
			set{this._User = value;}
		}

		private DateTime _PostTime;
		/// <summary>
		/// 发表时间
		/// </summary>
		public DateTime PostTime{
			get{return this._PostTime;}
			set{this._PostTime = value;}
		}

		private string _IP;
		/// <summary>
		/// 发表人IP
		/// </summary>
		public string IP{
			get{return this._IP;}
			set{this._IP = value;}
		}
		
		private string _PostIcon;
		/// <summary>
		/// 发表图标
		/// </summary>
		public string PostIcon
		{
			get{return this._PostIcon;}
			set{this._PostIcon = value;}
		}

		/// <summary>
		/// Poll flags default to false; IsMore only matters when IsPoll is true.
		/// </summary>
		private bool _IsPoll = false;
		/// <summary>
		/// 是否投票
		/// </summary>
		public bool IsPoll{
			get{return this._IsPoll;}
			set{this._IsPoll = value;}
		}
		
		private bool _IsMore = false;
		/// <summary>
		/// 是否多选
		/// </summary>
		public bool IsMore{
			get{return this._IsMore;}
			set{this._IsMore = value;}
		}
		#endregion
	}
}
