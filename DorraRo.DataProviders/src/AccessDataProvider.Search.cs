/*
 * Searches posts in Lv_BBSArticle by exact user name, a substring of the title or a substring of
 * the content. The scope is the whole site, one board, or every board of a group. Three statements
 * are built: the full ordered query for RecordSet paging, a TOP query for page 1 and a count.
 * TotalRecords is capped at RowsMaxReturn.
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
		/// 搜索
		/// </summary>
		/// <param name="keyword"></param>
		/// <param name="BoardID"></param>
		/// <param name="RowsMaxReturn"></param>
		/// <param name="PageIndex"></param>
		/// <param name="PageSize"></param>
		/// <param name="TotalRecords"></param>
		/// <param name="SType"></param>
		/// <returns></returns>
		public override ArrayList GetSearch(string keyword,int BoardID,int RowsMaxReturn, int PageIndex,int PageSize,out int TotalRecords, SearchType SType) {
			TotalRecords=0;
			ArrayList a=new ArrayList();
			OleDbConnection myConnection = GetOleDbConnection();
			// NodeType 0 searches the whole site, 1 one board, and 2 every board under a group (a
			// BoardID whose ParentID is 0). A BoardID not found in Lv_Board stays at 1.
			int NodeType=0;
			if(BoardID>0) {
				NodeType=1;
				object oID=OleDbHelper.ExecuteScalar(myConnection,"SELECT ParentID FROM Lv_Board WHERE BoardID=" + BoardID);
				if(oID!=null && oID!=System.DBNull.Value) {
					int ParentID=(int)oID;
					if(ParentID==0)
						NodeType=2;
				}
			}
			keyword=keyword.Replace("'","''");

			string cmdText="";
			string cmdTextCount="";
			object oRetCount=0;
			string cmdSearchField="";
			// The scope clauses below are appended with AND after this WHERE.
			switch(SType) {
				case SearchType.UserName:
					cmdSearchField=" WHERE UserName = '" + keyword + "'";
					break;
				case SearchType.Title:
					cmdSearchField=" WHERE Title like '%" + keyword + "%'";
					break;
				case SearchType.Content:
					cmdSearchField=" WHERE Content like '%" + keyword + "%'";
					break;
			}
			switch(NodeType) {
				case 0:
					// Here cmdText holds the full query used by RecordSet, and cmdTextCount holds
					// the TOP query used for page 1.
					cmdText="SELECT ID,BoardID,ParentID,IsFirstPost,Title,Content,Length,UserID,UserName,PostTime,IsDigest,IsShield,IP,PostIcon FROM Lv_BBSArticle" + cmdSearchField + " ORDER BY ID DESC";
					cmdTextCount="SELECT Top " + PageSize +" ID,BoardID,ParentID,IsFirstPost,Title,Content,Length,UserID,UserName,PostTime,IsDigest,IsShield,IP,PostIcon FROM Lv_BBSArticle" + cmdSearchField + " ORDER BY ID DESC";
					oRetCount=OleDbHelper.ExecuteScalar(myConnection,"SELECT Count(ID) FROM Lv_BBSArticle" + cmdSearchField);
					break;
				case 1:
					cmdText="SELECT ID,BoardID,ParentID,IsFirstPost,Title,Content,Length,UserID,UserName,PostTime,IsDigest,IsShield,IP,PostIcon FROM Lv_BBSArticle" + cmdSearchField + " AND BoardID = " + BoardID + " ORDER BY ID DESC";
					cmdTextCount="SELECT Top " + PageSize +" ID,BoardID,ParentID,IsFirstPost,Title,Content,Length,UserID,UserName,PostTime,IsDigest,IsShield,IP,PostIcon FROM Lv_BBSArticle" + cmdSearchField + " AND BoardID = " + BoardID + " ORDER BY ID DESC";
					oRetCount=OleDbHelper.ExecuteScalar(myConnection,"SELECT Count(ID) FROM Lv_BBSArticle" + cmdSearchField + " AND BoardID = " + BoardID);
					break;
				case 2:
					cmdText="SELECT ID,BoardID,ParentID,IsFirstPost,Title,Content,Length,UserID,UserName,PostTime,IsDigest,IsShield,IP,PostIcon FROM Lv_BBSArticle" + cmdSearchField + " AND BoardID In(SELECT BoardID FROM Lv_Board WHERE ParentID=" + BoardID + ") ORDER BY ID DESC";
					cmdTextCount="SELECT Top " + PageSize +" ID,BoardID,ParentID,IsFirstPost,Title,Content,Length,UserID,UserName,PostTime,IsDigest,IsShield,IP,PostIcon FROM Lv_BBSArticle" + cmdSearchField + " AND BoardID In(SELECT BoardID FROM Lv_Board WHERE ParentID=" + BoardID + ") ORDER BY ID DESC";
					oRetCount=OleDbHelper.ExecuteScalar(myConnection,"SELECT Count(ID) FROM Lv_BBSArticle" + cmdSearchField + " AND BoardID In(SELECT BoardID FROM Lv_Board WHERE ParentID=" + BoardID + ")");
					break;
			}
			// For example, 500 matches with RowsMaxReturn 200 give TotalRecords 200. The page
			// queries themselves are not capped.
			if(oRetCount!=System.DBNull.Value)
				if(RowsMaxReturn < (int)oRetCount) TotalRecords=RowsMaxReturn;
				else TotalRecords=(int)oRetCount;
			if ( PageIndex>1) {
				object oRows=RecordSet(cmdText,PageIndex,PageSize);
				if (oRows!=System.DBNull.Value) {
					Array Arr = (Array)oRows;
					for (int i=0;i<=Arr.GetUpperBound(1);i++) {
						BBSArticle bbsArticle =new BBSArticle();
						bbsArticle=PopulateBBSArticleSetArray(Arr,i);
						a.Add(bbsArticle);
					}
				}
			}
			else {
				OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,cmdTextCount);
				while (dr.Read()) {
					BBSArticle _bbsArticle=PopulateBBSArticleIDataReader(dr);
					a.Add(_bbsArticle);
				}
			}
			if (myConnection.State == ConnectionState.Open) myConnection.Close();
			BoardContext.QueryNum++;
			return a;
		}
	}
}
