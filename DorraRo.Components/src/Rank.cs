/*
 * Describes one user rank: its ID, name, image URL and post-count range from PostCountMin to
 * PostCountMax. IComparable orders ranks by RankID ascending.
 */
using System;

namespace DorraRo.Components
{
	/// <summary>
	/// 级别类
	/// </summary>
	public class Rank : IComparable
	{
		public Rank()
		{

		}

		#region 对象属性
		private int _RankID;
		/// <summary>
		/// 级别ID
		/// </summary>
		public int RankID{
			get{return _RankID;}
			set{this._RankID = value;}
		}

		private string _RankName;
		/// <summary>
		/// 级别图片名称
		/// </summary>
		public string RankName
		{
			get{return this._RankName;}
			set{ this._RankName = value;}
		}
		
		private int _PostCountMin;
		/// <summary>
		/// 最少贴子数
		/// </summary>
		public int PostCountMin{
			get{return this._PostCountMin;}
			set{this._PostCountMin = value;}
		}

		private int _PostCountMax;
		/// <summary>
		/// 最大贴子数
		/// </summary>
		public int PostCountMax{
			get{return this._PostCountMax;}
			set{this._PostCountMax = value;}
		}

		private string _RankIconImg;
		/// <summary>
		/// 级别图片显示URL
		/// </summary>
		public string RankIconImg
		{
			get{return this._RankIconImg;}
			set{ this._RankIconImg = value;}
		}
		#endregion

		#region IComparable 成员

		/// <summary>
		/// Equal RankIDs return 0, a larger one returns 1 and a smaller one -1, so rank 3 against
		/// rank 5 returns -1. A null or non-Rank argument is not cast but returns -1, so this rank
		/// counts as smaller than it.
		/// </summary>
		public int CompareTo(object obj)
		{
			#region 实现 IComparable 接口
			Rank rank = obj as  Rank;
			if(rank != null)
			{
				if (this.RankID==rank.RankID) 
					return 0;
				else if(this.RankID > rank.RankID) 
					return 1;
				else 
					return -1;
			}
			else
			{
				return -1;
			}		
			#endregion
		}

		#endregion
	}
}
