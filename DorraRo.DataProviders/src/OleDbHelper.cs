/*
 * Runs SQL on an OleDbConnection the caller supplies. Every overload goes through PrepareCommand,
 * which opens the connection when needed and builds the OleDbCommand; the overload then runs the
 * command and disposes it. ExecuteDataRow reads a whole result through ExecuteReader into a
 * DataTable.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace DorraRo.DataProviders
{
	/// <summary>
	/// OleDb数据库操作辅助类
	/// 连接未打开时打开连接，执行后保持打开，由调用者关闭
	/// </summary>
	public sealed class OleDbHelper
	{
		private OleDbHelper()
		{
		}

		/// <summary>
		/// 执行SQL语句，返回影响的行数
		/// </summary>
		public static int ExecuteNonQuery(OleDbConnection conn, string cmdText)
		{
			return ExecuteNonQuery(conn, CommandType.Text, cmdText, null);
		}

		/// <summary>
		/// 以string.Format格式化后执行SQL语句，返回影响的行数
		/// </summary>
		public static int ExecuteNonQuery(OleDbConnection conn, string format, params object[] args)
		{
			// Values are formatted into the SQL text, not sent as parameters:
			// ExecuteNonQuery(conn, "DELETE FROM T WHERE Id={0}", 5) runs "DELETE FROM T WHERE
			// Id=5", and literal braces in the format must be doubled.
			return ExecuteNonQuery(conn, CommandType.Text, string.Format(format, args), null);
		}

		public static int ExecuteNonQuery(OleDbConnection conn, CommandType cmdType, string cmdText)
		{
			return ExecuteNonQuery(conn, cmdType, cmdText, null);
		}

		public static int ExecuteNonQuery(OleDbConnection conn, CommandType cmdType, string cmdText, OleDbParameter[] cmdParms)
		{
			OleDbCommand cmd = PrepareCommand(conn, cmdType, cmdText, cmdParms);
			int val = cmd.ExecuteNonQuery();
			cmd.Dispose();
			return val;
		}

		/// <summary>
		/// 执行SQL语句，返回第一行第一列
		/// </summary>
		public static object ExecuteScalar(OleDbConnection conn, string cmdText)
		{
			return ExecuteScalar(conn, CommandType.Text, cmdText);
		}

		public static object ExecuteScalar(OleDbConnection conn, CommandType cmdType, string cmdText)
		{
			OleDbCommand cmd = PrepareCommand(conn, cmdType, cmdText, null);
			object val = cmd.ExecuteScalar();
			cmd.Dispose();
			return val;
		}

		/// <summary>
		/// 执行SQL语句，返回OleDbDataReader
		/// </summary>
		public static OleDbDataReader ExecuteReader(OleDbConnection conn, string cmdText)
		{
			OleDbCommand cmd = PrepareCommand(conn, CommandType.Text, cmdText, null);
			OleDbDataReader dr = cmd.ExecuteReader();
			cmd.Dispose();
			return dr;
		}

		/// <summary>
		/// 执行SQL语句，返回所有行
		/// </summary>
		public static DataRow[] ExecuteDataRow(OleDbConnection conn, string cmdText)
		{
			DataTable table = new DataTable();
			OleDbDataReader dr = ExecuteReader(conn, cmdText);
			// Load reads every row, so the reader is at its end before Close; an empty result
			// gives an empty array from Select.
			table.Load(dr);
			dr.Close();
			return table.Select();
		}

		private static OleDbCommand PrepareCommand(OleDbConnection conn, CommandType cmdType, string cmdText, OleDbParameter[] cmdParms)
		{
			// The connection is opened on first use and left open, so several calls can share one
			// open connection.
			if (conn.State != ConnectionState.Open)
			{
				conn.Open();
			}
			OleDbCommand cmd = new OleDbCommand(cmdText, conn);
			cmd.CommandType = cmdType;
			if (cmdParms != null)
			{
				// OleDb binds parameters by position, so the array order must match the order of
				// the ? markers in the text.
				foreach (OleDbParameter parm in cmdParms)
				{
					cmd.Parameters.Add(parm);
				}
			}
			return cmd;
		}
	}
}
