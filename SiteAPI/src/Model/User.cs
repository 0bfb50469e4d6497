/*
 * Holds a site user's identity, e-mail, last activity time and optional profile. A new instance
 * starts as a guest: empty id, the name "Guest" and the current local time as last activity.
 * IsUser tells signed-in users from anonymous visitors by whether AnonyUserId is still empty.
 */
using System;
using SiteAPI.Model;
using SiteAPI.Json;

namespace SiteAPI.Model
{
	/// <summary>
	/// 用户
	/// </summary>
	public class User : IJsonEntity
	{
		private Guid _userid;
		private string _username;
		private string _email;
		private DateTime _lastactivitydate;
		/// <summary>
		/// The constructor does not set this, so Profile is null until it is assigned.
		/// </summary>
		private UserProfile _profile;
		private Guid _anonyUserId;

		public User()
		{
			_userid = Guid.Empty;
			_username = "Guest";
			_email = null;
			_lastactivitydate = DateTime.Now;
		}

		public UserProfile Profile
		{
			set { _profile = value; }
			get { return _profile; }
		}

		/// <summary>
		/// 用户的唯一标识
		/// </summary>
		public Guid UserId
		{
			set { _userid = value; }
			get { return _userid; }
		}

		/// <summary>
		/// 在cookie中使用的匿名用户Id
		/// </summary>
		public Guid AnonyUserId
		{
			set { _anonyUserId = value; }
			get { return _anonyUserId; }
		}

		/// <summary>
		/// 是否是当前用户
		/// </summary>
		public bool IsUser
		{
			get
			{
				// True while no anonymous id has been assigned; setting AnonyUserId to any
				// non-empty Guid makes this false.
				return _anonyUserId.Equals(Guid.Empty);
			}
		}

		/// <summary>
		/// 用户昵称
		/// </summary>
		public string UserName
		{
			set { _username = value; }
			get { return _username; }
		}

		/// <summary>
		/// 用户邮箱
		/// </summary>
		public string Email
		{
			set { _email = value; }
			get { return _email; }
		}

		/// <summary>
		/// 最近活动的日期
		/// </summary>
		public DateTime LastActivityDate
		{
			set { _lastactivitydate = value; }
			get { return _lastactivitydate; }
		}
	}
}
