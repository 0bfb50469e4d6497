/*
 * Writes role rows in Lv_Roles. Create returns the new RoleID read with @@IDENTITY, Update and
 * Delete return the RoleID passed in, and any other action returns 0.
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
		/// 保存角色信息
		/// </summary>
		/// <param name="role"></param>
		/// <param name="Action">执行动作</param>
		/// <returns></returns>
		public override int CreateUpdateDeleteRole(Role role, DataAction Action) {
			int Num=0;
			OleDbConnection conn = GetOleDbConnection();
			switch (Action ) {
				case DataAction.Create :
					// Quotes are doubled in all three text fields, and each of them must be
					// non-null.
					string strSql="INSERT INTO Lv_Roles(RoleName,Description,OnlineImg)VALUES('" + role.RoleName.Replace("'","''") + "','" + role.Description.Replace("'","''") + "','" + role.OnlineImg.Replace("'","''") + "')";
					OleDbHelper.ExecuteNonQuery(conn,strSql);
					Num=(int)OleDbHelper.ExecuteScalar( conn,"SELECT @@IDENTITY");
					break;
				case DataAction.Update :
					OleDbHelper.ExecuteNonQuery(conn,string.Format("UPDATE Lv_Roles SET RoleName='{0}', Description='{1}', OnlineImg='{2}' WHERE RoleID={3}",
						role.RoleName.Replace("'","''"),
						role.Description.Replace("'","''"),
						role.OnlineImg.Replace("'","''"),
						role.RoleID));
					Num=role.RoleID;
					break;
				case DataAction.Delete :
					OleDbHelper.ExecuteNonQuery(conn,"DELETE FROM Lv_Roles WHERE RoleID=" + role.RoleID);
					Num=role.RoleID;
					break;
			}
			if(conn.State == ConnectionState.Open) conn.Close();
			return Num;
		}
	}
}
