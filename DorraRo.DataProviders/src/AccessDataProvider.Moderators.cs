/*
 * Adds, removes and lists the moderators of a board in Lv_Moderators, where a row is a BoardID and
 * UserName pair.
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
		/// 增加、删除 版主
		/// </summary>
		/// <param name="moderator"></param>
		/// <param name="Action"></param>
		public override void CreateDeleteModerator(Moderator moderator, DataAction Action) {
			OleDbConnection conn = GetOleDbConnection();
			switch (Action) {
				case DataAction.Create :
					// Single quotes are removed from UserName in both Create and Delete, so the
					// stored name and the delete condition match.
					OleDbHelper.ExecuteNonQuery(conn,"INSERT INTO Lv_Moderators(BoardID,UserName) VALUES(" + moderator.BoardID + ",'" + moderator.UserName.Replace("'","") + "')");
					break;
				case DataAction.Delete :
					OleDbHelper.ExecuteNonQuery(conn,"DELETE FROM  Lv_Moderators WHERE BoardID=" + moderator.BoardID + " And UserName='" + moderator.UserName.Replace("'","") + "'");
					break;
			}
			if(conn.State == ConnectionState.Open) conn.Close();
		}
		/// <summary>
		/// 获得某一Board的版主列表
		/// </summary>
		/// <param name="BoardID"></param>
		/// <returns></returns>
		public override ArrayList GetModerators(int BoardID) {
			ArrayList _moderators =new ArrayList();
			OleDbConnection myConnection = GetOleDbConnection();
			// BoardID is passed as a parameter, not concatenated into the statement.
			OleDbCommand myCommand = new OleDbCommand ("Select * From Lv_Moderators Where BoardID=@BoardID",myConnection);
			myCommand.CommandType = CommandType.Text;
			myCommand.Parameters.Add("@BoardID",OleDbType.Integer).Value=BoardID;
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			while (dr.Read()) {
				Moderator moderator =PopulateModeratorIDataReader(dr);
				_moderators.Add(moderator);
			}
			myConnection.Close();
			return _moderators;
		}
	}
}
