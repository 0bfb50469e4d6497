/*
 * Represents a forum member. Typed fields hold account data, post counters, role, status and login
 * details. Profile extras such as QQ, MSN, homepage and birth date live in a string
 * NameValueCollection, saved and restored through BinaryFormatter the same way SysConfig does it.
 * Status checks compare UserStatus with the UserStatus enum, the guest check reads the current
 * request through BoardContext, and role checks hand this instance to the Users class.
 */
using System;
using System.Web;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Specialized;

namespace DorraRo.Components
{
	/// <summary>
	/// User 的摘要说明。
	/// </summary>
	public class User
	{
		private int _userid = 0;
		/// <summary>
		/// _username starts as null, not empty, and IsGuest treats null as a guest marker.
		/// </summary>
		private string _username = null;
		private string _password = String.Empty;
		private string _question = String.Empty;
		private string _answer = String.Empty;
		private string _email = String.Empty;
		private string _sex;
		private string _sign;
		private int _postnum;
		private int _topicnum;
		private int _digestnum;
		private int _deletenum;
		/// <summary>
		/// New instances default to the registered-users role and Normal status until loaded values
		/// overwrite them.
		/// </summary>
		private int _roleID = (int)Role.RegisterUsers;
		private int _remark;
		private int _charm;
		private int _moneys;
		private string _headfile;
		private int _headwidth;
		private int _headheight;
		private int _userstatus = (int)DorraRo.Components.UserStatus.Normal;
		private int _messagecount;
		private Boolean _IsOnline = false;
		private DateTime _LastLoginTime;
		private int _LoginCount;
		private string _LastLoginIP;

		public User()
		{
		}

		public int UserID 
		{
			get {return _userid;}
			set {_userid = value;}
		}

		public string UserName
		{
			get {return _username;}
			set {_username = value;}
		}

		public string Password
		{
			get {return _password;}
			set {_password = value;}
		}

		public string Question
		{
			get {return _question;}
			set {_question = value;}
		}

		public string Answer
		{
			get {return _answer;}
			set {_answer = value;}
		}
		
		public string Email
		{
			get {return _email;}
			set {_email = value;}
		}

		public string LastLoginIP
		{
			get {return _LastLoginIP;}
			set {_LastLoginIP = value;}
		}

		public string Sex
		{
			get {return _sex;}
			set {_sex = value;}
		}
		
		public string Sign
		{
			get {return _sign;}
			set {_sign = value;}
		}

		public int PostNum
		{
			get {return _postnum;}
			set { _postnum = value;	}
		}

 
		public int TopicNum
		{
			get {return _topicnum;}
			set {_topicnum = value;}
		}
 
	
		public int DigestNum
		{
			get {return _digestnum;}
			set {_digestnum = value;}
		}


		public int DeleteNum
		{
			get {return _deletenum;}
			set {_deletenum = value;}
		}


		public int RoleID
		{
			get {return _roleID;}
			set{_roleID = value;}
		}

		public int Remark
		{
			get {return _remark;}
			set {_remark = value;}
		}

		public int Charm
		{
			get {return _charm;}
			set {_charm = value;}
		}


		public int Moneys
		{
			get {return _moneys;}
			set{_moneys = value;}
		}

		public string HeadFile
		{
			get{return _headfile;}
			set{_headfile = value;}
		}

		public int HeadWidth 
		{
			get {return _headwidth;}
			set{_headwidth = value;}
		}

		public int HeadHeight
		{
			get {return _headheight;}
			set {_headheight = value;}
		}


		public int UserStatus
		{
			get{return _userstatus;}
			set{_userstatus = value;}
		}


		public int MessageCount
		{
			get {return _messagecount;}
			set {_messagecount = value;}
		}


		public Boolean IsOnline
		{
			get {return _IsOnline;}
		}

		public DateTime LastLoginTime
		{
			get{return _LastLoginTime;}
			set{_LastLoginTime = value;}
		}

		public int LoginCount
		{
			get{return _LoginCount;}
			set{_LoginCount = value;}
		}


		#region other property

		

		private NameValueCollection extendedAttributes = new NameValueCollection();

		

		/// <summary>
		/// Missing keys read as the empty string, which the date getters below fail to parse and
		/// turn into DateTime.MinValue.
		/// </summary>
		public string GetExtendedAttribute(string name) {
			string retVal=extendedAttributes[name];

			if (retVal==null)
				return string.Empty;

			return retVal;
		}

		public void SetExtendedAttribute(string name, string value) {
			extendedAttributes[name]=value;
		}


