/*
 * Exercises the forum's account, posting, upload and moderation pages through ForumBrowser, then
 * checks the results in DataProvider. Member registers a user through the register form, including
 * the captcha read from the session, and then signs the browser in directly. Submit and TopicOf
 * wrap the post form and read the new topic id from the redirect. Tests that add boards, board
 * settings or moderators clear the host's cache before the pages must see the change.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DorraRo.Components;
using SiteAPI.Security;
using Xunit;

namespace Enterprise.Tests.Forum
{
    /// <summary>Accounts, posting and moderation through the forum's pages (ForumHost).</summary>
    [Collection("Site")]
    public class ForumPostingTests
    {
        /// <summary>
        /// Kept so tests can create members on the shop site through its fixture.
        /// </summary>
        private readonly SiteFixture _site;
        private readonly DataProvider _data;

        public ForumPostingTests(SiteFixture site)
        {
            _site = site;
            SiteFixture.BeginRequest(null);
            _data = DataProvider.Instance();
        }

        /// <summary>Fills the register form and posts it with the captcha the visitor is shown, or the one given.</summary>
        private static ForumResponse Register(ForumBrowser browser, string name, string captcha = null, string email = null)
        {
            // The register page must be fetched first: the field names below are read from it, and
            // its hidden fields go into the postback.
            browser.Get("/Register.aspx");
            // Pairs of name and value. The captcha's value sits at index 15 and stays null until
            // it is filled in below. The sex field is found by a name ending in "Sex" rather than
            // by NameOf.
            string[] fields = { browser.NameOf("_UserName"), name, browser.NameOf("_Password"), "secret", browser.NameOf("_PasswordChk"), "secret",
                browser.NameOf("_Question"), "pet", browser.NameOf("_Answer"), "cat", browser.NameOf("_Email"), email ?? name + "@example.com",
                Regex.Match(browser.Last.Body, "name=\"([^\"]*Sex)\"").Groups[1].Value, "男", browser.NameOf("_ChkCode"), null, browser.NameOf("_Register"), "注册" };
            if (captcha == null)
            {
                // The captcha image response has no form, so the register page's hidden fields
                // survive. Its request leaves the captcha text in the session, where Captcha reads
                // it.
                browser.Get("/CaptchaImage.aspx");
                captcha = browser.Captcha;
            }
            fields[15] = captcha;
            return browser.PostBack("/Register.aspx", fields);
        }

        internal static ForumResponse Login(ForumBrowser browser, string name, string password)
        {
            browser.Get("/login.aspx");
            // The login form's own field names are used; the result is the redirect.
            return browser.PostBack("/login.aspx", browser.NameOf("_UserName"), name, browser.NameOf("_Password"), password, browser.NameOf("_LoginButton"), "登录");
        }

        /// <summary>A member in both stores, signed in to the forum.</summary>
        public static ForumBrowser Member(string name)
        {
            ForumBrowser browser = new ForumBrowser();
            Register(browser, name);
            // Signs in with a forms cookie rather than through the login page.
            browser.SignIn(name);
            return browser;
        }

        /// <summary>A board under the seeded group that every role may use to the full.</summary>
        public static int NewBoard(DataProvider data, string name)
        {
            // Creates the board under ParentID 1, the seeded group, and gives each of the roles 1
            // to 5 its own permission row with the same value.
            int board = data.CreateUpdateDeleteBoard(new Board { ParentID = 1, BoardName = name, Introduce = "", BoardImg = "" }, DataAction.Create);
            foreach (int role in new[] { 1, 2, 3, 4, 5 })
            {
                data.CreateUpdateDeleteBoardPermission(new BoardPermission { BoardID = board, RoleID = role, Permissions = 524287 }, DataAction.Create);
            }
            return board;
        }

        private static ForumResponse Submit(ForumBrowser browser, string pathAndQuery, string title, string content, params string[] more)
        {
            browser.Get(pathAndQuery);
            // Title, content and button come first, then any extra pairs. A repeated name in more
            // overrides the earlier value, because PostBack collects fields in a dictionary.
            string[] fields = new[] { browser.NameOf("_Title"), title, "Content", content, browser.NameOf("_PostButton"), "发表" }.Concat(more).ToArray();
            return browser.PostBack(pathAndQuery, fields);
        }

        private static int TopicOf(ForumResponse posted)
        {
            // If the post did not redirect to a topic, Location is null or has no id, and
            // int.Parse("") throws. The test then fails at that point.
            return int.Parse(Regex.Match(posted.Location ?? "", "BBSDisp\\.aspx\\?ID=(\\d+)").Groups[1].Value);
        }

        [Fact]
        public void RegisteringChecksTheCaptchaAndRefusesATakenName()
        {
            ForumBrowser visitor = new ForumBrowser();
            visitor.Get("/CaptchaImage.aspx");
            string captcha = visitor.Captcha;
            // The captcha is passed in, so Register does not fetch a new image.
            ForumResponse registered = Register(visitor, "newbie1", captcha);
            Assert.Contains("注册成功", registered.Body);
            Assert.Equal("newbie1", _data.GetUser("newbie1", 0, "", GetUserType.ByUserName).UserName);

            // Each rejected registration is a redirect to the message page with the matching error
            // id.
            Assert.Equal("/Message.aspx?MsgID=" + (int)BoardExceptionType.DuplicateUsername, Register(new ForumBrowser(), "newbie1").Location);
            Assert.Equal("/Message.aspx?MsgID=" + (int)BoardExceptionType.CompareChkCode, Register(new ForumBrowser(), "newbie2", "wrong").Location);
            // A missing user comes back with UserID 0, so the wrong captcha created no row.
            Assert.Equal(0, _data.GetUser("newbie2", 0, "", GetUserType.ByUserName).UserID);
            // A captcha counts once, also when it was right.
            Assert.Equal("/Message.aspx?MsgID=" + (int)BoardExceptionType.CompareChkCode, Register(visitor, "newbie4", captcha).Location);

            // A name or e-mail taken on the shop site is taken here too, and no forum row is left.
            Web.JsonApiTests.Member(_site, "shopname1");
            Assert.Equal("/Message.aspx?MsgID=" + (int)BoardExceptionType.DuplicateUsername, Register(new ForumBrowser(), "shopname1").Location);
            Assert.Equal("/Message.aspx?MsgID=" + (int)BoardExceptionType.DuplicateEmailAddress,
                Register(new ForumBrowser(), "newbie3", email: "shopname1@example.com").Location);
            // Neither name rejected because of the shop site left a forum user behind.
            Assert.Equal(0, _data.GetUser("shopname1", 0, "", GetUserType.ByUserName).UserID);
            Assert.Equal(0, _data.GetUser("newbie3", 0, "", GetUserType.ByUserName).UserID);
        }

        [Fact]
        public void LoginChecksThePasswordAndLogoutSignsOut()
        {
            ForumBrowser browser = new ForumBrowser();
            Register(browser, "loginer");

            ForumBrowser visitor = new ForumBrowser();
            // A wrong password redirects with InvalidCredentials; the right one redirects to the
            // index, whose welcome line then names the user.
            Assert.Equal("/Message.aspx?MsgID=" + (int)BoardExceptionType.InvalidCredentials, Login(visitor, "loginer", "wrong").Location);
            Assert.Equal("/Index.aspx", Login(visitor, "loginer", "secret").Location);
            Assert.Contains("欢迎 loginer", visitor.Get("/Index.aspx").Body);

            // After logout, the index's welcome line no longer names loginer.
            visitor.Get("/logout.aspx");
            Assert.Contains("欢迎 游客", visitor.Get("/Index.aspx").Body);
        }

        [Fact]
        public void AForgottenPasswordIsResetInBothStoresAndLogsIn()
        {
            ForumBrowser member = new ForumBrowser();
            Register(member, "forgetter");
            member.Get("/Index.aspx");
            ForumBrowser visitor = new ForumBrowser();
            visitor.Get("/ForgotPassword.aspx");
            // The names are read before the captcha is fetched, because NameOf reads the last
            // page, and after the fetch that page is the image.
            string[] names = { visitor.NameOf("_UserName"), visitor.NameOf("_ChkCode"), visitor.NameOf("_Submit") };
            visitor.Get("/CaptchaImage.aspx");
            string captcha = visitor.Captcha;
            visitor.PostBack("/ForgotPassword.aspx", names[0], "forgetter", names[1], captcha, names[2], "x");
            // After the first step, the page shows the question form, and its field names are read
            // from there.
            names = new[] { visitor.NameOf("_Answer"), visitor.NameOf("_ChkCodeAnswer"), visitor.NameOf("_SubmitAnswer") };
            // The first step's captcha does not count again for the answer.
            Assert.Equal("/StopRun.aspx?MsgID=" + (int)BoardExceptionType.ErrorInSessionOrCookie,
                visitor.PostBack("/ForgotPassword.aspx", names[0], "cat", names[1], captcha, names[2], "x").Location);
            // A fresh captcha is needed for the answer step.
            visitor.Get("/CaptchaImage.aspx");
            visitor.PostBack("/ForgotPassword.aspx", names[0], "cat", names[1], visitor.Captcha, names[2], "x");

            // The reset page shows the new password after a label; it is read as a run of word
            // characters.
            string password = Regex.Match(visitor.Last.Body, "的新密码：(\\w+)").Groups[1].Value;
            // Once reset, the old password no longer logs in.
            Assert.Equal("/Message.aspx?MsgID=" + (int)BoardExceptionType.InvalidCredentials, Login(new ForumBrowser(), "forgetter", "secret").Location);
            Assert.Equal("/Index.aspx", Login(visitor, "forgetter", password).Location);
            // The forum compares the old password of a change with the reset one at once.
            Assert.Contains("更新成功", ForumUserAreaTests.ChangePassword(visitor, password, "changed").Body);
        }

        [Fact]
        public void ATopicIsPostedRepliedQuotedEditedAndAPollIsMade()
        {
            ForumBrowser browser = Member("writer1");

            // The new topic's id comes from the redirect after posting.
            int topic = TopicOf(Submit(browser, "/Post.aspx?Action=NewTopic&BoardID=2", "Posted-Topic", "first-post"));
            Assert.Equal("Posted-Topic", _data.GetBBSTopic(topic, false).Title);

            // A reply with an empty title is stored as "Re:" plus the topic's title.
            Submit(browser, "/Post.aspx?Action=Reply&ID=" + topic, "", "a-reply");
            int total;
            BBSArticle reply = _data.GetBBSArticles(topic, 1, 10, out total).Cast<BBSArticle>().Single(a => a.Content == "a-reply");
            Assert.Equal("Re:Posted-Topic", reply.Title);

            // The quote page prefills the content with the reply wrapped in [quote] tags.
            browser.Get("/Post.aspx?Action=Quote&ID=" + topic + "&PostID=" + reply.ID);
            Assert.Contains("[quote]a-reply[/quote]", browser.Last.Body);

            // Editing posts to the same form with the reply's id and replaces its content.
            Submit(browser, "/Post.aspx?Action=Edit&ID=" + topic + "&PostID=" + reply.ID, "Re:Posted-Topic", "edited-reply");
            Assert.Equal("edited-reply", _data.GetBBSArticle(reply.ID).Content);

            browser.Get("/Post.aspx?Action=Poll&BoardID=2");
            // The poll text holds one option per line. The options are stored in the order typed,
            // Red then Blue.
            int poll = TopicOf(Submit(browser, "/Post.aspx?Action=Poll&BoardID=2", "Which-One", "choose", browser.NameOf("_PollTextBox"), "Red\r\nBlue"));
            int count;
            Assert.True(_data.GetBBSTopic(poll, false).IsPoll);
            Assert.Equal(new[] { "Red", "Blue" }, _data.GetBBSVotes(poll, out count).Cast<BBSVote>().Select(v => v.Title).ToArray());
        }

        [Fact]
        public void AttachmentsUploadedWhileWritingBelongToThePostAndShowAmongTheMembersFiles()
        {
            ForumBrowser browser = Member("uploader1");
            browser.Get("/Post.aspx?Action=NewTopic&BoardID=2");
            // The upload id comes from the new-topic form. Files uploaded under it are later tied
            // to the post that sends the same id back.
            string uploadID = browser.ValueOf("_InsertUploadID");
            ForumBrowser writer = browser;

            writer.Get("/AddAttachments.aspx?BoardID=2&UploadID=" + uploadID);
            // Sends the file as multipart data together with the hidden fields of the attachment
            // page. The answer page must add an [UPLOAD=txt] tag and script that writes into the
            // editor's content box.
            writer.PostBackFile("/AddAttachments.aspx?BoardID=2&UploadID=" + uploadID, "UploadFile", "notes.txt", Encoding.UTF8.GetBytes("attached notes"),
                writer.NameOf("_UpfileButton"), "上传");
            Assert.Contains("\n[UPLOAD=txt]", writer.Last.Body);
            Assert.Contains("querySelector('[id$=InsertContent]').value", writer.Text);
            // The second file of the same window posts the list of the first back, HTML and all.
            Match fileList = Regex.Match(writer.Last.Body, "<textarea name=\"([^\"]*FileList)\"[^>]*>([^<]*)</textarea>");
            writer.PostBackFile("/AddAttachments.aspx?BoardID=2&UploadID=" + uploadID, "UploadFile", "more.zip", Encoding.UTF8.GetBytes("PK more"),
                fileList.Groups[1].Value, System.Web.HttpUtility.HtmlDecode(fileList.Groups[2].Value), writer.NameOf("_UpfileButton"), "上传");
            Assert.Contains("[UPLOAD=zip]", writer.Last.Body);

            writer.Get("/Post.aspx?Action=NewTopic&BoardID=2");
            // Posting the topic with the same upload id attaches every file uploaded under it.
            int topic = TopicOf(writer.PostBack("/Post.aspx?Action=NewTopic&BoardID=2", writer.NameOf("_Title"), "With-File", "Content", "see-the-file",
                writer.NameOf("_InsertUploadID"), uploadID, writer.NameOf("_PostButton"), "发表"));

            int total;
            // Each of uploader1's attachments must now carry this topic's id.
            Assert.All(_data.GetAttachments(0, 1, 100, out total, GetAttachmentAction.All).Cast<Attachment>().Where(a => a.UserName == "uploader1"),
                attachment => Assert.Equal(topic, attachment.TopicID));
            string files = writer.Get("/User/MyFiles.aspx").Body;
            // The member's file page lists both stored files under names of the form
            // UID_digits_digits_word plus the extension.
            Assert.Matches("UID_\\d+_\\d+_\\w+\\.txt", files);
            Assert.Matches("UID_\\d+_\\d+_\\w+\\.zip", files);
        }

        [Fact]
        public void AModeratorLocksAndMovesATopicAndAMemberIsRefused()
        {
            ForumBrowser author = Member("author11");
            int topic = TopicOf(Submit(author, "/Post.aspx?Action=NewTopic&BoardID=2", "To-Be-Managed", "manage-me"));
            // The author sees a reply link but is refused the management page with NotePermission.
            Assert.Contains("Post.aspx?Action=Reply&amp;ID=" + topic, author.Get("/BBSDisp_" + topic + ".aspx").Body);
            Assert.Equal("/Message.aspx?MsgID=" + (int)BoardExceptionType.NotePermission, author.Get("/ManagePost.aspx?ManageType=3&ID=" + topic).Location);

            ForumBrowser moderator = Member("moderat1");
            User user = _data.GetUser("moderat1", 0, "", GetUserType.ByUserName);
            _data.AdminManageUser(user.UserID, 3, 5);
            // Adds moderat1 as a moderator row for board 2, after the admin call on the same user.
            _data.CreateDeleteModerator(new Moderator { BoardID = 2, UserName = "moderat1" }, DataAction.Create);

            moderator.Get("/BBSDisp_" + topic + ".aspx");
            // The topic page now shows the management link, the menu script and a menu entry for
            // it.
            Assert.Contains("/ManagePost.aspx?ManageType=3&ID=" + topic, System.Web.HttpUtility.HtmlDecode(moderator.Text));
            Assert.Contains("<script src=\"/js/menu.js\">", moderator.Last.Body);
            Assert.Matches("DLMenu[^\"]*\"[^>]*>管理</a>", moderator.Last.Body);
            moderator.Get("/ManagePost.aspx?ManageType=3&ID=" + topic);
            // NameOf finds the name of the list's first item; removing "$0" leaves the name the
            // whole list posts under.
            moderator.PostBack("/ManagePost.aspx?ManageType=3&ID=" + topic, moderator.NameOf("_LockTopic_0").Replace("$0", ""), "True",
                moderator.NameOf("_Content"), "locked", moderator.NameOf("_SubmitButton"), "提交");
            // The topic is stored as locked, and the board list marks it with a locked title.
            Assert.True(_data.GetBBSTopic(topic, false).IsLocked);
            Assert.Contains("title=\"锁定\"", moderator.Get("/BBSList.aspx?BoardID=2").Body);
            Assert.Contains("Post.aspx?Action=Poll&amp;BoardID=2", moderator.Last.Body);

            // A new board to move the topic to; the move is checked through the topic's stored
            // BoardID.
            int other = NewBoard(_data, "Moved Here");
            moderator.Get("/ManagePost.aspx?ManageType=5&ID=" + topic);
            moderator.PostBack("/ManagePost.aspx?ManageType=5&ID=" + topic, moderator.NameOf("_MoveToBoardID"), other.ToString(),
                moderator.NameOf("_Content"), "moved", moderator.NameOf("_SubmitButton"), "提交");
            Assert.Equal(other, _data.GetBBSTopic(topic, false).BoardID);
        }

        [Fact]
        public void ADeletedTopicCountsForItsAuthorWhoIsToldByMessage()
        {
            ForumBrowser author = Member("author22");
            ForumBrowser moderator = Member("moderat2");
            // A board of its own, so that no other test's moderators are in the forum's cache, which is read anew.
            int board = NewBoard(_data, "Spam Board");
            // Deleting costs a member's post 5 in money on this board.
            _data.CreateUpdateDeleteBoardSetting(new BoardSetting { BoardID = board, RoleID = Role.RegisterUsers, DeleteMoney = 5 }, DataAction.Create);
            // Same admin call as in the previous test, then a moderator row on the new board.
            _data.AdminManageUser(_data.GetUser("moderat2", 0, "", GetUserType.ByUserName).UserID, 3, 5);
            _data.CreateDeleteModerator(new Moderator { BoardID = board, UserName = "moderat2" }, DataAction.Create);
            // Clears the cache so the new board setting and moderator are read on the next
            // request.
            ForumHost.Instance.ForgetCache();
            int topic = TopicOf(Submit(author, "/Post.aspx?Action=NewTopic&BoardID=" + board, "Spam Topic", "buy-now"));
            User before = _data.GetUser("author22", 0, "", GetUserType.ByUserName);

            moderator.Get("/ManagePost.aspx?ManageType=6&ID=" + topic);
            Assert.Contains(">广告</option>", moderator.Last.Body);
            // The deletion page preselects -5, matching the DeleteMoney of 5 set for registered
            // users on this board.
            Assert.Contains("<option selected=\"selected\" value=\"-5\">", moderator.Last.Body);
            // Checkbox fields are posted as "on". The reason, the deletion and a private message
            // to the author are all requested together.
            moderator.PostBack("/ManagePost.aspx?ManageType=6&ID=" + topic, moderator.NameOf("_OperationReason"), "广告", moderator.NameOf("_UnOperates"), "on", moderator.NameOf("_DelPost"), "on",
                moderator.NameOf("_UsePrivateMessage"), "on", moderator.NameOf("_MessageContent"), "please stop", moderator.NameOf("_SubmitButton"), "提交");

            // After deleting, the answer page links back to the board's list.
            Assert.Contains("BBSList.aspx?BoardID=" + board, moderator.Last.Body);
            User after = _data.GetUser("author22", 0, "", GetUserType.ByUserName);
            // The deletion takes one post off the author's count and adds one to the deleted
            // count.
            Assert.Equal(before.PostNum - 1, after.PostNum);
            Assert.Equal(before.DeleteNum + 1, after.DeleteNum);
            int total;
            // The author receives a message carrying both the chosen reason and the moderator's
            // text.
            UserMessage message = _data.GetUserMessages("author22", false, 1, 10, out total).Cast<UserMessage>().First(m => m.Title == "您的帖子被管理员处理");
            Assert.Contains("广告", message.Content);
            Assert.Contains("please stop", message.Content);
        }
    }
}
