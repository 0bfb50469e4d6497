/*
 * Writes and reads rank definitions in Lv_Ranks. Each rank has a name, a post-count range from
 * PostCountMin to PostCountMax, and an icon. A null name or icon is stored as an empty string.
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
		/// 增加、修改 、删除 Rank
		/// </summary>
		/// <param name="rank"></param>
		/// <param name="Action"></param>
		public override void CreateUpdateDeleteRank(Rank rank, DataAction Action) {
			OleDbConnection conn = GetOleDbConnection();
			switch (Action) {
				case DataAction.Create :
					OleDbHelper.ExecuteNonQuery(conn,string.Format("INSERT INTO Lv_Ranks(RankName,PostCountMin,PostCountMax,RankIconImg)VALUES('{0}',{1},{2},'{3}')",
						(rank.RankName ?? "").Replace("'","''"),
						rank.PostCountMin,
						rank.PostCountMax,
						(rank.RankIconImg ?? "").Replace("'","''")));
					break;
				case DataAction.Update :
					OleDbHelper.ExecuteNonQuery(conn,string.Format("UPDATE Lv_Ranks SET RankName='{0}', PostCountMin={1},PostCountMax={2}, RankIconImg='{3}' WHERE RankID={4}",
						(rank.RankName ?? "").Replace("'","''"),
						rank.PostCountMin,
						rank.PostCountMax,
						(rank.RankIconImg ?? "").Replace("'","''"),
						rank.RankID));
					break;
				case DataAction.Delete :
					OleDbHelper.ExecuteNonQuery(conn,string.Format("DELETE FROM Lv_Ranks WHERE RankID={0}",rank.RankID));
					break;
			}
		
			if(conn.State == ConnectionState.Open) conn.Close();
		}
		/// <summary>
		/// 取论坛等级
		/// </summary>
		/// <returns></returns>
		public override ArrayList GetRanks() {
			ArrayList _rank=new ArrayList();
			OleDbConnection conn = GetOleDbConnection();
			// There is no ORDER BY, so ranks come back in whatever order the database returns
			// them.
			OleDbCommand myCommand = new OleDbCommand("Select * From Lv_Ranks",conn);
			myCommand.CommandType = CommandType.Text;
			conn.Open();
			OleDbDataReader dr = myCommand.ExecuteReader();
			while (dr.Read()) {
				Rank rank = PopulateRankIDataReader(dr);
				_rank.Add(rank);
			}
			dr.Close();
			conn.Close();
			BoardContext.QueryNum++;
			return _rank;
		}
	}
}
