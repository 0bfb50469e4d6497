/*
 * Keeps users in two record sets through SqlMapper statements named by id, and assigns roles
 * through IRoleManager. Every lookup goes through LoadProfile, which fetches the profile with a
 * second query, so returned users carry their profile or null. Passwords are stored as a hash of
 * the plain text with a per-user salt from SiteFormatHelper; registration, reset and the login
 * check all rely on that pair. Failures are reported by throwing SiteException, and a login
 * succeeds by returning without one.
 */
using System;
using System.Collections;
using IBatisNet.DataMapper;
using SiteAPI;
using SiteAPI.Helper;
using SiteAPI.Model;

namespace SiteAPI.Security
{
	/// <summary>
	/// 用户管理：用户及其资料存于Users和UserProfile表
	/// </summary>
	[Castle.Facilities.IBatisNetIntegration.UsesAutomaticSessionCreationAttribute]
	public class UserManager : IUserManager
	{
		/// <summary>
		/// Row count passed to the recent-activity and newest-user statements.
		/// </summary>
		private static readonly int TopCount = 10;

		private SqlMapper _mapper;

		private IRoleManager _roleManager;

		public UserManager(SqlMapper mapper, IRoleManager roleManager)
		{
			_mapper = mapper;
			_roleManager = roleManager;
		}

		/// <summary>
		/// 注册用户：用户名和Email不能重复，需要邀请码时检查邀请码，新用户为会员角色
		/// </summary>
		public virtual void CreateUser(User user, string inviteStr)
		{
			// All three checks run before any write, so a rejected registration leaves no rows
			// behind. A null username or email passes the uniqueness checks, because the Exist
			// methods return false for null.
			if (SiteGlobal.NeedRegInvite && inviteStr != SiteGlobal.CurrentRegInviteString)
			{
				throw new SiteException(SiteExceptionType.NoAuthority, "邀请码有误");
			}
			if (ExistUserOfUsername(user.UserName))
			{
				throw new SiteException(SiteExceptionType.DuplicateUniqueField, "用户名已被使用");
			}
			if (ExistUserOfEmail(user.Email))
			{
				throw new SiteException(SiteExceptionType.DuplicateUniqueField, "Email已被使用");
			}

			// A UserId the caller supplies is kept; only the empty Guid is replaced.
			if (user.UserId.Equals(Guid.Empty))
			{
				user.UserId = Guid.NewGuid();
			}
			if (user.Profile == null)
			{
				user.Profile = new UserProfile();
			}
			// The plain password in Profile.Password is replaced on the passed object by its
			// salted hash, so after the call the caller's User no longer holds the plain text.
			user.Profile.Salt = SiteFormatHelper.CreateSalt();
			user.Profile.Password = SiteFormatHelper.EncryptPassword(user.Profile.Password, user.Profile.Salt);
			user.Profile.IsApproved = true;
			user.Profile.CreateDate = DateTime.Now;
			user.Profile.LastPasswordChangedDate = DateTime.Now;
			user.LastActivityDate = DateTime.Now;

			_mapper.Insert("CreateUser", user);
			// Both statements take the whole User, not the profile alone.
			_mapper.Insert("CreateUserProfile", user);

			_roleManager.BindRoleToUser(_roleManager.GetRoleByRoleName(Role.MemberName), user);
		}

		/// <summary>
		/// 只更新用户的基本信息
		/// </summary>
		public virtual void UpdateUserBaseOnly(User user)
		{
			_mapper.Update("UpdateUserBaseOnly", user);
		}

		/// <summary>
		/// 更新用户及其资料（密码除外）
		/// </summary>
		public virtual void UpdateUser(User user)
		{
			UpdateUserBaseOnly(user);
			if (user.Profile != null)
			{
				_mapper.Update("UpdateUserProfile", user);
			}
		}

		public virtual void DeleteUser(User user)
		{
			// Rows that refer to the user go first, and the Users row goes last.
			_mapper.Delete("DeleteUserProfile", user);
			_mapper.Delete("DeleteUserRoles", user);
			_mapper.Delete("DeleteUser", user);
		}

		/// <summary>
		/// 修改密码：旧密码有误时抛出异常
		/// </summary>
		public virtual void ModifyUserPassword(User user, string password, string oldPassword)
		{
			// The stored record is reloaded so the old password is checked against the saved hash
			// and salt, not against what the passed User holds. The new password is then written
			// through the stored copy, leaving the passed object unchanged.
			User stored = GetUserByUserId(user.UserId);
			if (stored == null)
			{
				throw new SiteException(SiteExceptionType.NoDataFound, "用户不存在");
			}
			if (!IsPassword(stored, oldPassword))
			{
				throw new SiteException(SiteExceptionType.NoDataMatch, "旧密码有误");
			}

			ResetUserPassword(stored, password);
		}

