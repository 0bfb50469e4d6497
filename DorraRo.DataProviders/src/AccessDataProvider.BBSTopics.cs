/*
 * Reads topic lists and single topics from Lv_BBSTopic. GetBBSTopics serves three views: the
 * normal list ordered by latest reply, the pinned topics, and the digest topics. The normal and
 * digest views page like the other lists: page 1 through a TOP query, later pages through
 * RecordSet arrays mapped by PopulateBBSTopicSetArray. GetBBSTopic fetches one topic and can count
 * a view.
 */
using System;
using System.Data;
using System.Data.OleDb;
using DorraRo.Components;

namespace DorraRo.DataProviders {
	public partial class AccessDataProvider : DataProvider  {
		/// <summary>
		/// 实例化 BBSTopic 类
		/// </summary>
		/// <param name="Arr">记录集数组</param>
		/// <returns>产生的 BBSTopic 类对象</returns>
		public static BBSTopic PopulateBBSTopicSetArray(Array Arr,int i) {
			// Column positions follow the SELECT lists in GetBBSTopics. Index 10 (TopDate) is
			// skipped, so TopicStatus is read from 11.
			BBSTopic bbsTopic = new BBSTopic();
			bbsTopic.ID=(int)Arr.GetValue(0,i);
			bbsTopic.BoardID=(int)Arr.GetValue(1,i);
			bbsTopic.UserID=(int)Arr.GetValue(2,i);
			bbsTopic.UserName=(string)Arr.GetValue(3,i);
			bbsTopic.Title=(string)Arr.GetValue(4,i);
			bbsTopic.PostIcon=(string)Arr.GetValue(5,i);
			bbsTopic.PostTime=(DateTime)Arr.GetValue(6,i);
			bbsTopic.Hits=(int)Arr.GetValue(7,i);
			bbsTopic.Reply=(int)Arr.GetValue(8,i);
			bbsTopic.IsTop=(int)Arr.GetValue(9,i);
			bbsTopic.TopicStatus=(int)Arr.GetValue(11,i);
			bbsTopic.IsDigest=(bool)Arr.GetValue(12,i);
			bbsTopic.IsLocked=(bool)Arr.GetValue(13,i);
			bbsTopic.IsPoll=(bool)Arr.GetValue(14,i);
			bbsTopic.VoteNum=(int)Arr.GetValue(15,i);
			bbsTopic.LastReplyID=(int)Arr.GetValue(16,i);
			bbsTopic.LastReplyer=(string)Arr.GetValue(17,i);
			bbsTopic.LastReplyTime=(DateTime)Arr.GetValue(18,i);
			return bbsTopic;
		}
		/// <summary>
		/// 获得帖子
		/// </summary>
		/// <param name="BoardID">Board ID</param>
		/// <param name="PageIndex">起始行</param>
		/// <param name="PageSize">每页记录数</param>
		/// <param name="ShowType">帖子显示类型</param>
		/// <returns>BBSTopicSetInfo</returns>
		public override BBSTopicSet GetBBSTopics(int BoardID,int PageIndex,int PageSize, TopicType ShowType) {
			BBSTopicSet bbsTopicSet = new BBSTopicSet();
			int TotalRecords=0;
			OleDbConnection myConnection = GetOleDbConnection();
			if(TopicType.Title==ShowType){//正常列表
				// TotalRecords counts only the board's topics with IsTop 0.
				TotalRecords = (int)OleDbHelper.ExecuteScalar(myConnection,"Select Count(ID) FROM Lv_BBSTopic  WHERE IsTop=0 AND BoardID=" + BoardID);
				// From page 2 on, RecordSet skips (PageIndex-1)*PageSize rows; for example, page 2
				// with size 25 starts at row 26.
				if(PageIndex>1){
					object oRows=RecordSet("SELECT [ID],[BoardID],[UserID],[UserName],[Title],[PostIcon],[PostTime],[Hits],[Reply],[IsTop],[TopDate],[TopicStatus],[IsDigest],[IsLocked],[IsPoll],[VoteNum],[LastReplyID],[LastReplyer],[LastReplyTime] FROM Lv_BBSTopic WHERE BoardID=" + BoardID + " Order By LastReplyTime DESC",PageIndex,PageSize);
					if (oRows!=System.DBNull.Value) {
						Array Arr = (Array)oRows;
						for (int i=0;i<=Arr.GetUpperBound(1);i++){
							BBSTopic bbsTopic=new BBSTopic();
							bbsTopic=PopulateBBSTopicSetArray(Arr,i);
							bbsTopicSet.BBSTopics.Add(bbsTopic);
						}
					}
				}
				else{
					OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,"SELECT Top " + PageSize + " * FROM Lv_BBSTopic WHERE BoardID=" + BoardID + " Order By LastReplyTime DESC");
					while (dr.Read()) {
						BBSTopic _bbsTopic=PopulateBBSTopicIDataReader(dr);
						bbsTopicSet.BBSTopics.Add(_bbsTopic);
					}
				}
				if (myConnection.State == ConnectionState.Open) myConnection.Close();
				bbsTopicSet.TotalRecords=TotalRecords;
				return bbsTopicSet;
			}
			else if (TopicType.Top == ShowType){
				// Before reading, pins expire. IsTop is cleared on every pinned topic whose
				// TopDate falls in an earlier calendar month than now, because DATEDIFF with 'm'
				// counts month boundaries crossed.
				OleDbHelper.ExecuteNonQuery(myConnection," UPDATE Lv_BBSTopic SET IsTop=0 WHERE DATEDIFF('m', TopDate,now()) >0 AND IsTop >0");
				// IsTop 1 pins a topic within its own board and IsTop 2 pins it on every board.
				// Level 2 topics sort first, then the rest by latest reply.
				OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,"SELECT [ID],[BoardID],[UserID],[UserName],[Title],[PostIcon],[PostTime],[Hits],[Reply],[IsTop],[TopDate],[TopicStatus],[IsDigest],[IsLocked],[IsPoll],[VoteNum],[LastReplyID],[LastReplyer],[LastReplyTime] FROM  Lv_BBSTopic Where (IsTop=1 And BoardID=" + BoardID + ") Or IsTop=2 ORDER BY IsTop DESC,LastReplyTime DESC");
				while (dr.Read()) {
					BBSTopic _bbsTopic=PopulateBBSTopicIDataReader(dr);
					bbsTopicSet.BBSTopics.Add(_bbsTopic);
				}
				if (myConnection.State == ConnectionState.Open) myConnection.Close();
				// The pinned view is not paged and leaves TotalRecords at 0.
				return bbsTopicSet;
			}
			else if (TopicType.Digest == ShowType){
				// The digest view counts and lists only topics with IsDigest 1, newest ID first.
				TotalRecords = (int)OleDbHelper.ExecuteScalar(myConnection,"Select Count(ID) FROM Lv_BBSTopic  WHERE IsDigest=1 AND BoardID=" + BoardID);
				if(PageIndex>1){
					object oRows=RecordSet("SELECT [ID],[BoardID],[UserID],[UserName],[Title],[PostIcon],[PostTime],[Hits],[Reply],[IsTop],[TopDate],[TopicStatus],[IsDigest],[IsLocked],[IsPoll],[VoteNum],[LastReplyID],[LastReplyer],[LastReplyTime] FROM Lv_BBSTopic WHERE BoardID=" + BoardID + " And IsDigest=1 Order By ID DESC",PageIndex,PageSize);
					if (oRows!=System.DBNull.Value) {
						Array Arr = (Array)oRows;
						for (int i=0;i<=Arr.GetUpperBound(1);i++){
							BBSTopic bbsTopic=new BBSTopic();
							bbsTopic=PopulateBBSTopicSetArray(Arr,i);
							bbsTopicSet.BBSTopics.Add(bbsTopic);
						}
					}
				}
				else{
					OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,"SELECT Top " + PageSize + " * FROM Lv_BBSTopic WHERE BoardID=" + BoardID + " And IsDigest=1 Order By ID DESC");
					while (dr.Read()) {
						BBSTopic _bbsTopic=PopulateBBSTopicIDataReader(dr);
						bbsTopicSet.BBSTopics.Add(_bbsTopic);
					}
				}
				bbsTopicSet.TotalRecords=TotalRecords;
				if (myConnection.State == ConnectionState.Open) myConnection.Close();
				return bbsTopicSet;
			}
			else return null;
		}
		/// <summary>
		/// 根据 ID 得到一条帖子的详细信息
		/// </summary>
		/// <param name="ID"></param>
		/// <returns>BBSTopicInfo</returns>
		public override BBSTopic GetBBSTopic(int ID,bool UpdateHits) {
			BBSTopic bbsTopic = new BBSTopic();
			OleDbConnection myConnection = GetOleDbConnection();
			// Hits is incremented before the read, so the returned topic already includes this
			// view.
			if (UpdateHits)
				OleDbHelper.ExecuteNonQuery(myConnection,"Update Lv_BBSTopic SET Hits=Hits+1 Where ID=" + ID);
			OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,"Select * From Lv_BBSTopic Where ID=" + ID);
			// When no topic has this ID, the empty BBSTopic created above is returned.
			if (dr.Read()) {
				bbsTopic=PopulateBBSTopicIDataReader(dr);
			}
			dr.Close();
			myConnection.Close();
			BoardContext.QueryNum++;
			return bbsTopic;
		}
	}
}
