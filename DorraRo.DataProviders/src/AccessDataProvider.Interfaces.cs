using System.Data.OleDb;
using System.Collections;
using DorraRo.Components;

namespace DorraRo.DataProviders 
{
	public partial class AccessDataProvider : DataProvider 
	{
		/// <summary>
		/// 增加、更改、删除接口收藏夹.
		/// </summary>
		/// <param name="interf"></param>
		/// <param name="action"></param>
		public override void CreateUpdateDeleteInterface(Interface interf, DataAction action) {
			using (OleDbConnection conn = GetOleDbConnection()) {

			}
		}
		/// <summary>
		/// 取得论坛接口
		/// </summary>
		/// <param name="interfaceType"></param>
		/// <returns></returns>
		public override ArrayList GetInterfaces(InterfaceType interfaceType) {
			// This always returns null, so callers must check for null before iterating.
			return null;
		}
		/// <summary>
		/// 根据ID取得单个接口信息
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public override Interface GetInterface(int ID) {
			// This returns null for every ID.
			return null;
		}
	}
}