		/// <summary>Sets the password of a stored user without the old one (a password the user forgot).</summary>
		public virtual void ResetUserPassword(User user, string password)
		{
			// Expects a loaded Profile. A new salt on every call gives the same password a
			// different hash each time.
			user.Profile.Salt = SiteFormatHelper.CreateSalt();
			user.Profile.Password = SiteFormatHelper.EncryptPassword(password, user.Profile.Salt);
			user.Profile.LastPasswordChangedDate = DateTime.Now;
			_mapper.Update("UpdateUserPassword", user);
		}

		public virtual void LoginUserByEmail(string email, string password)
		{
			Login(GetUserByEmail(email), password);
		}

		public virtual void LoginUserByUsername(string username, string password)
		{
			Login(GetUserByUsername(username), password);
		}

		public virtual User GetUserByUserId(Guid userId)
		{
			return LoadProfile(_mapper.QueryForObject("GetUserByUserId", userId) as User);
		}

		public virtual User GetUserByEmail(string email)
		{
			return LoadProfile(_mapper.QueryForObject("GetUserByEmail", email) as User);
		}

		public virtual User GetUserByUsername(string username)
		{
			return LoadProfile(_mapper.QueryForObject("GetUserByUsername", username) as User);
		}

		public virtual bool ExistUserOfEmail(string email)
		{
			// Queries without loading the profile, so it costs a single statement.
			return email != null && _mapper.QueryForObject("GetUserByEmail", email) != null;
		}

		public virtual bool ExistUserOfUsername(string username)
		{
			return username != null && _mapper.QueryForObject("GetUserByUsername", username) != null;
		}

		public virtual IList GetUsers(int pageIndex, int pageSize)
		{
			SqlQuery query = new SqlQuery();
			query.PageIndex = pageIndex;
			query.PageSize = pageSize;
			return LoadProfiles(_mapper.QueryForList("GetUsers", query));
		}

		/// <summary>
		/// 最近活动的用户
		/// </summary>
		public virtual IList GetLastActivityUsers()
		{
			return LoadProfiles(_mapper.QueryForList("GetLastActivityUsers", TopCount));
		}

		/// <summary>
		/// 最新注册的用户
		/// </summary>
		public virtual IList GetNewUsers()
		{
			return LoadProfiles(_mapper.QueryForList("GetNewUsers", TopCount));
		}

		/// <summary>
		/// 经纬度范围内的用户
		/// </summary>
		public virtual IList GetUsersInArea(AreaSqlQuery query)
		{
			return LoadProfiles(_mapper.QueryForList("GetUsersInArea", query));
		}

		/// <summary>
		/// 按SearchTypes（UserName或Email）搜索SearchKeys
		/// </summary>
		public virtual IList SearchUsers(SqlQuery query)
		{
			// Only the exact, case-sensitive value "Email" selects the email search; any other
			// value, null included, searches by user name.
			string statement = query.SearchTypes == "Email" ? "SearchUsersByEmail" : "SearchUsersByUserName";
			return LoadProfiles(_mapper.QueryForList(statement, query));
		}

		/// <summary>
		/// 按注册时间分页列出用户
		/// </summary>
		public virtual SqlQuery ListNewUsers(SqlQuery query)
		{
			// Fills the passed query with the total count and the current page, then returns that
			// same object.
			query.RecordCount = (int)_mapper.QueryForObject("CountUsers", null);
			query.Results = LoadProfiles(_mapper.QueryForList("GetUsers", query));
			return query;
		}

		private void Login(User user, string password)
		{
			// The checks run in the order existence, password, lock, approval, so a locked account
			// given a wrong password reports the password error.
			if (user == null)
			{
				throw new SiteException(SiteExceptionType.NoDataFound, "用户不存在");
			}
			if (!IsPassword(user, password))
			{
				throw new SiteException(SiteExceptionType.NoDataMatch, "密码有误");
			}
			if (user.Profile.IsLockedOut)
			{
				throw new SiteException(SiteExceptionType.NoAuthority, "用户已被锁定");
			}
			if (!user.Profile.IsApproved)
			{
				throw new SiteException(SiteExceptionType.NoAuthority, "用户尚未通过审核");
			}

			user.LastActivityDate = DateTime.Now;
			user.Profile.LastLoginDate = DateTime.Now;
			// The activity date is written with the base-user statement and the login date with a
			// statement of its own.
			_mapper.Update("UpdateUserBaseOnly", user);
			_mapper.Update("UpdateUserLoginDate", user);
		}

		private static bool IsPassword(User user, string password)
		{
			// Hashes the candidate with the stored salt and compares the strings; it needs a
			// non-null Profile.
			return user.Profile.Password == SiteFormatHelper.EncryptPassword(password, user.Profile.Salt);
		}

		private User LoadProfile(User user)
		{
			if (user != null)
			{
				// Profile becomes null when no profile row exists.
				user.Profile = _mapper.QueryForObject("GetUserProfile", user.UserId) as UserProfile;
			}
			return user;
		}

		private IList LoadProfiles(IList users)
		{
			// Costs one extra query per user: a page of 20 users takes 21 statements. The list
			// items are changed in place, and the same list is returned.
			foreach (User user in users)
			{
				LoadProfile(user);
			}
			return users;
		}
	}
}
