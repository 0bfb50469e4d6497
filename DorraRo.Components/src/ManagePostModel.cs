/*
 * Carries one moderation request for a post: a board ID, a reply ID and a post ID, the kind of
 * action as a ManagePostType, a flag, and a date.
 */
using System;

namespace DorraRo.Components
{
	/// <summary>
	/// 帖子管理类
	/// </summary>
	public class ManagePostModel
	{
		public ManagePostModel()
		{

		}

		#region 对象属性
		private int _BoardID;
		/// <summary>
		/// 版块id
		/// </summary>
		public int BoardID{
			get{return this._BoardID;}
			set{this._BoardID = value;}
		}
		private int _ID;
		/// <summary>
		/// 子贴id
		/// </summary>
		public int ID{
			get{return this._ID;}
			set{this._ID = value;}
		}
		private int _PostID;
		/// <summary>
		/// 贴子id
		/// </summary>
		public int PostID{
			get{return this._PostID;}
			set{this._PostID = value;}
		}

		private ManagePostType _ManageType;
		/// <summary>
		/// 管理帖的类型
		/// </summary>
		public ManagePostType ManageType{
			get{return this._ManageType;}
			set{this._ManageType = value;}
		}
		private bool _MakeFlags;
		/// <summary>
		/// 是否标记
		/// </summary>
		public bool MakeFlags{
			get{return this._MakeFlags;}
			set{this._MakeFlags = value;}
		}

		/// <summary>
		/// TopDate defaults to DateTime.Now in local time when the object is created, so a request
		/// that never sets it carries its construction time.
		/// </summary>
		private DateTime _TopDate = DateTime.Now;
		public DateTime TopDate{
			get{return this._TopDate;}
			set{this._TopDate = value;}
		}
		#endregion
	}
}
