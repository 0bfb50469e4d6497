/*
 * Applies one moderator action to a topic or a post, chosen by ManageType. managepost.ID names the
 * topic and PostID a single post. MakeFlags is the on/off value for flag actions, and the extra
 * choice for pinning and deleting.
 */
using System;
using System.Data;
using System.Data.OleDb;
using DorraRo.Components;

namespace DorraRo.DataProviders 
{
	public partial class AccessDataProvider : DataProvider 
	{
		/// <summary>
		/// 管理帖子
		/// </summary>
		/// <param name="managepost"></param>
		public override void ManagePostUpdate(ManagePostModel managepost) {
			OleDbConnection myConnection = GetOleDbConnection();
			int IsTop = 0,BoardID2=0;
		
			switch (managepost.ManageType) {
				case ManagePostType.Top://置顶
					// A TopDate after 2000-1-1 pins the topic: IsTop 1 pins it in its board, or 2
					// on every board when MakeFlags is set, matching the pinned view in
					// GetBBSTopics. An earlier date unpins it and resets TopDate to PostTime.
					if(managepost.TopDate>DateTime.Parse("2000-1-1")) {
						IsTop=1;
						if(managepost.MakeFlags) IsTop=2;
						OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_BBSTopic SET IsTop=" + IsTop + ",TopDate=#" + managepost.TopDate + "# WHERE ID=" + managepost.ID);
					}
					else
						OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_BBSTopic SET IsTop=0,TopDate=PostTime WHERE ID=" + managepost.ID);
					break;
				case ManagePostType.Shield://屏蔽帖子内容
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_BBSArticle SET IsShield=" + managepost.MakeFlags.ToString() + " WHERE ID=" + managepost.PostID);
					break;
				case ManagePostType.Lock://锁定
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_BBSTopic SET IsLocked=" + managepost.MakeFlags.ToString() + " WHERE ID=" + managepost.ID);
					break;
				case ManagePostType.Digest://设置精华
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_BBSArticle SET IsDigest=" + managepost.MakeFlags.ToString() + " WHERE ID=" + managepost.PostID);
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_BBSTopic SET IsDigest=" + managepost.MakeFlags.ToString() + " WHERE ID=" + managepost.ID);
					break;
				case ManagePostType.Move://移动帖子
					// The topic's current board is read before the move, so its counters can be
					// lowered.
					BoardID2 = (int)OleDbHelper.ExecuteScalar(myConnection,"Select BoardID From Lv_BBSTopic WHERE ID=" + managepost.ID);
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_BBSTopic SET BoardID=" + managepost.BoardID + " WHERE ID=" + managepost.ID);
					// The count returned here is used as the number of posts moved, first post
					// included. That matches how CreateUpdateBBSArticle counts a thread's first
					// post as a reply.
					int ParentIDY=OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_BBSArticle SET BoardID=" + managepost.BoardID +" WHERE ParentID=" + managepost.ID);
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_Board SET TopicCount=TopicCount-1,ReplyCount=ReplyCount-" + ParentIDY + " WHERE BoardID=" + BoardID2);
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_Board SET TopicCount=TopicCount+1,ReplyCount=ReplyCount+" + ParentIDY + " WHERE BoardID=" + managepost.BoardID);
					break;
				case ManagePostType.Delete://删除帖子
					// Only the topic row is deleted in this statement.
					OleDbHelper.ExecuteNonQuery(myConnection,"DELETE FROM Lv_BBSTopic WHERE ID=" + managepost.ID);
					int AC = 0;
					// With MakeFlags set, each post of the topic with a nonzero UserID adds 1 to
					// its author's DeleteNum and takes 1 from their PostNum. AC is the number of
					// those posts, and it is also taken off the board and site reply counts;
					// without MakeFlags it stays 0.
					if(managepost.MakeFlags) {
						DataRow[] dr=OleDbHelper.ExecuteDataRow(myConnection,"SELECT USERID FROM Lv_BBSArticle WHERE ParentID="+managepost.ID + " AND USERID<>0");
						AC=dr.Length;
						int volume_x=0;
						for(int i=0;i<dr.Length;i++) {
							volume_x=(int)dr[i][0];
							OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_UserData SET DeleteNum=DeleteNum+1,PostNum=PostNum-1 Where UserID=" + volume_x);
						}
					}
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_Board SET ReplyCount=ReplyCount-" + AC + " ,TopicCount=TopicCount-1 WHERE BoardID=" + managepost.BoardID);
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_SysConfig SET AllTopicCount=AllTopicCount-1,AllReplyCount=AllReplyCount-" + AC );
					break;
			}
			if(myConnection.State == ConnectionState.Open) myConnection.Close();
		}
	}
}
