/*
 * Tracks who is online in Lv_Online, keyed by session ID. A Create call records the visit, removes
 * stale sessions and raises the stored peak in Lv_SysConfig when the current count exceeds it.
 * GetOnlines returns either every row keyed by session or one page ordered by ID.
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
		/// 增加、更新、清除用户在线信息
		/// </summary>
		/// <param name="online"></param>
		/// <param name="pastMinute"></param>
		/// <param name="Action"></param>
		public override void CreateUpdateDeleteOnline(Online online, int pastMinute, DataAction Action) {
			OleDbConnection conn = GetOleDbConnection();
			if (Action==DataAction.Create) {
				// Create works as an upsert: an existing session is updated and keeps its
				// LoginTime, and a new session is inserted.
				int Num=(int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(SessionID) FROM Lv_Online WHERE SessionID = '" + online.SessionID.Replace("'","''") + "'");
			
				if (Num>0) {
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_Online SET UserName='" + online.UserName.Replace("'","''") + "',RoleID=" + online.RoleID  + ",LastRefreshTime=now(),NowAction='" + online.NowAction.Replace("'","''")+ "',BoardID=" + online.BoardID + " Where SessionID = '" + online.SessionID.Replace("'","''") + "'");
				}
				else {
					OleDbHelper.ExecuteNonQuery(conn,string.Format("INSERT INTO Lv_Online(SessionID,UserName,NowAction,Browser,RoleID,BoardID,LoginTime,LastRefreshTime,IsHide) VALUES ('{0}','{1}','{2}','{3}',{4},{5},now(),now(),{6})",
						online.SessionID.Replace("'","''"),
						online.UserName.Replace("'","''"),
						online.NowAction.Replace("'","''"),
						online.Browser.Replace("'","''"),
						online.RoleID,
						online.BoardID,
						online.IsHide.ToString()));
				}
				// DATEDIFF with 'n' counts minutes. With pastMinute 20, rows last refreshed 21 or
				// more minutes ago are removed; the row just written is fresh and stays.
				OleDbHelper.ExecuteNonQuery(conn,"DELETE FROM Lv_Online WHERE DATEDIFF('n', LastRefreshTime,now())>" + pastMinute);//清除在线用户
				int OnlineNum=(int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(ID) From Lv_Online");
				int SysOnlineNum=(int)OleDbHelper.ExecuteScalar(conn,"SELECT MaxOnLine FROM Lv_SysConfig");
				// The peak and its date change only when the current count is strictly higher.
				if (SysOnlineNum<OnlineNum)
					OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_SysConfig SET MaxOnline=" + OnlineNum + ",MaxOnlineDate=now()");
			}
			if (Action==DataAction.Delete)
				OleDbHelper.ExecuteNonQuery(conn,"DELETE FROM Lv_Online WHERE SessionID='" + online.SessionID.Replace("'","''") + "'" );
			if(conn.State == ConnectionState.Open) conn.Close();
		}
		/// <summary>
		/// 获得用户的在线信息
		/// </summary>
		/// <returns></returns>
		public override Hashtable GetOnlines() {
			using (OleDbConnection conn = GetOleDbConnection()) {
				Hashtable _onLines=new Hashtable();
				OleDbCommand cmd = new OleDbCommand("Select * From Lv_Online",conn);
				conn.Open();
				OleDbDataReader dr=cmd.ExecuteReader();
				while(dr.Read()) {
					Online o = PopulateOnlineIDataReader(dr);
					// A duplicate SessionID would make Hashtable.Add throw.
					_onLines.Add(o.SessionID,o);
				}
				conn.Close();
				BoardContext.QueryNum++;
				return _onLines;
			}
		}
		/// <summary>
		/// 实例化 Online 类
		/// </summary>
		/// <param name="a">记录集数组</param>
		/// <returns>产生的 Online 类对象</returns>
		public static Online PopulateOnlineArray(Array a,int i) {
			// Column order is ID, SessionID, UserName, Browser, LoginTime, LastRefreshTime,
			// NowAction, RoleID, BoardID, IsHide.
			Online online = new Online();
			online.ID=(int)a.GetValue(0,i);
			online.SessionID=(string)a.GetValue(1,i);
			online.UserName=(string)a.GetValue(2,i);
			online.Browser=(string)a.GetValue(3,i);
			online.LoginTime=(DateTime)a.GetValue(4,i);
			online.LastRefreshTime=(DateTime)a.GetValue(5,i);
			online.NowAction=(string)a.GetValue(6,i);
			online.RoleID=(int)a.GetValue(7,i);
			online.BoardID=(int)a.GetValue(8,i);
			online.IsHide=(bool)a.GetValue(9,i);
			return online;
		}
		/// <summary>
		/// 获得用户的在线信息
		/// </summary>
		/// <returns></returns>
		public override ArrayList GetOnlines(int PageIndex,int PageSize,out int TotalRecords) {
			TotalRecords=0;
			ArrayList _onLines=new ArrayList();
			string strSql;
			OleDbConnection myConnection = GetOleDbConnection();
			strSql="SELECT Count(ID) FROM Lv_Online";
			TotalRecords = (int)OleDbHelper.ExecuteScalar(myConnection,strSql);
			// Page 1 is read with TOP PageSize; later pages come from RecordSet.
			if ( PageIndex>1) {
				object oRows=RecordSet("SELECT * FROM Lv_Online ORDER BY ID",PageIndex,PageSize);
				if (oRows!=System.DBNull.Value) {
					Array Arr = (Array)oRows;
					for (int i=0;i<=Arr.GetUpperBound(1);i++) {
						Online _online =new Online();
						_online=PopulateOnlineArray(Arr,i);
						_onLines.Add(_online);
					}
				}
			}
			else {
				OleDbDataReader reader=OleDbHelper.ExecuteReader(myConnection,"Select Top " + PageSize + " * FROM Lv_Online ORDER BY ID");
				
				while(reader.Read()) {
					Online o = PopulateOnlineIDataReader(reader);
					_onLines.Add(o);
				}
			}
			if (myConnection.State == ConnectionState.Open) myConnection.Close();
			BoardContext.QueryNum++;
			return _onLines;
		}
	}
}
