/*
 * Saves uploaded files and thumbnails under the site root. Save checks the extension against the
 * shop strategy from StrategyManager. It then asks BuildFileName for a site-relative URL, which
 * also creates the folder on disk, writes the file to the mapped path and returns that URL.
 * SaveSmallImage takes such a URL, writes a JPEG thumbnail beside the source with a prefix added
 * to the file name, and returns the matching prefixed URL.
 */
using System;
using System.IO;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using SiteAPI;
using SiteAPI.Model;
using SiteAPI.Helper;

namespace GalviVex.Models.Business
{
    public class ShareFileManager
    {
        public static string Save(HttpPostedFile file, string saveType)
        {
            // Only the extension of the client-supplied name is used; the save path comes entirely
            // from BuildFileName.
            FileInfo info = new FileInfo(file.FileName);
            // 只保存商家策略允许的扩展名，站点目录中不留可执行的文件
            if (!IocContainer.Instance.Resolve<StrategyManager>().GetShopStrategy().IsAllowImageExtension(info.Extension))
            {
                throw new SiteException("上传文件类型有误");
            }
            string savePath = BuildFileName(saveType, info.Extension);
            file.SaveAs(SiteContext.Current.Server.MapPath(savePath));
            return savePath;
        }

        /// <summary>
        /// 保存图片文件，图片类型为Img
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static string SaveImage(HttpPostedFile file)
        {
            return Save(file, "Img");
        }

        public static string SaveSmallImage(string filePath, int width, int height)
        {
            // Uses the prefix "s.", so pic.jpg gets a thumbnail named s.pic.jpg in the same
            // folder.
            return SaveSmallImage(filePath, width, height, "s.");
        }
        /// <summary>
        /// 创建长宽互动小图
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="bigBorder"></param>
        /// <param name="smallBorder"></param>
        /// <param name="pre"></param>
        /// <returns></returns>
        public static string SaveSmallImage(string filePath, int bigBorder, int smallBorder, string pre)
        { 
            string source=SiteContext.Current.Server.MapPath(filePath);
            FileInfo info=new FileInfo(source);
            string dest = Path.Combine(info.DirectoryName, pre + info.Name);
            Image image = Image.FromFile(source);

            // Both sides start at bigBorder and the shorter side gets smallBorder. With bigBorder
            // 120 and smallBorder 90, an 800x600 image gives 120x90 and a 600x800 one gives
            // 90x120; a square image is treated like a portrait one.
            int newWidth = bigBorder;
            int newHeight = bigBorder;
            if (image.Width > image.Height)
            {
                newHeight = smallBorder;
            }
            else
            {
                newWidth = smallBorder;
            }
            Image sImg = image.GetThumbnailImage(newWidth, newHeight,
              new Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero);

            // The thumbnail is always written as JPEG, whatever the source extension.
            sImg.Save(dest, ImageFormat.Jpeg);

            image.Dispose();
            sImg.Dispose();


            // The returned URL mirrors dest by prefixing only the last path segment: /a/b/pic.jpg
            // with "s." becomes /a/b/s.pic.jpg.
            string[] urls=filePath.Split('/');
            int lastIndex = urls.Length - 1;
            urls[lastIndex] = pre + urls[lastIndex];
            return string.Join("/",urls);
        }
        /// <summary>
        /// 缩略图处理
        /// </summary>
        /// <returns></returns>
        public static bool ThumbnailCallback()
        {
            // Passed as the abort delegate that GetThumbnailImage requires.
            return true;
        }

        /// <summary>
        /// 保存数据文件，类型为data
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static string SaveData(HttpPostedFile file)
        {
            return Save(file, "data");
        }

        /// <summary>
        /// 创建文件名。
        /// </summary>
        /// <remarks>
        /// 规则：站点根目录/UpLoad/Share/保存文件的类型/年/月/用户编号.时间扩展名。
        /// </remarks>
        /// <param name="saveType"></param>
        /// <param name="extType"></param>
        /// <returns></returns>
        public static string BuildFileName(string saveType, string extType)
        {
            if (extType == string.Empty||extType==null)
            {
                extType = "unknow";
            }
            SiteContext ct = SiteContext.Current;
            User u = SiteContext.CurrentUser;
            DateTime now = DateTime.Now;

            string url = String.Format("{0}/UpLoad/Share/{1}/{2}/{3}",
                SiteGlobal.CurrentSiteRoot, saveType, now.Year, now.Month);
            // The folder is created on the first upload of each type in each month, so SaveAs
            // never writes into a missing directory.
            string path = ct.RailsContext.Server.MapPath(url);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // extType already carries the dot from FileInfo.Extension. So user id U at 14:30:05
            // uploading a .png gets U.143005.png in the current year/month folder.
            string fileName = string.Format("{0}.{1}{2}", u.UserId, now.ToString("HHmmss"), extType);
            url = string.Format("{0}/{1}",url,fileName);
            return url;
        }
    }
}
