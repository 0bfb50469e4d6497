using System;

namespace DorraRo.Components
{
	/// <summary>
	/// 收藏夹
	/// </summary>
	public class Favorite
	{
		/// <summary>
		/// A topic saved to a user's favourites, with a copy of the topic's title and author.
		/// </summary>
		public Favorite()
		{

		}

		
		#region 对象属性
		private int _id;
		/// <summary>
		/// 收藏夹ID
		/// </summary>
		public int ID{
			get{return this._id;}
			set{this._id = value;}
		}

		private string _username;
		/// <summary>
		/// 收藏夹人的表名
		/// </summary>
		public string UserName{
			get{return this._username;}
			set{this._username = value;}
		}

		private string _title;
		/// <summary>
		/// 贴子标题
		/// </summary>
		public string Title{
			get{return this._title;}
			set{this._title = value;}
		}

		private int _topicid;
		/// <summary>
		/// 贴子的ID
		/// </summary>
		public int TopicID{
			get{return this._topicid;}
			set{this._topicid = value;}
		}

		private DateTime _posttime;
		/// <summary>
		/// 发表的时间
		/// </summary>
		public DateTime PostTime{
			get{return this._posttime;}
			set{this._posttime = value;}
		}
		
		private string _postusername;
		/// <summary>
		/// 发表人姓名
		/// </summary>
		public string PostUserName{
			get{return this._postusername;}
			set{this._postusername = value;}
		}
		#endregion
	}
}
