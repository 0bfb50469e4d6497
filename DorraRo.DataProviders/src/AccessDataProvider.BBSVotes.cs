/*
 * Manages poll options in Lv_BBSVote and voters in Lv_BBSVoteUser, both keyed by the topic ID
 * stored as ParentID. Options are added one per call, and a vote adds 1 to one option's Num.
 * GetBBSVotes returns every option of a topic together with the poll's total, and the voter
 * methods check, record, clear and list who voted.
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
		/// 添加、刷新投票数据
		/// </summary>
		/// <param name="bbsVote"></param>
		/// <param name="Action"></param>
		public override void CreateUpdateDeleteBBSVote(BBSVote bbsVote, DataAction Action) {

			OleDbConnection myConnection = GetOleDbConnection();
			if (Action==DataAction.Create ) {
				// IsMore is written as a True or False literal from the bool's ToString.
				string sqlInsert="INSERT INTO Lv_BBSVote(ParentID,Title,IsMore)VALUES(" + bbsVote.ParentID + ",'" + bbsVote.Title.Replace("'","''") + "'," + bbsVote.IsMore.ToString() + ")";
				OleDbHelper.ExecuteNonQuery(myConnection,sqlInsert);
			}
			else if (Action==DataAction.Update) {
				// Update records one vote for the option whose VoteID is bbsVote.ID.
				OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_BBSVote SET Num=Num+1 WHERE VoteID=" + bbsVote.ID);
			}
			else if (Action==DataAction.Delete) {
				// Delete removes every option of the topic, not a single option.
				OleDbHelper.ExecuteNonQuery(myConnection,"DELETE FROM Lv_BBSVote WHERE ParentID=" + bbsVote.ParentID);
			}
			myConnection.Close();
		}
		/// <summary>
		/// Maps a reader row by column name; Num is the option's vote count.
		/// </summary>
		public static BBSVote PopulateBBSVoteAccessIDataReader(IDataReader dr) {
			BBSVote bbsVote = new BBSVote();
			bbsVote.ID=(int)dr["VoteID"];
			bbsVote.ParentID=(int)dr["ParentID"];
			bbsVote.IsMore=(bool)dr["IsMore"];
			bbsVote.Title=(string)dr["Title"];
			bbsVote.Num=(int)dr["Num"];
			return bbsVote;
		}
		/// <summary>
		/// 根据帖子ParentID得到投票对象列表
		/// </summary>
		/// <param name="ParentID"></param>
		/// <returns></returns>
		public override ArrayList GetBBSVotes(int ParentID, out int CountNum) {
			CountNum=0;
			ArrayList _bbsVote =new ArrayList();
			OleDbConnection myConnection = GetOleDbConnection();
			object Sum =OleDbHelper.ExecuteScalar(myConnection,"Select Sum(Num) From Lv_BBSVote Where ParentID=" + ParentID);
			// 没有投票项时合计为空
			if(Sum!=null && Sum!=System.DBNull.Value)
				CountNum = int.Parse(Sum.ToString());
			// The same total is copied onto every option, so options with 3 and 7 votes both carry
			// CountNum 10.
			OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,"Select * From Lv_BBSVote Where ParentID=" + ParentID);
			while (dr.Read()) {
				BBSVote bbsVote =PopulateBBSVoteAccessIDataReader(dr);
				bbsVote.CountNum=CountNum;
				_bbsVote.Add(bbsVote);
			}
			if (myConnection.State == ConnectionState.Open) myConnection.Close();
			BoardContext.QueryNum++;
			return _bbsVote;
		}

		public override bool CheckVoted(BBSVoteUser bbsVoteUser) {
			OleDbConnection myConnection = GetOleDbConnection();
			// A user counts as having voted when at least one row exists for this topic and user
			// name.
			OleDbCommand cmd = new OleDbCommand("Select Count(*) From Lv_BBSVoteUser Where ParentID=@ParentID And UserName=@UserName" ,myConnection);
			cmd.Parameters.Add("@ParentID", OleDbType.Integer).Value=bbsVoteUser.ParentID;
			cmd.Parameters.Add("@UserName", OleDbType.VarChar).Value=bbsVoteUser.UserName;
			cmd.CommandType = CommandType.Text;
			myConnection.Open();
			if ((int)cmd.ExecuteScalar()>0) {
				myConnection.Close();
				return true;
			}
			else {
				myConnection.Close();
				return false;
			}
		}

		public override void CreateDeleteBBSVoteUser(BBSVoteUser bbsVoteUser, DataAction Action) {
			OleDbConnection myConnection = GetOleDbConnection();
			string CmdText="";
			// Create records a voter, and Update deletes every voter row of the topic.
			if (Action==DataAction.Create ) {
				CmdText="INSERT INTO  Lv_BBSVoteUser(ParentID,Serail,UserName) VALUES(@ParentID,@Serail,@UserName)";
			}
			if (Action==DataAction.Update) {
				CmdText="DELETE FROM Lv_BBSVoteUser WHERE ParentID=@ParentID";
			}
			OleDbCommand myCommand = new OleDbCommand (CmdText,myConnection);
			myCommand.CommandType = CommandType.Text;
			// @ParentID is added first for both statements; Create then adds Serail and UserName.
			// This matches the INSERT column order, which matters because OleDb binds by position.
			myCommand.Parameters.Add("@ParentID", OleDbType.Integer).Value = bbsVoteUser.ParentID;
			if (DataAction.Create == Action) {
				myCommand.Parameters.Add("@Serail", OleDbType.Integer).Value = bbsVoteUser.Serail;
				myCommand.Parameters.Add("@UserName", OleDbType.VarChar).Value = bbsVoteUser.UserName;
			}
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		public override ArrayList GetBBSVoteUsers(int ParentID) {
			ArrayList _bbsVoteUser=new ArrayList();
			OleDbConnection myConnection = GetOleDbConnection();
			
			OleDbCommand myCommand = new OleDbCommand ("Select * From Lv_BBSVoteUser Where ParentID=@ParentID",myConnection);
			myCommand.CommandType = CommandType.Text;
			myCommand.Parameters.Add("@ParentID", OleDbType.Integer).Value = ParentID;
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			while (dr.Read()) {
				BBSVoteUser _bbsVote = PopulateBBSVoteUserIDataReader(dr);
				_bbsVoteUser.Add(_bbsVote);
			}
			dr.Close();
			myConnection.Close();
			BoardContext.QueryNum++;
			return _bbsVoteUser;
		}
	}
}
