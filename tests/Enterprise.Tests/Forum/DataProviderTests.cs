/*
 * Drives the forum's DataProvider against the database of the shared Site fixture, covering users,
 * topic and reply paging, polls, boards, attachments, messages, favourites, online users and
 * search. Each test writes its rows through NewUser and Post, then reads them back through the
 * provider's getters. Every test in the Site collection shares that fixture, so each test uses
 * user names and titles of its own. A count that could take in other rows is checked on a board of
 * its own or with Contains.
 */
using System;
using System.Collections;
using System.Linq;
using DorraRo.Components;
using Xunit;

namespace Enterprise.Tests.Forum
{
    /// <summary>The forum's data jobs through DataProvider.Instance(), on the database made from forum.sql.</summary>
    [Collection("Site")]
    public class DataProviderTests
    {
        /// <summary>
        /// Board for the three-argument Post overload; the paging test makes a board of its own
        /// instead, so its counts see only its own topics.
        /// </summary>
        private const int BoardID = 2;
        private readonly DataProvider _data;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts a request with
        /// SiteFixture.BeginRequest before taking DataProvider.Instance().
        /// </summary>
        public DataProviderTests(SiteFixture site)
        {
            SiteFixture.BeginRequest(null);
            _data = DataProvider.Instance();
        }

        /// <summary>
        /// Asserts the create gives Created and reads the user back by name, so the caller gets the
        /// UserID the database gave it; a name already taken fails that assertion with
        /// DuplicateUsername.
        /// </summary>
        public static User NewUser(DataProvider data, string name)
        {
            User user = new User { UserName = name, Password = "pw", Question = "q", Answer = "a", Email = name + "@example.com", Sex = "男", Sign = "", HeadFile = "" };
            Assert.Equal(CreateUserStatus.Created, data.CreateUpdateDeleteUser(user, DataAction.Create, true));
            return data.GetUser(name, 0, "", GetUserType.ByUserName);
        }

        /// <summary>
        /// Writes a topic when parentID is 0, which also sets IsFirstPost, and otherwise a reply
        /// under parentID; the tests use the returned value as the new article's ID.
        /// </summary>
        public static int Post(DataProvider data, User user, string title, int parentID, int boardID, bool isPoll = false)
        {
            BBSArticle article = new BBSArticle { BoardID = boardID, ParentID = parentID, IsFirstPost = parentID == 0, IsPoll = isPoll, Title = title,
                Content = title + " content", Length = 10, UserID = user.UserID, UserName = user.UserName, IP = "127.0.0.1", PostIcon = "1.gif" };
            return data.CreateUpdateBBSArticle(article, DataAction.Create);
        }

        private int Post(User user, string title, int parentID)
        {
            return Post(_data, user, title, parentID, BoardID);
        }

        private int Post(User user, string title, int parentID, int boardID)
        {
            return Post(_data, user, title, parentID, boardID);
        }

        [Fact]
        public void AUserIsCreatedReadBackAndATakenNameOrEmailIsRefused()
        {
            User user = NewUser(_data, "forumuser");

            Assert.Equal("forumuser@example.com", user.Email);
            Assert.Equal(Role.RegisterUsers, user.RoleID);
            Assert.False(user.IsLock);
            Assert.Equal(user.UserID, _data.GetUser("", user.UserID, "", GetUserType.ByUserID).UserID);
            // Name and email are checked separately: a taken name with a new email gives
            // DuplicateUsername, and a new name with a taken email gives DuplicateEmailAddress.
            Assert.Equal(CreateUserStatus.DuplicateUsername, _data.CreateUpdateDeleteUser(new User { UserName = "forumuser", Email = "other@example.com" }, DataAction.Create, true));
            Assert.Equal(CreateUserStatus.DuplicateEmailAddress, _data.CreateUpdateDeleteUser(new User { UserName = "other", Email = "forumuser@example.com" }, DataAction.Create, true));

            // The last argument picks the action: the test expects 1 to lock the user and 4 to
            // leave the user neither locked nor banned.
            _data.AdminManageUser(user.UserID, 0, 1);
            Assert.True(_data.GetUser("forumuser", 0, "", GetUserType.ByUserName).IsLock);
            _data.AdminManageUser(user.UserID, 0, 4);
            User unlocked = _data.GetUser("forumuser", 0, "", GetUserType.ByUserName);
            Assert.False(unlocked.IsLock);
            Assert.False(unlocked.IsBanned);

            // Users who never logged in have no address; a later page of the list reads them too.
            int total;
            Assert.Single(_data.GetUsers("", 2, 1, out total).Cast<object>());
        }

