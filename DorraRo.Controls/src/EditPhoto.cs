using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DorraRo.Components;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;

namespace DorraRo.Controls
{
	/// <summary>
	/// 更改信息中的头像设置控件
	/// </summary>
	public class EditPhoto : BaseSkin
	{

        #region 声明控件
        /// <summary>
        /// 头像设置控件
        /// </summary>
        protected NewButton UpdateButton;

        /// <summary>
        /// 声明控件
        /// </summary>
        protected System.Web.UI.WebControls.TextBox URLPhoto, HeadWidth, HeadHeight;
        /// <summary>
        /// 声明头像
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputFile PhotoUpload;
        /// <summary>
        /// 声明头像图片文件
        /// </summary>
        protected System.Web.UI.WebControls.Image UserPhoto;
        /// <summary>
        /// 显示没有头像
        /// </summary>
        protected System.Web.UI.WebControls.Literal NoFile;
        /// <summary>
        /// 显示提示信息
        /// </summary>
        protected Prompts ShowMessage;
        #endregion

        /// <summary>
        /// Loaded in the constructor and reused by the click handler. The values saved are this
        /// object's values plus the changes from the form.
        /// </summary>
        private User u;
        private string skinfilename = "User/EditPhoto.ascx";

        /// <summary>
        /// 构析函数，创建界面。
        /// </summary>
        public EditPhoto()
        {
            if (SkinFilename == null)
                SkinFilename = skinfilename;
            // The user is fetched at construction, so u is already set when InitializeSkin and the
            // click handler run.
            u = Users.GetUser();
        }

        /// <summary>
        /// 初始化皮肤。
        /// </summary>
        /// <param name="skin">当前皮肤对象</param>
		protected override void InitializeSkin(Control skin)
		{
            URLPhoto = skin.FindControl("URLPhoto") as System.Web.UI.WebControls.TextBox;
            HeadWidth = skin.FindControl("HeadWidth") as System.Web.UI.WebControls.TextBox;
            HeadHeight = skin.FindControl("HeadHeight") as System.Web.UI.WebControls.TextBox;
            UpdateButton = skin.FindControl("Update") as NewButton;
            UserPhoto = skin.FindControl("UserPhoto") as System.Web.UI.WebControls.Image;
            NoFile = skin.FindControl("NoFile") as System.Web.UI.WebControls.Literal;
            // Hidden by default. The first-request branch below shows it only when the user has no
            // avatar.
            NoFile.Visible = false;
            ShowMessage = skin.FindControl("ShowMessage") as Prompts;
            PhotoUpload = skin.FindControl("PhotoUpload") as System.Web.UI.HtmlControls.HtmlInputFile;
            UpdateButton.Click += new EventHandler(UpdateButton_Click);
            
            // On postbacks the displayed image is not set here; ShowMsg refreshes it after each
            // click instead.
            if(!Page.IsPostBack)
            {
                HeadWidth.Text = u.HeadWidth.ToString();
                HeadHeight.Text = u.HeadHeight.ToString();
                // Both null and empty count as having no avatar.
                if (u.HeadFile == null || u.HeadFile == "" || u.HeadFile == string.Empty)
                {
                    UserPhoto.Visible = false;
                    NoFile.Visible = true;
                }
                else
                {
                    UserPhoto.ImageUrl = u.HeadFile;
                    UserPhoto.Width = u.HeadWidth;
                    UserPhoto.Height = u.HeadHeight;
                }
            } 
		}

        /// <summary>
        /// 上传附件并返回用户头像路径
        /// </summary>
        /// <param name="attachment">待上传的头像如文件</param>
        /// <returns>UserPhoto路径+文件名+扩展名，文件名=帐号ID，扩展名从传到文件中获取</returns>
        private Attachment Upfile(HttpPostedFile attachment)
        {
            // A null result means the posted file was missing or empty, and that is reported as an
            // upload error.
            Attachment a = AddAttachment(attachment);
            if (a == null)
                throw new BoardException(BoardExceptionType.UploadAttachmentError);
            return a;
        }

