/*
 * Renders a UBB markup editor as one block of HTML. The block holds a style block, a client
 * script, a two-row toolbar of buttons and drop-down lists, and a textarea whose id and name are
 * the control's ID. CreateChildControls builds the whole block through WriteEditor into a single
 * LiteralControl. The toolbar pieces come from GetButton, GetDroupDownList and the separator
 * helpers, which prefix element ids and CSS classes with ID and image paths with SupportFolder.
 * The content lives in view state under "Text", and on postback LoadPostData copies the posted
 * textarea value back into it, which depends on OnPreRender registering the control for post data.
 * OnInit throws unless the control sits inside a server form, and OnLoad throws unless it has an
 * ID.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Text;
using System.Drawing.Design;

namespace DorraRo.Controls
{
    /// <summary>
    /// 基于 DorraRo UBB编辑器。
    /// </summary>
    [ToolboxData("<{0}:UBBTextBox runat=server></{0}:UBBTextBox>"), Description("基于 DorraRo UBB编辑器。"), ValidationProperty("Text")]
    public class UBBTextBox : Control, IPostBackDataHandler, INamingContainer, IPostBackEventHandler
    {
        /// <summary>
        /// Base URL put in front of every toolbar image, the smiley popup page and the help dialog
        /// path. It is held in a plain field, not view state, so it must be set again on each
        /// request.
        /// </summary>
        private string supportFolder;
        /// <summary>
        /// Backing fields for Rows and Cols. They are also plain fields, so their values are not
        /// carried across postbacks.
        /// </summary>
        private string row;
        private string col;

        public UBBTextBox()
        {
        }

        public string SupportFolder
        {
            get
            {
                return this.supportFolder;
            }
            set
            {
                this.supportFolder = value;
            }
        }

        #region Important Properties
        /// <summary>
        /// Maps a missing or null view state entry to an empty string, so LoadPostData can call
        /// Equals on it and WriteTextarea can encode it without a null check.
        /// </summary>
        private string ViewStateText
        {
            get
            {
                object s = ViewState["Text"];
                return ((s == null) ? "" : (string)s);
            }
        }

        /// <summary>
        /// 获取或设置编辑器中的内容，输出前将经过一些整理。
        /// </summary>
        [
            Category("输出"),
            Description("获取或设置编辑器中的内容，输出前将经过一些整理。"),
        ]
        public string Text
        {
            // Returns the stored value unchanged. A never-set or null Text reads back as an empty
            // string through ViewStateText.
            get
            {
                string s = ViewStateText;
                return (s);
            }
            set
            {

                // Null is stored as given, and ViewStateText turns it back into an empty string
                // when it is read.
                ViewState["Text"] = value;
            }
        }

        #endregion

        #region Event Handlers
        // 定义EventHandler delegate对象和私有的属性来保持当EditorToolBar中的保存按钮被点击时事件处理方法的列表
        private EventHandler SaveClickHandler;

        // 为保存我们registering的delegate方法设置一个私有的event处理器属性
        public event EventHandler SaveClick
        {
            // Handlers are combined into the private delegate, so OnSaveClick invokes exactly the
            // list built by these two accessors.
            add
            {
                SaveClickHandler += value;
            }
            remove
            {
                SaveClickHandler -= value;
            }
        }

        // Save按钮提交的事件处理器
        protected virtual void OnSaveClick(EventArgs e)
        {
            // 判断handlers 是否被指定(非空)
            if (SaveClickHandler != null)
            {
                // 调用任何被注册的外部事件处理方法
                SaveClickHandler(this, e);
            }
        }
        #endregion

        #region IPostBackEventHandler members

        /// <summary>
        /// Only the argument "Save" raises SaveClick, with empty event arguments. Any other
        /// argument, including null, matches no case and is ignored.
        /// </summary>
        public virtual void RaisePostBackEvent(string eventArgument)
        {
            switch (eventArgument)
            {
                case "Save":
                    OnSaveClick(EventArgs.Empty);
                    break;
            }
        }
        #endregion

        #region IPostBackDataHandler members
        //---对编辑器的表单变量检索支持的实现.

        // 因为我们不需要操作服务器上的数据后改变UI上的表单变量数据,所以这里实现的方法是一个空方法.
        public void RaisePostDataChangedEvent()
        {
        }

        // 处理获取表单提交的数据保存工作
        public bool LoadPostData(string postDataKey, NameValueCollection values)
        {
            // Reads the posted field by ID rather than by postDataKey, because the textarea
            // written by WriteTextarea uses ID as its name. Thanks to the registration in
            // OnPreRender, the page calls this method on each postback.
            string s = ViewStateText;

            // String Equals against the stored text. Example: stored "a", posted "a[b]x[/b]"
            // updates Text and returns true, while posted "a" returns false. If the field is
            // absent, values[ID] is null, so the comparison fails, Text becomes null (read back as
            // "") and a change is reported.
            if (!s.Equals(values[this.ID]))
            {
                this.Text = values[this.ID];
                // Returning true makes the page call RaisePostDataChangedEvent later, which does
                // nothing here.
                return true;
            }
            return false;
        }
        #endregion

        #region Events For All
        //---编辑器的生命周期事件.

        protected override void OnInit(EventArgs e)
        {
            // 必须用一个runat=server来设置父级Form的ID属性,确保它有一个clientID可用
            GetFormClientID();
            // The form lookup runs before base initialization, so a misplaced control throws
            // early. Its returned ClientID is not used.
            base.OnInit(e);
        }

        /// <summary>
        /// 向上回溯查找父级页面中的form元素
        /// </summary>
        /// <returns></returns>		
        private string GetFormClientID()
        {
            // Checks the direct parent first. Otherwise the loop below climbs from the parent's
            // parent upward, so the parent is not tested twice.
            if (IsHtmlForm(this.Parent)) return Parent.ClientID;
            else
            {
                Control c = this.Parent;
                // Stops at the first HtmlForm ancestor or once the top of the tree is passed. A
                // null Parent, meaning the control is not yet in a tree, goes straight to the
                // exception.
                while (c != null)
                {
                    c = c.Parent;
                    if (IsHtmlForm(c)) return c.Parent.ClientID;
                }
                // Reached only when no HtmlForm ancestor exists. The message fills {0} with the
                // control's ID and {1} with its type name.
                throw new Exception(string.Format("类型“{1}”的控件“{0}”必须放在具有 runat=server 的窗体标记内。", this.ID, this.GetType().ToString()));
            }
        }

        /// <summary>
        /// A pure type test: null, or any control that is not an HtmlForm, yields false.
        /// </summary>
        private bool IsHtmlForm(Control c)
        {
            return (c as System.Web.UI.HtmlControls.HtmlForm != null);
        }

        /// <summary>
        /// An ID is required because it names the textarea, prefixes CSS classes and element ids,
        /// and is embedded in every client script call. Appending "" turns a null ID into an empty
        /// string, so one test covers both cases.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Set 检查 property
            if (this.ID + "" == "") throw new Exception("UBBTextBox 控件必须指定 ID 属性。");
        }

        protected override void OnPreRender(EventArgs e)
        {
            // The textarea posts under ID, which need not match the control's UniqueID. Without
            // this registration the page would not call LoadPostData for it, and edited text would
            // not reach Text.
            Page.RegisterRequiresPostBack(this);
            base.OnPreRender(e);
        }

        protected override void CreateChildControls()
        {
            // All editor markup is built once, as one literal. It reflects Text, SupportFolder,
            // Rows, Cols and the toolbar properties as they stand when child controls are created;
            // changes made after that point do not reach the output.
            this.Controls.Add(new LiteralControl(WriteEditor()));
        }

        #endregion

        #region All the Properties
        // 编辑器用到的属性设置
        public string Rows
        {
            // Inserted verbatim as the CSS HEIGHT of the textarea class, so it needs a unit, e.g.
            // "300px". Null falls back to 180px.
            set
            {
                row = value;
            }
            get
            {
                return row;
            }
        }

        /// <summary>
        /// Inserted verbatim as the CSS WIDTH of the textarea class, e.g. "80%" or "500px". Null
        /// falls back to 100%.
        /// </summary>
        public string Cols
        {
            set
            {
                col = value;
            }
            get
            {
                return col;
            }
        }
        #endregion

        #region Methods

        #region Button Generator
        //--工具条按钮生成器

        //--生成工具条按钮
        private string GetButton(ButtonEnum Btn)
        {
            // Four values feed the markup: the tooltip and alt text, the image file under
            // SupportFolder/PostImg, the UBB tag name used by wrapping buttons, and the script
            // call used by the other buttons.
            string title = "";
            string image = "";
            string tag = "";
            string active = "";

            // 根据传进来的按钮名称参数,使输出的按钮符合相关的要求
            switch (Btn)
            {
                case ButtonEnum.Left:
                    title = "居左";
                    image = "mnu_Left.gif";
                    tag = "left";
                    break;
                case ButtonEnum.Right:
                    title = "居右";
                    image = "mnu_right.gif";
                    tag = "right";
                    break;
                case ButtonEnum.Center:
                    title = "居中";
                    image = "mnu_center.gif";
                    tag = "center";
                    break;
                case ButtonEnum.Sub:
                    title = "上标";
                    image = "mnu_superscript.gif";
                    tag = "sup";
                    break;
                case ButtonEnum.Sup:
                    title = "下标";
                    image = "mnu_subscript.gif";
                    tag = "sub";
                    break;
                // A wrapping button. Bold sets tag "b", which the second switch turns into a click
                // that wraps the selection or caret in [b]...[/b].
                case ButtonEnum.Bold:
                    title = "加粗";
                    image = "mnu_Bold.gif";
                    tag = "b";
                    break;
                case ButtonEnum.Italic:
                    title = "倾斜";
                    image = "mnu_Italics.gif";
                    tag = "i";
                    break;
                case ButtonEnum.UnderLine:
                    title = "下划线";
                    image = "mnu_underline.gif";
                    tag = "u";
                    break;
                case ButtonEnum.Quote:
                    title = "引用";
                    image = "mnu_Quote.gif";
                    tag = "quote";
                    break;
                case ButtonEnum.Code:
                    title = "代码";
                    image = "mnu_Code.gif";
                    tag = "code";
                    break;
                // These buttons leave tag empty and instead name a script function, defined in Js,
                // that prompts for input before inserting.
                case ButtonEnum.Image:
                    title = "插入图片";
                    image = "mnu_insertimg.gif";
                    active = "InsertImage()";
                    break;
                case ButtonEnum.Link:
                    title = "超链接";
                    image = "mnu_link.gif";
                    active = "InsertLink()";
                    break;
                case ButtonEnum.FontColor:
                    title = "字体颜色";
                    image = "mnu_fontcolorPrompt.gif";
                    active = "InsertFontColor()";
                    break;
                case ButtonEnum.HighlightColor:
                    title = "高亮代码";
                    image = "mnu_fontcolorPrompt.gif";
                    active = "InsertHighlightColor()";
                    break;
                case ButtonEnum.Help:
                    title = "帮助";
                    image = "help.gif";
                    active = "Help()";
                    break;
                // The popup gets the page URL under SupportFolder plus the editor ID.
                // InsertEmotIconPopup passes the ID on as a ControlID query value.
                case ButtonEnum.Emot:
                    title = "表情标签";
                    image = "smile.gif";
                    active = "InsertEmotIconPopup('" + SupportFolder + "/PostImg/Emot.htm','" + this.ID + "')";
                    break;
                // Any enum value not listed above throws. A new ButtonEnum member must be handled
                // here, and in the switch below, before WriteToolBar can use it.
                default: // 生成一个错误描述提示
                    throw new Exception("生成按钮出错");
            }

            // 创建一个 StringBuilder ，保存最后生成的文本
            StringBuilder sb = new StringBuilder();

            // 按钮的样式与功能脚本
            switch (Btn)
            {
                // Prompt buttons: a click calls the function chosen in active directly, e.g.
                // InsertLink().
                case ButtonEnum.Image:
                case ButtonEnum.Link:
                case ButtonEnum.FontColor:
                case ButtonEnum.HighlightColor:
                    sb.Append("<a class=\"" + this.ID + "_MenuButton\" style=\"cursor: pointer;\" OnClick=\"javascript:" + active + ";\"><img title=\"" + title + "\" height=\"16\" alt=\"" + title + "\" hspace=\"3\" src=\"" + SupportFolder + "/PostImg/" + image + "\" width=\"16\" align=\"absMiddle\" border=\"0\"></a>");
                    break;
                // Wrapping buttons: a click passes "[tag]", an empty middle text and "[/tag]" to
                // if_InsertIFCode with the textarea found by ID. Example for Code with ID "Body":
                // if_InsertIFCode('[code]','','[/code]',if_returnObjRef('Body')).
                case ButtonEnum.Left:
                case ButtonEnum.Center:
                case ButtonEnum.Right:
                case ButtonEnum.Sub:
                case ButtonEnum.Sup:
                case ButtonEnum.Bold:
                case ButtonEnum.Italic:
                case ButtonEnum.UnderLine:
                case ButtonEnum.Quote:
                case ButtonEnum.Code:
                    sb.Append("<a class=\"" + this.ID + "_MenuButton\" style=\"cursor: pointer;\" onmouseover=\"window.status='';return true\" onmouseout=\"window.status='';return true;\" OnClick=\"javascript:if_InsertIFCode('[" + tag + "]','','[/" + tag + "]',if_returnObjRef('" + this.ID + "'));\">");
                    sb.Append("<img title=\"" + title + "\" height=\"16\" alt=\"" + title + "\" hspace=\"3\" src=\"" + SupportFolder + "/PostImg/" + image + "\" width=\"16\" align=\"absMiddle\" border=\"0\">");
                    sb.Append("</a>");
                    break;
                // Help and Emot first focus the textarea, then run the call in active. These
                // anchors also carry the title themselves, not only on the image.
                case ButtonEnum.Help:
                case ButtonEnum.Emot:
                    sb.Append("<a class=\"" + this.ID + "_MenuButton\" style=\"cursor: pointer;\" onmouseover=\"window.status='';return true\" title=\"" + title + "\" onmouseout=\"window.status='';return true;\" OnClick=\"javascript:if_returnObjRef('" + this.ID + "').focus();" + active + "\">");
                    sb.Append("<img title=\"" + title + "\" height=\"16\" alt=\"" + title + "\" hspace=\"3\" src=\"" + SupportFolder + "/PostImg/" + image + "\" width=\"16\" align=\"absMiddle\" border=\"0\">");
                    sb.Append("</a>");

                    break;
            }
            // Each of the 16 values accepted by the first switch is handled by one branch of the
            // second, so a valid button never yields an empty string.
            return sb.ToString();
        }
        #endregion

        #region Droup Down List Generator
        //--工具条下拉菜单生成器

        //--生成工具删下拉菜单
        private string GetDroupDownList(DroupDownListEnum DDLE)
        {
            // 创建一个 StringBuilder ，保存最后生成的文本
            string sb = "";

            // Unlisted values leave the result empty rather than throwing, unlike GetButton.
            switch (DDLE)
            {
                case DroupDownListEnum.FontColor:
                    sb = FontColor();
                    break;
                case DroupDownListEnum.FontFace:
                    sb = FontFace();
                    break;
                case DroupDownListEnum.FontSize:
                    sb = FontSize();
                    break;
            }

            return sb;
        }
        #endregion

        #region Seperator Generator
        //--工具条分隔线生成器

        //--生成工具条上用来分组按钮的分隔线
        private string GetSepImg()
        {
            StringBuilder sb = new StringBuilder();
            // A 2-pixel-wide vertical divider between groups of toolbar buttons.
            sb.Append("<img class=\"" + this.ID + "_MenuItemSeperator\" src=\"" + SupportFolder + "/PostImg/mnu_sep.gif\" width=\"2\" align=\"absMiddle\" unselectable=\"on\">");
            return sb.ToString();
        }

        //--生成工具条上用来拖动的分隔线
        private string GetGrabImg()
        {
            StringBuilder sb = new StringBuilder();
            // A handle image at the start of each toolbar row, followed by a non-breaking space.
            sb.Append("<img height=\"20\" src=\"" + this.SupportFolder + "/PostImg/mnu_grab.gif\" width=\"6\" align=\"absMiddle\" unselectable=\"on\">&nbsp;");
            return sb.ToString();
        }

        //--生成工具条第一栏和第二栏之间的分隔线
        private string GetToolSepImg()
        {
            StringBuilder sb = new StringBuilder();
            // The line breaks around the image end the first toolbar row and start the second. The
            // ID-prefixed class gets its margins and full width from CSS.
            sb.Append("<br>");
            sb.Append("<img class=\"" + this.ID + "_ToolBarSeperator\" height=\"3\" src=\"" + SupportFolder + "/PostImg/mnu_toolsep.gif\" unselectable=\"on\">");
            sb.Append("<br>");
            return sb.ToString();
        }
        #endregion

        #region Droup Down List Option
        //--工具条下拉菜单的选项

        /// <summary>
        /// 获取或设置工具条中字号下拉菜单的标题。
        /// </summary>
        [Category("工具条项目"), Description("获取或设置工具条中字号下拉菜单的标题。")]
        public string FontSizesTitle
        {
            get
            {
                // Each toolbar setting in this region uses its own view state key and falls back
                // to a built-in default when unset. For example, an unset title shows "字号" as the
                // first option of the size list, which inserts nothing.
                object fsm = ViewState["FontSizesTitle"];
                return ((fsm == null) ? "字号" : (string)fsm);
            }
            set
            {
                ViewState["FontSizesTitle"] = value;
            }
        }

        /// <summary>
        /// 获取或设置工具条中字号下拉菜单中各项目的内容，建议使用逗号分隔而不要使用空格。
        /// </summary>    
        public string[] FontSizesList
        {
            get
            {
                // Each entry becomes one option whose label and value are the same text. The
                // default offers sizes 1 through 6, so picking 3 inserts [size=3]...[/size].
                object fs = ViewState["FontSizesList"];
                return ((fs == null) ? new string[] {
                    "1","2","3","4","5","6"} : (string[])fs);
            }
            set
            {
                ViewState["FontSizesList"] = value;
            }
        }

        /// <summary>
        /// 获取或设置工具条中类型下拉菜单的标题。
        /// </summary>
        public string FontFacesTitle
        {
            get
            {
                object ffm = ViewState["FontFacesTitle"];
                return ((ffm == null) ? "字体" : (string)ffm);
            }
            set
            {
                ViewState["FontFacesTitle"] = value;
            }
        }

        /// <summary>
        /// 获取或设置工具条中颜色下拉菜单的标题。
        /// </summary>
        public string FontColorTitle
        {
            get
            {
                object fc = ViewState["FontColorTitle"];
                return ((fc == null) ? "字体颜色" : (string)fc);
            }
            set
            {
                ViewState["FontColorTitle"] = value;
            }
        }

        /// <summary>
        /// 获取或设置工具条中类型下拉菜单中各项目的内容，建议使用逗号分隔而不要使用空格。
        /// </summary>
        public string[] FontFacesList
        {
            get
            {
                object ff = ViewState["FontFacesList"];
                // Same pattern as FontSizesList: each name is both the label and the value placed
                // in [font=...].
                return ((ff == null) ? new string[] { "Arial","Courier New","Garamond","Georgia","Tahoma","Times New Roman","Verdana","宋体","幼圆","楷体_GB2312","仿宋_GB2312","黑体","隶书" } : (string[])ff);
            }
            set
            {
                ViewState["FontFacesList"] = value;
            }
        }

        private Color[] FontColorList
        {
            get
            {
                // Stored under a key that differs from the property name. The property is private,
                // so only code in this class can replace the default palette.
                object ff = ViewState["FontForeColorList"];

                // 21 colors, placed in the same order as the 21 default names in FontColorNames.
                // FontColor pairs the two arrays by index.
                Color[] myColor ={ Color.Black, Color.Gray, Color.DarkGray, Color.LightGray,
									  Color.White, Color.Aquamarine, Color.Blue, Color.Navy,
									  Color.Purple, Color.DeepPink, Color.Violet, Color.Pink,
									  Color.DarkGreen, Color.Green, Color.YellowGreen, Color.Yellow,
									  Color.Orange, Color.Red, Color.Brown, Color.BurlyWood,
									  Color.Beige
								  };
                return ((ff == null) ? myColor : (Color[])ff);
            }
            set
            {
                ViewState["FontForeColorList"] = value;
            }
        }

        public string[] FontColorNames
        {
            get
            {
                // Names pair with FontColorList by index. A replacement array must match the
                // palette's length, or FontColor throws when the toolbar is built.
                object ff = ViewState["FontForeColorsMenuNames"];
                string[] ffCategory ={ "黑色", "灰色", "深灰色",	"浅灰色", 
										 "白色",	"碧绿色","蓝色","海军蓝","紫色", 
										 "紫红色", "紫罗兰色", "粉红色", "深绿色", "绿色", 
										 "草绿色","黄色","橙色","红色","红棕色", 
										 "棕色", "浅褐色"
									 };

                return ((ff == null) ? ffCategory : (string[])ff);
            }
            set
            {
                ViewState["FontForeColorsMenuNames"] = value;
            }

        }
        #endregion

        #region Dorp Down List

        private string FontFace()
        {
            // Name becomes the select's id suffix and Action the UBB tag in DropDownHtml, so
            // picking "Arial" inserts [font=Arial]...[/font].
            UBBDropDownList uddl = new UBBDropDownList();
            uddl.Title = this.FontFacesTitle;
            uddl.Name = "font";
            uddl.Action = "font";

            for (int i = 0; i < this.FontFacesList.Length; i++)
            {
                // Color.Empty keeps DropDownHtml from adding a background style to these options.
                uddl.Items.Add(new UBBListItem(this.FontFacesList[i], this.FontFacesList[i], Color.Empty));
            }
            return DropDownHtml(uddl);
        }

        private string FontSize()
        {
            // Built the same way as FontFace, but with the tag "size" and the size list.
            UBBDropDownList uddl = new UBBDropDownList();
            uddl.Title = this.FontSizesTitle;
            uddl.Name = "size";
            uddl.Action = "size";

            for (int i = 0; i < this.FontSizesList.Length; i++)
            {
                uddl.Items.Add(new UBBListItem(this.FontSizesList[i], this.FontSizesList[i], Color.Empty));
            }
            return DropDownHtml(uddl);
        }

        private string ColorToHtml(System.Drawing.Color c)
        {
            // Builds a six-digit hex string channel by channel, topping up the length after each
            // channel. Example, Color.Green (0,128,0): R gives "0", padded to "00"; G adds "80"
            // for "0080"; B adds "0", padded to "008000"; the result is "#008000".
            string x = "";
            x = c.R.ToString("X");
            if (x.Length < 2) { x += "0"; }
            x += c.G.ToString("X");
            if (x.Length < 4) { x += "0"; }
            x += c.B.ToString("X");
            if (x.Length < 6) { x += "0"; }
            return "#" + x;
        }

        private string FontColor()
        {
            UBBDropDownList uddl = new UBBDropDownList();
            uddl.Title = this.FontColorTitle;
            uddl.Name = "color";
            uddl.Action = "color";

            // 长度一致性检验
            if (this.FontColorNames.Length != this.FontColorList.Length)
                throw new Exception("属性 FontColorNames 中的项目数目和属性 FontColorList 中的项目数目不一致。");


            // Each option shows its name, inserts the hex code from ColorToHtml, and is tinted
            // with its own color. For example, the Navy entry (海军蓝) yields
            // [color=#000080]...[/color].
            for (int i = 0; i < this.FontColorList.Length; i++)
            {
                uddl.Items.Add(new UBBListItem(this.FontColorNames[i], ColorToHtml(this.FontColorList[i]), this.FontColorList[i]));
            }
            return DropDownHtml(uddl);
        }

        // 生成工具条上下拉菜单的HTML代码
        private string DropDownHtml(UBBDropDownList myDropDown)
        {
            StringBuilder sb = new StringBuilder();
            // The select's id is ID, an underscore and Name. onchange wraps the selection in
            // [Action=value]...[/Action], then resets the list to the title option so the same
            // choice can be made again. Example: Action "size" and option "4" pass '[size=4]', ''
            // and '[/size]'.
            sb.Append("<select id=\"" + this.ID + "_" + myDropDown.Name + "\" style=\"FONT-SIZE: 11px; CURSOR: hand; FONT-FAMILY: sans-serif, arial, tahoma, verdana; font-color: #333333\" onchange=\"if_InsertIFCode('[" + myDropDown.Action + "=' + this[this.selectedIndex].value + ']','','[/" + myDropDown.Action + "]',if_returnObjRef('" + this.ID + "')); this.selectedIndex=0;\">\r\n");

            // The title option is preselected and has an empty value. It is the option that
            // selectedIndex=0 returns to after each insertion.
            sb.Append("\t\t\t<OPTION VALUE selected>" + myDropDown.Title + "</OPTION>");
            foreach (UBBListItem udli in myDropDown.Items)
            {
                // Double quotes in the value become single quotes, so they cannot close the VALUE
                // attribute.
                sb.Append("\t\t\t\t<OPTION VALUE=\"" + udli.Value.Replace("\"", "'") + "\"");
                if (udli.BackColor != Color.Empty)
                {
                    sb.Append(" style=\"background-color: " + ColorTranslator.ToHtml(udli.BackColor) + ";");
                    // Dark swatches get white text. GetBrightness averages the largest and
                    // smallest channel, so Navy (0,0,128) gives about 0.25 and qualifies, while
                    // Gray (128,128,128) gives about 0.50 and keeps the default text color.
                    if (udli.BackColor.GetBrightness() < 0.4)
                        sb.Append("color: #FFFFFF;");
                    sb.Append("\"");
                }

                sb.Append(">" + udli.Name + "</OPTION>\n");

            }
            sb.Append("\t\t\t\t</SELECT>\n\t\t\t");

            return sb.ToString();
        }
        #endregion

        // 生成CSS
        private string CSS()
        {
            StringBuilder sb1 = new StringBuilder();
            // Class names are prefixed with ID, so several editors on one page get separate rules.
            sb1.Append("<style type=\"text/css\">." + this.ID + "_ToolBarSeperator {\r\n\t\t\tMARGIN-TOP: 3px; MARGIN-BOTTOM: 3px; WIDTH: 100%}");
            sb1.Append("." + this.ID + "_InputText {BORDER-RIGHT: #7f9db9 1px solid; PADDING-RIGHT: 3px; BORDER-TOP: #7f9db9 1px solid; PADDING-LEFT: 3px; PADDING-BOTTOM: 3px; BORDER-LEFT: 0px; ");
            // Only null triggers a default. An empty Rows or Cols string yields an empty HEIGHT or
            // WIDTH declaration instead of 180px or 100%.
            if (Cols != null) sb1.Append("WIDTH: " + Cols + ";"); else sb1.Append("WIDTH: 100%;");
            if (Rows != null) sb1.Append("HEIGHT:" + Rows + ";"); else sb1.Append(" HEIGHT: 180px;");
            sb1.Append("PADDING-TOP: 3px; BORDER-BOTTOM: 0px; BACKGROUND-COLOR: white}\r\n\t\t\t\t</style>");
            return sb1.ToString();
        }

        // 生成Javascript文本
        private string Js()
        {
            // 创建一个 StringBuilder ，保存最后生成的文本
            StringBuilder sb = new StringBuilder();
            // The script defines browser flags and the helpers the toolbar calls. The Insert
            // functions prompt for a value and pass tags to if_InsertIFCode, which, per browser
            // branch, wraps the selected text or appends start, middle and end text. A cancelled
            // prompt, a single space or the unchanged default inserts nothing. if_returnObjRef
            // finds the textarea by ID, and Help opens SupportFolder/postImg/help.htm as a modal
            // dialog. if_wOpen centers popups; with Unique true each call opens a new numbered
            // window, otherwise it reuses one named from its width and height. Doubled quotes in
            // the verbatim text come out as single quotes.
            sb.Append("<script language=\"javascript\" type=\"text/javascript\">");
            // create our client-side JavaScript
            sb.Append(@"
						var mnu_active = false; // determines if a menu is active
						var mnu_items = new Array(); // holds a collection of current active menus
						var mnu_left = 0;
						var mnu_right = 0;
						var mnu_top = 0;
						var mnu_bottom = 0;
						
						var WinNum = 0; // init windows number
						var if_userAgent = navigator.userAgent.toLowerCase();
						var opera = (if_userAgent.indexOf('opera') != -1); // is opera
						var opera8 = ((if_userAgent.indexOf('opera 8') != -1 || if_userAgent.indexOf('opera/8') != -1) ? 1 : 0); // is opera8
						var ns4 = (document.layers) ? true : false; // is netscape 4
						var ie4 = (document.all && !document.getElementById) ? true : false; // is IE 4
						var ie5 = (document.all && document.getElementById) ? true : false; // is IE 5+
						var ns6 = (!document.all && document.getElementById) ? true : false; // is netscape 6
						var if_InsertLink = ""请输入链接地址..."";
						var if_InsertImage = ""请输入完整的图片地址.."";
						var if_InsertLinkText = ""请输入链接名称..."";
						var if_WYSIWYGPrompt=""文本内容在编辑时出错,可能你的IE不兼容!!!""
						var if_http = ""http://"";
						var if_httpText = ""#"";
						var if_email = ""mailto:"";
						var if_Color = ""#"";

						function InsertImage() {
						var p = prompt(if_InsertImage, if_http);
						if (p != if_http && p != "" "" && p != null) 
							{
								if_InsertIFCode('[img]',p,'[/img]',if_returnObjRef('" + this.ID + @"'));
							}
						}
						function InsertLink() {
						var p = prompt(if_InsertLink, if_http);
						if (p != if_http && p != "" "" && p != null) 
							{
								var pt = prompt(if_InsertLinkText, if_httpText);
								var txt=p;
								if (pt != if_httpText && pt != "" "" && pt != null)
									txt=pt;
								if_InsertIFCode('[url=' + p + ']',txt,'[/url]', if_returnObjRef('" + this.ID + @"'));
							}
						}
						function InsertFontColor() {
						var p = prompt(if_InsertFontColor, if_Color);
						if (p != if_Color && p != "" "" && p != null) 
							{
								if_InsertIFCode('[color=' + p + ']','','[/color]', if_returnObjRef('" + this.ID + @"'));
							}
						}
						function InsertHighlightColor() {
						var p = prompt(if_InsertHighlightColor, if_Color);
						if (p != if_Color && p != "" "" && p != null) 
							{
								if_InsertCode('[highlight=' + p + ']','','[/highlight]', if_returnObjRef('" + this.ID + @"'));
							} else
								 if (p != null)
									 {
										if_InsertIFCode('[highlight=#ffff11]','','[/highlight]', if_returnObjRef('" + this.ID + @"'));
									 }
						}


					function if_InsertIFCode(startTag, middleTag, endTag, objTextBox) {
					if (ns4)	{
			
					objTextBox.value += startTag + middleTag + endTag;
			
					} else if (opera || opera8) {
			
					if (opera8) {
				
					objTextBox.focus();	var txt;
					var s = objTextBox.document.selection;
					if (s.type == ""Text"" || s.type == ""None"")	{
						var r = s.createRange(); r.colapse; 
					if (r.text.length > 0) {txt = startTag + r.text + endTag;}
					else {txt = startTag + middleTag + endTag;}
					r.text = txt;
					r.moveEnd(""character"", - (endTag.length));
					r.select();
					} else {alert(if_WYSIWYGPrompt);}
					}
			
					else {objTextBox.value += startTag + middleTag + endTag;}
			
					} else if (ie4 || ie5) {
			
					var s; objTextBox.focus();
					if (objTextBox.type != null) // we are working with the textarea
					{s = objTextBox.document.selection;}
					else // we are working with the iframe
					{objTextBox.focus(); 
					s = objTextBox.document.selection;}
					if (s.type == ""Text"" || s.type == ""None"")	{
					var txt; var r = s.createRange(); r.colapse;
					if (r.text.length > 0) 
						{txt = startTag + r.text + endTag;}
					else 
					{txt = startTag + middleTag + endTag;}
					if (r.parentElement().isMultiLine && r.parentElement().isContentEditable || objTextBox.type == ""textarea"") {	
					r.text = txt;
					r.moveEnd(""character"", - (endTag.length));
					r.select();
					}
					} else {alert('The current operation is not possible.\nThis could be because your working in HTML mode\nor you have an object such as an image currently selected.');}
				        
					} else if (ns6) {
			
					if (objTextBox.selectionEnd) {
			
					var charPos; var charMiddle;
					var selStart = objTextBox.selectionStart;
					var selEnd = objTextBox.selectionEnd; if (selEnd <= 2) {selEnd = objTextBox.textLength;}
					var charStart = objTextBox.value.substring(0, selStart);
					var charEnd = objTextBox.value.substring(selEnd, objTextBox.textLength);
				
					// do we have a selection
					if (selStart != selEnd) {
					charMiddle = objTextBox.value.substring(selStart, selEnd);
					objTextBox.value = charStart + startTag + charMiddle + endTag + charEnd;
					charPos = selStart + (startTag.length + charMiddle.length);} 
					else {
					objTextBox.value = charStart + startTag + middleTag + endTag + charEnd;
					charPos = selStart + (startTag.length + middleTag.length);
					}
			
					objTextBox.selectionStart = charPos;
					objTextBox.selectionEnd = charPos;
				
					} else {
					objTextBox.value += startTag + middleTag + endTag;
					objTextBox.selectionStart = (startTag.length + middleTag.length);
					objTextBox.selectionEnd = (startTag.length + middleTag.length);
					}
			
					} 
					objTextBox.focus();
					}

" + @"


function if_returnObjRef(objName) {

	var objReturn = '';
		if (ie5 || ns6 || opera)
		{
			objReturn = document.getElementById(objName);
		}
		else if (ie4)
		{
			objReturn = document.all[objName];
		}
		else if (ns4)
		{
			objReturn = document.layers[objName];
		}
	return objReturn
	}

function Help() 
{
	showModalDialog(""" + SupportFolder + @"/postImg/help.htm"", """", ""dialogWidth:25em; dialogHeight:12em; status:0; help:0"");
}

function InsertEmotIconPopup(url,ControlID) {
	if_wOpen(url+""?ControlID=""+ControlID,400,190,1,0,0,0,0,1,true);
}



function InsertIFCodePopup(uri, ControlID) {
	if_wOpen(uri+""?ControlID=""+ControlID,535,500,0,0,0,0,0,0,false);
}


function if_wOpen(Url, Width, Height, Scroll, ToolBar, Location, Status, MenuBar, Resizeable, Unique) {	
	var String;
	var winName = Width.toString() + Height.toString()
   	String =  ""toolbar="" + ToolBar + "",location="" + Location 
	String += "", directories=0,status="" + Status + "",menubar="" + MenuBar + "",""
	String += ""scrollbars="" + Scroll + "",resizable="" + Resizeable + "",copyhistory=0,"";
	String += "",width="";
	String += Width;
	String += "",height="";
	String += Height;
	// should we center popup window
	if (ie4 || ie5 || opera || ns6)	
	{
				WndTop  = (screen.height - Height) / 2;
				WndLeft = (screen.width  - Width)  / 2;
				String += "",top="";
				String += WndTop;
				String += "",left="";
				String += WndLeft;}
   	
			// should we display single popup or allow multiple
			try 
			{
				if (Unique == true) {WinPic = window.open(Url,WinNum++,String);}
				else {WinPic = window.open(Url,winName,String);WinPic.focus();}
				}
			catch (e) {};
	 }
</script>");

            return sb.ToString();
        }

        // 把编辑器的HTML代码输出
        private string WriteEditor()
        {
            // 创建一个 StringBuilder ，保存最后生成的文本
            StringBuilder sb = new StringBuilder();
            // The style block and script are written inline for every editor, so each instance on
            // a page carries its own copy.
            sb.Append(this.CSS());
            sb.Append(this.Js());

            // The outer table's background shows through its 1-pixel cell spacing around the light
            // inner table, which draws the editor's border.
            sb.Append(@"<table cellspacing=""1"" cellpadding=""0"" width=""100%"" bgcolor=""#7f9db9"">
						<tr>
						<td>
							<table cellspacing=""0"" cellpadding=""0"" width=""100%"" bgcolor=""#f6f6f6"">
						    <tr>
						    <td>");
            sb.Append(this.WriteToolBar());  // 写工具条
            sb.Append(this.WriteDownlevelHtml());  // 写TEXTAREA
            sb.Append(@"
				            </td>
						    </tr>
							</table>
			
                       </td>
                       </tr>
                       </table>");

            return sb.ToString();
        }

        // 生成按钮
        private string WriteToolBar()
        {
            // 创建一个 StringBuilder ，保存最后生成的文本
            StringBuilder sb = new StringBuilder();
            // The toolbar container's id is ID plus "_toolbar". The first row holds the alignment,
            // image, link, text style, quote and code, smiley and help buttons, split into groups
            // by GetSepImg.
            sb.Append("<div id=\"" + this.ID + "_toolbar\" style=\"PADDING-RIGHT: 5px; PADDING-LEFT: 5px; FONT-SIZE: 8pt; BACKGROUND-IMAGE: none; PADDING-BOTTOM: 5px; WIDTH: 98%; PADDING-TOP: 5px; FONT-FAMILY: Verdana, Arial, Tahoma; BACKGROUND-COLOR: #f6f6f6\">");

            sb.Append(this.GetGrabImg());
            sb.Append(this.GetButton(ButtonEnum.Left));
            sb.Append(this.GetButton(ButtonEnum.Center));
            sb.Append(this.GetButton(ButtonEnum.Right));
            sb.Append(this.GetSepImg());
            sb.Append(this.GetButton(ButtonEnum.Image));
            sb.Append(this.GetSepImg());
            sb.Append(this.GetButton(ButtonEnum.Link));
            sb.Append(this.GetSepImg());
            sb.Append(this.GetButton(ButtonEnum.Bold));
            sb.Append(this.GetButton(ButtonEnum.Italic));
            sb.Append(this.GetButton(ButtonEnum.UnderLine));
            sb.Append(this.GetSepImg());
            sb.Append(this.GetButton(ButtonEnum.Quote));
            sb.Append(this.GetButton(ButtonEnum.Code));
            sb.Append(this.GetSepImg());
            sb.Append(this.GetButton(ButtonEnum.Emot));
            sb.Append(this.GetSepImg());
            sb.Append(this.GetButton(ButtonEnum.Help));


            // Breaks to the second row, which holds the size, font and color lists followed by the
            // Sub and Sup buttons.
            sb.Append(this.GetToolSepImg());

            sb.Append(this.GetGrabImg());
            sb.Append(this.GetDroupDownList(DroupDownListEnum.FontSize));
            sb.Append(this.GetDroupDownList(DroupDownListEnum.FontFace));
            sb.Append(this.GetDroupDownList(DroupDownListEnum.FontColor));
            sb.Append(this.GetSepImg());
            sb.Append(this.GetButton(ButtonEnum.Sub));
            sb.Append(this.GetButton(ButtonEnum.Sup));

            sb.Append("</div>");

            return sb.ToString();
        }

        // 生成编辑器中间的文本区域
        private string WriteDownlevelHtml()
        {
            // 创建一个 StringBuilder ，保存最后生成的文本
            StringBuilder sb = new StringBuilder();

            // A single-cell, full-width table that holds the textarea.
            sb.Append("<table cellspacing=\"0\" cellpadding=\"0\" width=\"100%\"><tr><td valign=\"top\" width=\"100%\">");

            // 写TEXTAREA
            sb.Append(this.WriteTextarea());

            sb.Append("</td></tr></table>");


            return sb.ToString();
        }

        private string WriteTextarea()
        {
            // 创建一个 StringBuilder ，保存最后生成的文本
            StringBuilder sb = new StringBuilder();

            // The id and name both equal ID: if_returnObjRef looks the element up by this id, and
            // LoadPostData reads the posted value under this name.
            sb.Append("<textarea id=\"" + this.ID + "\" name=\"" + this.ID + "\" class=\"" + this.ID + "_InputText\" tabindex=\"3\"");
            // The content is HTML-encoded, so characters like < and & show literally in the
            // textarea and are posted back as typed.
            sb.Append(">" + HttpUtility.HtmlEncode(ViewStateText) + "</TEXTAREA>");

            return sb.ToString();
        }
        #endregion
    }
}