        [Fact]
        public void TopicsAndRepliesAreListedOnTheFirstPageAndLaterPages()
        {
            User user = NewUser(_data, "poster");
            // A board of its own under ParentID 1 keeps other tests' topics out of the counts
            // below.
            int board = _data.CreateUpdateDeleteBoard(new Board { ParentID = 1, BoardName = "Paging", Introduce = "", BoardImg = "" }, DataAction.Create);
            int first = Post(user, "First Topic", 0, board);
            // Waits over a second so the second topic's post time, kept to whole seconds, is later
            // than the first's; page 1 must hold the newer topic.
            System.Threading.Thread.Sleep(1100);
            int second = Post(user, "Second Topic", 0, board);
            Post(user, "Re: Second", second, board);
            Post(user, "Re: Second again", second, board);

            // Pages of one topic each; TotalRecords counts the two topics, not their replies.
            BBSTopicSet page1 = _data.GetBBSTopics(board, 1, 1, TopicType.Title);
            BBSTopicSet page2 = _data.GetBBSTopics(board, 2, 1, TopicType.Title);
            Assert.Equal(2, page1.TotalRecords);
            Assert.Equal("Second Topic", ((BBSTopic)Assert.Single(page1.BBSTopics.Cast<object>())).Title);
            Assert.Equal("First Topic", ((BBSTopic)Assert.Single(page2.BBSTopics.Cast<object>())).Title);
            Assert.Equal(2, _data.GetBBSTopic(second, false).Reply);

            int total;
            // A topic's article list includes its first post, so total is 3; page 1 of size 2
            // holds the topic and the first reply, in posting order.
            ArrayList replies = _data.GetBBSArticles(second, 1, 2, out total);
            Assert.Equal(3, total);
            Assert.Equal(new[] { "Second Topic", "Re: Second" }, replies.Cast<BBSArticle>().Select(a => a.Title));
            BBSArticle last = (BBSArticle)Assert.Single(_data.GetBBSArticles(second, 2, 2, out total).Cast<object>());
            Assert.Equal("Re: Second again", last.Title);
            Assert.Equal("poster", last.User.UserName);

            // Takes the IDs as one comma-separated string, such as "5,7", and is expected to give
            // back one article for each.
            Assert.Equal(2, _data.IndexerBBSArticlesGet(replies.Cast<BBSArticle>().First().ID + "," + last.ID).Count);

            last.Content = "edited";
            _data.CreateUpdateBBSArticle(last, DataAction.Update);
            Assert.Equal("edited", _data.GetBBSArticle(last.ID).Content);
        }

        [Fact]
        public void APollCountsAVoteOnceAUser()
        {
            User user = NewUser(_data, "voter");
            int topic = Post(user, "Poll", 0);
            int count;
            Assert.Empty(_data.GetBBSVotes(topic, out count));
            Assert.Equal(0, count);
            _data.CreateUpdateDeleteBBSVote(new BBSVote { ParentID = topic, Title = "Yes" }, DataAction.Create);
            _data.CreateUpdateDeleteBBSVote(new BBSVote { ParentID = topic, Title = "No" }, DataAction.Create);
            BBSVote yes = _data.GetBBSVotes(topic, out count).Cast<BBSVote>().Single(v => v.Title == "Yes");

            // Serail is set to the chosen option's ID; CheckVoted stays false until the voter is
            // recorded.
            BBSVoteUser voter = new BBSVoteUser { ParentID = topic, Serail = yes.ID, UserName = "voter" };
            Assert.False(_data.CheckVoted(voter));
            // A vote takes two calls, the Update of the option and the Create of the voter;
            // afterwards the test expects Num 1 on that option and a count of 1.
            _data.CreateUpdateDeleteBBSVote(yes, DataAction.Update);
            _data.CreateDeleteBBSVoteUser(voter, DataAction.Create);

            Assert.True(_data.CheckVoted(voter));
            Assert.Equal(1, _data.GetBBSVotes(topic, out count).Cast<BBSVote>().Single(v => v.Title == "Yes").Num);
            Assert.Equal(1, count);
        }

