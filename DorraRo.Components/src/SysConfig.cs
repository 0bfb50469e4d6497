/*
 * Holds forum-wide settings in two stores: typed fields for core values such as the name, counters
 * and peak-online figures, and a case-insensitive NameValueCollection of strings for everything
 * else. Each extended property reads its key through GetExtendedAttribute and either returns the
 * string or parses it, falling back to a fixed default when the key is missing or unparsable.
 * SerializeExtendedAttributes turns only the collection into BinaryFormatter bytes, never the
 * typed fields. DeserializeExtendedAttributes restores it through ExtendedAttributesBinder and
 * replaces it wholesale, so extended values set before that call are lost.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Specialized;

namespace DorraRo.Components
{
	/// <summary>
	/// SysConfig 的摘要说明。
	/// </summary>
	public class SysConfig
	{
		private string _bbsname;
		private string _bbslogo;
		private string _copyright;
		private bool  _isopen;
		private int  _alltopiccount;
		private int  _allreplycount;
		private int  _usercount;
		private int  _todaypostcount;
		private int  _maxonline;
		private DateTime _maxonlinedate;
		private string _defaultskinname;
		private string _newuser;
		private DateTime _IsToday;
		public SysConfig()
		{
		}

        /// <summary>
        /// 今天日期
        /// </summary>
        public DateTime  IsToday
        {
            get { return this._IsToday; }
            set { this._IsToday = value; }
        }
		
		public string BBSName 
		{
			get{return _bbsname;}
			set{_bbsname = value;}
		}

		public string BBSLogo
		{
			get{return _bbslogo;}
			set{_bbslogo = value;}
		}
		
		public string Copyright
		{
			get{return _copyright;}
			set{_copyright = value;}
		}

		public bool IsOpen 
		{
			get {return _isopen;}
			set {_isopen = value;}
		}

		public int AllTopicCount
		{
			get {return _alltopiccount;}
			set {_alltopiccount = value;}
		}

		public int AllReplyCount
		{
			get {return _allreplycount;}
			set {_allreplycount = value;}
		}
		public int UserCount
		{
			get {return _usercount;}
			set	{_usercount = value;}
		}
		public int TodayPostCount
		{
			get {return _todaypostcount;}
			set {_todaypostcount = value;}
		}
		
		public int MaxOnline
		{
			get {return _maxonline;}
			set {_maxonline = value;}
		}

		public DateTime MaxOnlineDate
		{
			get {return _maxonlinedate;}
			set {_maxonlinedate = value;}
		}

		public string  DefaultSkinName
		{
			get{return _defaultskinname;}
			set {_defaultskinname = value;}
		}


		public string NewUser
		{
			get {return _newuser;}
			set {_newuser = value;}
		}
		#region other property

		/// <summary>
		/// The collection starts empty, so before deserialization every extended getter returns its
		/// fallback; for example, UserNameMaxLength gives 12.
		/// </summary>
		private NameValueCollection extendedAttributes = new NameValueCollection();

		/// <summary>
		/// Maps a missing key, or one stored as null, to the empty string, so callers never see
		/// null. The parsing getters rely on this: int.Parse("") throws FormatException and lands
		/// in their catch.
		/// </summary>
		public string GetExtendedAttribute(string name) 
		{
			string retVal=extendedAttributes[name];

			if (retVal==null)
				return string.Empty;

			return retVal;
		}

		public void SetExtendedAttribute(string name, string value) 
		{
			// The indexer setter replaces any values already under the key rather than appending,
			// and adds the key when it is absent.
			extendedAttributes[name]=value;
		}


		/// <summary>
		/// Serializes into a MemoryStream, rewinds it and copies out all ms.Length bytes, giving
		/// exactly the payload DeserializeExtendedAttributes reads back.
		/// </summary>
		public byte[] SerializeExtendedAttributes() 
		{
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			
			bf.Serialize(ms, this.extendedAttributes);

			ms.Position=0;
			byte [] serializedExtendedAttributes=new Byte[ms.Length];
			ms.Read(serializedExtendedAttributes,0,serializedExtendedAttributes.Length);

			ms.Close();
			
			return serializedExtendedAttributes;
		}


		public void DeserializeExtendedAttributes(byte[] serializedExtendedAttributes) 
		{
			// An empty array keeps the current collection. A null array throws
			// NullReferenceException here, before the try.
			if (serializedExtendedAttributes.Length==0)
				return;

			try 
			{
				BinaryFormatter bf = new BinaryFormatter();
				// The binder throws SerializationException for any type outside its list. The
				// empty catch swallows that, along with bad data or a failed cast, and leaves the
				// previous collection in place.
				bf.Binder = new ExtendedAttributesBinder();
				MemoryStream ms = new MemoryStream();
			
				ms.Write(serializedExtendedAttributes,0,serializedExtendedAttributes.Length);

				ms.Position=0;
				// The field is assigned only after Deserialize and the cast both succeed, so a
				// failure never leaves a half-filled collection.
				this.extendedAttributes=(NameValueCollection)bf.Deserialize(ms);
			
				ms.Close();
			}
			catch 
			{}

		}


		#region LockStrings

		public string LockIP 
		{
			get { return	GetExtendedAttribute("LockIP"); }
			set { SetExtendedAttribute("LockIP", value); }
		}

		/// <summary>
		/// 左敏性词
		/// </summary>
		public string LeftBadWords 
		{
			get { return GetExtendedAttribute("LeftBadWords"); }
			set { SetExtendedAttribute("LeftBadWords", value); }
		}

		/// <summary>
		/// 右敏性词
		/// </summary>
		public string RightBadWords 
		{
			get { return GetExtendedAttribute("RightBadWords"); }
			set { SetExtendedAttribute("RightBadWords", value); }
		}


		/// <summary>
		/// 禁止注册用户
		/// </summary>
		public string UnRegWords
		{
			get { return GetExtendedAttribute("UnRegWords"); }
			set { SetExtendedAttribute("UnRegWords", value); }
		}


		/// <summary>
		/// 默认的语言
		/// </summary>
		public string DefaultLanguage 
		{
			get 
			{
				// Any non-empty stored value wins; only a missing or empty key yields "ZH-CN".
				if (GetExtendedAttribute("DefaultLanguage")!=string.Empty)
					return GetExtendedAttribute("DefaultLanguage");
				else
					return "ZH-CN";
			}
			set { SetExtendedAttribute("DefaultLanguage", value); }
		}

		/// <summary>
		/// 停机协议
		/// </summary>
		public string StopReadme
		{
			get 
			{
				return GetExtendedAttribute("StopReadme");
			}
			set 
			{ 
				SetExtendedAttribute("StopReadme", value); }
		}


		/// <summary>
		/// 系统设置
		/// SendRegEmail,RegClose,BBsClose 
		/// 0,0,0
		/// 注册时发送注册邮件,开放注册,论坛是否关闭
		/// Setting
		/// </summary>
		public string Setting
		{
			get 
			{
				// Callers get "0" for a missing or empty key. The comma-separated form described
				// above is only what callers store; nothing here splits or checks it.
				if (GetExtendedAttribute("Setting")!=string.Empty)
					return GetExtendedAttribute("Setting");
				else
					return "0";
			}

			set
			{ 
				SetExtendedAttribute("Setting", value); }
			}


			/// <summary>
			/// 论坛成立日期
			/// </summary>
			public DateTime BBSCreateDate 
			{
				get 
				{ 
					try
					{
						// DateTime.Parse uses the current culture, and the setter writes
						// value.ToString() in the current culture, so a value written under one
						// culture may fail to parse under another. Any failure, including a
						// missing key, yields DateTime.Now.Date, which moves each day.
						return DateTime.Parse(GetExtendedAttribute("BBSCreateDate"));
					}
					catch
					{
						return DateTime.Now.Date;
					}
				}

				set 
				{ 
					SetExtendedAttribute("BBSCreateDate", value.ToString()); 
				}
			}


			/// <summary>
			/// 历史最高在线人数
			/// </summary>
			public string Times
			{
				get 
				{ 
                    // Kept as a raw string with no parsing, separate from the typed MaxOnline
                    // field.
                    return GetExtendedAttribute("Times"); 
				}
				set 
				{ 
                    SetExtendedAttribute("Times", value);
				}
			}
			
			/// <summary>
			/// 论坛管理员地址
			/// </summary>
			public string AdministratorEmail
			{
				get { return GetExtendedAttribute("AdministratorEmail"); }
				set { SetExtendedAttribute("AdministratorEmail", value); }
			}



			
			/// <summary>
			/// 网站关键字
			/// </summary>
			public string Keyword
			{
				// The property name and its key differ: Keyword reads and writes "WebKeyword", so
				// renaming the key would orphan stored values.
				get { return GetExtendedAttribute("WebKeyword"); }
				set { SetExtendedAttribute("WebKeyword", value); }
			}

			/// <summary>
			/// 网站简介
			/// </summary>
			public string Description
			{
				get { return GetExtendedAttribute("Description"); }
				set { SetExtendedAttribute("Description", value); }
			}

			/// <summary>
			/// 版权所有信息
			/// </summary>
			public string Copyright1
			{
				get { return GetExtendedAttribute("Copyright"); }
				set 
				{ 
                    SetExtendedAttribute("Copyright", value); 
				}
			}


			/// <summary>
			/// 用户可否注册
			/// </summary>
			public bool CanReg 
			{
				get 
				{
					try
					{
						// bool.Parse accepts "True" or "False" in any case with surrounding
						// whitespace, and the setter writes "True" or "False". Anything else, such
						// as "yes" or an unset key, throws and makes CanReg true. It is the one
						// extended bool here whose fallback is true.
						return bool.Parse(GetExtendedAttribute("CanReg"));
					}
					catch
					{
						return true;
					}
				}
				set
				{
					SetExtendedAttribute("CanReg", value.ToString());
				}
			}



			/// <summary>
			/// 用户名最大允许长度
			/// </summary>
			public int UserNameMaxLength
			{
				get 
				{
					try 
					{
						// int.Parse throws FormatException for an empty or non-numeric value and
						// OverflowException for values past the int range, such as "9999999999";
						// both cases fall back to 12.
						return int.Parse(GetExtendedAttribute("UserNameMaxLength"));
					}
					catch
					{
						return 12;
					}
				}
				set 
				{ 
                    SetExtendedAttribute("UserNameMaxLength", value.ToString());
				}
			}



			/// <summary>
			/// 用户名允许最小长度
			/// </summary>
			public int UserNameMinLength 
			{
				get 
				{ 
					try 
					{
						// Same parse-or-default path as the maximum, with 6 as the fallback; with
						// both keys unset, the pair reads as 6 and 12.
						return int.Parse(GetExtendedAttribute("UserNameMinLength"));
					}
					catch
					{
						return 6;
					}
				}
				set 
				{ 
					SetExtendedAttribute("UserNameMinLength", value.ToString()); 
				}
			}


			/// <summary>
			/// 是否使用Email找密码
			/// </summary>
			public bool EmailPassword 
			{
				get 
				{ 
					try
					{
						// Like every other extended bool except CanReg, an unset or unparsable
						// value reads as false.
						return bool.Parse(GetExtendedAttribute("EmailPassword"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{ 
					SetExtendedAttribute("EmailPassword", value.ToString()); 
				}
			}



			/// <summary>
			/// 是否允许两个用户使用统一Email
			/// </summary>
			public bool OnlyOneEmail 
			{
				get 
				{ 
					try
					{
						return bool.Parse(GetExtendedAttribute("OnlyOneEmail"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{ 
					SetExtendedAttribute("OnlyOneEmail", value.ToString());
				}
			}


			/// <summary>
			/// 是否给新注册用户发送注册信函
			/// </summary>
			public bool SendRegMsg
			{
				get 
				{ 
					try
					{
						return bool.Parse(GetExtendedAttribute("SendRegMsg"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{ 
					SetExtendedAttribute("SendRegMsg", value.ToString());
				}
			}


			/// <summary>
			/// 是否使用Email功能
			/// </summary>
			public bool UseEmail 
			{
				get 
				{ 
					try
					{
						return bool.Parse(GetExtendedAttribute("UseEmail"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{ 
					SetExtendedAttribute("UseEmail", value.ToString());
				}
			}


			/// <summary>
			/// SMTP 服务器
			/// </summary>
			public string SMTPServer
			{
				get 
				{ 
					return GetExtendedAttribute("SMTPServer"); 
				}
				set 
				{ 
					SetExtendedAttribute("SMTPServer", value);
				}
			}


			/// <summary>
			/// SMTP 是否需要登陆
			/// </summary>
			public bool SMTPMastLogin 
			{
				get 
				{ 
					try
					{
						return bool.Parse(GetExtendedAttribute("SMTPMastLogin"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{
					SetExtendedAttribute("SMTPMastLogin", value.ToString()); 
				}
			}


			/// <summary>
			/// SMTP 用户名
			/// </summary>
			public string SMTPName
			{
				get 
				{ 
					return GetExtendedAttribute("SMTPName"); 
				}
				set 
				{ 
					SetExtendedAttribute("SMTPName", value);
				}
			}


			/// <summary>
			/// SMTP 密码
			/// </summary>
			public string SMTPPass
			{
				get 
				{ 
					return GetExtendedAttribute("SMTPPass"); 
				}
				set 
				{ 
					SetExtendedAttribute("SMTPPass", value);
				}
			}


			/// <summary>
			/// 是否上传头像文件
			/// </summary>
			public bool UpHeadFile 
			{
				get 
				{ 
					try
					{
						return bool.Parse(GetExtendedAttribute("UpHeadFile"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{
					SetExtendedAttribute("UpHeadFile", value.ToString());
				}
			}


			/// <summary>
			/// 允许上传头像文件的最大限制 KB
			/// </summary>
			public int HeadFileMaxSize
			{
				get 
				{ 
					try
					{
						// The fallback of 200 applies to a missing, non-numeric or out-of-range
						// value. Negative numbers parse and come back as stored, so "-5" returns
						// -5.
						return int.Parse(GetExtendedAttribute("HeadFileMaxSize"));
					}
					catch
					{
						return 200;
					}
				}
				set
				{
					SetExtendedAttribute("HeadFileMaxSize", value.ToString());
				}
			} 
            
		
		
		
			/// <summary>
			/// 允许上传附件文件的最大限制 KB
			/// </summary>
			public int UpFileMaxSize 
			{
				get 
				{ 
					try
					{
						// Independent of HeadFileMaxSize, though both fall back to 200.
						return int.Parse(GetExtendedAttribute("UpFileMaxSize"));
					}
					catch
					{
						return 200;
					}
				}
				set 
				{
                    SetExtendedAttribute("UpFileMaxSize", value.ToString());
				}
			}


			/// <summary>
			/// 允许上传文件的格式
			/// </summary>
			public string UpFileType 
			{
				get 
				{
                    return GetExtendedAttribute("UpFileType");
				}
				set 
				{
                    SetExtendedAttribute("UpFileType", value);
				}
			}


			/// <summary>
			/// 使用的上传组件
			/// </summary>
			public string UpFileComponent 
			{
				get 
				{ 
					return GetExtendedAttribute("UpFileComponent"); 
				}
				set 
				{ 
					SetExtendedAttribute("UpFileComponent", value); 
				}
			}



			/// <summary>
			/// 水印类型
			/// </summary>
			public string WartermarkType
			{
				get 
				{ 
					// Checks for the empty string rather than parsing, so any non-empty text,
					// numeric or not, is returned unchanged; only an unset or empty key gives "0".
					if (GetExtendedAttribute("WartermarkType")==string.Empty)
						return "0";
					else
						return GetExtendedAttribute("WartermarkType"); 
				}
				set 
				{ 
					SetExtendedAttribute("WartermarkType", value);
				}
			}


			/// <summary>
			/// 水印文本字符
			/// </summary>
			public string WartermarkText 
			{
				get 
				{ 
					return GetExtendedAttribute("WartermarkText"); 
				}
				set 
				{ 
					SetExtendedAttribute("WartermarkText", value);
				}
			}


			/// <summary>
			/// 文本大小
			/// </summary>
			public int WartermarkTextSize
			{
				get 
				{ 
					try
					{
						return int.Parse(GetExtendedAttribute("WartermarkTextSize"));
					}
					catch
					{
						return 16;
					}
				}
				set 
				{ 
					SetExtendedAttribute("WartermarkTextSize", value.ToString());
				}
			}


			/// <summary>
			/// 文本颜色
			/// </summary>
			public string WatermarkTextColor
			{
				get 
				{ 
					// This key is spelled "Watermark…", unlike the "Wartermark…" keys around it.
					// Each spelling is a distinct key, so the exact text must match what was
					// stored.
					return GetExtendedAttribute("WatermarkTextColor"); 
				}
				set 
				{ 
					SetExtendedAttribute("WatermarkTextColor", value);
				}
			}

			
			/// <summary>
			/// 文本字体
			/// </summary>
			public string WartermarkTextFamily 
			{
				get 
				{ 
					// This key and "WatermarkTextFamily", used by the shadow-font property further
					// down, differ by one letter and hold separate values.
					return GetExtendedAttribute("WartermarkTextFamily"); 
				}
				set 
				{ 
					SetExtendedAttribute("WartermarkTextFamily", value);
				}
			}


			/// <summary>
			/// 文本样式
			/// </summary>
			public bool Blod 
			{
				get 
				{ 
					try
					{
						// The four style flags are stored under their own keys, apart from the
						// combined WartermarkTextStyle string; nothing here derives one from the
						// other.
						return bool.Parse(GetExtendedAttribute("Blod"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{ 
					SetExtendedAttribute("Blod", value.ToString());
				}
			}

			public bool Italic 
			{
				get 
				{ 
					try
					{
						return bool.Parse(GetExtendedAttribute("Italic"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{ 
					SetExtendedAttribute("Italic", value.ToString());
				}
			}


			public bool Underline 
			{
				get 
				{
					try
					{
						return bool.Parse(GetExtendedAttribute("Underline"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{
					SetExtendedAttribute("Underline", value.ToString());
				}
			}


			public bool Strikeout
			{
				get 
				{ 
					try
					{
						return bool.Parse(GetExtendedAttribute("Strikeout"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{
					SetExtendedAttribute("Strikeout", value.ToString());
				}
			}


			/// <summary>
			/// 文本样式字符串
			/// 存储格式  "Blod,Italic,underline,strikeout"
			/// </summary>
			public string WartermarkTextStyle 
			{
				get	
				{ 
					// Returned exactly as stored; the comma format in the summary is not parsed
					// here.
					return GetExtendedAttribute("WartermarkTextStyle"); 
				}
				set 
				{ 
					SetExtendedAttribute("WartermarkTextStyle", value); 
				}
			}
			

			/// <summary>
			/// 水印的图片
			/// 路径直接在web.config中设置,这里只用相对路径
			/// </summary>
			public string WartermarkImagePath 
			{
				get 
				{ 
					return GetExtendedAttribute("WartermarkImagePath"); 
				}
				set 
				{ 
					SetExtendedAttribute("WartermarkImagePath", value);
				}
			}


			/// <summary>
			/// 水印的透明度
			/// </summary>
			public int WartermarkAlpha 
			{
				get 
				{ 
					try
					{
						// Falls back to 100 when unset. Stored values are returned without
						// clamping, so 150 or -1 come back as they are.
						return int.Parse(GetExtendedAttribute("WartermarkAlpha"));
					}
					catch
					{
						return 100;
					}
				}
				set 
				{ 
					SetExtendedAttribute("WartermarkAlpha", value.ToString());
				}
			}


			/// <summary>
			/// 水印的偏距
			/// </summary>
			public int WartermarkCuteWidth
			{
				get 
				{ 
					try
					{
						// An unset or unparsable value reads as 5.
						return int.Parse(GetExtendedAttribute("WartermarkCuteWidth"));
					}
					catch
					{
						return 5;
					}
				}
				set 
				{ 
					SetExtendedAttribute("WartermarkCuteWidth", value.ToString());
				}
			}


			/// <summary>
			/// 水印位置
			/// </summary>
			public int WartermarkPosOn 
			{
				get 
				{ 
					try
					{
						// An unset or unparsable value reads as 9; any other integer comes back
						// unchanged.
						return int.Parse(GetExtendedAttribute("WartermarkPosOn"));
					}
					catch
					{
						return 9;
					}
				}
				set 
				{ 
					SetExtendedAttribute("WartermarkPosOn", value.ToString());
				}
			}


			/// <summary>
			/// 是否按gif处理
			/// </summary>
			public bool WatermarkAnimatedGif 
			{
				get 
				{ 
					try
					{
						return bool.Parse(GetExtendedAttribute("WatermarkAnimatedGif"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{ 
					SetExtendedAttribute("WatermarkAnimatedGif", value.ToString());
				}
			}


			/// <summary>
			/// 是否使用抗锯齿处理
			/// </summary>
			public bool IsQuantized 
			{
				get 
				{ 
					try
					{
						return bool.Parse(GetExtendedAttribute("IsQuantized"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{ 
					SetExtendedAttribute("IsQuantized", value.ToString());
				}
			}


			/// <summary>
			/// 是否使用阴影效果
			/// </summary>
			public bool UseShadow 
			{
				get 
				{ 
					try
					{
						return bool.Parse(GetExtendedAttribute("UseShadow"));
					}
					catch
					{
						return false;
					}
				}
				set 
				{ 
					SetExtendedAttribute("UseShadow", value.ToString());
				}
			}


			/// <summary>
			/// 阴影颜色
			/// </summary>
			public string WatermarkTextShadowColor 
			{
				get 
				{ 
					return GetExtendedAttribute("WatermarkTextShadowColor"); 
				}
				set 
				{
					SetExtendedAttribute("WatermarkTextShadowColor", value); 
				}
			}
			
			/// <summary>
			/// 阴影的透明度
			/// </summary>
			public int ShodowAlpha 
			{
				get 
				{ 
					try
					{
						// Separate from WartermarkAlpha, with the same fallback of 100.
						return int.Parse(GetExtendedAttribute("ShodowAlpha"));
					}
					catch
					{
						return 100;
					}
				}
				set 
				{ 
					SetExtendedAttribute("ShodowAlpha", value.ToString());
				}
			}


			/// <summary>
			/// 阴影字体
			/// </summary>
			public string WatermarkTextFamily 
			{
				get 
				{ 
					// Key "WatermarkTextFamily" is distinct from "WartermarkTextFamily" above, so
					// the shadow font and the text font are stored apart.
					return GetExtendedAttribute("WatermarkTextFamily"); 
				}
				set 
				{ 
					SetExtendedAttribute("WatermarkTextFamily", value);
				}
			}
		#endregion

		#endregion
	}
}
