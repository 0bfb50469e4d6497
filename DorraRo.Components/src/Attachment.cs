using System;

namespace DorraRo.Components
{
	/// <summary>
	/// 附件
	/// </summary>
	public class Attachment
	{
		/// <summary>
		/// Plain data holder for one uploaded file that belongs to a topic and a board.
		/// </summary>
		public Attachment()
		{
		}
		
		private int _fileid;
		/// <summary>
		/// 附件ID
		/// </summary>
		public int FileID
		{
			get{return this._fileid;}
			set{this._fileid = value;}
		}

		private String _filename;
		/// <summary>
		/// 附件名
		/// </summary>
		public String FileName
		{
			get{return this._filename;}
			set{this._filename = value;}
		}
		
		private String _filetype;
		/// <summary>
		/// 附件类型
		/// </summary>
		public String FileType
		{
			get{return this._filetype;}
			set{this._filetype = value;}
		}

		private int _filesize;
		/// <summary>
		/// 附件大小
		/// </summary>
		public int FileSize
		{
			// Stored as an int, so one file's size must stay below about 2 GB.
			get{return this._filesize;}
			set{this._filesize = value;}
		}

		private int _totaldownloads;
		/// <summary>
		/// 总共下载次数
		/// </summary>
		public int TotalDownloads
		{
			// A per-file counter; nothing in this class ever changes it.
			get{return this._totaldownloads;}
			set{this._totaldownloads = value;}
		}

		private DateTime _addtime;
		/// <summary>
		/// 发帖的时间
		/// </summary>
		public DateTime AddTime
		{
			get{return this._addtime;}
			set{this._addtime = value;}
		}

		private int _topicid;
		/// <summary>
		/// 提问帖ID
		/// </summary>
		public int TopicID
		{
			get{return this._topicid;}
			set{this._topicid = value;}
		}
		
		private int _boardid;
		/// <summary>
		/// 短版块ID
		/// </summary>
		public int BoardID
		{
			get{return this._boardid;}
			set{this._boardid = value;}
		}
		
		private String _username;
		/// <summary>
		/// 发表者的姓名
		/// </summary>
		public String UserName
		{
			get{return this._username;}
			set{this._username = value;}
		}

		private int _userid;
		/// <summary>
		/// 发表者的ID
		/// </summary>
		public int UserID
		{
			get{return this._userid;}
			set{this._userid = value;}
		}


	}
}