        /// <summary>
        /// 添加附件。
        /// </summary>
        /// <param name="attachment">待添加的附件。</param>
        /// <returns>附件一个对象。</returns>
        private Attachment AddAttachment(HttpPostedFile attachment)
        {
            // Returns null for a missing or zero-length file; Upfile turns that into an exception.
            if (attachment != null && attachment.ContentLength > 0)
            {
                string fileNameRaw = attachment.FileName;
                // The extension is the text after the last dot, so "me.photo.PNG" gives "PNG". A
                // name with no dot yields the whole name, which then fails the type check.
                string[] extensionArray = fileNameRaw.Split('.');
                string fileExtension;
                try
                {
                    fileExtension = extensionArray[extensionArray.Length - 1].ToString();
                }
                catch
                {
                    throw new BoardException(BoardExceptionType.UploadAttachmentError);
                }
                // Checked without the dot, against the deny and allow lists in
                // ValidateAttachmentType.
                if (!ValidateAttachmentType(fileExtension))
                    throw new BoardException(BoardExceptionType.NotHeadFile);

                HttpPostedFile mFile = attachment;
                //附件文件大小
                int mFileLength = mFile.ContentLength;

                // The size is compared in whole kilobytes using integer division. For example,
                // 513,023 bytes gives 500 and passes, while 513,024 bytes gives 501 and is
                // rejected.
                if (mFileLength/1024 > 500)
                    throw new BoardException(BoardExceptionType.FileSizeMax);
                //----扩展名(.xxx)
                string mFileExtension = System.IO.Path.GetExtension(mFile.FileName);
                //----存储后的文件名
                string ImageFileName = "ID_" + u.UserID + mFileExtension;
                //----将文件保存下来
                string myPhysicalServerFileName = Globals.Physical + "UserPhoto/";
                try
                {
                    // Decoding the stream as an image refuses content that cannot be read as an
                    // image even when the extension passes. The picture is then re-encoded rather
                    // than copied byte for byte.
                    using (System.Drawing.Image UploadImage = System.Drawing.Image.FromStream(mFile.InputStream))
                    {
                        // The target is UserPhoto/ID_<UserID><extension>. For example, user 42
                        // uploading "me.PNG" writes "ID_42.PNG" in PNG format.
                        UploadImage.Save(myPhysicalServerFileName + ImageFileName, ImageType(mFileExtension));
                    }
                }
                catch
                {
                    // Any failure to decode or save the image is reported as UploadImageError.
                    throw new BoardException(BoardExceptionType.UploadImageError);
                }
                //----将mFile对象用null代替归还内存
                mFile = null;

                // FileName holds only the stored name without the folder. FileType is the
                // extension without its dot.
                Attachment att = new Attachment();
                att.FileName = ImageFileName;
                att.FileSize = mFileLength;
                att.FileType = fileExtension;
                return att;
            }
            else
                return null;
        }

        /// <summary>
        /// 根据不同的扩展名返回不同的图片格式
        /// </summary>
        /// <param name="FileExtension">原始的扩展名Jpg/Gif/Bmp</param>
        /// <returns>ImageFormat格式的图片类型</returns>
        public static ImageFormat ImageType(string FileExtension)
        {
            //根据扩展名判断图，不同的扩展名返回不同类型的图片格式
            ImageFormat ResultImageFormat = ImageFormat.Jpeg;
            // Compared in lower case, with the dot. Any extension not listed, such as ".jpeg",
            // keeps the Jpeg default.
            switch (FileExtension.ToLower())
            {
                case ".jpg":
                    ResultImageFormat = ImageFormat.Jpeg;
                    break;
                case ".gif":
                    ResultImageFormat = ImageFormat.Gif;
                    break;
                case ".png":
                    ResultImageFormat = ImageFormat.Png;
                    break;
                case ".bmp":
                    ResultImageFormat = ImageFormat.Bmp;
                    break;
                case ".tif":
                    ResultImageFormat = ImageFormat.Tiff;
                    break;
                case ".wmf":
                    ResultImageFormat = ImageFormat.Wmf;
                    break;
                case ".ico":
                    ResultImageFormat = ImageFormat.Icon;
                    break;
            }
            return ResultImageFormat;
        }

