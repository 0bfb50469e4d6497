/*
 * Edits the signed-in user's home region, signature and birth date. InitializeSkin fills the form
 * from the stored user, turning the stored signature back into editable text with FormatPostDeCode
 * and the region with HtmlDecode. UpdateButton_Click copies the form values onto a freshly fetched
 * user, FormatUser encodes them, and then the user is saved and its cache cleared.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
    /// <summary>
    /// 更改用户个人信息
    /// </summary>
    public class PersonalDetails : BaseSkin
    {
        #region 声明控件
        /// <summary>
        /// 来自地区
        /// </summary>
        protected System.Web.UI.WebControls.TextBox ComeFrom;
        /// <summary>
        /// 更新按钮
        /// </summary>
        protected NewButton UpdateButton;
        /// <summary>
        /// 个性签名
        /// </summary>
        protected UBBTextBox Sign;
        /// <summary>
        /// 日期选择控件
        /// </summary>
        protected DatePicker BirthDate;
        /// <summary>
        /// 提示控件
        /// </summary>
        protected Prompts ShowMessage;
        #endregion

        private string skinfilename = "User/PersonalDetails.ascx";

        /// <summary>
        /// 构造函数，实现界面创建
        /// </summary>
        public PersonalDetails()
        {
            if (SkinFilename == null)
                SkinFilename = skinfilename;
        }

        /// <summary>
        /// 初始化皮肤。
        /// </summary>
        /// <param name="skin">当前皮肤对象</param>
        protected override void InitializeSkin(Control skin)
        {
            User u = Users.GetUser();
            ShowMessage = skin.FindControl("ShowMessage") as Prompts;
            ComeFrom = skin.FindControl("ComeFrom") as System.Web.UI.WebControls.TextBox;
            UpdateButton = skin.FindControl("UpdateButton") as NewButton;
            UpdateButton.Click += new EventHandler(UpdateButton_Click);
            Sign = skin.FindControl("Sign") as UBBTextBox;
            // The support folder is set to the site path, as MessageSend also does.
            Sign.SupportFolder = Globals.Path;
            // The stored signature is kept in FormatPost form; decoding it here lets the user edit
            // the original text.
            Sign.Text = Formatter.FormatPostDeCode(u.Sign);
            ComeFrom.Text = Formatter.HtmlDecode(u.ComeFrom);

            BirthDate = skin.FindControl("BirthDate") as DatePicker;
            // The birth date is shown as stored, with no conversion.
            BirthDate.SelectedDate = u.BirthDate;

        }

        /// <summary>
        /// 更新按钮事件处理
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件参数</param>
        private void UpdateButton_Click(object sender, EventArgs e)
        {
            // A fresh user is fetched, and only the region, signature and birth date are replaced.
            User u = Users.GetUser();
            u.ComeFrom = ComeFrom.Text;
            u.Sign = Sign.Text;
            // The birth date is taken as-is from the picker, with no range check.
            u.BirthDate = BirthDate.SelectedDate;
            u = FormatUser(u);
            Users.UpdateUser(u);
            Users.ClearUserCache(u);
            ShowMsg("修改成功", "你的个人细节已更新", true);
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
        }

        /// <summary>
        /// 格式化用户对象
        /// </summary>
        /// <param name="user">用户对象</param>
        /// <returns>格式化后用户对象</returns>
        private User FormatUser(User user)
        {
            user.ComeFrom = Formatter.HtmlEncode(user.ComeFrom);
            // The signature gets the same FormatPost treatment as message text, and the region
            // gets HtmlEncode; InitializeSkin reverses both when it fills the form.
            user.Sign = Formatter.FormatPost(user.Sign);
            return user;
        }
    }
}
