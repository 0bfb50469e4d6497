/*
 * Answers whether a role may do something on a board, using a per-board table of permission
 * records keyed by board and role. GetProviderBoardPermissions loads that table from the data
 * provider and can hold it in the HttpRuntime cache for an hour. GetBoardPermission picks one
 * record from it, and GetBoardPermissions lists them all. ReturnCheck and its overloads give a yes
 * or no by testing the record's Permissions bit field, remembering the record for the rest of the
 * request. AccessCheck throws a BoardException named for the missing right. Writes go straight to
 * the provider, and RemoveCache drops a board's cached table.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DorraRo.Components 
{
	/// <summary>
	/// 版块权限
	/// </summary>
	public class BoardPermissions
	{
		/// <summary>
		/// Prefix of the per-board cache key; board 3 is cached as "BoardPermission_3".
		/// </summary>
		private static string cachekeys = "BoardPermission_";

		/// <summary>
		/// 初始化
		/// </summary>
		public BoardPermissions()
		{
		}

		/// <summary>
		/// 返回特定的版块权限
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="RoleID">角色ID</param>
		/// <returns>返回版块权限</returns>
		public static BoardPermission GetBoardPermission(int BoardID, int RoleID)
		{
			// Uses the cached table by default, unlike GetBoardPermissions(int).
			return GetBoardPermission(BoardID, RoleID, true);
		}

		/// <summary>
		/// 返回特定的版块权限
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="RoleID">角色ID</param>
		/// <param name="IsCache">是否缓存</param>
		/// <returns>返回版块权限，没有则返回null</returns>
		public static BoardPermission GetBoardPermission(int BoardID, int RoleID, bool IsCache)
		{
			// Records in the table are keyed by board and role, so board 3 with role 2 looks up
			// "3_2"; a lookup finds a record only if the provider's table uses this same form.
			string key = BoardID + "_" + RoleID;
			if(GetProviderBoardPermissions(BoardID, IsCache)[key]  == null)
				return null;
			// Fetches the table a second time; with caching on this is the same cached entry, with
			// it off it is another provider call.
			return (BoardPermission)GetProviderBoardPermissions(BoardID, IsCache)[key];
		}

		/// <summary>
		/// 返回版块权限的列表
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <returns>返回版块的权限列表集</returns>
		public static ArrayList GetBoardPermissions(int BoardID)
		{
			// Reads the provider directly by default, so a listing reflects writes at once instead
			// of the cached table, which may be up to an hour old.
			return GetBoardPermissions(BoardID, false);
		}

		/// <summary>
		/// 获取版块权限列表
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="IsCache">是否缓存</param>
		/// <returns>返回版块权限列表</returns>
		public static ArrayList GetBoardPermissions(int BoardID, bool IsCache)
		{
			ArrayList bgarray = new ArrayList();
			Hashtable hashtable = GetProviderBoardPermissions(BoardID, IsCache);
			foreach (BoardPermission bp in hashtable.Values)
				bgarray.Add(bp);
			// ArrayList.Sort uses BoardPermission's own comparison and throws if the records are
			// not comparable.
			bgarray.Sort();
			return bgarray;
		}

		/// <summary>
		/// 获取具体的版块权限依据版块ID和是否进行进行缓存区分
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="IsCache">是否进行缓存</param>
		/// <returns>返回版块权限集</returns>
		private static Hashtable GetProviderBoardPermissions(int BoardID, bool IsCache)
		{
			string key = cachekeys + BoardID;
			if (IsCache)
			{
				// Absolute expiry of one hour with no sliding window; within that hour, provider
				// writes show up here only after RemoveCache for the board.
				if(HttpRuntime.Cache[key] == null)
					HttpRuntime.Cache.Insert(key, DataProvider.Instance().GetBoardPermissions(BoardID), null, DateTime.Now.AddHours(1), TimeSpan.Zero);
				return (Hashtable)HttpRuntime.Cache[key];
			}
			else
				return DataProvider.Instance().GetBoardPermissions(BoardID);
		}

		/// <summary>
		/// 创建版块权限
		/// </summary>
		/// <param name="boardPermission">版块权限构造函数</param>
		public static void CreateBoardPermission(BoardPermission boardPermission)
		{
			CreateUpdateDeleteBoardPermission(boardPermission, DataAction.Create);
		}

		/// <summary>
		/// 更新版块权限
		/// </summary>
		/// <param name="boardPermission">版块权限构造函数</param>
		public static void UpdateBoardPermission(BoardPermission boardPermission)
		{
			CreateUpdateDeleteBoardPermission(boardPermission, DataAction.Update);
		}
		
		/// <summary>
		/// 删除版块权限
		/// </summary>
		/// <param name="boardPermission">版块权限构造函数</param>
		public static void DeleteBoardPermission(BoardPermission boardPermission)
		{
			CreateUpdateDeleteBoardPermission(boardPermission, DataAction.Delete);
		}

		/// <summary>
		/// 创建修改删除版块权限
		/// </summary>
		/// <param name="boardPermission">版块权限构造函数</param>
		/// <param name="Action">动作</param>
		private static void CreateUpdateDeleteBoardPermission(BoardPermission boardPermission, DataAction Action)
		{
			DataProvider data = DataProvider.Instance();
			data.CreateUpdateDeleteBoardPermission(boardPermission, Action);
		}

		/// <summary>
		/// 进行检查
		/// </summary>
		/// <param name="permission">权限检查</param>
		public static void AccessCheck(Permission permission)
		{
			int BoardID = BoardContext.Current.BoardID;
			AccessCheck(permission, BoardID);
		}

		/// <summary>
		/// 用户返回检查
		/// </summary>
		/// <param name="permission">权限检查</param>
		/// <returns>布尔值</returns>
		public static bool ReturnCheckForUser(Permission permission)
		{
			int BoardID = BoardContext.Current.BoardID;
			return ReturnCheckForUser(permission, BoardID);
		}

		/// <summary>
		/// 返回检查对像
		/// </summary>
		/// <param name="permission">权限</param>
		/// <param name="BoardID">版块ID</param>
		/// <returns>布尔值</returns>
		public static bool ReturnCheckForUser(Permission permission, int BoardID)
		{
			User user = Users.GetUser();
			// Uses the signed-in user's role and the cached table.
			int RoleID = user.RoleID;
			return ReturnCheck(permission, BoardID, RoleID, true);
		}

		/// <summary>
		/// 返回检查
		/// </summary>
		/// <param name="permission">权限检查</param>
		/// <returns>布尔值</returns>
		public static bool ReturnCheck(Permission permission)
		{
			// Takes role and board from the request's BoardContext rather than from the user, and
			// bypasses the HttpRuntime cache.
			int RoleID = BoardContext.Current.RoleID;
			int BoardID = BoardContext.Current.BoardID;
			return ReturnCheck(permission, BoardID, RoleID, false);
		}

		/// <summary>
		/// 返回检查
		/// </summary>
		/// <param name="permission">权限检查</param>
		/// <param name="BoardID">版块ID</param>
		/// <param name="RoleID">角色ID</param>
		/// <param name="IsCache">是否缓存</param>
		/// <returns>检查返回的布尔值</returns>
		public static bool ReturnCheck(Permission permission, int BoardID, int RoleID, bool IsCache)
		{
			bool flag = false;
			BoardContext bc = BoardContext.Current;
			// Per-request memo key, e.g. "Board_3_2", held in HttpContext.Items so that repeated
			// checks in one request share one lookup; it lives only as long as the request.
			string key = "Board_" + BoardID + "_" + RoleID;
			BoardPermission boardPermission;
			// A null record is stored too, but this test treats it as absent, so a role with no
			// record is looked up again on every call.
			if (bc.Context.Items[key] != null)
				boardPermission = (bc.Context.Items[key] as BoardPermission);
			else
			{
				boardPermission = GetBoardPermission(BoardID, RoleID, IsCache);
				// The memo key does not include IsCache, so whichever path fills it first in a
				// request answers the later calls, cached or not.
				bc.Context.Items[key] = boardPermission;
			}
			// No record for this board and role means no rights at all.
			if (boardPermission == null)
				return flag;
			// All bits of the flag must be set: with Permissions 6 and a flag of 4, 6 & 4 = 4 and
			// the check passes, while a flag of 1 gives 0 and fails.
			if((boardPermission.Permissions & (int)permission) == (int)permission)
				flag = true;
			return flag;
		}

		/// <summary>
		/// 移除缓存 
		/// </summary>
		public static void RemoveCache()
		{
			// Clears only the board in the current request's context.
			int BoardID = BoardContext.Current.BoardID;
			RemoveCache(BoardID);
		}

		/// <summary>
		/// 移除缓存
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		public static void RemoveCache(int BoardID)
		{
			// Drops only the shared table; records already memoised in the current request's Items
			// stay until the request ends.
			HttpRuntime.Cache.Remove(cachekeys + BoardID);
		}

		/// <summary>
		/// 进行检查
		/// </summary>
		/// <param name="permission">权限类型</param>
		/// <param name="BoardID">版块ID</param>
		public static void AccessCheck(Permission permission, int BoardID)
		{
			User user = Users.GetUser();
			int RoleID = user.RoleID;
			// Goes through the cached table, so a permission change takes effect here once the
			// board's cache is removed or expires.
			BoardPermission boardPermission = GetBoardPermission(BoardID, RoleID);
			// A role with no record on the board is refused outright, before the specific flag is
			// tested.
			if (boardPermission == null)
				throw new BoardException(BoardExceptionType.NotePermission);
			// Each case runs the same bit test as ReturnCheck but throws an exception type named
			// for that right, so callers can tell which right was missing; a value with no case
			// here passes without a check.
			switch (permission)
			{
				case Permission.View:
					if((boardPermission.Permissions & (int)Permission.View) != (int)Permission.View)
						throw new BoardException(BoardExceptionType.NotView);
					break;
				case Permission.Read:
					if((boardPermission.Permissions & (int)Permission.Read) != (int)Permission.Read)
						throw new BoardException(BoardExceptionType.NotRead);
					break;
				case Permission.ViewDigest:
					if((boardPermission.Permissions & (int)Permission.ViewDigest) != (int)Permission.ViewDigest)
						throw new BoardException(BoardExceptionType.NotViewDigest);
					break;
				case Permission.Post:
					if((boardPermission.Permissions & (int)Permission.Post) != (int)Permission.Post)
						throw new BoardException(BoardExceptionType.NotPost);
					break;
				case Permission.Reply:
					if((boardPermission.Permissions & (int)Permission.Reply) != (int)Permission.Reply)
						throw new BoardException(BoardExceptionType.NotReply);
					break;
				case Permission.ReplySelf:
					if((boardPermission.Permissions & (int)Permission.ReplySelf) != (int)Permission.ReplySelf)
						throw new BoardException(BoardExceptionType.NotReplySelf);
					break;
				case Permission.EditSelf:
					if((boardPermission.Permissions & (int)Permission.EditSelf) != (int)Permission.EditSelf)
						throw new BoardException(BoardExceptionType.NotEditSelf);
					break;
				case Permission.CreatePoll:
					if((boardPermission.Permissions & (int)Permission.CreatePoll) != (int)Permission.CreatePoll)
						throw new BoardException(BoardExceptionType.NotCreatePoll);
					break;
				case Permission.Vote:
					if((boardPermission.Permissions & (int)Permission.Vote) != (int)Permission.Vote)
						throw new BoardException(BoardExceptionType.NotVote);
					break;
				case Permission.Upfile:
					if((boardPermission.Permissions & (int)Permission.Upfile) != (int)Permission.Upfile)
						throw new BoardException(BoardExceptionType.NotUpfile);
					break;
				case Permission.Delete:
					if((boardPermission.Permissions & (int)Permission.Delete) != (int)Permission.Delete)
						throw new BoardException(BoardExceptionType.NotDelete);
					break;
				case Permission.Edit:
					if((boardPermission.Permissions & (int)Permission.Edit) != (int)Permission.Edit)
						throw new BoardException(BoardExceptionType.NotEdit);
					break;
				case Permission.Move:
					if((boardPermission.Permissions & (int)Permission.Move) != (int)Permission.Move)
						throw new BoardException(BoardExceptionType.NotMove);
					break;				
				case Permission.Top:
					if((boardPermission.Permissions & (int)Permission.Top) != (int)Permission.Top)
						throw new BoardException(BoardExceptionType.NotTop);
					break;
				case Permission.GlobalsTop:
					if((boardPermission.Permissions & (int)Permission.GlobalsTop) != (int)Permission.GlobalsTop)
						throw new BoardException(BoardExceptionType.NotGlobalsTop);
					break;
				case Permission.Digest:
					if((boardPermission.Permissions & (int)Permission.Digest) != (int)Permission.Digest)
						throw new BoardException(BoardExceptionType.NotDigest);
					break;
				case Permission.Lock:
					if((boardPermission.Permissions & (int)Permission.Lock) != (int)Permission.Lock)
						throw new BoardException(BoardExceptionType.NotLock);
					break;
				case Permission.Shield:
					if((boardPermission.Permissions & (int)Permission.Shield) != (int)Permission.Shield)
						throw new BoardException(BoardExceptionType.NotShield);
					break;
			}
		}
	}
}
