/*
 * Models one option of a poll: its text, ID, vote count, parent post ID and multi-choice flag,
 * plus the post's total vote count, from which Percentage derives this option's share.
 */
namespace DorraRo.Components
{
	/// <summary>
	/// 投票选项
	/// </summary>
	public class BBSVote 
	{
		public BBSVote()
		{

		}

		#region 对象属性
		private string _Title;
		/// <summary>
		/// 选项内容
		/// </summary>
		public string Title{
			get{return this._Title;}
			set{this._Title = value;}
		}

		private int _ID;
		/// <summary>
		/// 选项ID
		/// </summary>
		public int ID{
			get{return this._ID;}
			set{this._ID = value;}
		}
		
		private int _Num;
		/// <summary>
		/// 选择数
		/// </summary>
		public int Num{
			get{return this._Num;}
			set{this._Num = value;}
		}

		private int _ParentID;
		/// <summary>
		/// 父节点
		/// </summary>
		public int ParentID{
			get{return this._ParentID;}
			set{this._ParentID = value;}
		}

		private bool _IsMore;
		/// <summary>
		/// 是否是多选
		/// </summary>
		public bool IsMore{
			get{return this._IsMore;}
			set{this._IsMore = value;}
		}

		/// <summary>
		/// Percentage is Num divided by CountNum, times 100. The cast to float comes first, so the
		/// division keeps fractions. Example: Num 3 and CountNum 12 give 25.
		/// </summary>
		public float Percentage{
			get{
				int countnum = CountNum;
				// A CountNum of zero is treated as 1 so the division never divides by zero; Num 0
				// with CountNum 0 then yields 0.
				if(countnum == 0)
					countnum = 1;
				return ((float)Num/countnum * 100);
			}
		}

		private int countnum;
		/// <summary>
		/// 当前主贴的投票数
		/// </summary>
		public int CountNum{
			get{return countnum;}
			set{countnum = value;}
		}
		#endregion
	}
}
