/*
 * Writes and reads forum posts. A new thread writes a topic row in Lv_BBSTopic and its first post
 * in Lv_BBSArticle, while a reply writes only the post. Both update the board's and the site's
 * counters and last-post fields. Reading a thread returns each post with its author's User record:
 * page 1 through a join, and later pages through RecordSet plus one query for all authors.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using DorraRo.Components;

namespace DorraRo.DataProviders 
{
	public partial class AccessDataProvider : DataProvider 
	{
		/// <summary>
		/// 添加或更新帖子，如果是回复, 还要更新最后回复, 回复人等数据
		/// </summary>
		/// <param name="bbsArticle"></param>
		/// <param name="Action"></param>
		public override int CreateUpdateBBSArticle(BBSArticle bbsArticle, DataAction Action) {
			// ParentID is the topic's ID, and it is the value Create and Update return.
			int ParentID;
			int pBoardID;

			string strSql;
			OleDbConnection conn = GetOleDbConnection();
			// Posts with UserID 0 or 1 are stored under the anonymous name 匿名, the same name given
			// to posts reassigned to UserID 1 when a member is deleted.
			if(bbsArticle.UserID<2) bbsArticle.UserName="匿名";
			if (Action == DataAction.Create)  {
				if (bbsArticle.IsFirstPost==true) {
					// The topic starts with its own author as LastReplyer. A bool's ToString gives
					// True or False, which the SQL takes as boolean literals.
					strSql="INSERT INTO Lv_BBSTopic(BoardID,UserID,UserName,Title,PostTime,IsPoll,PostIcon,LastReplyer) VALUES(" + bbsArticle.BoardID + "," + bbsArticle.UserID + ",'" + bbsArticle.UserName.Replace("'","''") + "','" + bbsArticle.Title.Replace("'","''") + "',now()," + bbsArticle.IsPoll.ToString() + ",'" + bbsArticle.PostIcon.Replace("'","''") + "','" + bbsArticle.UserName.Replace("'","''") + "')";
					OleDbHelper.ExecuteNonQuery(conn,strSql);
					
					 // The new topic's ID is read back with @@IDENTITY right after the insert, and
					 // it becomes the first post's ParentID.
					 ParentID=(int)OleDbHelper.ExecuteScalar(conn,"SELECT @@IDENTITY");

					strSql="INSERT INTO Lv_BBSArticle(BoardID,ParentID,IsFirstPost,Title,Content,Length,UserID,UserName,PostTime,IP,PostIcon ) VALUES (" + bbsArticle.BoardID + "," + ParentID + "," + bbsArticle.IsFirstPost.ToString() + ",'" + bbsArticle.Title.Replace("'","''")+ "','" + bbsArticle.Content.Replace("'","''") + "'," + bbsArticle.Length + "," + bbsArticle.UserID + ",'" + bbsArticle.UserName.Replace("'","''") + "',now(),'" + bbsArticle.IP.Replace("'","''") + "','" + bbsArticle.PostIcon.Replace("'","''") + "')";
					OleDbHelper.ExecuteNonQuery(conn,strSql);
	
					// A new thread counts as one topic and one reply at both board and site level.
					// LastPostID points at the topic, not at the post.
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET TopicCount=TopicCount+1,ReplyCount=ReplyCount+1,LastPostUserID=" + bbsArticle.UserID + ",LastPostUser='" + bbsArticle.UserName.Replace("'","''") + "',LastPostTitle='" + bbsArticle.Title.Replace("'","''") + "',LastPostTime=now(),LastPostID=" + ParentID + " WHERE BoardID=" + bbsArticle.BoardID );
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_SysConfig SET AllTopicCount=AllTopicCount+1,AllReplyCount=AllReplyCount+1,TodayPostCount=TodayPostCount+1");
				}else {
					ParentID=bbsArticle.ParentID;

					strSql="INSERT INTO Lv_BBSArticle(BoardID,ParentID,IsFirstPost,Title,Content,Length,UserID,UserName,PostTime,IP,PostIcon ) VALUES (" + bbsArticle.BoardID + "," + bbsArticle.ParentID + "," + bbsArticle.IsFirstPost.ToString() + ",'" + bbsArticle.Title.Replace("'","''")+ "','" + bbsArticle.Content.Replace("'","''") + "'," + bbsArticle.Length + "," + bbsArticle.UserID + ",'" + bbsArticle.UserName.Replace("'","''") + "',now(),'" + bbsArticle.IP.Replace("'","''") + "','" + bbsArticle.PostIcon.Replace("'","''") + "')";
					OleDbHelper.ExecuteNonQuery(conn,strSql);

					// The reply's own ID goes into the topic's LastReplyID, and the topic's Reply
					// count grows by 1.
					int ArticleID=(int)OleDbHelper.ExecuteScalar(conn,"SELECT @@IDENTITY");
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_BBSTopic SET Reply=Reply+1,LastReplyID=" + ArticleID + ",LastReplyer='" + bbsArticle.UserName.Replace("'","''") + "',LastReplyTime=now() WHERE ID=" + bbsArticle.ParentID);

					// A reply raises only ReplyCount. LastPostID still holds the topic ID,
					// matching what a new thread writes.
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET ReplyCount=ReplyCount+1,LastPostUserID=" + bbsArticle.UserID + ",LastPostUser='" + bbsArticle.UserName.Replace("'","''") + "',LastPostTitle='" + bbsArticle.Title.Replace("'","''") + "',LastPostTime=now(),LastPostID=" + ParentID + " WHERE BoardID=" + bbsArticle.BoardID );
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_SysConfig SET AllReplyCount=AllReplyCount+1,TodayPostCount=TodayPostCount+1");
				}
				if (conn.State == ConnectionState.Open) conn.Close();
				return ParentID;
			}
			else if (Action == DataAction.Update) {
				// Update returns the passed ParentID. Editing a first post also renames the topic
				// row, so the topic list and the thread show the same title.
				ParentID=bbsArticle.ParentID;
				if (bbsArticle.IsFirstPost==true)
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_BBSTopic Set Title='" + bbsArticle.Title.Replace("'","''") + "'  Where ID=" + ParentID);
				// A null Title is stored as an empty string here. Content and PostIcon must be
				// non-null, or Replace throws.
				OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_BBSArticle SET Title='" + (bbsArticle.Title ?? "").Replace("'","''") + "',Content='" + bbsArticle.Content.Replace("'","''") + "',Length=" + bbsArticle.Length + ",PostIcon='" + bbsArticle.PostIcon.Replace("'","''") + "' WHERE ID=" + bbsArticle.ID );
				if (conn.State == ConnectionState.Open) conn.Close();
				return ParentID;
			}
			// Actions other than Create and Update change nothing and return 0.
			return 0;
		}

		/// <summary>
		/// Maps one row of a RecordSet array, with the column index first, in the order of the
		/// column list used in GetBBSArticles. Index 0 is ID, 9 is PostTime and 13 is PostIcon;
		/// column 14 (IsIndex) is selected there but not read.
		/// </summary>
		public static BBSArticle PopulateBBSArticleSetArray(Array a,int i) {
			BBSArticle bbsArticle = new BBSArticle();

			bbsArticle.ID=(int)a.GetValue(0,i);
			bbsArticle.BoardID=(int)a.GetValue(1,i);
			bbsArticle.ParentID=(int)a.GetValue(2,i);
			bbsArticle.IsFirstPost=(bool)a.GetValue(3,i);
			bbsArticle.Title=(string)a.GetValue(4,i);
			bbsArticle.Content=(string)a.GetValue(5,i);
			bbsArticle.Length=(int)a.GetValue(6,i);
			bbsArticle.UserID=(int)a.GetValue(7,i);
			bbsArticle.UserName=(string)a.GetValue(8,i);
			bbsArticle.PostTime=(DateTime)a.GetValue(9,i);
			bbsArticle.IsDigest=(bool)a.GetValue(10,i);
			bbsArticle.IsShield=(bool)a.GetValue(11,i);
			bbsArticle.IP=(string)a.GetValue(12,i);
			bbsArticle.PostIcon=(string)a.GetValue(13,i);
			return bbsArticle;
		}
		/// <summary>
		/// 得到主题帖的所有回复
		/// </summary>
		/// <param name="ParentID"></param>
		/// <returns></returns>
		public override ArrayList GetBBSArticles(int ParentID, int PageIndex,int PageSize, out int TotalRecords) {
			TotalRecords=0;
			ArrayList _bbsArticle =new ArrayList();
			string strCount;
			OleDbConnection myConnection = GetOleDbConnection();
			strCount="SELECT count(ID) FROM Lv_BBSArticle WHERE  ParentID = " + ParentID;
			// The count covers every post of the thread, including the first post.
			TotalRecords = (int)OleDbHelper.ExecuteScalar(myConnection,strCount);
			// Page 1 uses a TOP query joined to Lv_UserData. Later pages read the article columns
			// through RecordSet, then fetch all their authors in a single query.
			if ( PageIndex>1) {
				object oRows=RecordSet("SELECT [ID],[BoardID],[ParentID],[IsFirstPost],[Title],[Content],[Length],[UserID],[UserName],[PostTime],[IsDigest],[IsShield],[IP],[PostIcon],[IsIndex] FROM Lv_BBSArticle  WHERE ParentID = " + ParentID + " Order By ID ASC",PageIndex,PageSize);
				if (oRows!=System.DBNull.Value) {
					Array Arr = (Array)oRows;
					// The ID list starts with 0, so it is never empty and each author ID can be
					// appended after a comma; authors 5 and 9 give "0,5,9".
					string UserIDS="0";
					for (int i=0;i<=Arr.GetUpperBound(1);i++) UserIDS+="," + Arr.GetValue(7,i);
					OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,"SELECT * FROM Lv_UserData WHERE UserID In(" + UserIDS + ")");
					// The table maps UserID to User, so each post gets its author without one
					// query per row. A post whose author row is gone gets a null User.
					Hashtable u = new Hashtable();
					while (dr.Read()) {
						User _user =PopulateUserIDataReader(dr);
						u.Add(_user.UserID,_user);
					}
					for (int i=0;i<=Arr.GetUpperBound(1);i++) {
						BBSArticle bbsArticle =new BBSArticle();
						bbsArticle=PopulateBBSArticleSetArray(Arr,i);
						bbsArticle.User=(User)u[bbsArticle.UserID];
						_bbsArticle.Add(bbsArticle);
					}
				}
			}
			else {
				// The inner join leaves out posts whose UserID has no row in Lv_UserData.
				OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,"SELECT Top " + PageSize + " *,U.UserName As UserName,U.UserID As UserID FROM Lv_BBSArticle P Inner JOIN Lv_UserData U ON P.UserID = U.UserID WHERE P.ParentID = " + ParentID + " Order By ID Asc");
				while (dr.Read()) {
						BBSArticle bbsArticle =PopulateBBSArticleSetIDataReader(dr);
						_bbsArticle.Add(bbsArticle);
				}
			}
			if (myConnection.State == ConnectionState.Open) myConnection.Close();
			return _bbsArticle;
		}
		/// <summary>
		/// 根据ArticleID得到某一回复
		/// </summary>
		/// <param name="ArticleID"></param>
		/// <returns></returns>
		public override BBSArticle GetBBSArticle(int ArticleID) {
			// An empty BBSArticle is returned when the ID does not exist or when the post's author
			// row is missing, because of the inner join.
			BBSArticle bbsArticle = new BBSArticle();
			OleDbConnection myConnection = GetOleDbConnection();
			string cmdText="Select  *,U.UserName As UserName,U.UserID As UserID  From Lv_BBSArticle P Inner JOIN Lv_UserData U ON P.UserID = U.UserID Where P.ID=" + ArticleID;
			OleDbCommand myCommand = new OleDbCommand (cmdText,myConnection);
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			if (dr.Read()) {
				bbsArticle=PopulateBBSArticleSetIDataReader(dr);
			}
			dr.Close();
			myConnection.Close();
			BoardContext.QueryNum++;
			return bbsArticle;
		}
	}
}
