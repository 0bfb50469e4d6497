/*
 * Reads every link from Lv_Link in ascending ID order, so the IDs assigned on insert decide the
 * order of the returned list.
 */
using System.Data.OleDb;
using System.Collections;
using DorraRo.Components;

namespace DorraRo.DataProviders 
{
	public partial class AccessDataProvider : DataProvider 
	{
		/// <summary>
		/// 根据ID取所有友情链接
		/// </summary>
		/// <returns></returns>
		public override ArrayList GetBoardLinks() {
			ArrayList _boardLink =new ArrayList();
			OleDbConnection myConnection = GetOleDbConnection();
			OleDbCommand myCommand = new OleDbCommand ("Select * From Lv_Link Order By ID ASC",myConnection);
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			while (dr.Read()) {
				BoardLink link = PopulateBoardLinkIDataReader(dr);
				_boardLink.Add(link);
			}
			dr.Close();
			myConnection.Close();
			BoardContext.QueryNum++;
			return _boardLink;
		}
	}
}
