/*
 * Reads and writes the site configuration row in Lv_SysConfig. UpdateSysConfig either resets
 * today's post counter or rewrites every settings column. GetSysConfigData reads the first row, or
 * returns an empty SysConfig when the table has none.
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
		/// 更改系统配置
		/// </summary>
		/// <param name="sysConfig">SysConfig</param>
		/// <param name="UpdateToday">是否更新当天数据</param>
		public override void UpdateSysConfig(SysConfig sysConfig,bool UpdateToday) {
			// UpdateToday alone sets TodayPostCount to 0 and isToday to now(); this statement
			// needs no parameters.
			string strSql = "Update Lv_SysConfig Set TodayPostCount=0,isToday=now()";
			// The UPDATE has no WHERE clause and writes every row of the table.
			if(!UpdateToday)
				strSql = "UPDATE Lv_SysConfig SET [BBSName] = @BBSName,[BBSLogo] = @BBSLogo,[Copyright] = @Copyright,[IsOpen] = @IsOpen,[AllTopicCount] = @AllTopicCount,[AllReplyCount] = @AllReplyCount,[UserCount] = @UserCount,[TodayPostCount] = @TodayPostCount,[MaxOnLine] = @MaxOnLine,[MaxOnLineDate] = @MaxOnLineDate,[DefaultSkinName] = @DefaultSkinName,[StringNameValues] = @StringNameValues";
			OleDbConnection myConnection = GetOleDbConnection();
			OleDbCommand myCommand = new OleDbCommand (strSql,myConnection);
			if(!UpdateToday) {
				myCommand.CommandType = CommandType.Text;
				myCommand.Parameters.Add("@BBSName",OleDbType.VarChar).Value = sysConfig.BBSName;
				myCommand.Parameters.Add("@BBSLogo",OleDbType.VarChar).Value = sysConfig.BBSLogo;
				myCommand.Parameters.Add("@Copyright",OleDbType.VarChar).Value = "DorraRo.Net";
				myCommand.Parameters.Add("@IsOpen",OleDbType.Boolean).Value = sysConfig.IsOpen;
				myCommand.Parameters.Add("@AllTopicCount",OleDbType.Integer).Value = sysConfig.AllTopicCount;
				myCommand.Parameters.Add("@AllReplyCount",OleDbType.Integer).Value = sysConfig.AllReplyCount;
				myCommand.Parameters.Add("@UserCount",OleDbType.Integer).Value = sysConfig.UserCount;
				myCommand.Parameters.Add("@TodayPostCount",OleDbType.Integer).Value = sysConfig.TodayPostCount;
				myCommand.Parameters.Add("@MaxOnLine",OleDbType.Integer).Value = sysConfig.MaxOnline;
				myCommand.Parameters.Add("@MaxOnLineDate",OleDbType.Date).Value = sysConfig.MaxOnlineDate;
				myCommand.Parameters.Add("@DefaultSkinName",OleDbType.VarChar).Value = sysConfig.DefaultSkinName;
				// The extended settings are stored as the bytes returned by
				// SerializeExtendedAttributes.
				myCommand.Parameters.Add("@StringNameValues",OleDbType.Binary).Value = sysConfig.SerializeExtendedAttributes();
			}
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myCommand.Dispose();
			myConnection.Close();
		}
		/// <summary>
		/// 获得系统配置
		/// </summary>
		/// <returns>SysConfig对象</returns>
		public override SysConfig GetSysConfigData() {
			string strSql="Select * From Lv_SysConfig";
			OleDbConnection myConnection = GetOleDbConnection();
			OleDbCommand myCommand = new OleDbCommand (strSql,myConnection);
			myConnection.Open();
			OleDbDataReader dr = myCommand.ExecuteReader() ;
			SysConfig info = new SysConfig();
			if (dr.Read()) {
				info = PopulateSysConfigIDataReader(dr);
			}
			dr.Close();
			myConnection.Close();
			BoardContext.QueryNum++;
			return info;
		}
	}
}
