/*
 * Keeps user favorites in Lv_Favorites. Adding copies the topic's title, author and post time as
 * they are at that moment, and skips a topic the user has already saved. Listing pages a user's
 * favorites newest first, with page 1 read through a TOP query and later pages through RecordSet
 * arrays.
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
		/// 添加、删除收藏夹
		/// </summary>
		/// <param name="favorite"></param>
		/// <param name="Action"></param>
		public override void CreateDeleteFavorite(Favorite favorite, DataAction Action) {
			OleDbConnection conn = GetOleDbConnection();
			if (Action==DataAction.Create) {
				// A row with this TopicID and UserName means the favorite already exists, and
				// nothing is added.
				OleDbDataReader dr=OleDbHelper.ExecuteReader(conn,"SELECT * FROM Lv_Favorites WHERE TopicID=" + favorite.TopicID + " AND UserName='" + (favorite.UserName ?? "").Replace("'","''") + "'");
				if (!dr.HasRows) {
					dr.Close();
					OleDbDataReader topicReader =OleDbHelper.ExecuteReader(conn,"SELECT Title,UserName,PostTime FROM Lv_BBSTopic WHERE ID=" + favorite.TopicID);
					// A TopicID with no matching topic inserts nothing.
					if(topicReader.HasRows) {
						topicReader.Read();
						DateTime topicPostTime =(DateTime)topicReader["PostTime"];
						string topicTitle =(string)topicReader["Title"];
						string topicUserName = (string)topicReader["UserName"];
						topicReader.Close();
						// The copied PostTime is written as an Access #...# date literal.
						OleDbHelper.ExecuteNonQuery(conn,string.Format("INSERT INTO Lv_Favorites(UserName, Title, TopicID, PostTime, PostUserName) VALUES ('{0}', '{1}', {2}, #{3}#,  '{4}')",
													favorite.UserName.Replace("'","''"),
													topicTitle.Replace("'","''"),
													favorite.TopicID,
													topicPostTime,
													topicUserName.Replace("'","''")));
					}
					if(!topicReader.IsClosed) topicReader.Close();
				}
				if(!dr.IsClosed) dr.Close();
			}
			if (Action==DataAction.Delete)
				OleDbHelper.ExecuteNonQuery(conn,"DELETE FROM  Lv_Favorites WHERE ID=" + favorite.ID);
			if(conn.State == ConnectionState.Open) conn.Close();
		}
		/// <summary>
		/// 实例化 Favorite 类
		/// </summary>
		/// <param name="a">记录集数组</param>
		/// <returns>产生的 Favorite 类对象</returns>
		public static Favorite PopulateFavoriteArray(Array a,int i) {
			// Column order is ID, UserName, Title, TopicID, PostTime, PostUserName.
			Favorite favorite = new Favorite();
			favorite.ID=(int)a.GetValue(0,i);
			favorite.UserName=(string)a.GetValue(1,i);
			favorite.Title=(string)a.GetValue(2,i);
			favorite.TopicID=(int)a.GetValue(3,i);
			favorite.PostTime=(DateTime)a.GetValue(4,i);
			favorite.PostUserName=(string)a.GetValue(5,i);
			return favorite;
		}
		/// <summary>
		/// 获得用户收藏夹
		/// </summary>
		/// <param name="username"></param>
		/// <returns></returns>
		public override ArrayList GetFavorites(string username,int PageIndex,int PageSize, out int TotalRecords) {
			TotalRecords=0;
			ArrayList _favorite =new ArrayList();
			OleDbConnection myConnection = GetOleDbConnection();
			string cmdText;
			cmdText="SELECT Count(ID) FROM Lv_Favorites WHERE  UserName ='" + username.Replace("'","''") + "'";
			TotalRecords = (int)OleDbHelper.ExecuteScalar(myConnection,cmdText);
			// Page 1 is read with TOP PageSize; later pages come from RecordSet.
			if ( PageIndex>1) {
				object oRows=RecordSet("Select * From Lv_Favorites Where UserName ='" + username.Replace("'","''") + "' ORDER BY ID DESC",PageIndex,PageSize);
				if (oRows!=System.DBNull.Value) {
					Array Arr = (Array)oRows;
					for (int i=0;i<=Arr.GetUpperBound(1);i++) {
						Favorite favorite=new Favorite();
						favorite=PopulateFavoriteArray(Arr,i);
						_favorite.Add(favorite);
					}
				}
			}
			else {
				OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,"Select Top " + PageSize + " * From Lv_Favorites Where UserName ='" + username.Replace("'","''") + "' ORDER BY ID DESC");
				while (dr.Read()) {
					Favorite favorite =PopulateFavoriteIDataReader(dr);
					_favorite.Add(favorite);
				}
			}
			if (myConnection.State == ConnectionState.Open) myConnection.Close();
			BoardContext.QueryNum++;
			return _favorite;
		}
	}
}
