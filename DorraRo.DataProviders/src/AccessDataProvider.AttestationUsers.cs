/*
 * Adds, removes and lists the certified members of a board in Lv_AttestationUser. A row is a
 * BoardID, UserName and UserID triple; deletion matches on BoardID and UserName, and listing
 * returns every row for one board.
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
		/// 创建、删除认证会员
		/// </summary>
		/// <param name="attestationUser"></param>
		/// <param name="Action"></param>
		public override void CreateDeleteAttestationUser(AttestationUser attestationUser, DataAction Action) {
			OleDbConnection conn = GetOleDbConnection();

			// Only Create and Delete are handled; any other action just closes the connection.
			switch (Action) {
				case DataAction.Create :
					// UserName has its single quotes removed, not doubled. Delete strips them the
					// same way, so a stored name and its later delete still match.
					OleDbHelper.ExecuteNonQuery(conn,string.Format("INSERT INTO Lv_AttestationUser(BoardID,UserName,UserID) VALUES({0},'{1}',{2})",attestationUser.BoardID,attestationUser.UserName.Replace("'",""),attestationUser.UserID));
					break;
				case DataAction.Delete :
					OleDbHelper.ExecuteNonQuery(conn,"DELETE FROM  Lv_AttestationUser WHERE BoardID=" + attestationUser.BoardID + " And UserName='" + attestationUser.UserName.Replace("'","") + "'");
					break;
			}
			if(conn.State == ConnectionState.Open) conn.Close();
		}
		/// <summary>
		/// 获得认证会员
		/// </summary>
		/// <returns></returns>
		public override ArrayList GetAttestationUsers(int BoardID) {
			ArrayList _AttestationUsers =new ArrayList();
			OleDbConnection myConnection = GetOleDbConnection();
			// BoardID is passed as a parameter, not concatenated into the statement.
			OleDbCommand myCommand = new OleDbCommand ("Select * From Lv_AttestationUser Where BoardID=@BoardID",myConnection);
			myCommand.CommandType = CommandType.Text;
			myCommand.Parameters.Add("@BoardID",OleDbType.Integer).Value=BoardID;
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			while (dr.Read()) {
				AttestationUser attestationUser =PopulateAttestationUserIDataReader(dr);
				_AttestationUsers.Add(attestationUser);
			}
			myConnection.Close();
			return _AttestationUsers;
		}
	}
}
