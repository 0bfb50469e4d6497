/*
 * A promotion record whose setters keep a change flag: each tracked setter ORs "old value differs
 * from new" into _isChanged, so once set it stays true, and no member of the class clears it.
 * MarkAsDeleted raises both the deleted and changed flags. Length-limited string setters throw
 * ArgumentOutOfRangeException before any assignment, so a rejected value leaves both the field and
 * the flag as they were. The constructor writes the fields directly rather than through the
 * setters, so a new instance starts with IsChanged false.
 */
using System;
using SiteAPI.Json;

namespace GalviVex.Models.Model
{
	///<summary>
	///优惠活动
	///</summary>
	[Serializable]
	public sealed class Ploy: IJsonEntity
	{
		/// <summary>
		/// new Guid() equals Guid.Empty and new DateTime() equals DateTime.MinValue, so an unset
		/// Ploy has an empty id and the minimum date. Writing the fields directly keeps IsChanged
		/// false.
		/// </summary>
		public Ploy()
		{
			_ployid = new Guid();
			_title = null;
			_memo = null;
			_createtime = new DateTime();
			_creatoruserid = new Guid();
			_joinstarttime = null;
			_joinendtime = null;
			_ploystarttime = null;
			_ployendtime = null;
			_isend = false;
			_longitude = 0;
			_latitude = 0;
			_joincount = 0;
		}

		/// <summary>
		/// Sticky dirty flag: it only ever goes from false to true here, through a setter given a
		/// differing value or through MarkAsDeleted.
		/// </summary>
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

		/// <summary>
		/// Also sets IsChanged, so code that looks only at IsChanged still sees a deleted item.
		/// There is no member that reverses the mark.
		/// </summary>
		public void MarkAsDeleted()
		{
			_isDeleted = true;
			_isChanged=true;
		}


		///<summary>
		///活动Id
		///</summary>
        public Guid PloyId
		{
			get{ return _ployid; }
			// Example: with PloyId at Guid.Empty, setting the same Guid.Empty leaves IsChanged
			// false, and setting a new Guid makes it true. Setting it back later does not clear
			// the flag.
			set{ _isChanged |= _ployid != value; _ployid = value; }
		}

		///<summary>
		///标题
		///</summary>
		public string Title
		{
			get{ return _title; }
			set{
			// Null passes the check. A 51-character title throws before the flag or the field is
			// touched. The exception carries the rejected string as both its actual value and its
			// message.
			if( value != null && value.Length > 50)
				throw new ArgumentOutOfRangeException("Invalid value for Title", value, value.ToString());
				_isChanged |= _title != value; _title = value; }
		}

		///<summary>
		///备注
		///</summary>
		public string Memo
		{
			get{ return _memo; }
			set{
			if( value != null && value.Length > 300)
				throw new ArgumentOutOfRangeException("Invalid value for Memo", value, value.ToString());
				_isChanged |= _memo != value; _memo = value; }
		}

		///<summary>
		///创建时间
		///</summary>
		public DateTime CreateTime
		{
			get{ return _createtime; }
			set{ _isChanged |= _createtime != value; _createtime = value; }
		}

		///<summary>
		///创建人ID
		///</summary>
		public Guid CreatorUserId
		{
			get{ return _creatoruserid; }
			set{ _isChanged |= _creatoruserid != value; _creatoruserid = value; }
		}

		///<summary>
		///参加活动时间
		///</summary>
		public string JoinStartTime
		{
			// The four join and ploy times are kept as text of at most 20 characters. Nothing here
			// parses them or checks that a start comes before an end.
			get{ return _joinstarttime; }
			set{
			if( value != null && value.Length > 20)
				throw new ArgumentOutOfRangeException("Invalid value for JoinStartTime", value, value.ToString());
				_isChanged |= _joinstarttime != value; _joinstarttime = value; }
		}

		///<summary>
		///参加活动时间
		///</summary>
		public string JoinEndTime
		{
			get{ return _joinendtime; }
			set{
			if( value != null && value.Length > 20)
				throw new ArgumentOutOfRangeException("Invalid value for JoinEndTime", value, value.ToString());
				_isChanged |= _joinendtime != value; _joinendtime = value; }
		}

		///<summary>
		///优惠开始时间
		///</summary>
		public string PloyStartTime
		{
			get{ return _ploystarttime; }
			set{
			if( value != null && value.Length > 20)
				throw new ArgumentOutOfRangeException("Invalid value for PloyStartTime", value, value.ToString());
				_isChanged |= _ploystarttime != value; _ploystarttime = value; }
		}

		///<summary>
		///优惠开始时间
		///</summary>
		public string PloyEndTime
		{
			get{ return _ployendtime; }
			set{
			if( value != null && value.Length > 20)
				throw new ArgumentOutOfRangeException("Invalid value for PloyEndTime", value, value.ToString());
				_isChanged |= _ployendtime != value; _ployendtime = value; }
		}

		///<summary>
		///是否已经结束
		///</summary>
		public bool IsEnd
		{
			get{ return _isend; }
			set{ _isChanged |=  _isend != value;  _isend = value; }
		}

		///<summary>
		///经度
		///</summary>
		public int Longitude
		{
			// Coordinates are whole numbers. Any scaling of real degrees into an int happens
			// outside this class.
			get{ return _longitude; }
			set{ _isChanged |=  _longitude != value;  _longitude = value; }
		}

		///<summary>
		///纬度
		///</summary>
		public int Latitude
		{
			get{ return _latitude; }
			set{ _isChanged |=  _latitude != value;  _latitude = value; }
		}

		///<summary>
		///参加活动人数
		///</summary>
		public int JoinCount
		{
			get{ return _joincount; }
			set{ _isChanged |=  _joincount != value;  _joincount = value; }
		}

		#region Private Fields

		private Guid _ployid;
		private string _title;
		private string _memo;
		private DateTime _createtime;
		private Guid _creatoruserid;
		private string _joinstarttime;
		private string _joinendtime;
		private string _ploystarttime;
		private string _ployendtime;
		private bool _isend;
		private int _longitude;
		private int _latitude;
		private int _joincount;

		#endregion Private Fields
	}
}
