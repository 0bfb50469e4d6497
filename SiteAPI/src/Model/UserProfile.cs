/*
 * Extends SerializePropertyBase with a user's profile: personal details, contact numbers,
 * location, score, credentials and account status dates. Most values live in plain fields. MsnIM,
 * QQIM, YahooIM, WebLog, UserMemo and Language are instead stored in the inherited attribute
 * collection, so they travel inside the StringNameValues bytes rather than as their own fields.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using SiteAPI.Json;

namespace SiteAPI.Model
{
	/// <summary>
	/// 用户档案
	/// </summary>
	public class UserProfile : SerializePropertyBase
	{
		private string _compellation;
		private string _address;
		private string _fondtags;
		private DateTime _birthday;
		private string _fondtheme;
		private string _password;
		/// <summary>
		/// Unlike the other strings, this is not set by the constructor, so Salt starts as null
		/// while Password starts empty.
		/// </summary>
		private string _salt;
		private bool _isapproved;
		private bool _islockedout;
		private bool _isMale;
		private DateTime _lastlogindate;
		private DateTime _lastlockoutdate;
		private DateTime _lastpasswordchangeddate;
		private DateTime _createdate;
		/// <summary>
		/// Both coordinates are plain ints that start at 0.
		/// </summary>
		private int _longitude;
		private int _latitude;
		private string _phone;
		private string _mobilePhone;
		private int _rank;
		private string _avatarUrl;

		public UserProfile()
		{
			_compellation = string.Empty;
			_address = string.Empty;
			_fondtags = string.Empty;
			// Every date, including Birthday, starts at the moment of construction rather than at
			// DateTime.MinValue, so an unsaved profile shows the current time in all of them.
			_birthday = DateTime.Now;
			_fondtheme = string.Empty;
			_password = string.Empty;
			_phone = string.Empty;
			_mobilePhone = string.Empty;
			_isapproved = false;
			_islockedout = false;
			_lastlogindate = DateTime.Now;
			_lastlockoutdate = DateTime.Now;
			_lastpasswordchangeddate = DateTime.Now;
			_createdate = DateTime.Now;
			_avatarUrl = string.Empty;
			// _isMale, _longitude and _latitude are not set here and keep their defaults of false
			// and 0.
			_rank = 0;
		}

		/// <summary>
		/// 纬度
		/// </summary>
		public int Latitude
		{
			set { _latitude = value; }
			get { return _latitude; }
		}

		/// <summary>
		/// 经度
		/// </summary>
		public int Longitude
		{
			set { _longitude = value; }
			get { return _longitude; }
		}

		/// <summary>
		/// 用户昵称
		/// </summary>
		public string Compellation
		{
			set { _compellation = value; }
			get { return _compellation; }
		}

		/// <summary>
		/// 性别
		/// </summary>
		public bool IsMale
		{
			set { _isMale = value; }
			get { return _isMale; }
		}

		/// <summary>
		/// 积分
		/// </summary>
		public int Rank
		{
			set { _rank = value; }
			get { return _rank; }
		}

		/// <summary>
		/// msn聊天账号
		/// </summary>
		public string MsnIM
		{
			// The attribute-backed properties rely on these key strings. Changing one leaves
			// values already saved under the old key out of reach of the property.
			set { SetExtendedAttribute("msnIM", value); }
			// Returns an empty string, not null, when nothing is stored, because it goes through
			// the one-argument GetExtendedAttribute.
			get { return GetExtendedAttribute("msnIM"); }
		}

		/// <summary>
		/// QQ聊天账号
		/// </summary>
		public string QQIM
		{
			set { SetExtendedAttribute("QQIM", value); }
			get { return GetExtendedAttribute("QQIM"); }
		}

		/// <summary>
		/// yahoo聊天账号
		/// </summary>
		public string YahooIM
		{
			set { SetExtendedAttribute("yahooIM", value); }
			get { return GetExtendedAttribute("yahooIM"); }
		}

		/// <summary>
		/// 博客
		/// </summary>
		public string WebLog
		{
			set { SetExtendedAttribute("webLog", value); }
			get { return GetExtendedAttribute("webLog"); }
		}

		/// <summary>
		/// 用户电话
		/// </summary>
		public string Phone
		{
			set { _phone = value; }
			get { return _phone; }
		}

		/// <summary>
		/// 移动电话
		/// </summary>
		public string MobilePhone
		{
			set { _mobilePhone = value; }
			get { return _mobilePhone; }
		}

		/// <summary>
		/// 用户简介
		/// </summary>
		public string UserMemo
		{
			set { SetExtendedAttribute("userMemo", value); }
			get { return GetExtendedAttribute("userMemo"); }
		}

		/// <summary>
		/// 用户头像Url
		/// </summary>
		public string AvatarUrl
		{
			set { _avatarUrl = value; }
			get { return _avatarUrl; }
		}

		/// <summary>
		/// 用户语言
		/// </summary>
		public string Language
		{
			set { SetExtendedAttribute("language", value); }
			get { return GetExtendedAttribute("language"); }
		}

		public string Address
		{
			set { _address = value; }
			get { return _address; }
		}

		public string FondTags
		{
			set { _fondtags = value; }
			get { return _fondtags; }
		}

		public DateTime Birthday
		{
			set { _birthday = value; }
			get { return _birthday; }
		}

		public string FondTheme
		{
			set { _fondtheme = value; }
			get { return _fondtheme; }
		}

		/// <summary>
		/// Password and Salt carry the same JsonFormatrSkip marker that SerializePropertyBase puts
		/// on StringNameValues.
		/// </summary>
		[JsonFormatrSkip]
		public string Password
		{
			set { _password = value; }
			get { return _password; }
		}

		[JsonFormatrSkip]
		public string Salt
		{
			set { _salt = value; }
			get { return _salt; }
		}

		public bool IsApproved
		{
			set { _isapproved = value; }
			get { return _isapproved; }
		}

		public bool IsLockedOut
		{
			set { _islockedout = value; }
			get { return _islockedout; }
		}

		public DateTime LastLoginDate
		{
			set { _lastlogindate = value; }
			get { return _lastlogindate; }
		}

		public DateTime LastLockoutDate
		{
			set { _lastlockoutdate = value; }
			get { return _lastlockoutdate; }
		}

		public DateTime LastPasswordChangedDate
		{
			set { _lastpasswordchangeddate = value; }
			get { return _lastpasswordchangeddate; }
		}

		public DateTime CreateDate
		{
			set { _createdate = value; }
			get { return _createdate; }
		}
	}
}
