namespace DorraRo.Components
{
	/// <summary>
	/// 投票用户
	/// </summary>
	public class BBSVoteUser 
	{
		/// <summary>
		/// One row per vote cast; ParentID points at the poll's topic.
		/// </summary>
		public BBSVoteUser()
		{

		}

		#region 对象属性
		
		private int _ParentID;
		/// <summary>
		/// 主贴
		/// </summary>
		public int ParentID{
			get{return this._ParentID;}
			set{this._ParentID = value;}
		}
		private int _Serail;
		/// <summary>
		/// 流水号
		/// </summary>
		public int Serail{
			get{return this._Serail;}
			set{this._Serail = value;}
		}

		private string _UserName;
		/// <summary>
		/// 用户名
		/// </summary>
		public string UserName{
			get{return this._UserName;}
			set{this._UserName = value;}
		}
		#endregion
	}
}