		public byte[] SerializeExtendedAttributes() {
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			
			bf.Serialize(ms, this.extendedAttributes);

			ms.Position=0;
			byte [] serializedExtendedAttributes=new Byte[ms.Length];
			ms.Read(serializedExtendedAttributes,0,serializedExtendedAttributes.Length);

			ms.Close();
			
			return serializedExtendedAttributes;
		}


		/// <summary>
		/// An empty array keeps the current collection and a null one throws before the try. Any
		/// binder, format or cast failure is swallowed, leaving the old collection.
		/// </summary>
		public void DeserializeExtendedAttributes(byte[] serializedExtendedAttributes) {
			if (serializedExtendedAttributes.Length==0)
				return;

			try {
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new ExtendedAttributesBinder();
				MemoryStream ms = new MemoryStream();
			
				ms.Write(serializedExtendedAttributes,0,serializedExtendedAttributes.Length);

				ms.Position=0;
				// The whole collection is swapped for the stored one, so profile fields set on
				// this instance before this call are dropped.
				this.extendedAttributes=(NameValueCollection)bf.Deserialize(ms);
			

				ms.Close();
			}
			catch {}

		}



		public string QQ
		{
			get { return GetExtendedAttribute("QQ");	}
			set {SetExtendedAttribute("QQ", value);}
		}



		public string MSN
		{
			get {return GetExtendedAttribute("MSN");}
			set {SetExtendedAttribute("MSN", value);}
		}


		public DateTime RegTime
		{
			get
			{
				try
				{
					// Parsed with the current culture to match value.ToString() in the setter.
					// Unset or unparsable values give DateTime.MinValue rather than the current
					// time.
					return DateTime.Parse(GetExtendedAttribute("RegTime"));
				}
				catch
				{
					return DateTime.MinValue;
				}
			}
			set 
			{ 
				SetExtendedAttribute("RegTime", value.ToString());
			}
		}


		public string HomePage
		{
			// Keys "HOMEPAGE" and "birthdate" differ in case from their property names.
			// NameValueCollection lookups here are case-insensitive, so case alone never separates
			// two keys.
			get {return GetExtendedAttribute("HOMEPAGE");}
			set {SetExtendedAttribute("HOMEPAGE",value);}
		}



		public string ComeFrom
		{
			get {return GetExtendedAttribute("ComeFrom");}
			set {SetExtendedAttribute("ComeFrom",value);}
		}



		public string Blog 
		{
			get {return GetExtendedAttribute("Blog");}
			set {SetExtendedAttribute("Blog",value);}
		}


		public DateTime BirthDate 
		{
			get 
			{
				try
				{
					return DateTime.Parse(GetExtendedAttribute("birthdate"));
				}
				catch
				{
					return DateTime.MinValue;
				}
			}
			set 
			{
				SetExtendedAttribute("birthdate", value.ToString());
			}
		}

		public bool IsGuest
		{
			get
			{
				// Needs a current BoardContext with a live request. The user counts as a guest
				// unless the request is authenticated, UserID is non-zero and UserName is set; for
				// example, an authenticated request with UserID 0 still counts as a guest.
				BoardContext	context	=	BoardContext.Current;
				if(context.Context.Request.IsAuthenticated &&  UserID != 0  && UserName != null)
					return false;
				else
					return true;
			}
		}

		public bool IsBanned
		{
			get 
			{
				// An exact match on one status value. UserStatus holds a single int, so a banned
				// user is never also reported as locked.
				if  (UserStatus == (int)DorraRo.Components.UserStatus.Banned)
					return true;
				else
					return false;
			}
		}

		public bool IsLock
		{
			get 
			{
				if  (UserStatus == (int)DorraRo.Components.UserStatus.Lockup)
					return true;
				else
					return false;
			}
		}
		#region 检查角色

		public bool IsAdministrator
		{
			get 
			{
                // Each role check passes this instance to the matching Users method and returns
                // its answer unchanged.
                return Users.CheckUserIsAdministrator(this);
			}
		}

		public bool IsModerator
		{
			get
			{
				return Users.CheckUserIsModerator(this);
			}
		}

		public bool IsSuperModerator
		{
			get
			{
                return Users.CheckUserIsSuperModerator(this);
			}
		}

		#endregion


        public static bool IsInRole(string rolename)
        {
            // Static: checks the principal on the current HTTP request, not this User instance,
            // and needs HttpContext.Current to be set.
            return HttpContext.Current.User.IsInRole(rolename);
        }
  #endregion	
	}
}
