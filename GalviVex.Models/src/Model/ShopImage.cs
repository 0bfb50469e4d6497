/*
 * A plain holder for one shop image's paths, memo and verified flag. It has no constructor, no
 * length checks and no change tracking, so an unset instance holds Guid.Empty, null strings and
 * false.
 */
using System;

using SiteAPI;
using SiteAPI.Json;

namespace GalviVex.Models.Model
{
	///<summary>
	///店铺图片
	///</summary>
	[Serializable]
	public class ShopImage : IJsonEntity
	{

        ///<summary>
        ///店铺ID
        ///</summary>
        public Guid ShopId
        {
            get { return _shopid; }
            set { _shopid = value; }
        }


        ///<summary>
        ///大图片路径
        ///</summary>
        public string BigImgPath
        {
            get { return _bigImgPath; }
            set { _bigImgPath = value; }
        }

        ///<summary>
        ///缩略图
        ///</summary>
        public string SmallImgPath
        {
            get { return _smallImgPath; }
            set { _smallImgPath = value; }
        }

        ///<summary>
        ///图片备注
        ///</summary>
        public string ImgMemo
        {
            get { return _imgMemo; }
            set { _imgMemo = value; }
        }

        ///<summary>
        ///图片是否被验证
        ///</summary>
        public bool IsVerify
        {
            // Defaults to false when no value has been assigned.
            get { return _isVerify; }
            set { _isVerify = value; }
        }

       #region Private Fields

		private Guid _shopid;
		private string _bigImgPath;
		private string _smallImgPath;
		private string _imgMemo;
        private bool _isVerify;
		#endregion Private Fields
	}
}
