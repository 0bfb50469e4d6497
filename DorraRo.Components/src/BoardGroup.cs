/*
 * Models a named group of boards with an ID, a Child integer whose values this class leaves to
 * callers, and a sort position; IComparable orders groups by SortOrder ascending.
 */
using System;

namespace DorraRo.Components
{
	/// <summary>
	/// BoardGroup表的数据访问
	/// </summary>
	public class BoardGroup : IComparable
	{
		public BoardGroup()
		{

		}

		/// <summary>
		/// Sets only the name; BoardGroupID, Child and SortOrder stay 0.
		/// </summary>
		public BoardGroup(string BoardGroupName)
		{
			this._BoardGroupName = BoardGroupName;
		}


		#region 对象属性
		private int _BoardGroupID;
		/// <summary>
		/// 版块分组ID
		/// </summary>
		public int BoardGroupID
		{
			set
			{
				this._BoardGroupID = value;
			}
			get
			{
				return this._BoardGroupID;
			}
		}

		private string _BoardGroupName;
		/// <summary>
		/// 版块分组名称
		/// </summary>
		public string BoardGroupName
		{
			set
			{
				this._BoardGroupName = value;
			}
			get
			{
				return this._BoardGroupName;
			}
		}

		private int _Child;
		/// <summary>
		/// 用来判断父节点是否有子节点
		/// </summary>
		public int Child
		{
			set	{	this._Child = value;}
			get	{	return this._Child;}
		}
		
		private int _Orders;
		/// <summary>
		/// 排序
		/// </summary>
		public int SortOrder
		{
			set
			{
				this._Orders = value;
			}
			get
			{
				return this._Orders;
			}
		}
		#endregion
		
		/// <summary>
		/// Follows the same rule as boards: a smaller SortOrder comes first, so 1 sorts before 3. A
		/// null argument returns 1, and a non-BoardGroup argument throws on the cast.
		/// </summary>
		public int CompareTo(object value) 
		{
			if (value == null)
				return 1;
			int compareOrder = ((BoardGroup)value).SortOrder;
			if (this.SortOrder == compareOrder )
				return 0;
			else if ((this.SortOrder < compareOrder ))
				return -1;
			else if (this.SortOrder > compareOrder )
				return 1;
			return 0; // 到达末尾
		}
	}
}
