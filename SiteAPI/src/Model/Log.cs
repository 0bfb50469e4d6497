using System;

namespace SiteAPI.Model
{ 
	/// <summary>
	/// Log(日誌)
	/// Log object type.
	/// </summary>
	[Serializable()]
	public sealed class Log 
	{
		/// <summary>
		/// Set by any setter that changes a value. Nothing in this class resets it, so once true it
		/// stays true.
		/// </summary>
		private bool _isChanged;
		private bool _isDeleted;
		/// <summary>
		/// 日誌編號。
		/// </summary>
		private int _logid;
		/// <summary>
		/// 相關訊息
		/// </summary>
		private string _message;
		/// <summary>
		/// 相關的PlayerID
		/// </summary>
		private Guid _userid;
		/// <summary>
		/// 建立日期
		/// </summary>
		private DateTime _log_at;
        private string _userName;
        #region constructors
        public Log()
        {
			_logid = 0;
			_message = null;
			_userid = new Guid();
			// Defaults to local time at construction, not UTC.
			_log_at = DateTime.Now;
			
			
        }
        #endregion
        #region properties
		/// <summary>
		/// 日誌編號。
		/// </summary>
		public int LogId

		{
            get { return _logid; }
            set
                {
                // The |= keeps the flag set; assigning the same value again never clears it.
                _isChanged |= (_logid != value); _logid = value;
                }
        }
		/// <summary>
		/// 相關訊息
		/// </summary>
		public string Message

		{
            get { return _message; }
            set
                {
				// Null is allowed, and the limit is 200 characters. A longer value throws and
				// leaves the previous message unchanged.
				if( value != null && value.Length > 200 )
				{
				throw new ArgumentOutOfRangeException("Invalid value for Message", value, value.ToString());
				}
				
                _isChanged |= (_message != value); _message = value;
                }
        }
		/// <summary>
		/// 相關的PlayerID
		/// </summary>
		public Guid UserId

		{
            get { return _userid; }
            set
                {
                _isChanged |= (_userid != value); _userid = value;
                }
        }
        /// <summary>
        /// Unlike the other setters, this one does not affect IsChanged.
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set 
            { 
                _userName = value; 
            }
        }
		/// <summary>
		/// 建立日期
		/// </summary>
		public DateTime LogAt

		{
            get { return _log_at; }
            set
                {
                _isChanged |= (_log_at != value); _log_at = value;
                }
        }
		
		
		/// <summary>
		/// Returns true if values differ from those in the datastore.
		/// </summary>
	    public bool IsChanged
	    {
	        get { return _isChanged; }
	    }
		/// <summary>
		/// Returns true if this object has been marked as deleted.
		/// </summary>
		public bool IsDeleted
		{
			get { return _isDeleted; }
		}
		/// <summary>
		/// Mark an object instance as deleted.
		/// </summary>
		public void MarkAsDeleted()
		{
			// A deletion also counts as a change.
			_isDeleted = true;
			_isChanged = true;
		}
		#endregion
	}
}
