/*
 * Holds one private message between users: sender and recipient names as strings, title, body,
 * send time, size, read and deleted flags, sender IP and an attached User object. Each value sits
 * behind a plain property with no checks.
 */
using System;

namespace DorraRo.Components
{
	/// <summary>
	/// UserMessage 的摘要说明。
	/// </summary>
	public class UserMessage
	{
		private int  _id;
		private string _sendfrom;

		private string _sendto;
		private string _title;
		private string _content;

		private DateTime  _sendtime;
		/// <summary>
		/// MessageSize holds only what was assigned; nothing here computes it from Content.
		/// </summary>
		private int _messagesize;
		private Boolean _isread;
		private Boolean _isdeleted;

		private string _ip;

		/// <summary>
		/// The User reference starts as null and is set separately from SendFrom and SendTo. It is
		/// not kept in step with either name.
		/// </summary>
		private User user;

		public UserMessage()
		{
		}

		public int ID
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		public string SendFrom
		{
			get
			{
				return _sendfrom;
			}
			set
			{
				_sendfrom = value;
			}
		}


		public string SendTo 
		{
			get
			{
				return _sendto;
			}
			set
			{
				_sendto = value;
			}
		}


		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}


		public string Content
		{
			get
			{
				return _content;
			}
			set
			{
				_content = value;
			}
		}


		public DateTime SendTime
		{
			get
			{
				return _sendtime;
			}
			set
			{
				_sendtime = value;
			}
		}


		public int MessageSize
		{
			get
			{
				return _messagesize;
			}
			set
			{
				_messagesize = value;
			}
		}


		public Boolean IsRead
		{
			get
			{
				return _isread;
			}
			set
			{
				_isread = value;
			}
		}


		public Boolean IsDeleted
		{
			get
			{
				return _isdeleted;
			}
			set
			{
				_isdeleted = value;
			}
		}


		public string IP
		{
			get
			{
				return _ip;
			}
			set
			{
				_ip = value;
			}
		}


		public User User
		{
			get
			{
				return user;
			}
			set
			{
				user = value;
			}
		}
	}
}
