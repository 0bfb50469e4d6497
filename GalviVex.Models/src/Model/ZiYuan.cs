/*
 * A resource listing owned by a shop, with name, memo, price, area code text, size, an agency
 * flag, creator and category. It uses the same sticky change flag, delete mark and length-checked
 * string setters as the other models. LeiXing and CreaterName are plain fields outside tracking.
 * The class is Serializable but, unlike most of its neighbours, does not implement IJsonEntity.
 */
using System;
using SiteAPI.Json;

namespace GalviVex.Models.Model
{
	///<summary>
	///商家自有资源
	///</summary>
	[Serializable]
	public sealed class ZiYuan
	{
		/// <summary>
		/// Tracked fields are written directly, so IsChanged starts false. CreaterUserId is
		/// Guid.Empty and CreateAt is DateTime.MinValue. _leixing is not set here and starts null.
		/// </summary>
		public ZiYuan()
		{
			this._ziyuanid = 0;
			this._name = null;
			this._memo = null;
			this._price = 0;
			this._area = null;
			this._mianji = 0;
			this._zhongjie = false;
			this._creater_userid = new Guid();
			this._create_at = new DateTime();
			this._fenlei_id = 0;
		}

		private bool _isChanged;

		/// <summary>
		/// Optionally record itemstate changed state
		/// </summary>
		public bool IsChanged
		{
			get { return _isChanged; }
		}

		private bool _isDeleted;

		/// <summary>
		/// Was marked as deleted.
		/// </summary>
		public  bool IsDeleted
		{
			get { return _isDeleted; }
		}

		public void MarkAsDeleted()
		{
			_isDeleted = true;
			_isChanged=true;
		}

		
		///<summary>
		///资源ID
		///</summary>
		public int ZiYuanId
		{
			get{ return _ziyuanid; }
			set{ _isChanged |=  _ziyuanid != value;  _ziyuanid = value; }
		}

        /// <summary>
        /// Untracked type field with no length limit. Changing it leaves IsChanged alone.
        /// </summary>
        private string _leixing;

        ///<summary>
        ///类型
        ///</summary>
        public string LeiXing
        {
            get { return _leixing; }
            set { _leixing = value; }
        }


		///<summary>
		///商家
		///</summary>
		public string Name
		{
			get{ return _name; }
			set{
			if( value != null && value.Length > 50)
				throw new ArgumentOutOfRangeException("Invalid value for Name", value, value.ToString());
				_isChanged |= _name != value; _name = value; }
		}

		///<summary>
		///备注
		///</summary>
		public string Memo
		{
			get{ return _memo; }
			set{
			if( value != null && value.Length > 255)
				throw new ArgumentOutOfRangeException("Invalid value for Memo", value, value.ToString());
				_isChanged |= _memo != value; _memo = value; }
		}

		///<summary>
		///价格
		///</summary>
		public int Price
		{
			get{ return _price; }
			set{ _isChanged |=  _price != value;  _price = value; }
		}

		///<summary>
		///地区
		///</summary>
		public string Area
		{
			get{ return _area; }
			set{
			// Area is text of at most 5 characters. A 6-character value throws before storing.
			if( value != null && value.Length > 5)
				throw new ArgumentOutOfRangeException("Invalid value for Area", value, value.ToString());
				_isChanged |= _area != value; _area = value; }
		}

		///<summary>
		///面积
		///</summary>
		public int MianJi
		{
			get{ return _mianji; }
			set{ _isChanged |=  _mianji != value;  _mianji = value; }
		}

		///<summary>
		///抽成
		///</summary>
		public bool ZhongJie
		{
			get{ return _zhongjie; }
			// A true or false flag only. Any amount or rate lives elsewhere.
			set{ _isChanged |=  _zhongjie != value;  _zhongjie = value; }
		}

		///<summary>
		///创建人
		///</summary>
		public Guid CreaterUserId
		{
			get{ return _creater_userid; }
			set{ _isChanged |= _creater_userid != value; _creater_userid = value; }
        }

        /// <summary>
        /// Starts as a fixed non-empty placeholder rather than null, so readers get a name even
        /// when none was assigned. Setting it does not raise IsChanged.
        /// </summary>
        private string _createrName = "匿名";
        /// <summary>
        /// 创建人姓名
        /// </summary>
        public string CreaterName
        {
            get { return _createrName; }
            set { _createrName = value; }
        }
		
		///<summary>
		///创建时间
		///</summary>
		public DateTime CreateAt
		{
			get{ return _create_at; }
			set{ _isChanged |= _create_at != value; _create_at = value; }
		}

		///<summary>
		///分类ID
		///</summary>
		public int FenLeiId
		{
			get{ return _fenlei_id; }
			set{ _isChanged |=  _fenlei_id != value;  _fenlei_id = value; }
		}

		#region Private Fields

		private int _ziyuanid;
		private string _name;
		private string _memo;
		private int _price;
		private string _area;
		private int _mianji;
		private bool _zhongjie;
		private Guid _creater_userid;
		private DateTime _create_at;
		private int _fenlei_id;
		#endregion Private Fields
	}
}
