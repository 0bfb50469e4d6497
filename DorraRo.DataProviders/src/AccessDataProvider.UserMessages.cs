/*
 * Handles private messages in Lv_UserMessage and keeps each recipient's unread count,
 * Lv_UserData.MessageCount, in step. Sending recounts the recipient's unread messages, and marking
 * a message read or deleting an unread one lowers the count by 1. Reads go by recipient and
 * IsDeleted, with paging like the other lists, and opening a message marks it read.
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
		/// 管理员删除短消息
		/// </summary>
		/// <param name="UserName"></param>
		/// <param name="SendType"></param>
		/// <param name="DelDate"></param>
		/// <param name="NoRead"></param>
		/// <param name="KeyType"></param>
		/// <param name="Keyword"></param>
		/// <param name="Type"></param>
		/// <returns></returns>
		public override int AdminDelUserMessage(string UserName,int SendType,int DelDate,bool NoRead,int KeyType,string Keyword,int Type) {
			using (OleDbConnection conn = GetOleDbConnection()) {

				int Num=0;
				// Type 1 deletes by member: received messages when SendType is 1, sent ones
				// otherwise. Type 2 deletes by age, and Type 3 by keyword in Title (KeyType 0) or
				// Content. Each returns the helper's result for the delete; any other Type returns
				// 0.
				switch(Type) {
					case 1 :
						if(SendType==1) 
							return OleDbHelper.ExecuteNonQuery(conn,string.Format("DELETE From Lv_UserMessage WHERE SendTo='{0}'",UserName.Replace("'","''")));
						else
							return OleDbHelper.ExecuteNonQuery(conn,string.Format("DELETE From Lv_UserMessage WHERE SendFrom='{0}'",UserName.Replace("'","''")));
					case 2:
						// DelDate 0 ignores age. NoRead true also deletes unread messages, while
						// false deletes only read ones (IsRead<>0).
						if(DelDate==0) {
							if(NoRead) return OleDbHelper.ExecuteNonQuery(conn,"Delete FROM Lv_UserMessage");
							else return OleDbHelper.ExecuteNonQuery(conn,"Delete FROM Lv_UserMessage WHERE IsRead<>0");
						}
						// Age is measured in calendar days: with DelDate 7, messages sent 8 or
						// more days ago are deleted.
						if(NoRead) return OleDbHelper.ExecuteNonQuery(conn,"Delete FROM Lv_UserMessage WHERE DATEDIFF('d', Sendtime, now()) > {0}",DelDate);
						else return OleDbHelper.ExecuteNonQuery(conn,"Delete FROM Lv_UserMessage WHERE DATEDIFF('d', Sendtime, now()) > {0} And IsRead<>0",DelDate);
					case 3:
						if(KeyType==0)
							return OleDbHelper.ExecuteNonQuery(conn,"Delete from Lv_UserMessage where Title like '%{0}%'",Keyword.Replace("'","''"));
						else
							return OleDbHelper.ExecuteNonQuery(conn,"Delete from Lv_UserMessage where Content like '%{0}%'",Keyword.Replace("'","''"));
					default :
						if(conn.State == ConnectionState.Open) conn.Close();
						BoardContext.QueryNum++;
						return Num;
				}
			}
		}
		/// <summary>
		/// 短信处理
		/// </summary>
		/// <param name="userMessage"></param>
		/// <param name="Action"></param>
		public override void CreateUpdateDeleteUserMessage(UserMessage userMessage, DataAction Action) {
			OleDbConnection conn = GetOleDbConnection();
			int newMessages=0;
			bool oldState=true;
			switch(Action) {
				case DataAction.Create :
					OleDbHelper.ExecuteNonQuery(conn,string.Format("INSERT INTO Lv_UserMessage(SendFrom,SendTo,Title,Content,SendTime,MessageSize,IsRead,IsDeleted,IP) VALUES('{0}','{1}','{2}','{3}',now(),{4},0,0,'{5}')",
									userMessage.SendFrom.Replace("'","''"),
									userMessage.SendTo.Replace("'","''"),
									userMessage.Title.Replace("'","''"),
									userMessage.Content.Replace("'","''"),
									userMessage.MessageSize,
									userMessage.IP.Replace("'","''")));
					// The unread count is recounted after sending instead of increased by 1.
					newMessages=(int)OleDbHelper.ExecuteScalar(conn,string.Format("SELECT COUNT(ID) FROM Lv_UserMessage WHERE SENDTO='{0}' AND IsRead=0",userMessage.SendTo.Replace("'","''")));
					OleDbHelper.ExecuteNonQuery(conn,string.Format("UPDATE Lv_UserData SET MessageCount = {0} WHERE UserName='{1}'",newMessages,userMessage.SendTo.Replace("'","''")));
					break;
				case DataAction.Update :
					// The old IsRead value is read first, so only a change from unread to read
					// lowers the count; marking an already read message again does not.
					oldState=(bool)OleDbHelper.ExecuteScalar(conn,"SELECT IsRead FROM Lv_UserMessage WHERE ID=" + userMessage.ID);
					if(!oldState && userMessage.IsRead) {
						OleDbHelper.ExecuteNonQuery(conn,string.Format("UPDATE Lv_UserMessage SET IsRead={0} WHERE ID={1}",userMessage.IsRead.ToString(),userMessage.ID));
						OleDbHelper.ExecuteNonQuery(conn," UPDATE Lv_UserData SET MessageCount=MessageCount-1 WHERE UserName='" + userMessage.SendTo.Replace("'","''")+ "'");
					}
					// IsDeleted can only be set here; a false value leaves the column unchanged.
					if(userMessage.IsDeleted) {
						OleDbHelper.ExecuteNonQuery(conn,"UPDATE  Lv_UserMessage SET IsDeleted=" + userMessage.IsDeleted.ToString() + " WHERE ID=" + userMessage.ID);
					}
					break;
				case DataAction.Delete :
						// Deleting an unread message also lowers the recipient's unread count.
						oldState=(bool)OleDbHelper.ExecuteScalar(conn,"SELECT IsRead FROM Lv_UserMessage WHERE ID=" + userMessage.ID);
						if(!oldState)
							OleDbHelper.ExecuteNonQuery(conn,"UPDATE Lv_UserData SET MessageCount=MessageCount-1 WHERE UserName='" + userMessage.SendTo.Replace("'","''")+ "'");
						OleDbHelper.ExecuteNonQuery(conn,"DELETE FROM  Lv_UserMessage WHERE ID=" + userMessage.ID);
					break;
			}
			if(conn.State == ConnectionState.Open) conn.Close();
		}
		/// <summary>
		/// 实例化 UserMessage 类
		/// </summary>
		/// <param name="a">记录集数组</param>
		/// <returns>产生的 UserMessage 类对象</returns>
		public static UserMessage PopulateUserMessageArray(Array a,int i) {
			// Column order is ID, SendFrom, SendTo, Title, Content, SendTime, MessageSize, IsRead,
			// IsDeleted, IP.
			UserMessage userMessage = new UserMessage();
			userMessage.ID=(int)a.GetValue(0,i);
			userMessage.SendFrom=(string)a.GetValue(1,i);
			userMessage.SendTo=(string)a.GetValue(2,i);
			userMessage.Title=(string)a.GetValue(3,i);
			userMessage.Content=(string)a.GetValue(4,i);
			userMessage.SendTime=(DateTime)a.GetValue(5,i);
			userMessage.MessageSize=(int)a.GetValue(6,i);
			userMessage.IsRead=(bool)a.GetValue(7,i);
			userMessage.IsDeleted=(bool)a.GetValue(8,i);
			userMessage.IP=(string)a.GetValue(9,i);
			return userMessage;
		}
		/// <summary>
		/// 根据用户名取短信
		/// </summary>
		/// <param name="username"></param>
		/// <param name="IsDeleted"></param>
		/// <param name="PageIndex"></param>
		/// <param name="PageSize"></param>
		/// <param name="TotalRecords"></param>
		/// <returns></returns>
		public override ArrayList GetUserMessages(string username,bool IsDeleted, int PageIndex,int PageSize, out int TotalRecords) {
			TotalRecords=0;
			ArrayList _userMessage=new ArrayList();
			
			OleDbConnection myConnection = GetOleDbConnection();
			// The count and both page queries use the same recipient and IsDeleted filter.
			string cmdText = "SELECT Count(ID) FROM Lv_UserMessage WHERE SendTo = '" + username.Replace("'","''") + "' AND IsDeleted=" + IsDeleted.ToString();
			TotalRecords = (int)OleDbHelper.ExecuteScalar(myConnection,cmdText);
			if (PageIndex>1) {
				object oRows=RecordSet("Select * From Lv_UserMessage WHERE SendTo = '" + username.Replace("'","''") + "' AND IsDeleted=" + IsDeleted.ToString() + " ORDER BY ID DESC",PageIndex,PageSize);
				if (oRows!=System.DBNull.Value) {
					Array Arr = (Array)oRows;
					for (int i=0;i<=Arr.GetUpperBound(1);i++) {
						UserMessage _userMess=new UserMessage();
						_userMess=PopulateUserMessageArray(Arr,i);
						_userMessage.Add(_userMess);
					}
				}
			}
			else {
				OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,"Select Top " + PageSize + " * From Lv_UserMessage WHERE SendTo = '" + username.Replace("'","''") + "' AND IsDeleted=" + IsDeleted.ToString() + " ORDER BY ID DESC");
				while (dr.Read()) {
					UserMessage _userMess=PopulateUserMessageIDataReader(dr);
					_userMessage.Add(_userMess);
				}
			}
			if (myConnection.State == ConnectionState.Open) myConnection.Close();
			BoardContext.QueryNum++;
			return _userMessage;
		}

		public override UserMessage GetUserMessage(int ID, string UserName) {
			UserMessage userMessage = new UserMessage();

			OleDbConnection myConnection = GetOleDbConnection();
			// The message must belong to UserName. An unread one is marked read, and the count
			// lowered, before the full row is loaded.
			OleDbDataReader _dr = OleDbHelper.ExecuteReader(myConnection,string.Format("SELECT IsRead FROM Lv_UserMessage WHERE ID={0} AND SendTo='{1}'",ID,UserName.Replace("'","''")));
			if(_dr.Read()) {
				bool _State=(bool)_dr["IsRead"];
				_dr.Close();
				if(!_State) {
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_UserMessage SET IsRead=1 WHERE  ID=" + ID);
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_UserData SET MessageCount=MessageCount-1 WHERE UserName='" + UserName.Replace("'","''") + "'");
				}
			}
			if(!_dr.IsClosed) _dr.Close();
			// The message is joined with its recipient's Lv_UserData row. When nothing matches, an
			// empty UserMessage is returned.
			OleDbDataReader dr=OleDbHelper.ExecuteReader(myConnection,"SELECT M.*,U.* FROM Lv_UserMessage M  Inner Join  Lv_UserData U On M.SendTo=U.UserName WHERE M.ID=" + ID + " AND M.SendTo='" + UserName.Replace("'","''") + "'");
			if (dr.Read()) {
				userMessage=PopulateUserMessageSetIDataReader(dr);
			}
			dr.Close();
			BoardContext.QueryNum++;
			if (myConnection.State == ConnectionState.Open) myConnection.Close();
			return userMessage;
		}

		public override int GetUserMessagesCount(string UserName) {
			int count=0;
			OleDbConnection myConnection = GetOleDbConnection();
			// Counts every message sent to the user, read or unread and whatever its IsDeleted
			// value.
			OleDbCommand myCommand = new OleDbCommand ("Select Count(*) From Lv_UserMessage WHERE SendTo=@UserName",myConnection);
			myCommand.Parameters.Add("@UserName", OleDbType.VarChar).Value=UserName;
			myCommand.CommandType = CommandType.Text;
			myConnection.Open();
			count =(int)myCommand.ExecuteScalar() ;
			
			myConnection.Close();
			BoardContext.QueryNum++;
			return count;
		}
		/// <summary>
		/// 取当前发给用户的未读信息(前5条)
		/// </summary>
		/// <param name="username"></param>
		/// <returns></returns>
		public override ArrayList GetNewUserMessages(string username) {
			ArrayList _userMessage=new ArrayList();
			OleDbConnection myConnection = GetOleDbConnection();
			// Returns at most the 5 newest unread messages for the user.
			OleDbCommand myCommand = new OleDbCommand ("SELECT Top 5 * FROM  Lv_UserMessage WHERE SendTo='" + username.Replace("'","''") + "' AND IsRead=0 ORDER BY ID DESC",myConnection);
			myCommand.CommandType = CommandType.Text;
			myCommand.Parameters.Add("@username",OleDbType.VarChar).Value=username;
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			while (dr.Read()) {
				UserMessage userMessage  =PopulateUserMessageIDataReader(dr);
				_userMessage.Add(userMessage);
			}
			myConnection.Close();
			BoardContext.QueryNum++;
			return _userMessage;
		}
	}
}
