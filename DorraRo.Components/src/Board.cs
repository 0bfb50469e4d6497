/*
 * Models one forum board: its ID, parent ID, sort position, name, type, icon, introduction, topic
 * and reply counts, lock and test flags, and details of its latest post. Child boards sit in the
 * Boards ArrayList, so a tree of boards can be built by nesting them. IComparable lets a list of
 * boards be sorted by SortOrder ascending. Every property is a plain field-backed value with no
 * checks.
 */
using System;
using System.Collections;

namespace DorraRo.Components
{
	/// <summary>
	/// Board表的数据访问
	/// </summary>
	public class Board : IComparable
	{
		public Board()
		{
		}

		/// <summary>
		/// Sets only the ID. Every other property keeps its default (zero, null, false or
		/// DateTime.MinValue), and Boards starts as an empty list.
		/// </summary>
		public Board(int BoardID)
		{
			this._BoardID = BoardID;
		}

		#region 对象属性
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

		private int _ParentID;
		/// <summary>
		/// 父类ID
		/// </summary>
		public int ParentID
		{
			set
			{
				this._ParentID = value;
			}
			get
			{
				return this._ParentID;
			}
		}

		/// <summary>
		/// SortOrder is stored in the field _Orders and is the only key CompareTo uses.
		/// </summary>
		private int _Orders;
		/// <summary>
		/// 排序
		/// </summary>
		public int SortOrder
		{
			set
			{
				this._Orders = value;
			}
			get
			{
				return this._Orders;
			}
		}

		private string _BoardName;
		/// <summary>
		/// 版块名称
		/// </summary>
		public string BoardName
		{
			set
			{
				this._BoardName = value;
			}
			get
			{
				return this._BoardName;
			}
		}

		private int _BoardType;
		/// <summary>
		/// 版块类型
		/// </summary>
		public int BoardType
		{
			set
			{
				this._BoardType = value;
			}
			get
			{
				return this._BoardType;
			}
		}

		private string _BoardImg;
		/// <summary>
		/// 版块小图标
		/// </summary>
		public string BoardImg
		{
			set
			{
				this._BoardImg = value;
			}
			get
			{
				return this._BoardImg;
			}
		}

		private string _Introduce;
		/// <summary>
		/// 版块简介
		/// </summary>
		public string Introduce
		{
			set
			{
				this._Introduce = value;
			}
			get
			{
				return this._Introduce;
			}
		}

		private int _TopicCount;
		/// <summary>
		/// 提问帖数
		/// </summary>
		public int TopicCount
		{
			set
			{
				this._TopicCount = value;
			}
			get
			{
				return this._TopicCount;
			}
		}

		private int _ReplyCount;
		/// <summary>
		/// 回复帖数
		/// </summary>
		public int ReplyCount
		{
			set
			{
				this._ReplyCount = value;
			}
			get
			{
				return this._ReplyCount;
			}
		}

		private BoardPermission _Permission = new BoardPermission();

		/// <summary>
		/// Each Board starts with its own empty list, so adding children to one board leaves every
		/// other board's list untouched unless the setter assigns a shared list.
		/// </summary>
		private ArrayList _Boards = new ArrayList();
		/// <summary>
		/// 子版块集
		/// </summary>
		public ArrayList Boards
		{
			set
			{
				this._Boards = value;
			}
			get
			{
				return this._Boards;
			}
		}
		
		private string _LastPostUser;
		/// <summary>
		/// 最后发表人
		/// </summary>
		public string LastPostUser
		{
			set
			{
				this._LastPostUser = value;
			}
			get
			{
				return this._LastPostUser;
			}
		}

		private string _LastPostTitle;
		/// <summary>
		/// 最后发表贴子标题
		/// </summary>
		public string LastPostTitle
		{
			set{ this._LastPostTitle = value;}
			get{ return this._LastPostTitle;}
		}
	
		private DateTime _LastPostTime;
		/// <summary>
		/// 最后发表时间
		/// </summary>
		public DateTime LastPostTime
		{
			set{ this._LastPostTime = value;}
			get{ return this._LastPostTime;}
		}

		private int _LastPostID;
		/// <summary>
		/// 最后发表主题的ID
		/// </summary>
		public int LastPostID
		{
			set{ this._LastPostID = value;}
			get{ return this._LastPostID;}
		}

		private int _LastPostUserID;
		/// <summary>
		/// 最后发表人ID
		/// </summary>
		public int LastPostUserID
		{
			set{ this._LastPostUserID = value;}
			get{ return this._LastPostUserID;}
		}

		private bool islock;
		/// <summary>
		/// 是否锁定
		/// </summary>
		public bool IsLock
		{
			set{ this.islock = value;}
			get{ return this.islock;}
		}

		private bool isTest;
		/// <summary>
		/// 是否测试
		/// </summary>
		public bool IsTest
		{
			set{ this.isTest = value;}
			get{ return this.isTest;}
		}
		#endregion

		/// <summary>
		/// Orders boards by SortOrder, smallest first. For example, SortOrder 2 against 5 returns
		/// -1, so board 2 is listed first. Equal values return 0, which leaves ties in whatever
		/// order the sort produces. A null argument returns 1, and a value that is not a Board
		/// makes the cast throw InvalidCastException.
		/// </summary>
		public int CompareTo(object value) 
		{
			if (value == null)
				return 1;
			int compareOrder = ((Board)value).SortOrder;
			if (this.SortOrder == compareOrder )
				return 0;
			else if ((this.SortOrder < compareOrder ))
				return -1;
			else if (this.SortOrder > compareOrder )
				return 1;
			return 0; // 到达末尾
		}
	}
}
