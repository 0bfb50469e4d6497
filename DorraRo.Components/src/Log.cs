using System;

namespace DorraRo.Components
{
	/// <summary>
	/// 日志
	/// </summary>
	public class Log
	{
		/// <summary>
		/// One action record: who acted, on whom, from which IP and on which board.
		/// </summary>
		public Log()
		{

		}

		#region 对象属性
		private int _id;
		/// <summary>
		/// 日志ID
		/// </summary>
		public int ID{
			get{return this._id;}
			set{this._id = value;}
		}

		private int _boardid;
		/// <summary>
		/// 版块ID
		/// </summary>
		public int BoardID{
			get{return this._boardid;}
			set{this._boardid = value;}
		}

		private string _content;
		/// <summary>
		/// 日志内容
		/// </summary>
		public string Content{
			get{return this._content;}
			set{this._content = value;}
		}

		private DateTime _addtime;
		/// <summary>
		/// 添加时间
		/// </summary>
		public DateTime AddTime{
			get{return this._addtime;}
			set{this._addtime = value;}
		}

		private string _username;
		/// <summary>
		/// 操作者
		/// </summary>
		public string UserName{
			get{return this._username;}
			set{this._username = value;}
		}

		private string _tousername;
		/// <summary>
		/// 受操作者
		/// </summary>
		public string ToUserName{
			get{return this._tousername;}
			set{this._tousername = value;}
		}

		private string _ip;
		/// <summary>
		/// 事情发生时的IP
		/// </summary>
		public string IP{
			get{return this._ip;}
			set{this._ip = value;}
		}

		/// <summary>
		/// A numeric category; the meaning of each value is not defined in this class.
		/// </summary>
		private int _type;
		/// <summary>
		/// 类型
		/// </summary>
		public int Type{
			get{return this._type;}
			set{this._type = value;}
		}
		#endregion
	}
}
