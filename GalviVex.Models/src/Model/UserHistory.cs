/*
 * One row of a user's activity history, with an int id, user, time, text and link. It uses the
 * same sticky change flag, delete mark and length-checked string setters as the other models. Info
 * and InfoUrl each accept at most 200 characters or null.
 */
using System;

using SiteAPI;
using SiteAPI.Json;

namespace GalviVex.Models.Model
{
	///<summary>
	///用户活动历史
	///</summary>
	[Serializable]
	public sealed class UserHistory:IJsonEntity
	{
		/// <summary>
		/// ActiveTime starts at DateTime.MinValue, not the current time as in Shop and ShopKey.
		/// Info and InfoUrl start null. IsChanged stays false because the fields are written
		/// directly.
		/// </summary>
		public UserHistory()
		{
			this._historyid = 0;
            this._userid = Guid.Empty;
			this._activetime = new DateTime();
			this._info = null;
			this._infourl = null;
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
		///HistoryId
		///</summary>
		public int HistoryId
		{
			get{ return _historyid; }
			set{ _isChanged |=  _historyid != value;  _historyid = value; }
		}

		///<summary>
		///UserId
		///</summary>
        public Guid UserId
		{
			get{ return _userid; }
			set{ _isChanged |= _userid != value; _userid = value; }
		}

		///<summary>
		///ActiveTime
		///</summary>
		public DateTime ActiveTime
		{
			get{ return _activetime; }
			set{ _isChanged |= _activetime != value; _activetime = value; }
		}

		///<summary>
		///Info
		///</summary>
		public string Info
		{
			get{ return _info; }
			set{
			// A 201-character Info throws, leaving the field and the flag unchanged. InfoUrl below
			// has the same bound.
			if( value != null && value.Length > 200)
				throw new ArgumentOutOfRangeException("Invalid value for Info", value, value.ToString());
				_isChanged |= _info != value; _info = value; }
		}

		///<summary>
		///InfoUrl
		///</summary>
		public string InfoUrl
		{
			get{ return _infourl; }
			set{
			if( value != null && value.Length > 200)
				throw new ArgumentOutOfRangeException("Invalid value for InfoUrl", value, value.ToString());
				_isChanged |= _infourl != value; _infourl = value; }
		}

		#region Private Fields

		private int _historyid;
		private Guid _userid;
		private DateTime _activetime;
		private string _info;
		private string _infourl;
		#endregion Private Fields
	}
}
