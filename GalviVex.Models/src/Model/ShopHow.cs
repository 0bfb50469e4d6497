/*
 * Aggregate figures for one shop: grade totals, counts and an average, each with the same sticky
 * change tracking as the other models. Nothing here derives AvgAllGrade from the totals and
 * counts; every value is whatever was last assigned. Shop's How setter writes ShopId into this
 * object, which raises IsChanged here whenever the id differs.
 */
using System;

using SiteAPI;
using SiteAPI.Json;

namespace GalviVex.Models.Model
{
	///<summary>
	///商家衡量数据
	///</summary>
	[Serializable]
	public class ShopHow:IJsonEntity
	{
		/// <summary>
		/// Every figure starts at zero and ShopId at Guid.Empty. Fields are written directly, so
		/// IsChanged starts false.
		/// </summary>
		public ShopHow()
		{
		this._shopid = Guid.Empty;
		this._allgrade = 0;
		this._boongrade = 0;
		this._servicegrade = 0;
		this._ambiencegrade = 0;
		this._appraisecount = 0;
		this._wanttoman = 0;
		this._hadtoman = 0;
		this._grademan = 0;
		this._avgallgrade = 0;
		}

	private bool _isChanged;

	/// <summary>
	/// Optionally record itemstate changed state
	/// </summary>
	public bool IsChanged
	{
	  get { return _isChanged; }
	}

	private bool _isDeleted;

	/// <summary>
	/// Was marked as deleted.
	/// </summary>
	public  bool IsDeleted
	{
	  get { return _isDeleted; }
	}

	public void MarkAsDeleted()
	{
	  _isDeleted = true;
	  _isChanged=true;
	}

		
		///<summary>
		///ShopId
		///</summary>
		public Guid ShopId
		{
			get{ return _shopid; }
			// Besides direct assignment, this is set by Shop.How when the owning shop already has
			// an id.
			set{ _isChanged |= _shopid != value; _shopid = value; }
		}

		///<summary>
		///总体评分
		///</summary>
		public int AllGrade
		{
			get{ return _allgrade; }
			set{ _isChanged |=  _allgrade != value;  _allgrade = value; }
		}

		///<summary>
		///品味评分
		///</summary>
		public int BoonGrade
		{
			get{ return _boongrade; }
			set{ _isChanged |=  _boongrade != value;  _boongrade = value; }
		}

		///<summary>
		///服务评分
		///</summary>
		public int ServiceGrade
		{
			get{ return _servicegrade; }
			set{ _isChanged |=  _servicegrade != value;  _servicegrade = value; }
		}

		///<summary>
		///环境评分
		///</summary>
		public int AmbienceGrade
		{
			get{ return _ambiencegrade; }
			set{ _isChanged |=  _ambiencegrade != value;  _ambiencegrade = value; }
		}

		///<summary>
		///评价数
		///</summary>
		public int AppraiseCount
		{
			get{ return _appraisecount; }
			set{ _isChanged |=  _appraisecount != value;  _appraisecount = value; }
		}

		///<summary>
		///想去人数
		///</summary>
		public int WantToMan
		{
			get{ return _wanttoman; }
			set{ _isChanged |=  _wanttoman != value;  _wanttoman = value; }
		}

		///<summary>
		///去过人数
		///</summary>
		public int HadToMan
		{
			get{ return _hadtoman; }
			set{ _isChanged |=  _hadtoman != value;  _hadtoman = value; }
		}

		///<summary>
		///评分人数
		///</summary>
		public int GradeMan
		{
			get{ return _grademan; }
			set{ _isChanged |=  _grademan != value;  _grademan = value; }
		}

		///<summary>
		///平均总得分
		///</summary>
		public double AvgAllGrade
		{
			get{ return _avgallgrade; }
			// Exact double comparison. Storing NaN raises IsChanged on every assignment, because
			// NaN != NaN is true.
			set{ _isChanged |=  _avgallgrade != value;  _avgallgrade = value; }
		}

		#region Private Fields

		private Guid _shopid;
		private int _allgrade;
		private int _boongrade;
		private int _servicegrade;
		private int _ambiencegrade;
		private int _appraisecount;
		private int _wanttoman;
		private int _hadtoman;
		private int _grademan;
		private double _avgallgrade;

		#endregion Private Fields
	}
}
