/*
 * Writes the link list in Lv_Link: Create inserts one link, Update empties the whole table, and
 * Delete removes one link by ID. Create keeps an ID supplied by the caller, so links can be
 * inserted again with their old IDs after a clear.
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
		/// 创建、清空、删除友情链接
		/// </summary>
		/// <param name="link"></param>
		/// <param name="action"></param>
		public override void CreateDeleteBoardLink(BoardLink link, DataAction action) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				switch (action) {
					case DataAction.Create :
						// An ID of -1 asks for a new one: the current maximum plus 1, or 0 when
						// the table is empty. For example, a maximum of 7 gives 8.
						if(link.ID==-1) {
							object oId=OleDbHelper.ExecuteScalar(conn,"Select Max(ID) from Lv_Link");
							link.ID=(oId==System.DBNull.Value)?0:(int)oId+1;

						}
						OleDbHelper.ExecuteNonQuery(conn,string.Format("INSERT INTO Lv_Link([ID],[Name],[URL],[Logo],[Introduce],[Type])VALUES({0},'{1}','{2}','{3}','{4}',{5})",
															link.ID,
															link.Name.Replace("'","''"),
															link.URL.Replace("'","''"),
															link.Logo.Replace("'","''"),
															link.Introduce.Replace("'","''"),
															link.Type));
						break;
					case DataAction.Update :
						// Update deletes every link, whatever link is passed.
						OleDbHelper.ExecuteNonQuery(conn,"DELETE From Lv_Link");
						break;
					case DataAction.Delete :
						OleDbHelper.ExecuteNonQuery(conn,"DELETE FROM Lv_Link WHERE [ID] = " + link.ID);
						break;
				}
				if(conn.State == ConnectionState.Open) conn.Close();
			}
		}
	}
}
