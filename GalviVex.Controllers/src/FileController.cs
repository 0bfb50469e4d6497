/*
 * Upload controller for user avatars and shop photos, with limits taken from the ShopStrategy that
 * the injected StrategyManager returns. Each ToSave action first seeds its PropertyBag keys with
 * empty strings. It then checks, in order, that the current user is a user, that a file was
 * posted, that its extension is allowed and that its size is within the KB limit. Any failed check
 * sets saveError and returns, and a caught exception puts its message there too. The saved paths
 * come from ShareFileManager and reach the view through the PropertyBag.
 */
using System;
using System.IO;
using Castle.MonoRail.Framework;
using GalviVex.Models.Business ;
using GalviVex.Models.Model ;

using SiteAPI;

namespace GalviVex.Controllers
{
    public class FileController:SmartDispatcherController
    {
        private StrategyManager _strategyManager;

        #region Constructor
        public FileController(StrategyManager manager)
        {
            _strategyManager = manager;
        }
        #endregion Constructor

        #region UserAvatar

        public void SaveUserAvatarImage()
        {
        }



        public void ToSaveUserAvatarImage(System.Web.HttpPostedFile  avatarImg)
        {
            // Seeding empty strings means the view always finds both keys, even after an early
            // return.
            PropertyBag["avatarPath"] = string.Empty;
            PropertyBag["saveError"] = string.Empty;

            if (!SiteContext.CurrentUser.IsUser)
            {
                PropertyBag["saveError"] = "不具备文件上传权限";
                return;
            }

            if (avatarImg == null)
            {
                PropertyBag["saveError"] = "无有效文件上存";
                return;
            }

            try
            {
                ShopStrategy strategy = _strategyManager.GetShopStrategy();

                // FileInfo is used only to take the extension, including its leading dot, from the
                // posted file name.
                FileInfo fi = new FileInfo(avatarImg.FileName);

                if (!strategy.IsAllowImageExtension(fi.Extension))
                {
                    PropertyBag["saveError"] = "上传文件类型有误";
                    return;
                }

                // The limit is in kilobytes. With UserAvatarMaxKBSize 100, files up to 102400
                // bytes pass and a 102401-byte file fails.
                if (avatarImg.ContentLength > strategy.UserAvatarMaxKBSize * 1024)
                {
                    PropertyBag["saveError"] = string.Format("上传文件大小超过限制：{0}KB", strategy.UserAvatarMaxKBSize);
                    return;
                }

                PropertyBag["avatarPath"] = ShareFileManager.SaveImage(avatarImg);

            }
            catch (Exception ex)
            {
                PropertyBag["saveError"] = ex.Message;
            }
        }
        #endregion UserAvatar

        #region ShopPhoto

        public void ToSaveShopImage(System.Web.HttpPostedFile shopImg)
        {
            PropertyBag["bigImgPath"] = string.Empty;
            PropertyBag["smallImgPath"] = string.Empty;
            PropertyBag["saveError"] = string.Empty;

            if (!SiteContext.CurrentUser.IsUser)
            {
                PropertyBag["saveError"] = "不具备文件上传权限";
                return;
            }

            if (shopImg == null)
            {
                PropertyBag["saveError"] = "无有效文件上存";
                return;
            }

            try
            {
                ShopStrategy strategy = _strategyManager.GetShopStrategy();

                FileInfo fi = new FileInfo(shopImg.FileName);

                if (!strategy.IsAllowImageExtension(fi.Extension))
                {
                    PropertyBag["saveError"] = "上传文件类型有误";
                    return;
                }

                // Shop photos have their own limit, ShopPhotoMaxKBSize, with the same KB-to-bytes
                // conversion.
                if (shopImg.ContentLength > strategy.ShopPhotoMaxKBSize * 1024)
                {
                    PropertyBag["saveError"] = string.Format("上传文件大小超过限制：{0}KB", strategy.ShopPhotoMaxKBSize);
                    return;
                }

                string bigImg = ShareFileManager.SaveImage(shopImg);
                // The thumbnail is built from the saved big image's path, using the strategy's two
                // border sizes and the "s." argument. If this throws, the big image is already
                // saved but neither path reaches the view.
                string smallImg = ShareFileManager.SaveSmallImage(bigImg,strategy.ThumbImgBigBorder,strategy.ThumbImgSmallBorder,"s.");

                PropertyBag["bigImgPath"] = bigImg ;
                PropertyBag["smallImgPath"] = smallImg;


            }
            catch (Exception ex)
            {
                PropertyBag["saveError"] = ex.Message;
            }
        }


        public void SaveShopImage()
        { 
            
        }


        #endregion ShopPhoto

       

    }
}
