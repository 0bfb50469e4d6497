/*
 * Lets a signed-in user upload files to the current board and keeps the uploaded attachments in a
 * session list. The list's key is the UploadID query value. InitializeSkin finds the skin
 * controls, wires the upload button, checks the upload permission and binds. On click, Upfile
 * passes each posted file to AddAttachment, which checks the extension and size and saves the file
 * under a generated name, adding a watermark to images when enabled. Each saved file is recorded
 * through Attachments.CreateAttachment, added to the session list and given an [UPLOAD] tag in
 * InsertContent. DataBind then shows the session list as links.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
    /// <summary>
    /// AddAttachments 的摘要说明。
    /// </summary>
    public class AddAttachments : BaseSkin
    {
        // 模板控件
        protected Repeater FileToUploadRepeater;
        protected Repeater ListFile;
        protected NewButton UpfileButton;
        protected System.Web.UI.WebControls.Button btnUpload;

        protected TextBox FileList;
        protected TextBox InsertContent;

        BoardContext bc;

        string skinfilename = "AddAttachments.ascx";
        /// <summary>
        /// Session key under which this upload page's attachment list is stored; read once in the
        /// constructor so Upfile and DataBind use the same key.
        /// </summary>
        string UploadID;
        public AddAttachments()
        {
            // The default skin file is only used when no skin file was assigned already.
            if (SkinFilename == null)
                SkinFilename = skinfilename;

            bc = BoardContext.Current;
            UploadID = bc.Context.Request.QueryString["UploadID"];
        }
        protected override void InitializeSkin(Control skin)
        {
            FileList = skin.FindControl("FileList") as TextBox;
            InsertContent = skin.FindControl("InsertContent") as TextBox;
            btnUpload = skin.FindControl("btnUpload") as System.Web.UI.WebControls.Button;
            UpfileButton = skin.FindControl("UpfileButton") as NewButton;
            // The handler must be attached here so a postback click reaches Upfile.
            UpfileButton.Click += new EventHandler(UpfileButton_Click);
            FileToUploadRepeater = skin.FindControl("FileToUploadRepeater") as Repeater;
            ListFile = skin.FindControl("ListFile") as Repeater;

            BoardPermissions.AccessCheck(Permission.Upfile);

            DataBind();
        }

        private void UpfileButton_Click(object sender, EventArgs e)
        {
            // Request.Files holds every file input posted, so one click processes all of them;
            // rebinding afterwards shows the list including the new files.
            Upfile(bc.Context.Request.Files);
            DataBind();
        }

        public override void DataBind()
        {
            // With no list stored yet under the key, ListFile and FileList are left as they are.
            if (bc.Context.Session[UploadID] != null)
            {
                ArrayList alist = (ArrayList)bc.Context.Session[UploadID];
                ListFile.DataSource = alist;
                ListFile.DataBind();

                // FileList is rebuilt from empty on each bind so repeated binds do not duplicate
                // entries.
                FileList.Text = "";
                // A float divisor keeps the fractional part, e.g. 1536 bytes / 1024 shows as 1.5
                // KB.
                float i = 1024;
                foreach (Attachment at in alist)
                {
                    // The icon is picked by the extension stored in FileType, and the link points
                    // to the download path plus the generated stored name.
                    FileList.Text += "<br><img src='" + Globals.SkinPath + "/Images/AttachmentIcons/" + at.FileType + ".png' align='absmiddle' vspace='3'>&nbsp;<a href='" + Globals.DownLoadFilesPath + at.FileName + "' class='SmlLinks' target='_blank'>" + at.FileName + "</a> (" + at.FileSize / i + "KB)";
                }
            }

            // A one-element array makes the repeater render its item template exactly once, giving
            // a single upload row.
            FileToUploadRepeater.DataSource = new object[1];
            FileToUploadRepeater.DataBind();
        }

        /// <summary>
        /// 此函数为上传附件
        /// </summary>
        /// <param name="attachments"></param>
        private void Upfile(HttpFileCollection attachments)
        {
            ArrayList alist;
            // Reusing the stored list lets uploads from earlier postbacks with the same UploadID
            // accumulate.
            if ((ArrayList)bc.Context.Session[UploadID] != null)
                alist = (ArrayList)bc.Context.Session[UploadID];
            else
                alist = new ArrayList();

            // Cleared first so only files saved in this request produce insert tags.
            InsertContent.Text = "";
            string username = Users.GetUser().UserName;
            int userid = Users.GetUser().UserID;
            for (int i = 0; i < attachments.Count; i++)
            {
                // 创建一个附件
                Attachment upfile = AddAttachment(attachments[i]);
                // AddAttachment returns null for empty file inputs, which are skipped.
                if (upfile != null)
                {
                    upfile.UserName = username;
                    upfile.UserID = userid;
                    upfile.BoardID = bc.BoardID;
                    //保存附件信息
                    int attachmentid = Attachments.CreateAttachment(upfile);

                    // The id returned by CreateAttachment is kept on the attachment held in the
                    // session list.
                    upfile.FileID = attachmentid;

                    alist.Add(upfile);

                    // For example, FileType "jpg" and stored name UID_42_<time>_<code>.jpg append
                    // "[UPLOAD=jpg]" + download path + that name + "[/UPLOAD]" on a new line.
                    InsertContent.Text += "\r\n[UPLOAD=" + upfile.FileType + "]" + Globals.DownLoadFilesPath + upfile.FileName + "[/UPLOAD]";
                }
            }

            // The list is stored back even when nothing was added, so a newly created list is kept
            // for the next bind.
            bc.Context.Session[UploadID] = alist;
        }

        /// <summary>
        /// 增加一个附件
        /// </summary>
        /// <param name="attachment"></param>
        /// <returns></returns>
        private Attachment AddAttachment(HttpPostedFile attachment)
        {
            // 提交的文件不为空值时
            if (attachment != null && attachment.ContentLength > 0)
            {
                //取得文件名
                string fnames = attachment.FileName;
                // The last dot-separated piece is taken as the type, e.g. "photo.JPG" gives "JPG";
                // a name without a dot yields the whole name.
                string[] fs = fnames.Split('.');
                string FileType;
                try
                {
                    FileType = fs[fs.Length - 1].ToString();
                }
                catch
                {
                    return null;
                }

                //验证文件的扩展名
                if (!ValidateAttachmentType(FileType))
                {
                    // Throwing here stops Upfile's loop, so any later files in the same post are
                    // not processed.
                    throw new BoardException(BoardExceptionType.FileExtension);
                }

                // 创建一个文件对象
                HttpPostedFile file = attachment;
                //保存文件
                int FileSize = file.ContentLength;
                // 控制附件大小
                if (FileSize / 1024 > 500)
                {
                    throw new BoardException(BoardExceptionType.FileSizeMax);
                }
                // Unlike FileType, NExt keeps the leading dot, which is the form IsImage and
                // ImageType compare against.
                string NExt = Path.GetExtension(file.FileName);
                // The stored name is "UID_" + user id + timestamp to the second + a 6-character
                // random code + extension; the client's own file name is not kept on disk.
                string Namess = "UID_" + Users.GetUser().UserID + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Globals.GetRandomCode(6, 6, false, true, false, true) + NExt; // 获得文件名称
                string FilePath = Globals.UploadFilesPath;
                SysConfig config = Globals.SysConfig();

                bool isAddWatermark = true;
                bool isImageWatermark = true;
                // A WartermarkType of "0" turns watermarking off; other values choose between the
                // two branches at the watermark step.
                if (config.WartermarkType == "0")
                    isAddWatermark = false;
                else if (config.WartermarkType == "1")
                    isImageWatermark = true;
                else
                    isImageWatermark = false;

                //内容形式
                //文本
                string text = config.WartermarkText;
                string textFamily = config.WartermarkTextFamily;
                int textSize = config.WartermarkTextSize;
                Watermark watemark = new Watermark();
                FontStyle textStyle = watemark.Style(config.Blod, config.Italic, config.Strikeout, config.Underline);
                Color textColor = watemark.StringToRGB(config.WatermarkTextColor);
                int textTransparent = config.WartermarkAlpha;
                bool useShadow = config.UseShadow;
                Color textShadowColor = watemark.StringToRGB(config.WatermarkTextShadowColor);
                int textShadowTransparent = 1;
                int pictureTransparent = config.WartermarkAlpha;
                //位置
                int position = config.WartermarkPosOn;
                int margin = config.WartermarkCuteWidth;
                //图像
                string picturePath = config.WartermarkImagePath;
                // A leading slash is removed so joining with Globals.Physical and "\\" gives a
                // single separator, e.g. "/img/wm.png" becomes Physical + "\\img/wm.png".
                if (picturePath.StartsWith("\\") || picturePath.StartsWith("/")) picturePath = picturePath.Remove(0, 1);
                string pictureAbsolutePath = Globals.Physical + "\\" + picturePath;
                //使用流进行处理
                bool isUseStream = true;

                // Tracks whether the upload is already on disk, so the watermark path deletes it
                // before writing and the plain path does not save twice.
                bool isAlreadySave = false;
                //先保存原图片
                if (!isUseStream)
                {
                    file.SaveAs(FilePath + Namess);
                    isAlreadySave = true;
                }

                // Only extensions listed by IsImage are watermarked, and only when watermarking is
                // enabled; all other files are saved unchanged.
                if (IsImage(NExt) && isAddWatermark != false)
                {
                    //打水印
                    try
                    {
                        System.Drawing.Image image = null;
                        System.Drawing.Image img = null;
                        if (!isUseStream)
                            img = System.Drawing.Image.FromFile(FilePath + Namess);
                        else
                            img = System.Drawing.Image.FromStream(file.InputStream);
                        if (isImageWatermark)
                            image = watemark.TextWatermark(img, text, textFamily, textSize, textColor, textStyle, textTransparent, useShadow, textShadowColor, textShadowTransparent, pictureTransparent, position, margin);
                        else
                        {
                            //图片水印
                            System.Drawing.Image pic = new Bitmap(pictureAbsolutePath);
                            image = watemark.ImgWatermark(img, pic, pictureTransparent, position, margin);
                            // Source images are disposed before the composed image is written in
                            // the format chosen by ImageType.
                            pic.Dispose();
                        }
                        img.Dispose();
                        if (isAlreadySave) File.Delete(FilePath + Namess);
                        image.Save(FilePath + Namess, ImageType(NExt));
                        image.Dispose();
                    }
                    catch
                    {
                        // Any decode or drawing failure, such as non-image content with an image
                        // extension, becomes AttachmentWatermarkError and no Attachment is
                        // returned.
                        throw new BoardException(BoardExceptionType.AttachmentWatermarkError);
                    }
                }
                else
                {
                    //不打水印
                    if (!isAlreadySave)
                        file.SaveAs(FilePath + Namess);
                }

                file = null; // 清空file对象
                Attachment up = new Attachment();
                up.FileName = Namess;
                // The recorded size is the posted length, not the size of the watermarked file.
                up.FileSize = FileSize;
                up.FileType = FileType;
                return up;
            }
            else
                return null;
        }
        /// <summary>
        /// 文件类型
        /// </summary>
        /// <param name="FileExtension"></param>
        /// <returns></returns>
        public static ImageFormat ImageType(string FileExtension)
        {
            // Jpeg is the default for any extension not listed; the match ignores case, so ".JPEG"
            // falls through to Jpeg.
            ImageFormat imageType = ImageFormat.Jpeg;
            switch (FileExtension.ToLower())
            {
                case ".jpg":
                    imageType = ImageFormat.Jpeg;
                    break;

                case ".gif":
                    imageType = ImageFormat.Gif;
                    break;

                case ".png":
                    imageType = ImageFormat.Png;
                    break;

                case ".bmp":
                    imageType = ImageFormat.Bmp;
                    break;

                case ".tif":
                    imageType = ImageFormat.Tiff;
                    break;

                case ".wmf":
                    imageType = ImageFormat.Wmf;
                    break;

                case ".ico":
                    imageType = ImageFormat.Icon;
                    break;
            }
            return imageType;
        }

        /// <summary>
        /// 是否是自动水印的图片
        /// </summary>
        /// <param name="FileType"></param>
        /// <returns></returns>
        public static bool IsImage(string FileType)
        {
            // Entries carry a leading dot and the match ignores case, so ".PNG" is true but "png"
            // is false.
            string[] customtype = { ".jpg", ".gif", ".png", ".bmp", ".tiff", ".wmf", ".ico" };
            foreach (string t in customtype)
                if (t.Trim().ToLower() == FileType.ToLower())
                    return true;
            return false;
        }

        /// <summary>
        /// 验证扩展名是否为可以上传的扩展名
        /// </summary>
        /// <param name="rawExtension"></param>
        /// <returns></returns>
        public static bool ValidateAttachmentType(string rawExtension)
        {
            // The forbidden list is checked first and wins over the allowed list; comparison is
            // without a dot and ignores case, so "ASPX" is rejected.
            const string forbidExtension = "asp|aspx|ascx|jsp|php";
            string forbiddenExtensions = forbidExtension;
            foreach (string t in forbiddenExtensions.Split('|'))
                if (t.Trim().ToLower() == rawExtension.ToLower())
                    return false;

            string otherExtension = "rar|zip|cab|jpg|gif|png|mpg|mpeg|avi|wmv|wma|mp3|ra|rm|sql|txt";

            string[] allowTypes;
            try
            {
                // The allowed types come from the pipe-separated UpFileType setting; if reading or
                // splitting it throws, for example on a null value, the built-in list below is
                // used.
                allowTypes = Globals.SysConfig().UpFileType.Split('|');
            }
            catch
            {
                allowTypes = otherExtension.Split('|');
            }

            // Any extension not in the allowed list is refused.
            foreach (string t in allowTypes)
                if (t.Trim().ToLower() == rawExtension.ToLower())
                    return true;
            return false;
        }
    }
}
