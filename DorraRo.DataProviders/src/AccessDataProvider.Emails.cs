/*
 * Queues outgoing mail and removes mail from the queue. EmailEnqueue passes the fields of a
 * System.Web.Mail.MailMessage to the stored query Lv_Emails_Enqueue, and EmailDelete removes
 * queued rows by a list of Guid EmailIDs in one statement.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Data.SqlClient;
using DorraRo.Components;

namespace DorraRo.DataProviders 
{
	public partial class AccessDataProvider : DataProvider 
	{
		/// <summary>
		/// Email 入队.
		/// </summary>
		/// <param name="email"></param>
		public override void EmailEnqueue(System.Web.Mail.MailMessage email) {
			using (OleDbConnection conn = GetOleDbConnection()) {
				OleDbCommand command=new OleDbCommand("Lv_Emails_Enqueue",conn);
				command.CommandType=CommandType.StoredProcedure;

				command.Parameters.Add("@EmailTo",OleDbType.VarChar,2000).Value = email.To;

				// A missing Cc or Bcc is sent as DBNull.Value, not as an empty string.
				if (email.Cc!=null)
					command.Parameters.Add("@EmailCc",OleDbType.LongVarWChar).Value=email.Cc;
				else
					command.Parameters.Add("@EmailCc",OleDbType.LongVarWChar).Value=System.DBNull.Value;
				if (email.Bcc!=null)
					command.Parameters.Add("@EmailBcc",OleDbType.VarChar,2000).Value=email.Bcc;
				else
					command.Parameters.Add("@EmailBcc",OleDbType.VarChar,2000).Value=System.DBNull.Value;

				command.Parameters.Add("@EmailFrom",OleDbType.VarChar,256).Value=email.From;

				command.Parameters.Add("@EmailSubject",OleDbType.VarChar,1024).Value=email.Subject;

				command.Parameters.Add("@EmailBody",OleDbType.LongVarWChar).Value=email.Body;

				// The priority and body format enums are stored as their integer values.
				command.Parameters.Add("@EmailPriority",OleDbType.Integer).Value=(int)email.Priority;
				command.Parameters.Add("@EmailBodyFormat",OleDbType.Integer).Value=(int)email.BodyFormat;
				conn.Open();
				command.ExecuteNonQuery();
				conn.Close();
			}
		}

		/// <summary>
		/// 从队列中删除指定 EmailID 的邮件.
		/// </summary>
		/// <param name="list">EmailID 列表</param>
		public override void EmailDelete(ArrayList list) {
			// An empty list returns at once; otherwise the statement would end right after the
			// opening bracket with no condition.
			if(list.Count==0) return;
			using (OleDbConnection conn = GetOleDbConnection()) {
				System.Text.StringBuilder cmdText=new System.Text.StringBuilder();
				cmdText.Append("DELETE From Lv_EmailQueue WHERE (");
				// Two IDs give "(EmailID = 'a' OR EmailID = 'b')". Each item must be a Guid, or
				// the cast throws.
				for(int i=0;i<list.Count;i++) {
					cmdText.Append("EmailID = '");
					cmdText.Append(((Guid)list[i]).ToString());
					cmdText.Append("'");
					if(i+1!=list.Count)
						cmdText.Append(" OR ");
					else	
						cmdText.Append(")");
				}
				OleDbCommand command = new OleDbCommand(cmdText.ToString(),conn);

				conn.Open();
				command.ExecuteNonQuery();
				conn.Close();
			}
		}
	}
}
