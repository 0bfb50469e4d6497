/*
 * Represents one forum topic with its board, author, hit and reply counters, lock, digest, pin and
 * poll flags, and the ID, author and time of its latest reply. Besides plain field-backed
 * properties it implements IComparable, so sorting a list of topics orders them by latest reply
 * time with the newest first.
 */
using System;

namespace DorraRo.Components
{
	/// <summary>
	/// BBS主题贴
	/// </summary>
	public class BBSTopic : IComparable
	{
		public BBSTopic()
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

		private string _Title;
		/// <summary>
		/// 标题
		/// </summary>
		public string Title
		{
			get{return this._Title;}
			set{this._Title = value;}
		}
		
		private int _UserID;
		/// <summary>
		/// 发表人ID
		/// </summary>
		public int UserID
		{
			get{return this._UserID;}
			set{this._UserID = value;}
		}
		
		private string _UserName;
		/// <summary>
		/// 发表人
		/// </summary>
		public string UserName
		{
			get{return this._UserName;}
			set{this._UserName = value;}
		}

		private DateTime _PostTime;
		/// <summary>
		/// 发表时间
		/// </summary>
		public DateTime PostTime{
			get{return this._PostTime;}
			set{this._PostTime = value;}
		}

		private int _Hits;
		/// <summary>
		/// 点击量
		/// </summary>
		public int Hits{
			get{return this._Hits;}
			set{this._Hits = value;}
		}

		private int _Reply;
		/// <summary>
		/// 回复量
		/// </summary>
		public int Reply{
			get{return this._Reply;}
			set{this._Reply = value;}
		}

		private bool _IsDigest;
		/// <summary>
		/// 是否精华
		/// </summary>
		public bool IsDigest{
			get{return this._IsDigest;}
			set{this._IsDigest = value;}
		}

		private bool _IsLocked;
		/// <summary>
		/// 是否锁定
		/// </summary>
		public bool IsLocked{
			get{return this._IsLocked;}
			set{this._IsLocked = value;}
		}

		/// <summary>
		/// IsTop is an int rather than a bool, so it can hold more than two pin states; this class
		/// sets no range on it.
		/// </summary>
		private int _IsTop;
		/// <summary>
		/// 是否置顶
		/// </summary>
		public int IsTop{
			get{return this._IsTop;}
			set{this._IsTop = value;}
		}

		private int _TopicStatus;
		/// <summary>
		/// 状态
		/// </summary>
		public int TopicStatus{
			get{return this._TopicStatus;}
			set{this._TopicStatus = value;}
		}

		private bool _IsPoll;
		/// <summary>
		/// 是否投票
		/// </summary>
		public bool IsPoll{
			get{return this._IsPoll;}
			set{this._IsPoll = value;}
		}
		
		private int _VoteNum;
		/// <summary>
		/// 投票人数
		/// </summary>
		public int VoteNum{
			get{return this._VoteNum;}
			set{this._VoteNum = value;}
		}

	
		private int _LastReplyID;
		/// <summary>
		/// 最后发表贴子ID
		/// </summary>
		public int LastReplyID
		{
			get{return this._LastReplyID;}
			set{this._LastReplyID = value;}
		}
		
		private string _LastReplyer;
		/// <summary>
		/// 最后发表的人
		/// </summary>
		public string LastReplyer
		{
			get{return this._LastReplyer;}
			set{this._LastReplyer = value;}
		}

		private DateTime _LastReplyTime;
		/// <summary>
		/// 最后发表时间
		/// </summary>
		public DateTime LastReplyTime
		{
			get{return this._LastReplyTime;}
			set{this._LastReplyTime = value;}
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
		#endregion
		
		/// <summary>
		/// Reverses the usual order by asking the other topic to compare its LastReplyTime against
		/// this one. Example: if this topic's last reply was at 10:00 and the other's at 12:00, the
		/// result is positive, so this topic sorts after the other and the newest reply lands first
		/// in an ascending sort.
		/// </summary>
		public int CompareTo(object value) 
		{
			// A null argument counts as smaller, so in an ascending sort nulls come before every
			// topic.
			if (value == null)
				return 1;
			// The cast throws InvalidCastException when value is not a BBSTopic, and equal reply
			// times return 0.
			return ((BBSTopic)value).LastReplyTime.CompareTo(LastReplyTime);
		}
	}
}
