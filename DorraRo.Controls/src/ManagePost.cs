/*
 * Shows a moderation form for one topic or post and applies the management action chosen by
 * bc.ManageType, such as pinning, shielding, locking, digesting, moving or deleting. The
 * constructor checks the user's rights and the action number before any skin loads. InitializeSkin
 * then binds the skin's controls, fills their option lists and shows the panel for the action. It
 * also loads the current state of the topic and post into fields and presets point changes from
 * the author's board settings. SubmitButton_Click depends on those fields: it saves the action,
 * adjusts the author's points, can send a private message, clears caches and writes a log entry.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
    /// <summary>
    /// Debuggers step over this class's members rather than into them.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    public class ManagePost : BaseSkin
    {
        /// <summary>
        /// Default skin name, used only when no skin name has been set already.
        /// </summary>
        private string skinfilename = "ManagePost.ascx";
       
        /// <summary>
        /// These controls are assigned in InitializeSkin by FindControl on the loaded skin; several
        /// are used right after lookup, so the skin must contain them.
        /// </summary>
        protected DropDownList pinnedPost;
        protected DropDownList OperationReason;
        protected RadioButtonList ShieldTopic;
        protected RadioButtonList LockTopic;
        protected RadioButtonList DigestTopic;
        protected CheckBox GlobalsTop;
        protected CheckBox DelPost;
        protected CheckBox UnOperates;
        protected CheckBox UsePrivateMessage;
        protected NewButton SubmitButton;
        protected TextBox MessageContent;
        protected TextBox Content;
        protected BoardDropDownList MoveToBoardID;
        protected Panel ManageView;
        protected DropDownList Charm;
        protected DropDownList Money;
        protected DropDownList Remark;

        /// <summary>
        /// Request context: ID is the topic, PostID the optional post, and ManageType the action
        /// number.
        /// </summary>
        private BoardContext bc;
        private ManagePostType ManageType;
        protected Prompts ShowMessage;
        /// <summary>
        /// Taken from the topic and then replaced by the post's author when a post is given; it
        /// decides whose points change.
        /// </summary>
        private string UserName;
        /// <summary>
        /// Topic title, shown in the log text and result message; a delete reads it again.
        /// </summary>
        private string Topic;
        /// <summary>
        /// State before the action; IsDigest comes from the topic and is replaced by the post's
        /// flag when a post is given.
        /// </summary>
        private bool IsDigest = false;
        /// <summary>
        /// Digest flag of the post alone; it stays false when no post is given, and the digest
        /// count is compared against it.
        /// </summary>
        private bool postIsDigest;
        private bool IsTop = false;
        private bool IsLocked = false;
        private bool IsShield = false;
        /// <summary>
        /// Board of the topic, or of the post when one is given; it keys board settings, the pin
        /// cache, category cache clearing and the log.
        /// </summary>
        private int BoardID;
        /// <summary>
        /// Point amounts for this board and the author's role; EnabeCharmMoneyRemark negates or
        /// overwrites the Degest fields in place to get the preset values.
        /// </summary>
        private BoardSetting boardSetting;
        /// <summary>
        /// Author whose points are changed; it is read again after the action is saved.
        /// </summary>
        private User author;

        /// <summary>
        /// Rights are checked here, before any skin loads. Administrators and super moderators
        /// pass; a moderator passes only for the board that holds topic bc.ID, and that holds post
        /// bc.PostID when one is given; anyone else gets NoPermission.
        /// </summary>
        public ManagePost()
        {

            if (SkinFilename == null)
                SkinFilename = skinfilename;
            bc = BoardContext.Current;

            // The acting user; rights are judged from this user, not from the author of the topic.
            User user = Users.GetUser();
            if (Users.CheckUserIsAdministrator(user) || Users.CheckUserIsSuperModerator(user))
            { }
            else if (Users.CheckUserIsModerator(user))
            {
                // For a moderator, bc.ID must name an existing topic, since its board decides the
                // check.
                BBSTopic bbsTopic = BBSTopics.GetBBSTopic(bc.ID);
                DorraRo.Components.Moderator moderator = new Moderator();
                moderator.BoardID = bbsTopic.BoardID;
                moderator.UserName = user.UserName;
                if (!DorraRo.Components.Moderators.CheckModerator(moderator))
                {
                    throw new BoardException(BoardExceptionType.NotePermission);
                }
                // A post given beside the topic must be on a board of the moderator's too.
                if (bc.PostID > 0)
                {
                    moderator.BoardID = BBSArticles.GetBBSArticle(bc.PostID).BoardID;
                    if (!DorraRo.Components.Moderators.CheckModerator(moderator))
                    {
                        throw new BoardException(BoardExceptionType.NotePermission);
                    }
                }
            }
            else
            {
                throw new BoardException(BoardExceptionType.NotePermission);
            }

            // The range check comes after the rights check, so a user without rights gets
            // NotePermission even for a bad action number; values 1 to 7 are cast straight to the
            // enum.
            if (bc.ManageType < 1 || bc.ManageType >  7)
                throw new BoardException(BoardExceptionType.PageNotFound);
            ManageType = (ManagePostType)bc.ManageType;
        }

        /// <summary>
        /// Order matters here: each option list is filled before a selected value is set on it, and
        /// the flags and boardSetting must be known before the point lists are preset.
        /// </summary>
        protected override void InitializeSkin(Control skin)
        {
            ManageView = skin.FindControl("ManageView") as Panel;
            ShowMessage = skin.FindControl("ShowMessage") as Prompts;
            MoveToBoardID = skin.FindControl("MoveToBoardID") as BoardDropDownList;
            SubmitButton = skin.FindControl("SubmitButton") as NewButton;
            // The click handler is attached only here, so a submit is handled only once this skin
            // has loaded.
            SubmitButton.Click += new EventHandler(SubmitButton_Click);
            MessageContent = skin.FindControl("MessageContent") as TextBox;
            Content = skin.FindControl("Content") as TextBox;
            GlobalsTop = skin.FindControl("GlobalsTop") as CheckBox;
            GlobalsTop.Text = ResourceManager.GetString("ManagePost_GlobalTop");
            DelPost = skin.FindControl("DelPost") as CheckBox;
            // Deleting posts is preselected, and the choice is passed on as MakeFlags for a
            // delete.
            DelPost.Checked = true;
            DelPost.Text = ResourceManager.GetString("ManagePost_DeleteTopic_DelPost");
            UnOperates = skin.FindControl("UnOperates") as CheckBox;
            UnOperates.Text = ResourceManager.GetString("ManagePost_User_UnOperates");
            // A click also runs the page script nocent(), which the page must supply.
            UnOperates.Attributes.Add("onclick", "nocent()");

            UsePrivateMessage = skin.FindControl("UsePrivateMessage") as CheckBox;
            UsePrivateMessage.Text = ResourceManager.GetString("ManagePost_Use");

            // DisplayManagePost runs the per-action permission check before any topic or post
            // fields are loaded.
            EnableTop(skin);
            EnabeShield(skin);
            EnabeLock(skin);
            EnabeDigest(skin);
            EnableOperationReason(skin);
            DisplayManagePost(skin);
            
            BBSTopic bt;
            // Pin state: IsTop 2 means a global pin and ticks GlobalsTop, while any value above 0
            // counts as pinned; for example, 1 sets IsTop but leaves GlobalsTop unticked.
            if (bc.ID > 0)
            {
                bt = BBSTopics.GetBBSTopic(bc.ID);
                LockTopic.SelectedValue = bt.IsLocked.ToString();
                if (bt.IsTop == 2) GlobalsTop.Checked = true;
                if (bt.IsTop > 0) IsTop = true;
                IsLocked = bt.IsLocked;
                IsDigest = bt.IsDigest;
                UserName = bt.UserName;
                Topic = bt.Title;
                BoardID = bt.BoardID;
            }
           
            BBSArticle ba;
            // A given post takes priority: its author, board and digest flag replace the values
            // read from the topic.
            if (bc.PostID > 0)
            {
                ba = BBSArticles.GetBBSArticle(bc.PostID);
                ShieldTopic.SelectedValue = ba.IsShield.ToString();
                DigestTopic.SelectedValue = ba.IsDigest.ToString();
                postIsDigest = ba.IsDigest;
                IsShield = ba.IsShield;
                IsDigest = ba.IsDigest;
                UserName = ba.UserName;
                BoardID = ba.BoardID;
            }

            // author is the one whose points will be changed; with neither bc.ID nor bc.PostID set,
            // UserName stays null here.
            author = Users.GetUser(UserName, false);
            // The settings are looked up by board and the author's role; when none exist, a new
            // object with the three Degest amounts set to 0 is used instead.
            boardSetting = BoardSettings.GetBoardSetting(BoardID, author.RoleID);
            if (boardSetting == null)
            {
                boardSetting = new BoardSetting();
                boardSetting.DegestRemark = 0;
                boardSetting.DegestMoney = 0;
                boardSetting.DegestCharm = 0;
            }
           
            // This runs last, because the presets depend on the flags and on boardSetting.
            EnabeCharmMoneyRemark(skin);
        }

        /// <summary>
        /// Item values are day counts that SetTopDate turns into an expiry date; "0" means not
        /// pinned.
        /// </summary>
        private void EnableTop(Control skin)
        {
            pinnedPost = (DropDownList)skin.FindControl("PinnedPost");
            pinnedPost.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_NotTop"),"0"));
            pinnedPost.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_1Day"),"1"));
            pinnedPost.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_3Days"), "3"));
            pinnedPost.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_1Week"), "7"));
            pinnedPost.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_2Weeks"), "14"));
            pinnedPost.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_1Month"), "30"));
            pinnedPost.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_3Months"), "90"));
            pinnedPost.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_6Months"), "180"));
            pinnedPost.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_1Year"), "360"));
            // Changing the choice causes no postback; the value is read only on submit.
            pinnedPost.AutoPostBack = false;
        }

        /// <summary>
        /// The values are the text of true and false, so ba.IsShield.ToString() matches an item and
        /// Convert.ToBoolean reads the choice back.
        /// </summary>
        private void EnabeShield(Control skin)
        {
            ShieldTopic = skin.FindControl("ShieldTopic") as RadioButtonList;
            ShieldTopic.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_ShieldOnePost"), true.ToString()));
            ShieldTopic.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_UnShieldOnePost"), false.ToString()));
        }

        /// <summary>
        /// Same value scheme as the shield list; it is preset from the topic's IsLocked.
        /// </summary>
        private void EnabeLock(Control skin)
        {
            LockTopic = skin.FindControl("LockTopic") as RadioButtonList;
            LockTopic.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_LockTopic"), true.ToString()));
            LockTopic.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_UnLockTopic"), false.ToString()));
        }

        /// <summary>
        /// Same value scheme; it is preset from the post's digest flag when a post is given.
        /// </summary>
        private void EnabeDigest(Control skin)
        {
            DigestTopic = skin.FindControl("DigestTopic") as RadioButtonList;
            DigestTopic.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_DigestTopic"), true.ToString()));
            DigestTopic.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_UnDigestTopic"), false.ToString()));
        }

        /// <summary>
        /// Each of the three lists holds the 101 whole numbers from -50 to 50, and one value is
        /// preselected according to the action.
        /// </summary>
        private void EnabeCharmMoneyRemark(Control skin)
        {
            Remark = skin.FindControl("Remark") as DropDownList;
            Charm = skin.FindControl("Charm") as DropDownList;
            Money = skin.FindControl("Money") as DropDownList;
            
            // The item text and value are the same number, so SelectedValue parses straight to the
            // amount added to the author.
            for (int i = -50; i <= 50; i++)
            {
                Money.Items.Add(new ListItem(i.ToString(), i.ToString()));
                Charm.Items.Add(new ListItem(i.ToString(), i.ToString()));
                Remark.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }

            switch (ManageType)
            {
                // A Degest amount is negated when the topic or post is already digest; for
                // example, DegestMoney 10 presets -10 when the flag is true and +10 when it is
                // false.
                case ManagePostType.Digest:
                    if (IsDigest)
                    {
                        boardSetting.DegestRemark = -boardSetting.DegestRemark;
                        boardSetting.DegestMoney = -boardSetting.DegestMoney;
                        boardSetting.DegestCharm = -boardSetting.DegestCharm;
                    }
                    Remark.SelectedValue = boardSetting.DegestRemark.ToString();
                    Money.SelectedValue = boardSetting.DegestMoney.ToString();
                    Charm.SelectedValue = boardSetting.DegestCharm.ToString();
                    break;
                // Pinning presets no point change.
                case ManagePostType.Top:
                    Remark.SelectedValue = "0";
                    Money.SelectedValue = "0";
                    Charm.SelectedValue = "0";
                    break;
                case ManagePostType.Delete:
                    // The Delete* amounts are penalties, so the dropdowns take them negated.
                    boardSetting.DegestRemark = -boardSetting.DeleteRemark;
                    boardSetting.DegestMoney = -boardSetting.DeleteMoney;
                    boardSetting.DegestCharm = -boardSetting.DeleteCharm;
                    Remark.SelectedValue = boardSetting.DegestRemark.ToString();
                    Money.SelectedValue = boardSetting.DegestMoney.ToString();
                    Charm.SelectedValue = boardSetting.DegestCharm.ToString();
                    break;
                // This is the reverse of Digest: the amount is negated when the post is not yet
                // shielded, so DegestMoney 5 presets -5 to shield and +5 to unshield.
                case ManagePostType.Shield:
                    if (!IsShield)
                    {
                        boardSetting.DegestRemark = -boardSetting.DegestRemark;
                        boardSetting.DegestMoney = -boardSetting.DegestMoney;
                        boardSetting.DegestCharm = -boardSetting.DegestCharm;
                    }
                    Remark.SelectedValue = boardSetting.DegestRemark.ToString();
                    Money.SelectedValue = boardSetting.DegestMoney.ToString();
                    Charm.SelectedValue = boardSetting.DegestCharm.ToString();
                    break;
                // The amount is negated when the topic is already locked, and kept as it is
                // otherwise.
                case ManagePostType.Lock:
                    if (IsLocked)
                    {
                        boardSetting.DegestRemark = -boardSetting.DegestRemark;
                        boardSetting.DegestMoney = -boardSetting.DegestMoney;
                        boardSetting.DegestCharm = -boardSetting.DegestCharm;
                    }
                    Remark.SelectedValue = boardSetting.DegestRemark.ToString();
                    Money.SelectedValue = boardSetting.DegestMoney.ToString();
                    Charm.SelectedValue = boardSetting.DegestCharm.ToString();
                    break;
                // Move, and any other action, presets zero.
                default:
                    Remark.SelectedValue = "0";
                    Money.SelectedValue = "0";
                    Charm.SelectedValue = "0";
                    break;
            }
        }

        /// <summary>
        /// The first item has an empty value and means that no reason was chosen; every other value
        /// equals its text, so SelectedValue is the reason text itself.
        /// </summary>
        private void EnableOperationReason(Control skin)
        {
            OperationReason = skin.FindControl("OperationReason") as DropDownList;
            OperationReason.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_Operation_Reason_1"), ""));
            OperationReason.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_Operation_Reason_2"), ResourceManager.GetString("ManagePost_Operation_Reason_2")));
            OperationReason.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_Operation_Reason_3"), ResourceManager.GetString("ManagePost_Operation_Reason_3")));
            OperationReason.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_Operation_Reason_4"), ResourceManager.GetString("ManagePost_Operation_Reason_4")));
            OperationReason.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_Operation_Reason_5"), ResourceManager.GetString("ManagePost_Operation_Reason_5")));
            OperationReason.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_Operation_Reason_6"), ResourceManager.GetString("ManagePost_Operation_Reason_6")));
            OperationReason.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_Operation_Reason_7"), ResourceManager.GetString("ManagePost_Operation_Reason_7")));
            OperationReason.Items.Add(new ListItem(ResourceManager.GetString("ManagePost_Operation_Reason_8"), ResourceManager.GetString("ManagePost_Operation_Reason_8")));

        }

        /// <summary>
        /// The skin must hold a control whose ID is the enum name, such as "Lock"; only then is the
        /// access check run against the topic's board and that control shown. If the control is
        /// absent, neither happens.
        /// </summary>
        private void DisplayManagePost(Control skin)
        {
            BBSTopic bt;
            if (skin.FindControl(ManageType.ToString()) != null)
            {
                // The board is taken from the topic even when a post is given.
                bt = BBSTopics.GetBBSTopic(bc.ID);
                switch (ManageType)
                {
                    case ManagePostType.Delete:
                        BoardPermissions.AccessCheck(Permission.Delete, bt.BoardID);
                        break;
                    case ManagePostType.Digest:
                        BoardPermissions.AccessCheck(Permission.Digest, bt.BoardID);
                        break;
                    case ManagePostType.Lock:
                        BoardPermissions.AccessCheck(Permission.Lock, bt.BoardID);
                        break;
                    case ManagePostType.Move:
                        BoardPermissions.AccessCheck(Permission.Move, bt.BoardID);
                        break;
                    case ManagePostType.Shield:
                        BoardPermissions.AccessCheck(Permission.Shield, bt.BoardID);
                        break;
                    case ManagePostType.Top:
                        BoardPermissions.AccessCheck(Permission.Top, bt.BoardID);
                        break;
                }
                skin.FindControl(ManageType.ToString()).Visible = true;
            }
        }

        /// <summary>
        /// Converts the chosen day count into an expiry date; for example, "7" on the 1st of a
        /// month gives the 8th. Choices 30, 90, 180 and 360 use calendar months or a year instead
        /// of days.
        /// </summary>
        private void SetTopDate(ManagePostModel model)
        {
            // "0" or no list leads to 2000-1-1, which the Top branch of the click handler treats
            // as "not pinned".
            if (pinnedPost != null && Convert.ToInt32(pinnedPost.SelectedValue) > 0)
            {
                int d = Convert.ToInt32(pinnedPost.SelectedValue);
                switch (d)
                {
                    case 1:
                        model.TopDate = DateTime.Now.AddDays(1.0d);
                        break;
                    case 3:
                        model.TopDate = DateTime.Now.AddDays(3.0d);
                        break;
                    case 7:
                        model.TopDate = DateTime.Now.AddDays(7.0d);
                        break;
                    case 14:
                        model.TopDate = DateTime.Now.AddDays(14.0d);
                        break;
                    case 30:
                        model.TopDate = DateTime.Now.AddMonths(1);
                        break;
                    case 90:
                        model.TopDate = DateTime.Now.AddMonths(3);
                        break;
                    case 180:
                        model.TopDate = DateTime.Now.AddMonths(6);
                        break;
                    case 360:
                        model.TopDate = DateTime.Now.AddYears(1);
                        break;
                    case 999:
                        model.TopDate = DateTime.Now.AddYears(25);
                        break;
                }
            }
            else
                model.TopDate = Convert.ToDateTime("2000-1-1");
        }

        /// <summary>
        /// Builds a ManagePostModel for the action and saves it, then applies points, messaging,
        /// cache clearing and logging, and finally replaces the form with a result message.
        /// </summary>
        private void SubmitButton_Click(object sender, EventArgs e)
        {
            // A reason is required: either a list choice or free text is enough.
            if (OperationReason.SelectedValue == "" && Content.Text == "")
            {
                ShowMessage.Title = ResourceManager.GetString("ManagePost_InputOperation_ReasonTitle");
                ShowMessage.Message = ResourceManager.GetString("ManagePost_InputOperation_Reason");
                ShowMessage.Visible = true;
                ShowMessage.Success = false;
            }
            else
            {
                ManagePostModel model = new ManagePostModel();
                string actionTitle = "";
                switch (ManageType)
                {
                    case ManagePostType.Top:
                        actionTitle = ResourceManager.GetString("ManagePost_TopMsg");
                        SetTopDate(model);

                        // Removes the board's cached pin list so that it is rebuilt; for example,
                        // board 12 uses key "Top12".
                        string Key = "Top" + BoardID.ToString();
                        HttpRuntime.Cache.Remove(Key);

                        // A global pin needs the extra GlobalsTop permission on the topic's board.
                        if (GlobalsTop.Checked)
                        {
                            BBSTopic bt = BBSTopics.GetBBSTopic(bc.ID);
                            BoardPermissions.AccessCheck(Permission.GlobalsTop, bt.BoardID);
                        }
                        model.MakeFlags = GlobalsTop.Checked;
                        if (model.MakeFlags) actionTitle = ResourceManager.GetString("ManagePost_GlobalTop");
                        // A TopDate before 2000-1-2 means unpinning, and that title overrides the
                        // global pin title.
                        if (model.TopDate < Convert.ToDateTime("2000-1-2")) actionTitle = ResourceManager.GetString("ManagePost_NotTop");
                        break;
                    case ManagePostType.Shield:
                        model.MakeFlags = Convert.ToBoolean(ShieldTopic.SelectedValue);
                        if (model.MakeFlags)
                            actionTitle = ResourceManager.GetString("ManagePost_ShieldOnePost");
                        else
                            actionTitle = ResourceManager.GetString("ManagePost_UnShieldOnePost");
                        break;
                    case ManagePostType.Digest:
                        model.MakeFlags = Convert.ToBoolean(DigestTopic.SelectedValue);
                        // The digest count changes only when the chosen flag differs from the
                        // post's earlier flag: +1 for making a digest, -1 for removing one.
                        if (postIsDigest != model.MakeFlags)
                            if (model.MakeFlags)
                                author.DigestNum = author.DigestNum + 1;
                            else
                                author.DigestNum = author.DigestNum - 1;

                        if (model.MakeFlags)
                            actionTitle = ResourceManager.GetString("ManagePost_DigestTopic");
                        else
                            actionTitle = ResourceManager.GetString("ManagePost_UnDigestTopic");
                        break;
                    case ManagePostType.Move:
                        // Move sends the destination board from the list, not the topic's current
                        // board.
                        model.BoardID = Convert.ToInt32(MoveToBoardID.SelectedValue);
                        actionTitle = ResourceManager.GetString("ManagePost_MoveTopics");
                        break;
                    case ManagePostType.Lock:
                        model.MakeFlags = Convert.ToBoolean(LockTopic.SelectedValue);
                        if (model.MakeFlags)
                            actionTitle = ResourceManager.GetString("ManagePost_LockTopic");
                        else
                            actionTitle = ResourceManager.GetString("ManagePost_UnLockTopic");
                        break;
                    case ManagePostType.Delete:
                        // Delete reads the title and board straight from the topic, even when a
                        // post is given.
                        Topic = BBSTopics.GetBBSTopic(bc.ID).Title;
                        model.MakeFlags = DelPost.Checked;
                        model.BoardID = BBSTopics.GetBBSTopic(bc.ID).BoardID;
                        actionTitle = ResourceManager.GetString("ManagePost_DeleteTopicMsg");
                        break;
                }
                
                // Fields shared by every action.
                model.ID = bc.ID;
                model.PostID = bc.PostID;
                model.ManageType = ManageType;
                // The action is saved before the author's points, so a failure in the action
                // leaves the points unchanged; the author is read again after it, so the counters
                // that the action changed (a delete) are kept.
                DorraRo.Components.ManagePosts.Update(model);
                author = Users.GetUser(author.UserName, false);

                // Default text when points are left unchanged; ticking UnOperates keeps this text
                // and skips the point changes.
                string pointsText = ResourceManager.GetString("ManagePost_User_NoOperates");
                if (!UnOperates.Checked)
                {
                    author.Charm = author.Charm + Convert.ToInt32(Charm.SelectedValue);
                    author.Moneys = author.Moneys + Convert.ToInt32(Money.SelectedValue);
                    author.Remark = author.Remark + Convert.ToInt32(Remark.SelectedValue);
                    pointsText = ResourceManager.GetString("ManagePost_User_MakeOperates");
                    // The text placeholders take the amounts in the order money, charm, remark.
                    pointsText = string.Format(pointsText, Money.SelectedValue ,Charm.SelectedValue, Remark.SelectedValue);
                }

                // The author is saved and their cache cleared whether or not points were changed.
                Users.UpdateUser(author);
                Users.ClearUserCache(author);
                // A fixed prefix is placed before the action title.
                ShowMessage.Title = "你进行的操作是:" + actionTitle;
                String resultMessage = ResourceManager.GetString("ManagePost_ResultMessage");
                string reason = "";
                // With both a chosen reason and free text, they are joined with "--", so "Spam"
                // and "dup" give "Spam--dup"; otherwise whichever is present is used.
                if (Content.Text != "" && OperationReason.SelectedValue != "")
                    reason = reason + OperationReason.SelectedValue + "--" + Content.Text;
                else
                    reason = reason + OperationReason.SelectedValue + Content.Text;

                string logText = ResourceManager.GetString("ManagePost_Log");

                // The same text logText is used for the log entry and as the start of the private
                // message.
                logText = string.Format(logText, actionTitle, Topic, reason, pointsText);

                // An optional private message goes to the author, with any extra text appended to
                // the log text.
                if (UsePrivateMessage.Checked)
                {
                    string messageTitle = ResourceManager.GetString("ManagePost_PostMesageTitle");
                    string messageText = logText;
                    if (!Formatter.IsEmpty(MessageContent.Text))
                        messageText = messageText + string.Format(ResourceManager.GetString("ManagePost_PostMesageContent"), MessageContent.Text);
                    SendMessage(author.UserName, messageTitle, messageText);
                }
                // The cache of the board's parent category and the site config cache are cleared
                // so that lists reflect the change.
                int CategoryID = DorraRo.Components.Boards.GetBoard(BoardID).ParentID;
                DorraRo.Components.Boards.RemoveCache(CategoryID);
                SysConfigs.RemoveCache();
                // The entry is recorded under the board and the author's user name.
                DorraRo.Components.Logs.SaveLog(BoardID, author.UserName, logText);
                // The result text also receives the board ID, topic ID and site path.
                resultMessage = string.Format(resultMessage, actionTitle, Topic, reason, pointsText, BoardID, bc.ID, Globals.Path);
                ShowMessage.Message = resultMessage;
                ShowMessage.Visible = true;
                // After success the form is hidden and only the message remains.
                ManageView.Visible = false;
            }
        }

        /// <summary>
        /// Stores a private message from the current user to SendToUser; MessageSize is the content
        /// length in characters.
        /// </summary>
        private void SendMessage(string SendToUser, string Title, string Content)
        {
            UserMessage m = new UserMessage();
            m.SendFrom = Users.GetUser().UserName;
            m.SendTo = SendToUser;
            m.Title = Title;
            m.Content = Content;
            m.IP = Globals.IPAddress;
            m.MessageSize = Content.Length;

            DorraRo.Components.UserMessages.CreateUserMessage(m);
            // A User holding only the name is enough here for ClearUserCache, so the recipient's
            // cached data is refreshed.
            User recipient = new User();
            recipient.UserName = SendToUser;
            Users.ClearUserCache(recipient);
        }
    }
}
