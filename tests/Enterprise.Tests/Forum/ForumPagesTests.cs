/*
 * Drives the forum's reading pages through ForumBrowser and checks both the HTML returned and the
 * rows in the data store. Data is mostly created directly through DataProvider (see Post), and the
 * pages are then fetched to see how they render it. Tests that change site settings, board
 * settings or moderators clear the host's cache afterwards, because the forum reads those from its
 * cache. All tests share board 2, so assertions look for their own titles or counts rather than
 * whole pages.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using DorraRo.Components;
using Xunit;

namespace Enterprise.Tests.Forum
{
    /// <summary>Reading the forum: its pages rendered in-process over web/ (ForumHost).</summary>
    [Collection("Site")]
    public class ForumPagesTests
    {
        /// <summary>
        /// The seeded board used by most tests here.
        /// </summary>
        private const int BoardID = 2;
        private readonly DataProvider _data;

        public ForumPagesTests(SiteFixture site)
        {
            SiteFixture.BeginRequest(null);
            _data = DataProvider.Instance();
        }

        /// <summary>
        /// Writes a topic (parentID 0) or a reply directly through the data layer on BoardID,
        /// bypassing the posting page.
        /// </summary>
        private int Post(User user, string title, int parentID, bool isPoll = false)
        {
            return DataProviderTests.Post(_data, user, title, parentID, BoardID, isPoll);
        }

        [Fact]
        public void TheIndexListsTheSeededBoard()
        {
            ForumBrowser browser = new ForumBrowser();

            Assert.Equal(200, browser.Get("/Index.aspx").Status);
            // The group name and the board link come from the seeded data.
            Assert.Contains("综合区", browser.Text);
            Assert.Contains("<a href=\"BBSList.aspx?BoardID=2\">综合讨论</a>", browser.Text);
            Assert.Contains("<a href=\"/home/index.rails\">同乐网</a>", browser.Last.Body);
        }

        [Fact]
        public void AReaderOfTheBoardIsOnlineAndTitlesShowAsWritten()
        {
            ForumBrowser writer = ForumPostingTests.Member("titler1");
            writer.Get("/Post.aspx?Action=NewTopic&BoardID=2");
            writer.PostBack("/Post.aspx?Action=NewTopic&BoardID=2", writer.NameOf("_Title"), "Two  Spaces & More", "Content", "text", writer.NameOf("_PostButton"), "发表");
            // The new topic's id is read from the redirect that follows a successful post.
            string topic = Regex.Match(writer.Last.Location, "ID=(\\d+)").Groups[1].Value;
            ForumBrowser reader = ForumPostingTests.Member("reader1");

            string list = reader.Get("/BBSList.aspx?BoardID=2").Body;
            // Fetching the board list must have recorded reader1 among the online users.
            Assert.Contains(_data.GetOnlines().Values.Cast<Online>(), online => online.UserName == "reader1");
            // Titles must be encoded only once, not escaped again after entities were inserted.
            Assert.DoesNotContain("&amp;nbsp;", list);
            Assert.DoesNotContain("&amp;amp;", list);
            // A reply left without a title takes the topic's, as typed.
            writer.Get("/Post.aspx?Action=Reply&ID=" + topic);
            writer.PostBack("/Post.aspx?Action=Reply&ID=" + topic, writer.NameOf("_Title"), "", "Content", "reply", writer.NameOf("_PostButton"), "发表");
            string page = reader.Get("/BBSDisp_" + topic + ".aspx").Body;
            // The double space becomes two &nbsp; and "&" becomes &amp;&nbsp;. The reply with an
            // empty title is shown as "Re:" plus the topic's title.
            Assert.Contains("<h2>Two&nbsp;&nbsp;Spaces&nbsp;&amp;&nbsp;More</h2>", page);
            Assert.Contains("<h4>Re:Two&nbsp;&nbsp;Spaces&nbsp;&amp;&nbsp;More</h4>", page);
            Assert.DoesNotContain("&amp;nbsp;", page);
            // On the index, the latest reply's title is shortened with "..." and keeps its plain
            // spaces.
            Assert.Contains(">Re:Two  Spaces ...</a>", reader.Get("/Index.aspx").Body);
        }

        [Fact]
        public void ABoardsCharmLimitIsCheckedAgainstCharmNotMoney()
        {
            ForumBrowser member = ForumPostingTests.Member("charmless");
            User user = _data.GetUser("charmless", 0, "", GetUserType.ByUserName);
            // Money is set to 10, above the MinCharm of 5. If the check read money, the member
            // would get in; the redirect asserted below proves the check reads charm instead.
            user.Moneys = 10;
            _data.CreateUpdateDeleteUser(user, DataAction.Update, false);
            int board = ForumPostingTests.NewBoard(_data, "Charming Board");
            BoardSetting setting = new BoardSetting { BoardID = board, RoleID = Role.RegisterUsers, MinCharm = 5 };
            _data.CreateUpdateDeleteBoardSetting(setting, DataAction.Create);
            // Without this, the forum would keep using its cached board settings and never see the
            // new MinCharm.
            ForumHost.Instance.ForgetCache();

            Assert.Equal("/Message.aspx?MsgID=" + (int)BoardExceptionType.MinCharm, member.Get("/BBSList.aspx?BoardID=" + board).Location);
        }

        [Fact]
        public void AnAddressOnTheLockListIsRefusedAsTheProxyForwardsIt()
        {
            SysConfig config = _data.GetSysConfigData();
            // A three-part entry before the real one is passed over.
            config.LockIP = "10.9.8|10.0.0.*";
            _data.UpdateSysConfig(config, false);
            ForumHost.Instance.ForgetCache();
            try
            {
                ForumBrowser visitor = new ForumBrowser { ForwardedFor = "10.0.0.7" };
                // The forwarded address matches the "10.0.0.*" entry, so the visitor is sent to
                // the stop page. A browser with no ForwardedFor is not refused.
                Assert.Equal("/StopRun.aspx?MsgID=" + (int)BoardExceptionType.IPLocked, visitor.Get("/Index.aspx").Location);
                Assert.Equal(200, new ForumBrowser().Get("/Index.aspx").Status);
            }
            finally
            {
                // Restores an empty lock list so that later tests sharing the site are not
                // refused.
                config.LockIP = "";
                _data.UpdateSysConfig(config, false);
                ForumHost.Instance.ForgetCache();
            }
        }

        [Fact]
        public void ABoardListsItsTopicsOnPages()
        {
            User user = DataProviderTests.NewUser(_data, "lister");
            Post(user, "Oldest Of The Pages", 0);
            // Waits more than a second so the oldest topic's time is clearly earlier than the
            // fillers' times. That keeps it off the first page.
            Thread.Sleep(1100);
            for (int i = 0; i < 20; i++)
            {
                Post(user, "Filler " + i, 0);
            }
            ForumBrowser browser = new ForumBrowser();

            browser.Get("/BBSList.aspx?BoardID=2");
            Assert.Contains("Filler 19", browser.Text);
            Assert.DoesNotContain("Oldest Of The Pages", browser.Text);
            // The first page holds 20 topic links, so the 21st and oldest topic moves to page 2.
            Assert.Equal(20, Regex.Matches(browser.Last.Body, "href=\"BBSDisp_\\d+\\.aspx\"").Count);

            browser.Get("/BBSList.aspx?BoardID=2&PageIndex=2");
            Assert.Contains("Oldest Of The Pages", browser.Text);
            // The pager text has the form "2/pages (count)".
            Assert.Matches("2/\\d+ \\(\\d+\\)", browser.Text);
        }

        [Fact]
        public void ATopicPageShowsTheTopicAndItsReplyAndCountsAHit()
        {
            User user = DataProviderTests.NewUser(_data, "shower");
            int topic = Post(user, "Shown Topic", 0);
            Post(user, "Shown Reply", topic);
            ForumBrowser browser = new ForumBrowser();

            browser.Get("/BBSDisp_" + topic + ".aspx");

            Assert.Contains("<h2>Shown Topic</h2>", browser.Text);
            Assert.Contains("Shown Reply content", browser.Text);
            // Hits rise by one for each view, whether the topic is opened as BBSDisp_{id}.aspx or
            // as BBSDisp.aspx?ID={id}.
            Assert.Equal(1, _data.GetBBSTopic(topic, false).Hits);
            browser.Get("/BBSDisp.aspx?ID=" + topic);
            Assert.Equal(2, _data.GetBBSTopic(topic, false).Hits);
        }

        [Fact]
        public void AQuickReplyByASignedInUserAppears()
        {
            User user = DataProviderTests.NewUser(_data, "replier");
            int topic = Post(user, "Quick Topic", 0);
            ForumBrowser browser = new ForumBrowser();
            browser.SignIn("replier");
            browser.Get("/BBSDisp.aspx?ID=" + topic);
            Assert.Contains("快速回复", browser.Text);

            // The quick reply box posts a field named literally "Content"; only the button's name
            // is generated.
            ForumResponse replied = browser.PostBack("/BBSDisp.aspx?ID=" + topic, "Content", "A-quick-answer", browser.NameOf("PostButton"), "快速回复");

            // A successful quick reply redirects back to the same topic.
            Assert.Equal("/BBSDisp.aspx?ID=" + topic, replied.Location);
            Assert.Contains("A-quick-answer", browser.Get("/BBSDisp.aspx?ID=" + topic).Body);
            Assert.Equal(1, _data.GetBBSTopic(topic, false).Reply);
        }

        [Fact]
        public void AVoteCountsOnce()
        {
            User user = DataProviderTests.NewUser(_data, "pagevoter");
            int topic = Post(user, "Poll Page", 0, true);
            _data.CreateUpdateDeleteBBSVote(new BBSVote { ParentID = topic, Title = "Tea" }, DataAction.Create);
            _data.CreateUpdateDeleteBBSVote(new BBSVote { ParentID = topic, Title = "Coffee" }, DataAction.Create);
            // On a board that has run long, the options' ids are past what a short holds.
            SiteFixture.Execute("UPDATE Lv_BBSVote SET VoteID = VoteID + 40000 WHERE ParentID = " + topic, "forum.db");
            ForumBrowser browser = new ForumBrowser();
            browser.SignIn("pagevoter");
            browser.Get("/BBSDisp.aspx?ID=" + topic);
            // The option values are read from the rendered radio inputs. The last one is taken as
            // Coffee, the option created second.
            string coffee = Regex.Matches(browser.Last.Body, "name=\"VoteOption\" value=\"([^\"]+)\"").Cast<Match>().Last().Groups[1].Value;
            string button = browser.NameOf("VoteButton");

            // The first vote adds one to Coffee's count.
            browser.PostBack("/BBSDisp.aspx?ID=" + topic, "VoteOption", coffee, button, "投票");
            int count;
            Assert.Equal(1, _data.GetBBSVotes(topic, out count).Cast<BBSVote>().Single(v => v.Title == "Coffee").Num);

            // The page is fetched again so that the second postback carries fresh hidden fields.
            // The repeated vote is then refused with HasVoted, and the count stays at 1.
            browser.Get("/BBSDisp.aspx?ID=" + topic);
            ForumResponse again = browser.PostBack("/BBSDisp.aspx?ID=" + topic, "VoteOption", coffee, button, "投票");
            Assert.Equal("/Message.aspx?MsgID=" + (int)BoardExceptionType.HasVoted, again.Location);
            Assert.Equal(1, _data.GetBBSVotes(topic, out count).Cast<BBSVote>().Single(v => v.Title == "Coffee").Num);
        }

        [Fact]
        public void AMissingTopicSendsToTheMessagePage()
        {
            ForumBrowser browser = new ForumBrowser();

            // No topic has this id, so the page answers with a 302 redirect to the message page,
            // which shows an error text.
            ForumResponse missing = browser.Get("/BBSDisp.aspx?ID=999999");

            Assert.Equal(302, missing.Status);
            Assert.StartsWith("/Message.aspx?MsgID=", missing.Location);
            browser.Get(missing.Location);
            Assert.Contains("错误信息", browser.Text);
        }
    }
}
