/*
 * Bulletin data object mapped to the Bulletin table, with per-property length limits and a change
 * flag. Every setter compares the new value with the stored one and ORs the result into
 * _isChanged, so the flag turns true on the first real change and stays true. MarkAsDeleted sets
 * both the deleted and the changed flags. The constructor writes fields directly, so a new
 * instance starts unchanged and not deleted.
 */
using System;

namespace GalviVex.Models.Model
{
    /// <summary>
    /// 对象描述： Bulletin 告示，留言。类型对应数据表： Bulletin
    /// </summary>
    [Serializable]
    public sealed class Bulletin : SiteAPI.Json.IJsonEntity
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the Bulletin class.
        /// </summary>
        public Bulletin()
        {
            this._bulletinid = 0;
            this._title = string.Empty;
            this._formatcontent = string.Empty;
            // Content starts as null, unlike Title and FormatContent, and CreateTime is left at
            // DateTime.MinValue.
            this._content = null;
            this._creatoruserid = System.Guid.Empty;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Bulletin
        /// 映射字段 Bulletin.BulletinId
        /// 主键，对应数据库列 BulletinId
        /// </summary>
        public int BulletinId
        {
            get
            {
                return _bulletinid;
            }
            set
            {
                // Setting BulletinId from 0 to 0 leaves IsChanged false; 0 to 5 sets it, and going
                // back to 0 keeps it true, since no member here clears the flag.
                _isChanged |= (_bulletinid != value); _bulletinid = value;
            }
        }
        /// <summary>
        /// 
        /// 主题，对应数据库列 Title, 约束： not null, 长度: 50
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // Null passes; 51 or more characters throw ArgumentOutOfRangeException before the
                // field or the change flag is touched.
                if (value != null && value.Length > 50)
                {
                    throw new System.ArgumentOutOfRangeException("Invalid value for Title", value, value.ToString());
                }
                // Strings are compared by value, so assigning an equal string does not count as a
                // change.
                _isChanged |= (_title != value); _title = value;
            }
        }
        /// <summary>
        /// 
        /// 内容，对应数据库列 FormatContent, 约束： not null, 长度: 2147483647
        /// </summary>
        public string FormatContent
        {
            get
            {
                return _formatcontent;
            }
            set
            {
                if (value != null && value.Length > 2147483647)
                {
                    throw new System.ArgumentOutOfRangeException("Invalid value for FormatContent", value, value.ToString());
                }
                _isChanged |= (_formatcontent != value); _formatcontent = value;
            }
        }
        /// <summary>
        /// 
        /// 用于编辑的内容，对应数据库列 Content, 长度: 400
        /// </summary>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                // The limit is 400 characters; a rejected value leaves the old content in place.
                if (value != null && value.Length > 400)
                {
                    throw new System.ArgumentOutOfRangeException("Invalid value for Content", value, value.ToString());
                }
                _isChanged |= (_content != value); _content = value;
            }
        }
        /// <summary>
        /// 
        /// 创建人，对应数据库列 CreatorUserId, 约束： not null
        /// </summary>
        public System.Guid CreatorUserId
        {
            get
            {
                return _creatoruserid;
            }
            set
            {
                // BulletinManager assigns this on every create, update and remove, which sets
                // IsChanged whenever the user differs.
                _isChanged |= (_creatoruserid != value); _creatoruserid = value;
            }
        }
        /// <summary>
        /// 
        /// 创建时间，对应数据库列 CreateTime, 约束： not null
        /// </summary>
        public System.DateTime CreateTime
        {
            get
            {
                return _createtime;
            }
            set
            {
                _isChanged |= (_createtime != value); _createtime = value;
            }
        }
        #endregion

        #region Public Read-only Properties
		/// <summary>
		/// 指示对象是否已经被更改过。
		/// </summary>
		public bool IsChanged{get{return _isChanged;}}
		/// <summary>
		/// 指示对象是否已经被标记为删除。
		/// </summary>
		public bool IsDeleted{get{return _isDeleted;}}
		#endregion

		#region update methods
        /// <summary>
        /// 标记为一个删除。
        /// </summary>
     	/// <remarks>
     	/// 这一操作不会直接删除数据库中对应的行，而是标记类中的IsDeleted属性，以确定
     	/// 在调用Update方法时应该删除对应的行。
     	/// </remarks>
        public void MarkAsDeleted()
        {
            _isDeleted = true;
            _isChanged = true;
        }
		#endregion

		#region state data
		/// <summary>
		/// Starts false; only the property setters and MarkAsDeleted ever set it to true.
		/// </summary>
		private bool _isChanged;
		private bool _isDeleted;
		private int _bulletinid;
		private string _title;
		private string _formatcontent;
		private string _content;
		private System.Guid _creatoruserid;
		private System.DateTime _createtime;
		#endregion
	}
}