        [Fact]
        public void TheBoardListStillReadsWhenAGroupIsDeletedBeforeItsBoards()
        {
            // A group is a board with ParentID 0; deleting it first leaves the child under a
            // missing parent, and GetBoards(0) must still hold the child under its ID.
            int group = _data.CreateUpdateDeleteBoard(new Board { ParentID = 0, BoardName = "Old Group", Introduce = "", BoardImg = "" }, DataAction.Create);
            int child = _data.CreateUpdateDeleteBoard(new Board { ParentID = group, BoardName = "Left Behind", Introduce = "", BoardImg = "" }, DataAction.Create);
            _data.CreateUpdateDeleteBoard(new Board { BoardID = group }, DataAction.Delete);

            Assert.True(_data.GetBoards(0).ContainsKey(child));
        }

        [Fact]
        public void AllAttachmentRecordsAreCleared()
        {
            User user = NewUser(_data, "attacher");
            _data.CreateUpdateDeleteAttachment(new Attachment { FileName = "a.txt", FileType = "txt", FileSize = 1, UserName = "attacher", UserID = user.UserID }, DataAction.Create);

            _data.DeleteAllAttachment();
            int total;
            // After DeleteAllAttachment, the list read with GetAttachmentAction.All, page 1 of 10,
            // must be empty.
            Assert.Empty(_data.GetAttachments(0, 1, 10, out total, GetAttachmentAction.All));
        }

        [Fact]
        public void APrivateMessageIsSentReadAndCounted()
        {
            NewUser(_data, "sender");
            NewUser(_data, "receiver");
            _data.CreateUpdateDeleteUserMessage(new UserMessage { SendFrom = "sender", SendTo = "receiver", Title = "Hello", Content = "Hi there", MessageSize = 8, IP = "127.0.0.1" }, DataAction.Create);

            int total;
            // The receiver's list holds the one new message, still unread, and
            // GetUserMessagesCount gives 1.
            UserMessage message = (UserMessage)Assert.Single(_data.GetUserMessages("receiver", false, 1, 10, out total).Cast<object>());
            Assert.Equal("Hello", message.Title);
            Assert.False(message.IsRead);
            Assert.Equal(1, _data.GetUserMessagesCount("receiver"));

            UserMessage read = _data.GetUserMessage(message.ID, "receiver");
            Assert.Equal("Hi there", read.Content);
        }

        [Fact]
        public void AFavouriteKeepsTheTopicOnceAndIsRemoved()
        {
            int topic = Post(NewUser(_data, "author"), "Kept Topic", 0);
            // The same favourite is added twice, yet the list must hold it once; keeper has no
            // user row of its own.
            _data.CreateDeleteFavorite(new Favorite { UserName = "keeper", TopicID = topic }, DataAction.Create);
            _data.CreateDeleteFavorite(new Favorite { UserName = "keeper", TopicID = topic }, DataAction.Create);

            int total;
            Favorite favorite = (Favorite)Assert.Single(_data.GetFavorites("keeper", 1, 10, out total).Cast<object>());
            // Only UserName and TopicID were given, yet the favourite reads back with the topic's
            // title, author and post time.
            Assert.Equal("Kept Topic", favorite.Title);
            Assert.Equal("author", favorite.PostUserName);
            Assert.Equal(_data.GetBBSTopic(topic, false).PostTime, favorite.PostTime);

            _data.CreateDeleteFavorite(favorite, DataAction.Delete);
            Assert.Empty(_data.GetFavorites("keeper", 1, 10, out total));
        }

        [Fact]
        public void TheOnlineListHoldsWhoIsHere()
        {
            _data.CreateUpdateDeleteOnline(new Online { SessionID = "s1", UserName = "here", NowAction = "Index", Browser = "test", RoleID = 4, BoardID = 0 }, 20, DataAction.Create);

            int total;
            // Other sessions may be listed, so the check is Contains; a page of 1000 lets total
            // equal the number of rows read.
            ArrayList onlines = _data.GetOnlines(1, 1000, out total);
            Assert.Contains(onlines.Cast<Online>(), o => o.UserName == "here" && o.SessionID == "s1");
            Assert.Equal(total, onlines.Count);
        }

        [Fact]
        public void ASearchByTitleFindsThePost()
        {
            User user = NewUser(_data, "searcher");
            Post(user, "Unusual Searchable Title", 0);

            int total;
            // The title is unusual so that exactly one post matches the part Searchable, and total
            // agrees.
            ArrayList found = _data.GetSearch("Searchable", 0, 100, 1, 10, out total, SearchType.Title);
            Assert.Equal("Unusual Searchable Title", ((BBSArticle)Assert.Single(found.Cast<object>())).Title);
            Assert.Equal(1, total);
        }
    }
}
