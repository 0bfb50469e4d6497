using System;

namespace DorraRo.Components
{
	/// <summary>
	/// 接口
	/// </summary>
	public class Interface
	{
		/// <summary>
		/// A remote data source the forum can read from: its URL, an XML file name and a key.
		/// </summary>
		public Interface()
		{

		}

		#region 对象属性
		private int _id;
		/// <summary>
		/// 接口ID
		/// </summary>
		public int ID{
			get{return this._id;}
			set{this._id = value;}
		}

		private string _title;
		/// <summary>
		/// 接口标题
		/// </summary>
		public string Title{
			get{return this._title;}
			set{this._title = value;}
		}

		private string _remoteurl;
		/// <summary>
		/// 接口远端的URL
		/// </summary>
		public string RemoteURL{
			get{return this._remoteurl;}
			set{this._remoteurl = value;}
		}

		private string _xmlfile;
		/// <summary>
		/// XML文件名
		/// </summary>
		public string XMLFile{
			get{return this._xmlfile;}
			set{this._xmlfile = value;}
		}

		private string _syskey;
		/// <summary>
		/// 互补KEY
		/// </summary>
		public string SysKey{
			get{return this._syskey;}
			set{this._syskey = value;}
		}

		private int _type;
		/// <summary>
		/// 接口类型
		/// </summary>
		public int Type{
			get{return this._type;}
			set{this._type = value;}
		}

		/// <summary>
		/// Picks between two ways of collecting data; the class does not say which of true or false
		/// is which.
		/// </summary>
		private bool _ispost;
		/// <summary>
		/// 采集类型
		/// </summary>
		public bool IsPost{
			get{return this._ispost;}
			set{this._ispost = value;}
		}
		#endregion
	}
}
