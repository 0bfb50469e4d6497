namespace DorraRo.Components
{
	/// <summary>
	/// 版主
	/// </summary>
	public class Moderator
	{
		/// <summary>
		/// Ties a user name to a board; one object per board and moderator pair.
		/// </summary>
		public Moderator()
		{

		}

		#region 对象属性
		private int _boardid;
		/// <summary>
		/// 版版块ID
		/// </summary>
		public int BoardID{
			get{return this._boardid;}
			set{this._boardid = value;}
		}
		
		private string _username;
		/// <summary>
		/// 版主昵称
		/// </summary>
		public string UserName{
			get{return this._username;}
			set{this._username = value;}
		}
		
		#endregion
	}
}
