/*
 * Keeps the Lv_Attachment table of uploaded files: clearing it, writing single rows, listing pages
 * under a filter and fetching one file. Listing reads page 1 with a TOP query through a data
 * reader. Later pages come from RecordSet, which returns a two-dimensional array indexed by column
 * and row; PopulateAttachmentArray maps that array by column position. Most methods increment the
 * shared BoardContext.QueryNum counter.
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
		/// 清空所有记录
		/// </summary>
		/// <returns></returns>
		public override int DeleteAllAttachment() {
			using (OleDbConnection myConnection = GetOleDbConnection()) {
				OleDbCommand myCommand=new OleDbCommand("DELETE FROM Lv_Attachment",myConnection);
				myCommand.CommandType=CommandType.Text;
				myConnection.Open();
				// The number of deleted rows is returned.
				int retVal=myCommand.ExecuteNonQuery();
				myConnection.Close();
				return retVal;
			}
		}
		/// <summary>
		/// 创建、删除、更新Attachment
		/// </summary>
		/// <param name="attachment"></param>
		/// <param name="Action"></param>
		/// <returns></returns>
		public override int CreateUpdateDeleteAttachment(Attachment attachment, DataAction Action) {
			// Num is the result: the new FileID for Create, and the passed FileID for Update and
			// Delete. Any other action returns 0.
			OleDbConnection myConnection = GetOleDbConnection();
			int Num=0;
			switch (Action) {
				case DataAction.Create :
					// TotalDownloads starts at 0 and AddTime at the database's now(). The
					// parameters are added in VALUES order because OleDb binds them by position.
					OleDbCommand myCommand=new OleDbCommand("INSERT INTO Lv_Attachment([FileName],[FileType],[FileSize],[TotalDownloads],[AddTime],[TopicID],[BoardID],[UserName],[UserID]) VALUES(@FileName,@FileType,@FileSize,0,now(),@TopicID,@BoardID,@UserName,@UserID)",myConnection);
					myCommand.Parameters.Add("@FileName",OleDbType.VarChar).Value=attachment.FileName;
					myCommand.Parameters.Add("@FileType",OleDbType.VarChar).Value=attachment.FileType;
					myCommand.Parameters.Add("@FileSize",OleDbType.Integer).Value=attachment.FileSize;
					myCommand.Parameters.Add("@TopicID",OleDbType.Integer).Value=attachment.TopicID;
					myCommand.Parameters.Add("@BoardID",OleDbType.Integer).Value=attachment.BoardID;
					myCommand.Parameters.Add("@UserName",OleDbType.VarChar).Value=attachment.UserName;
					myCommand.Parameters.Add("@UserID",OleDbType.Integer).Value=attachment.UserID;
					myConnection.Open();
					myCommand.ExecuteNonQuery();
					// The new ID is read back as the largest FileID right after the insert, on the
					// same connection object.
					Num=(int)OleDbHelper.ExecuteScalar(myConnection,"Select Max(FileID) From Lv_Attachment");
					break;
				case DataAction.Update :
					// Update changes only TopicID and leaves every other column as it was.
					OleDbHelper.ExecuteNonQuery(myConnection,"UPDATE Lv_Attachment SET TopicID=" + attachment.TopicID + " WHERE [FileID] = " + attachment.FileID) ;
					Num=attachment.FileID;
					break;
				case DataAction.Delete :
					OleDbHelper.ExecuteNonQuery(myConnection,"DELETE FROM Lv_Attachment WHERE [FileID] = " + attachment.FileID) ;
					Num=attachment.FileID;
					break;
			}
			if(myConnection.State == ConnectionState.Open) myConnection.Close();
			// The counter is incremented once per call, whatever the action.
			BoardContext.QueryNum++;
			return Num;
		}
		/// <summary>
		/// 实例化 Attachment 类
		/// </summary>
		/// <param name="A">记录集数组</param>
		/// <returns>产生的 Attachment 类对象</returns>
		public static Attachment PopulateAttachmentArray(Array A,int i) {
			// i picks the row, and the first index picks the column in table order. Column 0 is
			// FileID, 5 is AddTime and 9 is UserID. A DBNull in any of these columns makes its
			// cast throw.
			Attachment attachment =new Attachment();
			attachment.FileID=(int)A.GetValue(0,i);
			attachment.FileName=(string)A.GetValue(1,i);
			attachment.FileType=(string)A.GetValue(2,i);
			attachment.FileSize=(int)A.GetValue(3,i);
			attachment.TotalDownloads=(int)A.GetValue(4,i);
			attachment.AddTime=(DateTime)A.GetValue(5,i);
			attachment.TopicID=(int)A.GetValue(6,i);
			attachment.BoardID=(int)A.GetValue(7,i);
			attachment.UserName=(string)A.GetValue(8,i);
			attachment.UserID=(int)A.GetValue(9,i);
			return attachment;
		}
		/// <summary>
		/// 得到附件列表
		/// </summary>
		/// <param name="PageIndex"></param>
		/// <param name="PageSize"></param>
		/// <param name="TotalRecords"></param>
		/// <returns></returns>
		public override ArrayList GetAttachments(int UserID,int PageIndex, int PageSize,out int TotalRecords, GetAttachmentAction GAA) {
			TotalRecords=0;
			ArrayList _attachments=new ArrayList();
			string cmdText="";
			string cmdTextCount="";
			string cmdTextRet="";
			OleDbConnection myConnection = GetOleDbConnection();

			// Each filter builds three statements: a TOP query for page 1, the same query without
			// TOP for RecordSet on later pages, and a count. BadFile selects rows with TopicID 0
			// and UsedFile rows with TopicID above 0.
			switch(GAA) {
				case GetAttachmentAction.All:
					cmdText="SELECT Top " + PageSize + " * FROM Lv_Attachment ORDER BY FileID DESC";
					cmdTextCount="SELECT * FROM Lv_Attachment ORDER BY FileID DESC";
					cmdTextRet="SELECT COUNT(FileID) FROM Lv_Attachment";
					break;
				case GetAttachmentAction.BadFile:
					cmdText="SELECT Top " + PageSize + " * FROM Lv_Attachment WHERE TopicID=0 ORDER BY FileID DESC";
					cmdTextCount="SELECT * FROM Lv_Attachment WHERE TopicID=0 ORDER BY FileID DESC";
					cmdTextRet="SELECT COUNT(FileID) FROM Lv_Attachment WHERE TopicID=0";
					break;
				case GetAttachmentAction.UsedFile:
					cmdText="SELECT Top " + PageSize + " * FROM Lv_Attachment WHERE TopicID>0 ORDER BY FileID DESC";
					cmdTextCount="SELECT * FROM Lv_Attachment WHERE TopicID>0 ORDER BY FileID DESC";
					cmdTextRet="SELECT COUNT(FileID) FROM Lv_Attachment WHERE TopicID>0";
					break;
				case GetAttachmentAction.UserID:
					cmdText="SELECT Top " + PageSize + " * FROM Lv_Attachment WHERE UserID=" + UserID + " ORDER BY FileID DESC";
					cmdTextCount="SELECT * FROM Lv_Attachment WHERE UserID=" + UserID + " ORDER BY FileID DESC";
					cmdTextRet="SELECT COUNT(FileID) FROM Lv_Attachment WHERE UserID=" + UserID;
					break;
			}
			// When the count comes back as DBNull, TotalRecords keeps its initial 0.
			object oRows=OleDbHelper.ExecuteScalar(myConnection , cmdTextRet);
			if(oRows!=System.DBNull.Value)
				TotalRecords=(int)oRows;
			// Page 1 is read directly with TOP PageSize. Page 2 and later go through RecordSet,
			// which starts at row (PageIndex-1)*PageSize+1; for example, page 3 with size 20
			// starts at row 41.
			if ( PageIndex>1) {
				object oResult=RecordSet(cmdTextCount,PageIndex,PageSize);
				if (oResult!=System.DBNull.Value) {
					Array Arr = (Array)oResult;
					// GetUpperBound(1) is the index of the last returned row, so the loop visits
					// every row of the page.
					for (int i=0;i<=Arr.GetUpperBound(1);i++) {
						Attachment _attach =new Attachment();
						_attach=PopulateAttachmentArray(Arr,i);
						_attachments.Add(_attach);
					}
				}
			}
			else {
				OleDbDataReader dr = OleDbHelper.ExecuteReader(myConnection,cmdText);
				while (dr.Read()) {
					Attachment _attach =PopulateAttachmentFromIDataReader(dr);
					_attachments.Add(_attach);
				}
			}
			if (myConnection.State == ConnectionState.Open) myConnection.Close();
			BoardContext.QueryNum++;
			return _attachments;
		}
		/// <summary>
		/// 获得附件
		/// </summary>
		/// <param name="FileID"></param>
		/// <returns></returns>
		public override Attachment GetAttachment(int FileID) {
			// When no row matches, the empty Attachment created here is returned instead of null.
			Attachment attachment = new Attachment();
			OleDbConnection myConnection = GetOleDbConnection();
			OleDbCommand myCommand = new OleDbCommand("SELECT * FROM Lv_Attachment WHERE [FileID] = @FileID",myConnection);
			myCommand.Parameters.Add("@FileID",OleDbType.Integer).Value=FileID;
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			if (dr.Read()) {
				attachment=PopulateAttachmentFromIDataReader(dr);
			}
			dr.Close();
			myConnection.Close();
			BoardContext.QueryNum++;
			return attachment;
		}
	}
}
