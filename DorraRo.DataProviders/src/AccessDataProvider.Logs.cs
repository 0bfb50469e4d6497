/*
 * Writes, lists and clears the operation log in Lv_Log. Type 1 rows are admin entries and Type 0
 * rows are board entries. GetLogs builds one WHERE clause that is shared by its count and its page
 * queries.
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
		/// 记录操作日志
		/// </summary>
		/// <param name="log"></param>
		/// <param name="action"></param>
		public override void CreateDeleteLog(Log log, DataAction action) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				switch (action) {
					case DataAction.Create :
						// Text fields have their single quotes removed, not doubled.
						OleDbHelper.ExecuteNonQuery(conn,"INSERT INTO Lv_Log([BoardID],[Content],[AddTime],[UserName],[ToUserName],[IP],[Type])VALUES(" + log.BoardID + ",'" + log.Content.Replace("'","") + "',now(),'" + log.UserName.Replace("'","") + "','" + log.ToUserName.Replace("'","") + "','" + log.IP.Replace("'","") + "'," + log.Type + ")");
						break;
					case DataAction.Delete :
						OleDbHelper.ExecuteNonQuery(conn,"DELETE From Lv_Log WHERE [ID] = " + log.ID);
						break;
				}
				if(conn.State == ConnectionState.Open) conn.Close();
			}
		}
		/// <summary>
		/// 实例化 Log 类
		/// </summary>
		/// <param name="a">记录集数组</param>
		/// <returns>产生的 Log 类对象</returns>
		public static Log PopulateLogArray(Array a,int i) {
			// Column order is ID, BoardID, Content, AddTime, UserName, ToUserName, IP, Type.
			Log log = new Log();
			log.ID=(int)a.GetValue(0,i);
			log.BoardID=(int)a.GetValue(1,i);
			log.Content=(string)a.GetValue(2,i);
			log.AddTime=(DateTime)a.GetValue(3,i);
			log.UserName=(string)a.GetValue(4,i);
			log.ToUserName=(string)a.GetValue(5,i);
			log.IP=(string)a.GetValue(6,i);
			log.Type=(int)a.GetValue(7,i);
			return log;
		}
		/// <summary>
		/// 读取操作日志
		/// </summary>
		/// <param name="BoardID"></param>
		/// <param name="PageIndex"></param>
		/// <param name="PageSize"></param>
		/// <param name="Type"></param>
		/// <returns></returns>
		public override ArrayList GetLogs(int BoardID,int PageIndex,int PageSize,LogType Type,out int TotalRecords) {
			ArrayList _log=new ArrayList();
			OleDbConnection conn = GetOleDbConnection();
			TotalRecords=0;
			string strWher="";
			// All adds no filter. Board with a BoardID of 0 or below lists the entries of every
			// board.
			switch (Type) {
				case LogType.All:
					break;
				case LogType.Admin:
					strWher=" WHERE Type=1";
					break;
				case LogType.Board:
					if (BoardID>0) strWher=" WHERE Type=0 AND BoardID=" + BoardID;
					else strWher=" WHERE Type=0";
					break;
			}
			TotalRecords=(int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(ID) FROM Lv_Log" + strWher);
			// Page 1 is read with TOP PageSize; later pages come from RecordSet.
			if ( PageIndex>1) {
				object oRows=RecordSet("SELECT * FROM Lv_Log" + strWher + " ORDER BY ID DESC",PageIndex,PageSize);
				if (oRows!=System.DBNull.Value) {
					Array Arr = (Array)oRows;
					for (int i=0;i<=Arr.GetUpperBound(1);i++) {
						Log log=PopulateLogArray(Arr,i);
						_log.Add(log);
					}
				}
			}
			else {
				
				OleDbDataReader reader=OleDbHelper.ExecuteReader(conn,"Select Top " + PageSize + " * From Lv_Log" + strWher + " Order By ID DESC");
				while(reader.Read()) {
					Log log=PopulateLogFromIDataReader(reader);
					_log.Add(log);
				}
			}
			if(conn.State == ConnectionState.Open) conn.Close();
			return _log;
		}
		/// <summary>
		/// 清空操作日志
		/// </summary>
		public override void DeleteAllLog() {
			using (OleDbConnection conn = GetOleDbConnection()) {
				// Deletes every log row.
				OleDbCommand cmd = new OleDbCommand("Delete From Lv_Log",conn);
				conn.Open();
				cmd.ExecuteNonQuery();
				conn.Close();
			}
		}
	}
}
