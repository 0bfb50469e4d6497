/*
 * Stores and checks administrator records in the Lv_Admin table, each tied to an existing member
 * name in Lv_UserData. CreateUpdateDeleteAdmin writes a row according to the action and reports
 * why a create was refused. GetAdmins reads every row in ID order. AdminValid checks a login by
 * updating the matching row, so a successful check also records the login IP and time.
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
		/// 新建、更改、删除管理员
		/// </summary>
		/// <param name="admin"></param>
		/// <param name="action"></param>
		/// <returns></returns>
		public override int CreateUpdateDeleteAdmin(Admin admin, DataAction action) {
			// Result stays 0 when the write goes ahead. On Create it becomes 1 when no member has
			// the given UserName and 2 when the admin name is already taken; in both cases nothing
			// is inserted.
			int Result=0;
			using (OleDbConnection conn = GetOleDbConnection()) {
				switch (action){
					case DataAction.Create :
						// Single quotes are removed from UserName rather than doubled, so a name
						// such as a'b is looked up as ab. The insert below strips UserName the
						// same way.
						int Num =(int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(*) FROM Lv_UserData WHERE UserName = '" + admin.UserName.Replace("'","") + "'");
						if(Num==0) Result =1 ;
						else {
							Num=(int)OleDbHelper.ExecuteScalar(conn,"SELECT Count(*) FROM Lv_Admin WHERE AdminName = '" + admin.AdminName.Replace("'","") + "'");
							if(Num!=0) Result=2 ;
							else {
								// Text values have each single quote doubled so it stays literal
								// inside the SQL string. A null password or IP becomes an empty
								// string, and LastLoginTime comes from the database's now().
								OleDbHelper.ExecuteNonQuery(conn,string.Format("INSERT INTO Lv_Admin([AdminName],[AdminPass],[LastLoginIP],[LastLoginTime],[Authority],[UserName]) VALUES('{0}','{1}','{2}',now(),{3},'{4}')",
										admin.AdminName.Replace("'","''"),(admin.AdminPass ?? "").Replace("'","''"),(admin.LastLoginIP ?? "").Replace("'","''"),admin.Authority,admin.UserName.Replace("'","")));
							}
						}
						break;
					case DataAction.Update :
						// Update rewrites only name, password and authority for the given ID.
						// LastLoginIP, LastLoginTime and UserName are left untouched, and the
						// result is 0.
						OleDbHelper.ExecuteNonQuery(conn,string.Format("UPDATE Lv_Admin SET [AdminName] = '{0}',[AdminPass] = '{1}',[Authority] = {2} WHERE [ID] = {3}",
														admin.AdminName.Replace("'","''"),
														(admin.AdminPass ?? "").Replace("'","''"),
														admin.Authority,
														admin.ID));
						break;
					case DataAction.Delete :
						OleDbHelper.ExecuteNonQuery(conn," DELETE FROM Lv_Admin WHERE [ID] = " + admin.ID);
						break;
				}
				// The state check lets the close run whichever branch ran.
				if(conn.State == ConnectionState.Open) conn.Close();
			}
			return Result;
		}
		/// <summary>
		/// 获得所有管理员列表
		/// </summary>
		/// <returns></returns>
		public override ArrayList GetAdmins() {
			ArrayList _admin=new ArrayList();
			OleDbConnection conn = GetOleDbConnection();
			OleDbCommand myCommand = new OleDbCommand("Select * From Lv_Admin Order By ID Asc",conn);
			conn.Open();
			OleDbDataReader dr = myCommand.ExecuteReader();
			while (dr.Read()) {
				Admin admin=PopulateAdminFromIDataReader(dr);
				_admin.Add(admin);
			}
			conn.Close();
			return _admin;
		}
		/// <summary>
		/// 管理员登录信息验证
		/// </summary>
		/// <param name="admin"></param>
		/// <returns></returns>
		public override bool AdminValid(Admin admin) {
			bool b =false;
			OleDbConnection conn=GetOleDbConnection();
			OleDbCommand cmd=new OleDbCommand();
			cmd.CommandType=CommandType.Text;
			// The login counts as valid only when exactly one row matches AdminName, AdminPass and
			// UserName together. The same statement stamps the IP and time, so a check never reads
			// without writing.
			cmd.CommandText="UPDATE Lv_Admin SET LastLoginIP=@LastLoginIP,LastLoginTime=now() WHERE AdminName = @AdminName AND AdminPass = @AdminPass AND UserName=@UserName";
			// OleDb binds text-command parameters by position, not by name, so the Add order must
			// follow the order of the placeholders in the statement.
			cmd.Parameters.Add("@LastLoginIP",OleDbType.VarChar).Value=admin.LastLoginIP;
			cmd.Parameters.Add("@AdminName",OleDbType.VarChar).Value=admin.AdminName;
			cmd.Parameters.Add("@AdminPass",OleDbType.VarChar).Value=admin.AdminPass;
			cmd.Parameters.Add("@UserName",OleDbType.VarChar).Value=admin.UserName;
			cmd.Connection=conn;
			conn.Open();
			if(cmd.ExecuteNonQuery()==1) b=true;
			conn.Close();
			return b;
		}
	}
}
