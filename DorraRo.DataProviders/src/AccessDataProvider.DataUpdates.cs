/*
 * Recomputes stored counters and summaries from the underlying rows: newest user, user count,
 * topic and reply counts, per-user statistics, a board's last post and a topic's last reply. The
 * range methods take ID bounds and report whether higher IDs remain, so a caller can step through
 * a table in chunks.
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
		/// 更新最新用户
		/// </summary>
		/// <returns></returns>
		public override string DataUpdateNewUser() {
			using (OleDbConnection conn = GetOleDbConnection()) {
				// The newest user is the one with the highest UserID.
				OleDbDataReader dr=OleDbHelper.ExecuteReader(conn,"Select TOP 1 UserName From Lv_UserData Order By UserID DESC");
				dr.Read();
				string strUserName=(string)dr["UserName"];
				dr.Close();
				// Single quotes are removed from the stored name, not doubled.
				OleDbHelper.ExecuteNonQuery(conn,"Update Lv_SysConfig SET NewUser='" + strUserName.Replace("'","") + "'");
				if(conn.State == ConnectionState.Open) conn.Close();
				return strUserName;
			}
		}
		/// <summary>
		/// 更新统计用户数
		/// </summary>
		/// <returns></returns>
		public override int DataUpdateUserCount() {
			using (OleDbConnection conn = GetOleDbConnection()) {
				int Num=(int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(*) From Lv_UserData");
				OleDbHelper.ExecuteNonQuery(conn,"Update Lv_SysConfig SEt UserCount=" + Num);
				if(conn.State == ConnectionState.Open) conn.Close();
				return Num;
			}
		}
		/// <summary>
		/// 更新主题数
		/// </summary>
		/// <param name="BoardID">为0时, 更新总表</param>
		/// <returns></returns>
		public override int DataUpdateBBSTopicCount(int BoardID) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				int Num=0;
				// BoardID 0 recounts the whole site into Lv_SysConfig; any other ID recounts that
				// board's TopicCount.
				if(BoardID==0) {
					Num=(int)OleDbHelper.ExecuteScalar(conn,"SELECT COUNT(*) FROM Lv_BBSTOPIC");
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_SysConfig SET AllTopicCount=" + Num);
				}
				else {
					Num=(int)OleDbHelper.ExecuteScalar(conn,"SELECT COUNT(*) FROM Lv_BBSTOPIC WHERE BoardID=" + BoardID);
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET TopicCount=" + Num + " WHERE BoardID=" + BoardID);
				}
				if(conn.State == ConnectionState.Open) conn.Close();
				return Num;
			}
		}
		/// <summary>
		/// 更新帖子回复数
		/// </summary>
		/// <param name="BoardID">为0时, 更新总表</param>
		/// <returns></returns>
		public override int DataUpdateBBSArticleCount(int BoardID,int Type) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				int Num=0;
				// Type 0 recounts replies for the site or for one board, and this if governs the
				// whole if/else below it. Type 1 recounts today's posts. Any other Type writes
				// nothing and returns 0.
				if(Type==0)
				if(BoardID==0) {
					Num=(int)OleDbHelper.ExecuteScalar(conn,"SELECT COUNT(*) FROM Lv_BBSArticle");
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_SysConfig SET AllReplyCount=" + Num);
				}
				else {
					Num=(int)OleDbHelper.ExecuteScalar(conn,"SELECT COUNT(*) FROM Lv_BBSArticle WHERE BoardID=" + BoardID);
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET ReplyCount=" + Num + " WHERE BoardID=" + BoardID);
				}
				if(Type==1) {
					// DATEDIFF with 'd' equal to 0 picks posts from the same calendar day as now.
					Num=(int)OleDbHelper.ExecuteScalar(conn,"SELECT COUNT(*) FROM Lv_BBSArticle WHERE DATEDIFF('d',PostTime,now())=0");
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_SysConfig SET TodayPostCount=" + Num);
				}
				if(conn.State == ConnectionState.Open) conn.Close();
				return Num;
			}
		}
		/// <summary>
		/// 更新得到帖子ID
		/// </summary>
		/// <param name="Begin"></param>
		/// <param name="End"></param>
		/// <returns></returns>
		public override ArrayList DataUpdateGetTopicID(int Begin,int End) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				ArrayList _id=new ArrayList();
				// The range is inclusive at both ends. Parameters bind by position, so @BEGINID in
				// the statement and @BeginID in Add do not have to match.
				OleDbCommand cmd = new OleDbCommand("SElECT ID FROM Lv_BBSTopic WHERE ID>=@BEGINID And ID<=@ENDID",conn);
				cmd.Parameters.Add("@BeginID",OleDbType.Integer).Value=Begin;
				cmd.Parameters.Add("@EndID",OleDbType.Integer).Value=End;
				cmd.CommandType=CommandType.Text;
				conn.Open();
				OleDbDataReader dr=cmd.ExecuteReader();
				while(dr.Read()) _id.Add(dr["ID"]);
				conn.Close();
				return _id;
			}
		}
		/// <summary>
		/// 更新统计数据
		/// </summary>
		/// <param name="Begin"></param>
		/// <param name="End"></param>
		/// <param name="Type"></param>
		/// <returns></returns>
		public override int DataUpdateUser(int Begin, int End, int Type) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				int TopicCount=0;
				int ReplyCount=0;
				int DigestCount=0;
				// UserID above 1 skips IDs 0 and 1, the IDs used for anonymous posts elsewhere.
				DataRow[] dr=OleDbHelper.ExecuteDataRow(conn,"SElECT UserID FROM Lv_UserData WHERE UserID>=" + Begin + " And UserID<=" + End + " And UserID>1");
					for(int i=0;i<dr.Length;i++) {
					int UserID=(int)dr[i][0];
					// Type 0 recounts topics, posts and digest posts from the post tables. Any
					// other Type derives the point totals from the counts already stored.
					if(Type==0) {
						TopicCount=(int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(ID) From Lv_BBSTopic WHERE UserID=" + UserID);
						ReplyCount=(int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(ID) From Lv_BBSArticle WHERE UserID=" + UserID);
						DigestCount=(int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(ID) FROM Lv_BBSArticle WHERE IsDigest=1 And USERID=" + UserID);
						OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_UserData SET TopicNum=" + TopicCount + ",PostNum=" + ReplyCount + ",DigestNum=" + DigestCount + " WHERE USERID=" + UserID);
					}
					else {
						OleDbDataReader _dr=OleDbHelper.ExecuteReader(conn,"SELECT PostNum, TopicNum From Lv_UserData WHERE USERID=" + UserID);
						_dr.Read();
						ReplyCount=(int)_dr["PostNum"];
						TopicCount=(int)_dr["TopicNum"];
						_dr.Close();
						// The formulas reduce to Charm = R+T, Moneys = 2R+T and Remark = 3R+2T,
						// with R = PostNum and T = TopicNum. For example, R 10 and T 4 give 14, 24
						// and 38.
						int charmConfig=ReplyCount - TopicCount + TopicCount * 2;
						int moneysConfig= (ReplyCount-TopicCount)*2+TopicCount*3;
						int remarkConfig= (ReplyCount-TopicCount)*3+TopicCount*5;
						OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_UserData SET Charm=" + charmConfig + ",Moneys=" + moneysConfig + ",Remark=" + remarkConfig + " Where UserID=" + UserID);
					}
				}
				int MaxNum=(int)OleDbHelper.ExecuteScalar(conn,"Select Max(UserID) From Lv_UserData");
				if(conn.State == ConnectionState.Open) conn.Close();
				// Returns 1 while the highest UserID is at least End, meaning higher IDs may still
				// be waiting, and 0 otherwise. For example, End 200 with a maximum of 350 gives 1.
				if(MaxNum>=End) return 1;
				else return 0;
			}
		}
		/// <summary>
		/// 更新版块最后帖子数据
		/// </summary>
		/// <param name="BoardID"></param>
		public override void DataUpdateBoardLastData(int BoardID) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				// The board's latest post is taken by highest ID. When its Title is null, the
				// first 20 characters of its Content stand in.
				OleDbDataReader dr=OleDbHelper.ExecuteReader(conn,"SELECT Top 1 UserID,UserName,PostTime,ParentID,iif(IsNull(Title),Left(Content,20),Title) As Title From Lv_BBSArticle Where BoardID=" + BoardID + " Order By ID DESC");
				if (dr.Read()) {
					int LUserID=(int)dr["UserID"];
					string LUserName=(string)dr["UserName"];
					DateTime LPostTime=(DateTime)dr["PostTime"];
					int LPostID=(int)dr["ParentID"];
					string LTitle = (string)dr["Title"];
					dr.Close();

					// PostTime is written as an Access #...# date literal built from the
					// DateTime's string form.
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Board SET LastPostUserID=" + LUserID + ",LastPostUser='" + LUserName.Replace("'","''") + "',LastPostTitle ='" + LTitle.Replace("'","''") + "' ,LastPostTime=#" + LPostTime + "#,LastPostID=" + LPostID + " WHERE BoardID=" + BoardID);
				}
				// The reader is also closed here for the case where the board had no post.
				if(!dr.IsClosed) dr.Close();
				if(conn.State == ConnectionState.Open) conn.Close();
			}
		}
		/// <summary>
		/// 更新主题相关项目
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="UpdateReply"></param>
		/// <returns></returns>
		public override bool DataUpdateTopic(int ID, bool UpdateReply) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				// Takes the topic's latest post that is not the first post.
				OleDbDataReader dr=OleDbHelper.ExecuteReader(conn,"SELECT TOP 1 UserID,UserName,PostTime FROM Lv_BBSArticle Where ParentID=" + ID + " And IsFirstPost=0 Order By ID DESC");
				if (dr.Read()) {
					int UserID=(int)dr["UserID"];
					string UserName=(string)dr["UserName"];
					DateTime PostTime=(DateTime)dr["PostTime"];
					dr.Close();
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_BBSTopic SET LastReplyID=" + UserID + ",LastReplyer='" + UserName.Replace("'","''") + "',LastReplyTime=#" + PostTime + "# WHERE ID=" + ID);
					if(UpdateReply) {
						// With UpdateReply set, Reply is recounted from the topic's non-first
						// posts.
						int RNum=(int)OleDbHelper.ExecuteScalar(conn,"SELECT COUNT(*) FROM Lv_BBSArticle Where ParentID=" + ID + " And IsFirstPost=0");
						OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_BBSTopic SET Reply=" + RNum + " WHERE ID=" + ID);
					}
				}
				if(!dr.IsClosed) dr.Close();
				int MaxNum=(int)OleDbHelper.ExecuteScalar(conn,"SELECT MAX(ID) FROM  Lv_BBSTopic");
				if(conn.State == ConnectionState.Open) conn.Close();
				// Returns true while ID is below the highest topic ID, and false at or beyond it,
				// so a caller can step through topic IDs.
				if(ID>=MaxNum) return false;
				else return true;
			}
		}
	}
}