        /// <summary>
        /// 判断附件是否为图片
        /// </summary>
        /// <param name="FileType">原始文件名.gif/.jpg/.bmp等</param>
        /// <returns>布尔型的值</returns>
        public static bool IsImage(string FileType)
        {
            // Expects the extension with its dot and compares case-insensitively, so ".PNG"
            // matches ".png".
            string[] ImageExtension = new string[] { ".jpg", ".gif", ".png", ".bmp", ".tiff", ".wmf", ".ico"  };
            foreach (string Extension in ImageExtension)
            {
                if (Extension.Trim().ToLower() == FileType.ToLower())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Represents a decision about the validity of an attachment based
        /// on the request context and the specific file type extension.
        /// </summary>
        public static bool ValidateAttachmentType(string rawExtension)
        {
            // The deny list is checked before the allow list, and anything on neither list is
            // refused, so only gif, bmp, jpe, jpeg, png and jpg pass. The input has no dot: "JPG"
            // passes and ".jpg" does not.
            string prohibit = "asp|aspx|ascx|jsp|php";
            //禁止扩展名 - 添加新类型的扩展名时加到这里。
            foreach (string s in prohibit.Split('|'))
                if (s.Trim().ToLower() == rawExtension.ToLower())
                    return false;
            string allow = "gif|bmp|jpe|jpeg|png|jpg";
            //允许扩展名 - 添加新类型的扩展名时加到这里。
            foreach (string s in allow.Split('|'))
                if (s.Trim().ToLower() == rawExtension.ToLower())
                    return true;
            return false;
        }

        /// <summary>
        /// 显示提示信息
        /// </summary>
        /// <param name="Title">标题</param>
        /// <param name="Message">消息</param>
        /// <param name="Success">是否成功</param>
        private void ShowMsg(string Title, string Message, bool Success)
        {
            ShowMessage.Title = Title;
            ShowMessage.Message = Message;
            ShowMessage.Success = Success;
            ShowMessage.Visible = true;
            // The image URL is read again through Users.GetUser, while width and height come from
            // u. After a refused size, u still holds the old size, so the old size is shown.
            UserPhoto.ImageUrl = Users.GetUser().HeadFile;
            UserPhoto.Width = u.HeadWidth;
            UserPhoto.Height = u.HeadHeight;
        }

        /// <summary>
        /// 更新按钮事件处理
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件参数</param>
        private void UpdateButton_Click(object sender, EventArgs e)
        {
            string URLPhotoFile = URLPhoto.Text;
            string MyPhotoFile = "";
            bool Img = false;
            int headheight = 120, headwidth = 120;
            try
            {
                headheight = Int32.Parse(HeadHeight.Text);
                headwidth = Int32.Parse(HeadWidth.Text);
                // Both sides must be between 1 and 120 inclusive. For example, 120x80 passes,
                // while 121x80 or 0x80 is refused.
                if ((headheight > 120 || headwidth > 120) || (headheight < 1 || headwidth < 1))
                {
                    ShowMsg("头像大小错误", "论坛头像大小超出允许范围!!!", false);
                    return;
                }
            }
            catch 
            {
                // Reached when either box is empty or not an integer, because Int32.Parse throws
                // in that case.
                ShowMsg("头像大小错误", "输入的头像大小错误!!!", false);
                return;
            }
            
            // An uploaded file takes precedence over the URL box. Upfile throws BoardException on
            // a bad type, size or image, and that exception is not caught here.
            if (PhotoUpload.PostedFile.ContentLength > 0)
            {
                URLPhotoFile = Globals.Path + "/UserPhoto/" + Upfile(PhotoUpload.PostedFile).FileName;
                Img = true;
            }
            else if (URLPhotoFile.ToLower() != "http://" && URLPhotoFile.ToLower().StartsWith("http://"))
            {
                Img = true;
                MyPhotoFile = URLPhotoFile;
            }

            // When neither an upload nor a URL was given, the avatar file stays as it is and only
            // the size below is saved.
            if (Img)
            {
                string[] imgfiletype = URLPhotoFile.Split('.');
                string filetype;
                try
                {
                    filetype = imgfiletype[imgfiletype.Length - 1].ToString();
                }
                catch
                {
                    ShowMsg("头像格试", "非法的头像图片文件，图片格式错误。!!!", false);
                    return;
                }

                if (!ValidateAttachmentType(filetype))
                {
                    ShowMsg("头像格试", "非法的头像图片文件，图片格式错误。!!!", false);
                    return;
                }

                // The stored path is HTML-encoded by FormatUser before the save.
                u.HeadFile = URLPhotoFile;
                u = FormatUser(u);
            }
            // The size is saved even when the avatar file is unchanged.
            u.HeadHeight = headheight;
            u.HeadWidth = headwidth;
            Users.UpdateUser(u);
            Users.ClearUserCache(u);
            ShowMsg("更新成功", "论坛头像已更新成功!!!", true);
        }

        /// <summary>
        /// 格式化用户对象。
        /// </summary>
        /// <param name="user">用户对象。</param>
        /// <returns>格式化后的用户对象。</returns>
        private User FormatUser(User user)
        {
            user.HeadFile = Formatter.HtmlEncode(user.HeadFile);
            return user;
        }
    }

}
