/*
 * A shop keyword record, an integer id plus a tag of up to 20 characters, with the same sticky
 * change flag and delete mark as the other models. The constructor stamps CreateTime with the
 * current local time and leaves Tag null.
 */
using System;
using SiteAPI.Json;

namespace GalviVex.Models.Model
{
	public class ShopKey:IJsonEntity
	{
		public ShopKey()
		{
			// Direct field writes keep IsChanged false. ShopKeyId 0 is the value an unsaved key
			// carries until assigned.
			this._shopkeyid = 0;
			this._tag = null;
            this._creatoruserid = Guid.Empty;
			this._createtime =DateTime.Now;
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
		///商家关键词ID
		///</summary>
		public int ShopKeyId
		{
			get{ return _shopkeyid; }
			set{ _isChanged |=  _shopkeyid != value;  _shopkeyid = value; }
		}

		///<summary>
		///标签
		///</summary>
		public string Tag
		{
			get{ return _tag; }
			set{
			// A 21-character tag throws before anything is stored. Null and empty tags pass.
			if( value != null && value.Length > 20)
				throw new ArgumentOutOfRangeException("Invalid value for Tag", value, value.ToString());
				_isChanged |= _tag != value; _tag = value; }
		}

		///<summary>
		///创建用户ID
		///</summary>
		public Guid CreatorUserId
		{
			get{ return _creatoruserid; }
			set{ _isChanged |= _creatoruserid != value; _creatoruserid = value; }
		}

		///<summary>
		///创建日期
		///</summary>
		public DateTime CreateTime
		{
			get{ return _createtime; }
			set{ _isChanged |= _createtime != value; _createtime = value; }
		}

		#region Private Fields

		private int _shopkeyid;
		private string _tag;
		private Guid _creatoruserid;
		private DateTime _createtime;

		#endregion Private Fields
	}
}
