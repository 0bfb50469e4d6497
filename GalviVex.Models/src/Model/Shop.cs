/*
 * Holds two records, a shop and a review of a shop, both using the same sticky change flag and
 * length-checked string setters as the other models. Not every property takes part in tracking: on
 * Shop, ShopQuanjing, Tags, TagsString, ShopImage, TypeTagId and How assign without touching
 * IsChanged. On ShopAppraise, the grade fields, AvatarUrl and ShopName do the same. Shop owns a
 * ShopHow that it creates in its constructor. The How setter stamps the shop's id into that
 * ShopHow, but only when the ShopId is already set. For the id to carry over, ShopId must be
 * assigned before How.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using SiteAPI;
using SiteAPI.Json;

namespace GalviVex.Models.Model
{
	///<summary>
	///商家信息表
	///</summary>
	[Serializable]
	public class Shop:IJsonEntity
	{
		/// <summary>
		/// Fields are set directly, so a new Shop starts with IsChanged false. Enable starts true
		/// and every string field starts as empty rather than null. _tags and _typeTagId are not
		/// assigned here, so they start as null and 0.
		/// </summary>
		public Shop()
		{
            this._shopid = Guid.Empty;
            this._shopquanjing = Guid.Empty;
			this._shopname = string.Empty;
			this._area = 0;
			this._address = string.Empty;
			this._phone = string.Empty;
			this._fax = string.Empty;
			this._webhome = string.Empty;
			this._email = string.Empty;
			// OpenTime, CloseTime, CreateTime and LastModifyTime all take the local clock at
			// construction. Each is read separately, so they may differ by a tick.
			this._opentime =DateTime.Now;
			this._closetime =DateTime.Now;
			this._bustohere = string.Empty;
			this._memo = string.Empty;
            this._shopImg = string.Empty;
			this._ambiencetype = 0;
			this._customertype = 0;
			this._acreagetype = 0;
			this._exesType  = 0;
			this._traitservice = 0;
			this._longitude = 0;
			this._latitude = 0;
            this._creatoruserid = Guid.Empty;
			this._createtime =DateTime.Now;
			this._lastmodifytime =DateTime.Now;
            this._lastmodifyuserid = Guid.Empty;
			this._enable = true;
            this._tagString = string.Empty;
            // A fresh ShopHow whose ShopId is Guid.Empty. Assigning ShopId later does not update
            // it. Only re-assigning How copies the id.
            this._how = new ShopHow();
        }

		/// <summary>
		/// The IsChanged and IsDeleted properties below carry JsonFormatrSkip, unlike the other
		/// flags on Shop's own properties.
		/// </summary>
		private bool _isChanged;

		/// <summary>
		/// Optionally record itemstate changed state
		/// </summary>
		[JsonFormatrSkip]
		public bool IsChanged
		{
			get { return _isChanged; }
		}

		private bool _isDeleted;

		/// <summary>
		/// Was marked as deleted.
		/// </summary>
		[JsonFormatrSkip]
		public  bool IsDeleted
		{
			get { return _isDeleted; }
		}

		/// <summary>
		/// Sets both flags. The object itself stays readable and unchanged otherwise.
		/// </summary>
		public void MarkAsDeleted()
		{
			_isDeleted = true;
			_isChanged=true;
		}


		///<summary>
		///商家ID
		///</summary>
        public Guid ShopId
		{
			get{ return _shopid; }
			// Tracked, but not forwarded to the owned ShopHow. Changing ShopId here leaves
			// How.ShopId at its old value.
			set{ _isChanged |= _shopid != value; _shopid = value; }
		}

        /// <summary>
        /// 全景图
        /// </summary>
        public Guid ShopQuanjing
        {
            get { return _shopquanjing; }
            // Not tracked: changing the panorama id leaves IsChanged as it was.
            set { _shopquanjing = value; }
        }


		///<summary>
		///商家名称
		///</summary>
		public string ShopName
		{
			get{ return _shopname; }
			set{
			// Limit is 30 characters. Null is accepted even though the constructor starts the name
			// as an empty string.
			if( value != null && value.Length > 30)
				throw new ArgumentOutOfRangeException("Invalid value for ShopName", value, value.ToString());
				_isChanged |= _shopname != value; _shopname = value; }
		}

        ///<summary>
        ///Tag标签
        ///</summary>
        public IList Tags
        {
            // Stored as given with no copy and no tracking. It starts null, and it is independent
            // of TagsString: setting one does not update the other.
            get { return _tags; }
            set
            {
                _tags = value;
            }
        }

        ///<summary>
        ///Tag标签
        ///</summary>
        private IList _tags;

        ///<summary>
        ///标签列表  以,号相连
        ///</summary>
        public string TagsString
        {
            // A comma-joined tag text per its summary. Nothing here splits it into Tags or checks
            // its length.
            get { return _tagString; }
            set { _tagString = value; }
        }

		///<summary>
		///面积
		///</summary>
		public int Area
		{
			get{ return _area; }
			set{ _isChanged |=  _area != value;  _area = value; }
		}

		///<summary>
		///地址
		///</summary>
		public string Address
		{
			get{ return _address; }
			set{
			if( value != null && value.Length > 200)
				throw new ArgumentOutOfRangeException("Invalid value for Address", value, value.ToString());
				_isChanged |= _address != value; _address = value; }
		}

		///<summary>
		///电话
		///</summary>
		public string Phone
		{
			get{ return _phone; }
			set{
			if( value != null && value.Length > 20)
				throw new ArgumentOutOfRangeException("Invalid value for Phone", value, value.ToString());
				_isChanged |= _phone != value; _phone = value; }
		}

		///<summary>
		///传真
		///</summary>
		public string Fax
		{
			get{ return _fax; }
			set{
			if( value != null && value.Length > 20)
				throw new ArgumentOutOfRangeException("Invalid value for Fax", value, value.ToString());
				_isChanged |= _fax != value; _fax = value; }
		}

		///<summary>
		///主页
		///</summary>
		public string WebHome
		{
			get{ return _webhome; }
			set{
			if( value != null && value.Length > 200)
				throw new ArgumentOutOfRangeException("Invalid value for WebHome", value, value.ToString());
				_isChanged |= _webhome != value; _webhome = value; }
		}

		///<summary>
		///邮箱
		///</summary>
		public string Email
		{
			get{ return _email; }
			set{
			if( value != null && value.Length > 50)
				throw new ArgumentOutOfRangeException("Invalid value for Email", value, value.ToString());
				_isChanged |= _email != value; _email = value; }
		}

		///<summary>
		///营业时间
		///</summary>
		public DateTime OpenTime
		{
			// A full DateTime, so the date part is stored along with the time of day.
			get{ return _opentime; }
			set{ _isChanged |= _opentime != value; _opentime = value; }
		}

		///<summary>
		///结束营业时间
		///</summary>
		public DateTime CloseTime
		{
			get{ return _closetime; }
			set{ _isChanged |= _closetime != value; _closetime = value; }
		}

		///<summary>
		///公交路线
		///</summary>
		public string BusToHere
		{
			get{ return _bustohere; }
			set{
			if( value != null && value.Length > 50)
				throw new ArgumentOutOfRangeException("Invalid value for BusToHere", value, value.ToString());
				_isChanged |= _bustohere != value; _bustohere = value; }
		}

		///<summary>
		///备注
		///</summary>
		public string Memo
		{
			get{ return _memo; }
			set{
			if( value != null && value.Length > 400)
				throw new ArgumentOutOfRangeException("Invalid value for Memo", value, value.ToString());
				_isChanged |= _memo != value; _memo = value; }
		}

		///<summary>
		///环境类型
		///</summary>
		public int AmbienceType
		{
			get{ return _ambiencetype; }
			set{ _isChanged |=  _ambiencetype != value;  _ambiencetype = value; }
		}

		///<summary>
		///人均消费类型
		///</summary>
		public int CustomerType
		{
			get{ return _customertype; }
			set{ _isChanged |=  _customertype != value;  _customertype = value; }
		}

        ///<summary>
        ///商家图片
        ///</summary>
        public string ShopImage
        {
            // Plain string path, not tracked. This property shares its name with the ShopImage
            // class in the same namespace but is just a string.
            get { return _shopImg; }
            set { _shopImg = value; }
        }

		///<summary>
		///面积类型
		///</summary>
		public int AcreageType
		{
			get{ return _acreagetype; }
			set{ _isChanged |=  _acreagetype != value;  _acreagetype = value; }
		}

		///<summary>
		///相似标签类型
		///</summary>
		public int ExesType
		{
			get{ return _exesType; }
			set{ _isChanged |=  _exesType != value;  _exesType = value; }
		}

		///<summary>
		///特色服务
		///</summary>
		public int TraitService
		{
			get{ return _traitservice; }
			set{ _isChanged |=  _traitservice != value;  _traitservice = value; }
		}

		///<summary>
		///经度
		///</summary>
		public int Longitude
		{
			get{ return _longitude; }
			set{ _isChanged |=  _longitude != value;  _longitude = value; }
		}

		///<summary>
		///纬度
		///</summary>
		public int Latitude
		{
			get{ return _latitude; }
			set{ _isChanged |=  _latitude != value;  _latitude = value; }
		}

        ///<summary>
        ///TagId
        ///</summary>
        public int TypeTagId
        {
            // Not tracked and not set by the constructor, so it reads 0 until assigned.
            get { return _typeTagId; }
            set { _typeTagId = value; }
        }

        		///<summary>
		///创建此方案用户
		///</summary>
		public Guid CreatorUserId
		{
			get{ return _creatoruserid; }
			set{ _isChanged |= _creatoruserid != value; _creatoruserid = value; }
		}

		///<summary>
		///创建时间
		///</summary>
		public DateTime CreateTime
		{
			get{ return _createtime; }
			set{ _isChanged |= _createtime != value; _createtime = value; }
		}

		///<summary>
		///最后修改时间
		///</summary>
		public DateTime LastModifyTime
		{
			get{ return _lastmodifytime; }
			set{ _isChanged |= _lastmodifytime != value; _lastmodifytime = value; }
		}

		///<summary>
		///最后修改用户Id
		///</summary>
		public Guid LastModifyUserId
		{
			get{ return _lastmodifyuserid; }
			set{ _isChanged |= _lastmodifyuserid != value; _lastmodifyuserid = value; }
		}

		///<summary>
		///是否有效
		///</summary>
		public bool Enable
		{
			get{ return _enable; }
			set{ _isChanged |=  _enable != value;  _enable = value; }
		}

        ///<summary>
        ///衡量数据
        ///</summary>
        public ShopHow How
        {
            get { return _how; }
            set
            {
                // Stores the reference, then copies ShopId into it if both are set. Example: with
                // ShopId X, assigning a ShopHow whose ShopId is Empty leaves How.ShopId equal to
                // X, and that ShopHow's own IsChanged becomes true. Assigning null is allowed and
                // stores null. Shop.IsChanged is not affected either way.
                _how = value;
                if (_how != null && this.ShopId != Guid.Empty)
                    _how.ShopId = this.ShopId;
            }
        }

        #region Private Fields

		private Guid _shopid;
        private Guid _shopquanjing;

		private string _shopname;
		private int _area;
		private string _address;
		private string _phone;
		private string _fax;
		private string _webhome;
		private string _email;
		private DateTime _opentime;
		private DateTime _closetime;
		private string _bustohere;
		private string _memo;
        private string _shopImg;
		private int _ambiencetype;
		private int _customertype;
		private int _acreagetype;
		private int _exesType;
		private int _traitservice;
		private int _longitude;
		private int _latitude;
		private int _typeTagId;
		private Guid _creatoruserid;
		private DateTime _createtime;
		private DateTime _lastmodifytime;
		private Guid _lastmodifyuserid;
		private bool _enable;
        private string _tagString;
        private ShopHow _how;

		#endregion Private Fields
	}

	///<summary>
	///商家评论
	///</summary>
	public class ShopAppraise
	{
		/// <summary>
		/// All tracked fields are set directly, so IsChanged starts false. The grade fields,
		/// AvatarUrl and ShopName are left at 0 or null. Unlike Shop, this class is neither marked
		/// Serializable nor an IJsonEntity.
		/// </summary>
		public ShopAppraise()
		{
            this._shopappraiseid = Guid.Empty;
            this._shopid = Guid.Empty;
			this._content = string.Empty;
			this._formatcontent = string.Empty;
            this._creatoruserid = Guid.Empty;
			this._createtime =DateTime.Now;
			this._lastmodifytime =DateTime.Now;
			this._creatorip = 0;
			this._writebackcount = 0;
			this._diggcount = 0;
			this._commends = string.Empty;
			this._advices = string.Empty;
			this._enable = true;
		}

		/// <summary>
		/// Same sticky flag as in Shop. Only the tracked setters below and MarkAsDeleted raise it.
		/// </summary>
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
        ///总体评分
        ///</summary>
        public int AllGrade
        {
            // The five grades, Pyy and Pwy are plain untracked ints with no range check.
            get { return _allgrade; }
            set { _allgrade = value; }
        }

        ///<summary>
        ///品味评分
        ///</summary>
        public int BoonGrade
        {
            get { return _boongrade; }
            set { _boongrade = value; }
        }

        ///<summary>
        ///服务评分
        ///</summary>
        public int ServiceGrade
        {
            get { return _servicegrade; }
            set { _servicegrade = value; }
        }

        ///<summary>
        ///环境评分
        ///</summary>
        public int AmbienceGrade
        {
            get { return _ambiencegrade; }
            set { _ambiencegrade = value; }
        }

        ///<summary>
        ///PYY
        ///</summary>
        public int Pyy
        {
            get { return _pyy; }
            set { _pyy = value; }
        }

        ///<summary>
        ///PWY
        ///</summary>
        public int Pwy
        {
            get { return _pwy; }
            set { _pwy = value; }
        }

        ///<summary>
        ///头像URL
        ///</summary>
        public string AvatarUrl
        {
            get { return _avatarUrl; }
            set { _avatarUrl = value; }
        }

        ///<summary>
        ///商家名称
        ///</summary>
        public string ShopName
        {
            get { return _shopname; }
            set { _shopname = value; }
        }

		///<summary>
		///商家评论ID
		///</summary>
        public Guid ShopAppraiseId
		{
			get{ return _shopappraiseid; }
			set{ _isChanged |= _shopappraiseid != value; _shopappraiseid = value; }
		}

		///<summary>
		///商家Id
		///</summary>
        public Guid ShopId
		{
			get{ return _shopid; }
			set{ _isChanged |= _shopid != value; _shopid = value; }
		}

		///<summary>
		///内容
		///</summary>
		public string Content
		{
			get{ return _content; }
			set{
			// The bound is 1073741823 characters, so in practice only null or ordinary text
			// reaches the assignment. FormatContent below uses the same bound.
			if( value != null && value.Length > 1073741823)
				throw new ArgumentOutOfRangeException("Invalid value for Content", value, value.ToString());
				_isChanged |= _content != value; _content = value; }
		}

		///<summary>
		///格式化内容
		///</summary>
		public string FormatContent
		{
			get{ return _formatcontent; }
			set{
			if( value != null && value.Length > 1073741823)
				throw new ArgumentOutOfRangeException("Invalid value for FormatContent", value, value.ToString());
				_isChanged |= _formatcontent != value; _formatcontent = value; }
		}

		///<summary>
		///创建用户ID
		///</summary>
		public Guid CreatorUserId
		{
			get{ return _creatoruserid; }
			set{ _isChanged |= _creatoruserid != value; _creatoruserid = value; }
		}

		///<summary>
		///创建时间
		///</summary>
		public DateTime CreateTime
		{
			get{ return _createtime; }
			set{ _isChanged |= _createtime != value; _createtime = value; }
		}

		///<summary>
		///最后修改时间
		///</summary>
		public DateTime LastModifyTime
		{
			get{ return _lastmodifytime; }
			set{ _isChanged |= _lastmodifytime != value; _lastmodifytime = value; }
		}

		///<summary>
		///创建Ip
		///</summary>
		public long CreatorIp
		{
			// Held as a long, so a numeric form of the address is expected here, not text. It is
			// tracked like the other values.
			get{ return _creatorip; }
			set{ _isChanged |=  _creatorip != value;  _creatorip = value; }
		}

		///<summary>
		///回复数
		///</summary>
		public int WriteBackCount
		{
			get{ return _writebackcount; }
			set{ _isChanged |=  _writebackcount != value;  _writebackcount = value; }
		}

		///<summary>
		///验证数
		///</summary>
		public int DiggCount
		{
			get{ return _diggcount; }
			set{ _isChanged |=  _diggcount != value;  _diggcount = value; }
		}

		///<summary>
		///点评关键词
		///</summary>
		public string Commends
		{
			get{ return _commends; }
			set{
			if( value != null && value.Length > 100)
				throw new ArgumentOutOfRangeException("Invalid value for Commends", value, value.ToString());
				_isChanged |= _commends != value; _commends = value; }
		}

		///<summary>
		///去商家建议
		///</summary>
		public string Advices
		{
			get{ return _advices; }
			set{
			if( value != null && value.Length > 200)
				throw new ArgumentOutOfRangeException("Invalid value for Advices", value, value.ToString());
				_isChanged |= _advices != value; _advices = value; }
		}

		///<summary>
		///是否有效
		///</summary>
		public bool Enable
		{
			get{ return _enable; }
			set{ _isChanged |=  _enable != value;  _enable = value; }
		}

		#region Private Fields

		private Guid _shopappraiseid;
		private Guid _shopid;
		private string _content;
		private string _formatcontent;
		private Guid _creatoruserid;
		private DateTime _createtime;
		private DateTime _lastmodifytime;
		private long _creatorip;
		private int _writebackcount;
		private int _diggcount;
		private string _commends;
		private string _advices;
		private bool _enable;
        /// <summary>
        /// These extra fields are not initialized by the constructor and start as null or 0.
        /// </summary>
        private string _avatarUrl;
        private string _shopname;
        private  int _pyy;
        private  int _pwy;
        private int _boongrade;
        private int _servicegrade;
        private  int _ambiencegrade;
        private  int _allgrade;

        #endregion Private Fields
    }
}
