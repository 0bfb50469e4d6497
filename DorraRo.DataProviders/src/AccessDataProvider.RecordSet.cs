/*
 * Fetches one page of a query through ADODB for the list methods' later pages. It opens its own
 * ADODB connection, moves a keyset cursor to the page's first row, and returns the result of
 * GetRows, a two-dimensional array indexed by column and then row. If any step throws, it returns
 * DBNull.Value instead.
 */
using System.Reflection;
using ADODB;
using DorraRo.Components;

namespace DorraRo.DataProviders
{
	public partial class AccessDataProvider : DataProvider
	{
		#region 记录分页组件
		public object RecordSet(string sql, int PageIndex, int PageSize)
		{
			ADODB.Connection con=new ConnectionClass();
			con.Open(this.ConnectionString,"","",-1);
			Recordset oRs=new RecordsetClass();
			object result=System.DBNull.Value;
			try {
				oRs.Open(sql,con,CursorTypeEnum.adOpenKeyset,LockTypeEnum.adLockReadOnly,1);
				// A PageIndex below 1 is treated as page 1.
				if (PageIndex<1) PageIndex=1;
				// AbsolutePosition is 1-based, so page 3 with size 10 starts at row 21. A position
				// past the end throws, which leads to DBNull.Value.
				oRs.AbsolutePosition=(PositionEnum)((PageIndex-1) * PageSize +1);
				// GetRows returns at most PageSize rows, and fewer on the last page.
				result=oRs.GetRows(PageSize,Missing.Value,Missing.Value);
				oRs.Close();
				con.Close();
				return result;
			}
			catch { 
				// 关闭连接时也关闭它打开的记录集
				con.Close();
				return result;
			}

		}
		#endregion
	}
}
