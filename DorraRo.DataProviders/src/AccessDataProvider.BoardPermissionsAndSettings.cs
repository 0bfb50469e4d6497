/*
 * Keeps per-board, per-role rows of two kinds: numeric permission values in Lv_BoardPermissions
 * and serialized settings in Lv_BoardSetting. Both getters join Lv_Roles to bring in the role name
 * and return a Hashtable keyed "BoardID_RoleID". The writers address a row by the same BoardID and
 * RoleID pair.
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
		/// 得到某一Board的Board权限列表
		/// </summary>
		/// <param name="BoardID"></param>
		/// <returns></returns>
		public override Hashtable GetBoardPermissions(int BoardID) {
			Hashtable _boardPermissions =new Hashtable();
			OleDbConnection myConnection = GetOleDbConnection();
			// The inner join leaves out permission rows whose RoleID has no row in Lv_Roles.
			OleDbCommand myCommand = new OleDbCommand ("Select R.RoleName,P.* From Lv_BoardPermissions P,Lv_Roles R WHERE P.RoleID=R.RoleID And P.BoardID=@BoardID",myConnection);
			myCommand.Parameters.Add("@BoardID",OleDbType.Integer).Value=BoardID;
			myCommand.CommandType = CommandType.Text;
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			while (dr.Read()) {
				BoardPermission _boardPermission = PopulateBoardPermissionIDataReader(dr);
				// Board 3 with role 4 gives the key "3_4". Two rows with the same pair would make
				// Hashtable.Add throw.
				_boardPermissions.Add(BoardID + "_" + _boardPermission.RoleID,_boardPermission);
			}
			dr.Close();
			myConnection.Close();
			BoardContext.QueryNum++;
			return _boardPermissions;
		}
		/// <summary>
		/// 增加、修改、删除Board权限
		/// </summary>
		/// <param name="boardPermision"></param>
		/// <param name="Action"></param>
		public override void CreateUpdateDeleteBoardPermission(BoardPermission boardPermision, DataAction Action) {
			OleDbConnection conn= GetOleDbConnection();
			switch (Action) {
				case DataAction.Create:
					// All three values are numbers, formatted straight into the statement.
					OleDbHelper.ExecuteNonQuery(conn,string.Format("INSERT INTO Lv_BoardPermissions(BoardID,RoleID,Permissions) VALUES({0},{1},{2})",
											boardPermision.BoardID,
											boardPermision.RoleID,
											boardPermision.Permissions));
					break;
				case DataAction.Update :
					OleDbHelper.ExecuteNonQuery(conn,string.Format("UPDATE Lv_BoardPermissions SET Permissions={0} WHERE BoardID={1} AND RoleID={2}",
											boardPermision.Permissions,
											boardPermision.BoardID,
											boardPermision.RoleID));
					break;
				case DataAction.Delete :
					OleDbHelper.ExecuteNonQuery(conn,string.Format("DELETE FROM Lv_BoardPermissions WHERE BoardID={0} AND RoleID={1}",
											boardPermision.BoardID,
											boardPermision.RoleID));
					break;
			}
			if(conn.State == ConnectionState.Open) conn.Close();
		}
		/// <summary>
		/// 取得某一Board的Board设置
		/// </summary>
		/// <param name="BoardID"></param>
		/// <returns></returns>
		public override Hashtable GetBoardSettings(int BoardID) {
			Hashtable _boardSettings =new Hashtable();
			OleDbConnection myCon = GetOleDbConnection();
			OleDbCommand myCommand = new OleDbCommand ("Select R.RoleName,P.* From Lv_BoardSetting P,Lv_Roles R WHERE P.RoleID=R.RoleID And P.BoardID=@BoardID",myCon);
			myCommand.Parameters.Add("@BoardID",OleDbType.Integer).Value=BoardID;
			myCommand.CommandType = CommandType.Text;
			myCon.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			while (dr.Read()) {
				BoardSetting _boardSetting = PopulateBoardSettingIDataReader(dr);
				// Settings use the same "BoardID_RoleID" key as permissions.
				_boardSettings.Add(BoardID + "_" + _boardSetting.RoleID,_boardSetting);
			}
			dr.Close();
			myCon.Close();
			BoardContext.QueryNum++;
			return _boardSettings;
		}
		/// <summary>
		/// 增加、修改、删除Board设置
		/// </summary>
		/// <param name="boardSetting"></param>
		/// <param name="Action"></param>
		public override void CreateUpdateDeleteBoardSetting(BoardSetting boardSetting, DataAction Action) {
			OleDbConnection conn= GetOleDbConnection(); 
			string cmdText="";
			switch (Action) {
				case DataAction.Create :
					cmdText="INSERT INTO Lv_BoardSetting(SettingNameValues,BoardID,RoleID) VALUES(@SettingNameValues,@BoardID,@RoleID)";
					break;
				case DataAction.Update :
					cmdText="UPDATE Lv_BoardSetting SET SettingNameValues=@SettingNameValues WHERE BoardID=@BoardID AND RoleID=@RoleID";
					break;
				case DataAction.Delete :
					cmdText="DELETE FROM Lv_BoardSetting WHERE BoardID=@BoardID AND RoleID=@RoleID";
					break;
			}
			OleDbCommand myCommand = new OleDbCommand (cmdText,conn);
			// The delete statement has no @SettingNameValues placeholder, so the parameter is left
			// out. For Create and Update it must be added first, because both statements place
			// SettingNameValues before BoardID and RoleID and OleDb binds by position.
			if (DataAction.Delete!=Action) {
				// The setting values are stored as the byte array returned by
				// SerializeExtendedAttributes.
				myCommand.Parameters.Add("@SettingNameValues",OleDbType.Binary).Value=boardSetting.SerializeExtendedAttributes();
			}
			myCommand.Parameters.Add("@BoardID",OleDbType.Integer).Value=boardSetting.BoardID;
			myCommand.Parameters.Add("@RoleID",OleDbType.Integer).Value=boardSetting.RoleID;
			myCommand.CommandType = CommandType.Text;
			conn.Open();
			myCommand.ExecuteNonQuery();
			conn.Close();
		}
	}
}
