using System;

namespace DorraRo.Components
{
	/// <summary>
	/// BoardLink表的数据访问
	/// </summary>
	public class BoardLink
	{
		/// <summary>
		/// A link shown on a board, either as text or as a logo.
		/// </summary>
		public BoardLink()
		{
		}

		#region 对象属性
		private int _ID;
		/// <summary>
		/// 链接ID
		/// </summary>
		public int ID
		{
			set{ this._ID = value;}
			get{ return this._ID;}
		}
		
		private string _Name;
		/// <summary>
		/// 链接的名字
		/// </summary>
		public string Name
		{
			set{ this._Name = value;}
			get{ return this._Name;}
		}

		private string _URL;
		/// <summary>
		/// 链接的URL
		/// </summary>
		public string URL
		{
			set{ this._URL = value;}
			get{ return this._URL;}
		}

		private string _Logo;
		/// <summary>
		/// 链接的LOGO
		/// </summary>
		public string Logo
		{
			set{ this._Logo = value;}
			get{ return this._Logo;}
		}
		
		private string _Introduce;
		/// <summary>
		/// 链接简介
		/// </summary>
		public string Introduce
		{
			set{ this._Introduce = value;}
			get{ return this._Introduce;}
		}

		/// <summary>
		/// 说明链接是文字还是LOGO
		/// </summary>
		private bool _Type;
		/// <summary>
		/// The flag picks text or logo; the class does not define which of true or false means
		/// which.
		/// </summary>
		public bool Type
		{
			set{ this._Type = value;}
			get{ return this._Type;}
		}
		#endregion
	}
}
