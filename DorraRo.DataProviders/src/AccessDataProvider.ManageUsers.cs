/*
 * Performs one member-management action chosen by an integer code: 1 locks, 2 deletes the member,
 * 3 deletes all their topics and posts, 4 unlocks and 5 moves them to role RoleID. Any other code
 * does nothing.
 */
using System.Data;
using System.Data.OleDb;
using DorraRo.Components;

namespace DorraRo.DataProviders 
{
	public partial class AccessDataProvider : DataProvider 
	{
		/// <summary>
		/// 管理用户
		/// </summary>
		/// <param name="UserID"></param>
		/// <param name="RoleID"></param>
		/// <param name="ManageType"></param>
		public override void AdminManageUser(int UserID,int RoleID,int ManageType) {
			OleDbConnection conn = GetOleDbConnection();
			
			switch (ManageType) {
				case 1 ://锁定用户
					// UserStatus 2 marks a locked member; unlocking sets it back to 0.
					OleDbHelper.ExecuteNonQuery(conn,"Update Lv_UserData Set UserStatus=2 Where UserID=" + UserID);
					break;
				case 2 ://删除用户
					// UserID 1 cannot be deleted, because deleted members' posts are reassigned to
					// it.
					if (UserID==1) return;
					// Posts and topics move to UserID 1 under the anonymous name before the member
					// row is removed, and the stored user count drops by 1.
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_BBSArticle Set UserID = 1 , UserName = '匿名' WHERE UserID=" + UserID);
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_BBSTopic Set UserID = 1 , UserName = '匿名' WHERE UserID=" + UserID);
					OleDbHelper.ExecuteNonQuery(conn,"DELETE FROM Lv_UserData  WHERE UserID =" + UserID);
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_SysConfig SET UserCount=UserCount-1");
					break;
				case 3 ://删除发表的帖子和文章
					// The deleted row counts adjust the member's statistics, but UserID 1 keeps
					// its counters.
					int deletedTopics=OleDbHelper.ExecuteNonQuery(conn,"DELETE From Lv_BBSTopic Where UserID=" + UserID);
					int deletedArticles=OleDbHelper.ExecuteNonQuery(conn,"DELETE FROM Lv_BBSArticle Where UserID=" + UserID);
					if(UserID!=1)
						OleDbHelper.ExecuteNonQuery(conn,"Update Lv_UserData Set TopicNum=TopicNum-" + deletedTopics + ",PostNum=PostNum-" + deletedArticles + ",DeleteNum=DeleteNum+" + deletedArticles + " Where UserID=" + UserID);
					break;
				case 4 ://解锁
					OleDbHelper.ExecuteNonQuery(conn,"Update Lv_UserData Set UserStatus=0 Where UserID=" + UserID);
					break;
				case 5://移到指定组
					OleDbHelper.ExecuteNonQuery(conn,"Update Lv_UserData Set RoleID=" + RoleID + " Where UserID=" + UserID);
					break;
			}
			if(conn.State == ConnectionState.Open) conn.Close();
		}
	}
}
