/*
 * Provides a set of ASP.NET Web Forms controls for a forum: board pickers, a board image,
 * moderator and last-post displays, a breadcrumb, a cookie-duration list, a date picker, a pop-up
 * menu, moderator action links and a page-link strip for topics. Most controls read forum data
 * from DorraRo.Components (Boards, BoardGroups, Moderators, BBSTopics) and the request-wide
 * BoardContext.Current, then either add child controls in CreateChildControls or write HTML
 * directly in Render. BreadCrumb also records the visitor's online status each time it builds its
 * trail. Several controls rely on a property being set before the page builds or renders them,
 * such as Mode, Board or SelectedDate.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.IO;
using DorraRo.Components;


namespace DorraRo.Controls
{
    //做一个Dropdownlist这个版块列表
    public class BoardDropDownList : DropDownList
    {


        /// <summary>
        /// Backing field for Mode; starting as an empty string means an unset Mode falls into the
        /// default branches below.
        /// </summary>
        private string jumpboard = "";
        /// <summary>
        /// Backing field for JumpUrl; null means the built-in list-page URL is used.
        /// </summary>
        private string jumpURL;

        public BoardDropDownList()
        {
        }
        /// <summary>
        /// Fills the list only on the first request, so on postback the items and selection come
        /// back from view state rather than being added a second time.
        /// </summary>
        protected override void CreateChildControls()
        {
            //数据不回传
            if (!this.Page.IsPostBack)
            {
                // The mode-specific first item must come before the groups so that it sits at the
                // top of the list.
                AddItem();
                AddBoardGroup();
            }
        }
        /// <summary>
        /// Adds one leading prompt item chosen by Mode, compared case-insensitively; any other Mode
        /// adds no prompt. In JUMP mode the "#" value plus the OnChange script lets picking an item
        /// navigate the browser to that item's value.
        /// </summary>
        private void AddItem()
        {
            switch (Mode.ToUpper())
            {
                case "JUMP":
                    Items.Add(new ListItem(ResourceManager.GetString("JumpOrtherBoard"), "#"));
                    // Only JUMP mode turns item values into URLs, so only JUMP mode gets the
                    // navigation script.
                    this.Attributes.Add("OnChange", "javascript:location.href=this.value;");
                    break;
                case "SEARCH":
                    Items.Add(new ListItem(ResourceManager.GetString("SearchAllBoard"), "0"));
                    break;
                case "MOVETOPIC":
                    Items.Add(new ListItem(ResourceManager.GetString("ManagePost_MovedTopicSelect"), "0"));
                    break;
            }
        }

        /// <summary>
        /// Walks every board group, adds a "╋" header item whose value depends on Mode, then adds
        /// that group's boards right under it, so the list reads group, boards, group, boards.
        /// </summary>
        private void AddBoardGroup()
        {
            foreach (BoardGroup group in BoardGroups.GetBoardGroups())
            {
                switch (Mode.ToUpper())
                {
                    case "JUMP":
                        // In JUMP mode a header's value of "#" makes picking the header send the
                        // browser to "#" instead of to a board.
                        this.Items.Add(new ListItem("╋" + group.BoardGroupName, "#"));
                        break;
                    case "SEARCH":
                        this.Items.Add(new ListItem("╋" + group.BoardGroupName, group.BoardGroupID.ToString()));
                        break;
                    case "MOVETOPIC":
                        // In MOVETOPIC mode headers share the value "0" of the prompt item and
                        // carry an extra label, so choosing one yields the same value as choosing
                        // nothing.
                        this.Items.Add(new ListItem("╋" + group.BoardGroupName + ResourceManager.GetString("ManagePost_NoMoved"), "0"));
                        break;
                    default:
                        this.Items.Add(new ListItem("╋" + group.BoardGroupName, "0"));
                        break;
                }
                // Boards are added per group right after its header; this order is what places
                // each board under its group.
                this.AddBoard(group.BoardGroupID);
            }
        }
        /// <summary>
        /// Adds one "├-" item per board in the group. In JUMP mode the value is the board URL,
        /// built by putting the board ID into {0}; for example BoardID 12 gives Globals.Path +
        /// "/BBSList.aspx?BoardID=12". Other modes use the bare board ID.
        /// </summary>
        private void AddBoard(int BoardGroupID)
        {
            string url = Globals.Path + "/BBSList.aspx?BoardID={0}";
            // A custom JumpUrl replaces the whole URL, Globals.Path included, and must hold a {0}
            // placeholder for the board ID.
            if (JumpUrl != null) url = JumpUrl;
            foreach (Board board in Boards.GetBoards(BoardGroupID))
                if (this.Mode.ToUpper() == "JUMP")
                    Items.Add(new ListItem("├-" + board.BoardName, string.Format(url, board.BoardID.ToString())));
                else
                    Items.Add(new ListItem("├-" + board.BoardName, board.BoardID.ToString()));
        }

        /// <summary>
        /// Format string for JUMP-mode board links; {0} is replaced with the board ID.
        /// </summary>
        public string JumpUrl
        {
            get { return this.jumpURL; }
            set { this.jumpURL = value; }
        }

        /// <summary>
        /// Chooses the list's behaviour: "JUMP", "SEARCH", "MOVETOPIC" or anything else, compared
        /// case-insensitively. It must be set before CreateChildControls runs.
        /// </summary>
        public string Mode
        {
            get { return this.jumpboard; }
            set { this.jumpboard = value; }
        }
    }



    //这个Image类可以加载固定大小的Image，多余的隐藏
    public class BoardImg : PlaceHolder
    {
        private string url;
        private string align = "left";

        public BoardImg()
        {
        }

        /// <summary>
        /// Writes a borderless image only when URL holds non-blank text, and writes nothing at all
        /// otherwise. Align is used both for the HTML align attribute and for the CSS float, so the
        /// text wraps around the image on that side.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {

            HtmlImage Image = new HtmlImage();
            if (url != null && url.Trim() != "")
            {
                Image.Src = url;
                Image.Border = 0;
                Image.Align = align;
                Image.Style.Add("position", "relative");
                Image.Style.Add("float", align);
                Image.RenderControl(writer);
            }
        }
        /// <summary>
        /// 地址
        /// </summary>
        public string URL
        {
            get { return url; }
            set { url = value; }
        }
        /// <summary>
        /// 对齐方式
        /// </summary>
        public string Align
        {
            get { return align; }
            set { align = value; }
        }
    }



    //这个Moderators类是显示版主的
    public class BoardModerators : Label
    {
        /// <summary>
        /// Context is read when the control is constructed, so it shows the board of the current
        /// request.
        /// </summary>
        BoardContext boardContext = BoardContext.Current;
        /// <summary>
        /// The value -1 marks "not set"; a BoardID of -1 makes CreateChildControls fall back to the
        /// context's board.
        /// </summary>
        int bID = -1;

        /// <summary>
        /// Shows the board's moderators as profile links separated by ", ", or a "no moderators"
        /// label when the list is empty.
        /// </summary>
        protected override void CreateChildControls()
        {
            if (bID == -1) bID = boardContext.BoardID;
            ArrayList moderators = Moderators.GetModerators(bID);
            if (moderators.Count <= 0)
            {
                Label comment = new Label();
                comment.Text = ResourceManager.GetString("NoModerators");
                Controls.Add(comment);
            }
            else
            {
                for (int i = 0; i < moderators.Count; i++)
                {
                    HtmlAnchor aRoleName = new HtmlAnchor();
                    Moderator moderator = (Moderator)moderators[i];
                    aRoleName.InnerText = moderator.UserName;
                    aRoleName.HRef = Globals.Path + "/User/UserInfo.aspx?UserName=" + moderator.UserName;
                    // Each link takes the label's own CssClass so the names match the surrounding
                    // style.
                    aRoleName.Attributes.Add("Class", CssClass);
                    Controls.Add(aRoleName);
                    // A separator goes only between names: for three moderators the output is A,
                    // B, C with no trailing comma.
                    if (i + 1 != moderators.Count)
                        Controls.Add(new LiteralControl(", "));
                }
            }
        }
        public int BoardID
        {
            get { return bID; }
            set { bID = value; }
        }
    }


    //这个List类可以自动的装载论坛分区的所有版块，论坛只有一个地方使用它，不能从Board继承,不支持论坛的全局缓存
    public class BoardRepeater : Repeater
    {
        //用于存储 BoardGroupID
        private int _BoardGroupID = 0;
        /// <summary>
        /// When true the boards come from Boards.GetBoards(id); when false the two-argument
        /// overload is called with false.
        /// </summary>
        private bool _UseCache = true;

        public BoardRepeater()
        {
        }
        /// <summary>
        /// Loads the boards of BoardGroupID and binds them at once. Because binding happens here,
        /// BoardGroupID and UseCache must already be set, for example in the markup, when child
        /// controls are created.
        /// </summary>
        protected override void CreateChildControls()
        {
            //当不同的DataSource验证的时候，提醒绑定，因为Repeater的EnableViewState=false，所以，第二次的DataSource的集合类型不能为原始的IEnumerable（在基类的
            //CreateChildControls中检查），但是把EnableViewState=false，放在CreateChildControls的最前面后无效
            //必须把EnableViewState=false，要不Repeater控件会自动保存viewstate
            this.EnableViewState = false;
            if (UseCache)
                DataSource = Boards.GetBoards(_BoardGroupID);
            else
                DataSource = Boards.GetBoards(_BoardGroupID, false);

            // Binding inside CreateChildControls builds the item templates from the fresh data on
            // every request, as view state is off.
            DataBind();
        }

        /// <summary>
        /// 是否启用缓存
        /// </summary>
        public bool UseCache
        {
            get { return _UseCache; }
            set { _UseCache = value; }
        }
        /// <summary>
        /// 论坛分区ID,这里必须用属性而不能用字段。让控件在数据绑定的时候能够调用get访问器，因为用字段的话，
        /// 无法判断BoardGroupID是否已在apsx中赋值，如果在Page_Load中赋值的话，又无法实现你所需要的功能
        /// </summary>
        public int BoardGroupID
        {
            get { return _BoardGroupID; }
            set { _BoardGroupID = value; }
        }
    }


    //面包屑控件
    public class BreadCrumb : Literal
    {
        /// <summary>
        /// Holds the most recent anchor built by GetAnchor; each crumb is queued separately, so
        /// this field is only a scratch slot.
        /// </summary>
        private HtmlAnchor Anchor;
        /// <summary>
        /// Text reported as the visitor's current action in the online record; the last board,
        /// topic title or PageName added wins.
        /// </summary>
        private string NowAction;
        /// <summary>
        /// Board ID reported in the online record; begins as the context's board and is replaced by
        /// each AddBoard or AddPost.
        /// </summary>
        private int BoardID;
        BoardContext boardContext = BoardContext.Current;
        /// <summary>
        /// Crumb anchors queued in the order they are added; Render empties the queue in that same
        /// first-in, first-out order.
        /// </summary>
        Queue Crumbs = new Queue();

        /// <summary>
        /// Adds a link to a board's list page and makes that board the current action. It throws
        /// when the board does not exist, which stops the whole crumb build.
        /// </summary>
        private void AddBoard(int boardid)
        {
            Board board = Boards.GetBoard(boardid);
            if (board == null)
                throw new BoardException(BoardExceptionType.OperateObjectNotExist);
            string listFormat = @"/BBSList.aspx?BoardID={0}";
            if (ListPageFormat != null) listFormat = ListPageFormat;
            // The list format holds only the part after Globals.Path; for example BoardID 7 gives
            // Globals.Path + "/BBSList.aspx?BoardID=7".
            AddByRawURL(board.BoardName, Globals.Path + string.Format(listFormat, board.BoardID.ToString()));
            NowAction = board.BoardName;
            BoardID = board.BoardID;
        }
        /// <summary>
        /// Adds the topic title as a crumb with no link and records the topic's board; it throws
        /// when the topic ID is not found.
        /// </summary>
        private void AddPost(int ID)
        {
            BBSTopic topic = BBSTopics.GetBBSTopic(ID);
            if (topic == null)
                throw new BoardException(BoardExceptionType.TopicNotFind);
            // The title is HTML-decoded here because GetAnchor sets it as InnerText, which encodes
            // it again on output.
            AddByRawURL(Formatter.HtmlDecode(topic.Title), null);
            NowAction = topic.Title;
            BoardID = topic.BoardID;
        }

        private bool showHome = false;
        private string pageName = null;
        private string _ListPageFormat = null;
        private string _HomePageFormat = null;
        private bool _GoToPageName = false;
        /// <summary>
        /// 是否启用首页连接
        /// </summary>
        public bool ShowHome
        {
            get { return showHome; }
            set { showHome = value; }
        }
        /// <summary>
        /// 页面名称，最后这个是确定的，不能超过。
        /// </summary>
        public string PageName
        {
            get { return pageName; }
            set { pageName = value; }
        }
        /// <summary>
        /// 如何丢弃主题版面轨迹
        /// </summary>
        public bool GoToPageName
        {
            get { return _GoToPageName; }
            set { _GoToPageName = value; }
        }

        /// <summary>
        /// 链接到板块的格式
        /// </summary>
        public string ListPageFormat
        {
            get { return _ListPageFormat; }
            set { _ListPageFormat = value; }
        }
        /// <summary>
        /// 链接到首页的格式
        /// </summary>
        public string HomePageFormat
        {
            get { return _HomePageFormat; }
            set { _HomePageFormat = value; }
        }

        /// <summary>
        /// Builds the trail in order: home, then the board, then the topic's board and title, then
        /// PageName. It then writes an online-status record for the visitor using the last action
        /// and board found.
        /// </summary>
        protected override void CreateChildControls()
        {
            BoardID = boardContext.BoardID;
            string homeFormat = Globals.Path + "/Index.aspx";
            if (HomePageFormat != null) homeFormat = HomePageFormat;
            //添加首页
            if (ShowHome)
                AddByRawURL(Globals.SysConfig().BBSName, homeFormat);

            // When GoToPageName is true the board and topic crumbs are skipped, leaving only home
            // and PageName.
            if (GoToPageName)
            {
            }
            else
            {
                if (boardContext.BoardID > 0)
                    AddBoard(boardContext.BoardID);

                // For a topic page the board is looked up from the post ID, which can add a second
                // board crumb after the one from the context board.
                if (boardContext.ID > 0)
                {
                    Board boardPost = Boards.GetBoardByPostID(boardContext.ID);
                    if (boardPost == null)
                        throw new BoardException(BoardExceptionType.OperateObjectNotExist);
                    AddBoard(boardPost.BoardID);
                    //如果设置了pageName，那么不能把主题的标题当成pageName     
                    if (PageName == null)
                        AddPost(boardContext.ID);
                }
            }

            if (PageName != null)
            {
                AddByRawURL(PageName, null);
                NowAction = PageName;
            }
            //Online
            User user = Users.GetUser();
            Online online = new Online();

            // 解决游客，游客代码从1开始,游客已登录IsHide没作用
            if (boardContext.Context.Session["IsHide"] == null)
                boardContext.Context.Session["IsHide"] = false;
            bool IsHide = (bool)boardContext.Context.Session["IsHide"];
            online.RoleID = user.RoleID;
            online.SessionID = boardContext.Context.Session.SessionID;

            // Guests keep the ASP.NET session ID as their key. Signed-in users are keyed by user
            // ID, so several sessions of one user share one key.
            if (user.IsGuest) online.UserName = "游客";
            else
            {
                online.SessionID = user.UserID.ToString();
                online.UserName = user.UserName;
                //虚拟代码
                if (IsHide)
                {
                    online.UserName = "游客";
                    online.RoleID = 5;
                }
            }
            online.IsHide = IsHide;
            online.NowAction = NowAction;
            online.BoardID = BoardID;
            Client client = Client.Current;
            online.Browser = client.System + "," + client.Browser;
            Onlines.OnlineInsert(online);
        }

        /// <summary>
        /// Creates an anchor with the SmlBoldLinks class; with a null href the anchor has no HRef
        /// set, used for the crumbs that are not links.
        /// </summary>
        private Control GetAnchor(string innerText, string href)
        {
            Anchor = new HtmlAnchor();
            Anchor.InnerText = innerText;
            Anchor.Attributes["class"] = "SmlBoldLinks";
            if (href != null)
                Anchor.HRef = href;
            return Anchor;
        }
        private void AddByRawURL(string name, string url)
        {
            Crumbs.Enqueue(GetAnchor(name, url));
        }

        /// <summary>
        /// Writes the queued anchors in order with "&amp;raquo;" between them but not after the
        /// last. Dequeuing empties the queue, so a second Render call would write nothing.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            while (Crumbs.Count > 0)
            {
                HtmlAnchor Link = (HtmlAnchor)Crumbs.Dequeue();
                Link.RenderControl(writer);

                if (Crumbs.Count > 0)
                    writer.Write("&raquo;");
            }
        }
    }

    // 生成Cookie保存日期
    public class CookieDropDownList : DropDownList
    {
        public CookieDropDownList()
        {
            // Each value is the number of days to keep the cookie: 0, 1, 30 or 365.
            this.Items.Add(new ListItem("不保存", "0"));
            this.Items.Add(new ListItem("保存一天", "1"));
            this.Items.Add(new ListItem("保存一月", "30"));
            this.Items.Add(new ListItem("保存一年", "365"));
        }
    }


    //这个用在搜索中的日期选择
    public class DatePicker : WebControl, INamingContainer
    {
        DropDownList days = new DropDownList();
        DropDownList months = new DropDownList();
        DropDownList years = new DropDownList();
        Label label = new Label();
        /// <summary>
        /// Date chosen through SelectedDate; it is applied to the dropdowns only when
        /// CreateChildControls runs, so it must be set before that.
        /// </summary>
        DateTime selectedDate = new DateTime();

        /// <summary>
        /// Fills three lists, each led by an empty-valued placeholder, and pre-selects SelectedDate
        /// when one was set. The controls are added in year, month, day order.
        /// </summary>
        protected override void CreateChildControls()
        {

            days.Items.Add(new ListItem("Day", ""));
            months.Items.Add(new ListItem("Month", ""));
            years.Items.Add(new ListItem("Year", ""));

            for (int i = 1; i < 32; i++)
                days.Items.Add(new ListItem(i.ToString(), i.ToString()));

            for (int i = 1; i < 13; i++)
                months.Items.Add(new ListItem(i.ToString(), i.ToString()));

            // Years run from the current year down through 99 years earlier, 100 entries, newest
            // first; an earlier SelectedDate year is not in the list.
            for (int i = DateTime.Now.Year; i > DateTime.Now.Year - 100; i--)
                years.Items.Add(new ListItem(i.ToString(), i.ToString()));

            // Setting SelectedValue to a value missing from the list throws; the empty catch
            // ignores it, so an out-of-range year leaves the selections made before it in place.
            try
            {
                if (selectedDate > DateTime.MinValue)
                {
                    days.SelectedValue = selectedDate.Day.ToString();
                    months.SelectedValue = selectedDate.Month.ToString();
                    years.SelectedValue = selectedDate.Year.ToString();
                }
            }
            catch { }
            Controls.Add(years);
            Controls.Add(new LiteralControl(" "));
            Controls.Add(months);
            Controls.Add(new LiteralControl(" "));
            Controls.Add(days);
            Controls.Add(label);
        }

        public DateTime SelectedDate
        {
            get
            {
                // Builds month/day/year and parses it as such, whatever the server's culture. An
                // impossible date such as 2/31 also falls back to MinValue.
                try { return DateTime.Parse(months.SelectedValue + "/" + days.SelectedValue + "/" + years.SelectedValue, System.Globalization.CultureInfo.InvariantCulture); }
                catch { return DateTime.MinValue; }
            }
            // The setter only stores the value; the getter reads the dropdowns, so reading back
            // before the child controls exist does not give the stored value.
            set { selectedDate = value; }
        }
    }


    //这个是图形菜单类，原理是js
    public class DivLayerMenu : ListControl
    {
        /// <summary>
        /// CSS class written on the menu's trigger anchor; null leaves out the class attribute.
        /// </summary>
        private string _TextCssClass;
        private string _Text;
        private int _Width;
        //菜单显示的是否文本还是图片
        private bool _IsText = true;
        public DivLayerMenu()
        {
        }
        /// <summary>
        /// Builds the menu as one HTML table string, one row per item, then writes a Div whose
        /// mouse-over and click handlers pass that string and MenuWidth to the client functions
        /// if_openMenuMouseOver and if_openMenu. Inside the Div it writes a trigger link showing
        /// either Text or a skin image.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            ListItemCollection items = Items;
            int count = Items.Count;
            string strout = @"<table width=100% class=ForumsBackGroundTable cellspacing=0 cellpadding=0><tr><td><table width=100% cellspacing=1 cellpadding=7>";
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    ListItem item = items[i];
                    string temp1 = "<tr><td class=ForumsBody1>";
                    // The item value only picks the row style: HEADER or FOOTER, in any case, get
                    // their own class, and any other value gets ForumsBody1. The item text is
                    // HTML-encoded into the cell.
                    if (item.Value != null)
                        switch (item.Value.ToUpper())
                        {
                            case "HEADER":
                                temp1 = "<tr><td class=ForumGroupHeader>";
                                break;
                            case "FOOTER":
                                temp1 = "<tr><td class=ForumsBody2>";
                                break;
                        }
                    strout += temp1;
                    strout += HttpUtility.HtmlEncode(item.Text);
                    strout += "</tr>";
                }
            }
            strout += "</table></td></tr></table>";

            writer.WriteBeginTag("Div");
            // The Div ID is the control's ClientID plus "_DivLayer"; the same ID is passed to the
            // scripts below so they can find the layer.
            writer.WriteAttribute("ID", this.ClientID + "_DivLayer");
            writer.WriteAttribute("onmouseover", "if_openMenuMouseOver('" + this.ClientID +
                @"','" + this.ClientID + "_DivLayer','" + strout + "','" + MenuWidth + "')");
            writer.WriteAttribute("onclick", "if_openMenu('" + this.ClientID +
                @"','" + this.ClientID + "_DivLayer','" + strout + "','" + MenuWidth + "')");
            writer.Write(">");
            writer.WriteBeginTag("a");
            writer.WriteAttribute("ID", this.ClientID);
            if (TextCssClass != null) writer.WriteAttribute("class", TextCssClass);
            writer.WriteAttribute("onmouseover", "window.status = window.location;return true;");
            writer.WriteAttribute("onmouseout", "window.status='';return true;");
            writer.WriteAttribute("href", "javascript:void('');");
            writer.Write(">");
            // With IsText true, Text is written without encoding, so it may hold markup.
            if (IsText)
                writer.Write(Text);
            else
            {
                writer.WriteBeginTag("Img");
                writer.WriteAttribute("ID", this.ClientID);
                // Text is appended straight to SkinPath, so it should start with the separator the
                // skin path expects.
                writer.WriteAttribute("src", Globals.SkinPath + Text);
                writer.WriteAttribute("border", "0");
                writer.Write(">");
            }
            writer.WriteEndTag("a");
            writer.WriteEndTag("Div");
        }
        /// <summary>
        /// 菜单显示的是否文本还是图片
        /// </summary>
        public bool IsText
        {
            set { _IsText = value; }
            get { return _IsText; }
        }

        public string TextCssClass
        {
            get
            {
                return _TextCssClass;
            }
            set
            {
                _TextCssClass = value;
            }
        }
        public virtual string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                _Text = value;
            }
        }

        /// <summary>
        /// Width passed as the last argument to the client menu functions; it stays 0 unless set.
        /// </summary>
        public int MenuWidth
        {
            get
            {
                return _Width;
            }
            set
            {
                _Width = value;
            }
        }
    }
    //最后发表
    public class LastPost : PlaceHolder
    {
        private Board _Board;

        public LastPost()
        {
        }

        private string css;
        public string CssClass
        {
            get { return css; }
            set { css = value; }
        }

        /// <summary>
        /// Board must be set before rendering. For a test board it shows an access notice.
        /// Otherwise it shows the last topic link, the poster's profile link and the date when
        /// there is a last post, or a "no posts" line when there is none.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {

            if (!Board.IsTest)
            {
                // Both a nonzero last-post ID and a non-empty poster name are needed before any
                // links are shown.
                if (Board.LastPostID != 0 && Board.LastPostUser != "")
                {
                    HyperLink posterLink = new HyperLink();
                    HyperLink topicLink = new HyperLink();
                    Label topicCaption = new Label();
                    Label authorCaption = new Label();
                    Label timeCaption = new Label();
                    Label time = new Label();
                    topicCaption.Text = "主题:";
                    authorCaption.Text = "<br>作者:";
                    timeCaption.Text = "<br>时间:";
                    // The stored title is decoded first so that the length check and the cut work
                    // on visible characters and not on entities; it is encoded again when written.
                    string _title = Formatter.HtmlDecode(Board.LastPostTitle);
                    // Titles longer than 15 by Formatter.Length are cut with Formatter.Left to 15.
                    if (Formatter.Length(_title) > 15)
                        _title = Formatter.Left(_title, 15);
                    topicLink.Text = HttpUtility.HtmlEncode(_title);
                    topicLink.NavigateUrl = Globals.Path + "/BBSDisp_" + Board.LastPostID + ".aspx";
                    topicLink.CssClass = CssClass;
                    posterLink.Text = HttpUtility.HtmlEncode(Board.LastPostUser);
                    posterLink.CssClass = CssClass;
                    posterLink.NavigateUrl = Globals.Path + "/User/UserInfo.aspx?UserName=" + Board.LastPostUser;
                    // Only the date part is shown, in the server culture's short date format.
                    time.Text = Board.LastPostTime.ToShortDateString();
                    topicCaption.RenderControl(writer);
                    topicLink.RenderControl(writer);
                    authorCaption.RenderControl(writer);
                    posterLink.RenderControl(writer);
                    timeCaption.RenderControl(writer);
                    time.RenderControl(writer);
                }
                else
                {
                    Label lb = new Label();
                    lb.Text = "<br>本论坛贴无贴子<br>";
                    lb.RenderControl(writer);
                }
            }
            else
            {
                Label attestationNotice = new Label();
                attestationNotice.Text = "<br>&nbsp;认证论坛，认证用户进入浏览<br>";
                attestationNotice.RenderControl(writer);
            }
        }
        public Board Board
        {
            set { _Board = value; }
            get { return _Board; }
        }
    }



    /// <summary>
    /// 版主才能看到的主题管理按钮
    /// </summary>
    /// 
    public class ManageLinkButton : HtmlAnchor
    {
        ManagePostType buttonType;
        private string _CssClass;
        int postid;

        public ManageLinkButton()
        {
        }

        /// <summary>
        /// Writes one anchor to ManagePost.aspx with ManageType set to the button type's integer
        /// value and ID set to the context ID. Shield and Digest also pass PostID, because they act
        /// on a single post. A type not in the switch writes an anchor with an empty href and no
        /// text.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            string Href = string.Empty;
            string buttonText = string.Empty;
            int BoardID = BoardContext.Current.BoardID;
            if (BoardContext.Current.ID > 0)
                BoardID = BBSTopics.GetBBSTopic(BoardContext.Current.ID).BoardID;
            switch (ButtonType)
            {
                case ManagePostType.Top:
                    Href = Globals.Path + "/ManagePost.aspx?ManageType=" + (int)ButtonType + "&ID=" + BoardContext.Current.ID;
                    buttonText = "设置固顶";
                    break;
                case ManagePostType.Shield:
                    Href = Globals.Path + "/ManagePost.aspx?ManageType=" + (int)ButtonType + "&PostID=" + PostID + "&ID=" + BoardContext.Current.ID;
                    buttonText = "单贴屏蔽";
                    break;
                case ManagePostType.Move:
                    Href = Globals.Path + "/ManagePost.aspx?ManageType=" + (int)ButtonType + "&ID=" + BoardContext.Current.ID;
                    buttonText = "移动贴子";
                    break;
                case ManagePostType.Lock:
                    Href = Globals.Path + "/ManagePost.aspx?ManageType=" + (int)ButtonType + "&ID=" + BoardContext.Current.ID;
                    buttonText = "锁定主题";
                    break;
                case ManagePostType.Digest:
                    Href = Globals.Path + "/ManagePost.aspx?ManageType=" + (int)ButtonType + "&PostID=" + PostID + "&ID=" + BoardContext.Current.ID;
                    buttonText = "加为精华";
                    break;
                case ManagePostType.Delete:
                    Href = Globals.Path + "/ManagePost.aspx?ManageType=" + (int)ButtonType + "&ID=" + BoardContext.Current.ID;
                    buttonText = "删除主题";
                    break;
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Href, Href);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.Write(buttonText);
            writer.RenderEndTag();
        }
        /// <summary>
        /// Post targeted by the Shield and Digest actions; the other types ignore it.
        /// </summary>
        public int PostID
        {
            get { return postid; }
            set { postid = value; }
        }
        public ManagePostType ButtonType
        {
            get
            {
                return buttonType;
            }
            set
            {
                buttonType = value;
            }
        }

        public string CssClass
        {
            set { _CssClass = value; }
            get { return _CssClass; }
        }
    }


    //多页面的控件，比如论坛的弹出式多页面
    public class MultiPage : Label, INamingContainer
    {

        private int replies = 0;
        private int topicID = 0;
        private string _PathFormat;

        public MultiPage()
        {
        }
        /// <summary>
        /// Draws nothing when the topic fits on one page. Otherwise it writes a skin icon and then
        /// the page links.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            int total = CalculateTotalPages();
            if (total <= 1) return;

            string imageurl = Globals.SkinPath + "/Images/Misc_MultiPage.gif";
            writer.AddAttribute(HtmlTextWriterAttribute.Src, imageurl);
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "absMiddle");
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            AddAttributesToRender(writer);
            RenderPagingButtons(writer, total);
            writer.RenderEndTag();
        }



        /// <summary>
        /// Writes links for zero-based pages start up to end, exclusive, each shown and linked
        /// one-based. For example (0, 5) gives pages 1 to 5. {0} in the format is the topic ID and
        /// {1} the page number.
        /// </summary>
        private void RenderButtonRange(int start, int end, HtmlTextWriter writer)
        {
            //url格式比较重要,在控件里面需要动态更改
            string html = "BBSDisp.aspx?ID={0}&PageIndex={1}";
            // A custom PathFormat replaces the relative default and must hold the {0} and {1}
            // placeholders.
            if (PathFormat != null) html = PathFormat;
            for (int i = start; i < end; i++)
            {
                HtmlAnchor anchor = new HtmlAnchor();
                anchor.HRef = string.Format(html, TopicID, i + 1);
                anchor.Attributes.Add("Class", "MultiPagingText");
                anchor.InnerText = (i + 1).ToString();
                //直接输出锚控件
                anchor.RenderControl(writer);
            }
        }

        /// <summary>
        /// Shows every page when there are five or fewer; otherwise pages 1 to 5, "...", then the
        /// last page. For example 12 pages gives 1 2 3 4 5 ... 12.
        /// </summary>
        private void RenderPagingButtons(HtmlTextWriter writer, int totalPages)
        {
            if (totalPages <= 5)
            {
                RenderButtonRange(0, totalPages, writer);
                return;
            }
            else
                RenderButtonRange(0, 5, writer);
            writer.Write("...");
            RenderButtonRange(totalPages - 1, totalPages, writer);
        }

        /// <summary>
        /// Divides the post count by a fixed page size of 10 and rounds up, with zero giving 0
        /// pages. For example Replies set to 24 stores 25, and 25 / 10 = 2 with a remainder, so 3
        /// pages.
        /// </summary>
        private int CalculateTotalPages()
        {
            int total;
            int pageSize = 10;
            if (Replies == 0) return 0;
            total = Replies / pageSize;
            if (Replies % pageSize > 0) total++;
            return total;
        }

        public int Replies
        {
            // The stored count is one more than the value assigned, so the getter never returns
            // what was set; for example 9 is stored as 10, which still fits on one page.
            set { replies = value + 1; }
            get { return replies; }
        }

        /// <summary>
        /// Topic put into {0} of each page link.
        /// </summary>
        public int TopicID
        {
            set { topicID = value; }
            get { return topicID; }
        }


        /// <summary>
        /// 自定义的格式
        /// </summary>
        public string PathFormat
        {
            set { _PathFormat = value; }
            get { return _PathFormat; }
        }
    }

}
