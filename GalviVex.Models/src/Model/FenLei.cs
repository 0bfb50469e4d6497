using System;

namespace GalviVex.Models.Model
{
    /// <summary>
    /// 对象描述： FenLei 分类。类型对应数据表： FenLei
    /// </summary>
    [Serializable]
    public sealed class FenLei
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the FenLei class.
        /// </summary>
        public FenLei()
        {
            this._fenleiid = 0;
            // Name starts null, not empty, so readers must allow for a null name on a new
            // instance.
            this._name = null;
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// FenLei
        /// 映射字段 FenLei.FenLeiId
        /// 主键，对应数据库列 FenLeiId
        /// </summary>
        public int FenLeiId
        {
            get
            {
                return _fenleiid;
            }
            set
            {
                // IsChanged is cumulative: any setter that receives a different value turns it on,
                // and this class never resets it.
                _isChanged |= (_fenleiid != value); _fenleiid = value;
            }
        }
        /// <summary>
        /// 
        /// 分类名字，对应数据库列 Name, 长度: 50
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Null is accepted. A name longer than 50 characters throws and leaves both the
                // name and IsChanged unchanged.
                if (value != null && value.Length > 50)
                {
                    throw new System.ArgumentOutOfRangeException("Invalid value for Name", value, value.ToString());
                }
                _isChanged |= (_name != value); _name = value;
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
            // A deleted object is also reported as changed.
            _isDeleted = true;
            _isChanged = true;
        }
		#endregion

		#region state data
		private bool _isChanged;
		private bool _isDeleted;
		private int _fenleiid;
		private string _name;
		#endregion
	}
}
