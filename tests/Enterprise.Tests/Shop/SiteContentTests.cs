/*
 * Exercises content managers resolved from the shared container: categories and their resources,
 * bulletins, ploys, the shop strategy settings and news. The constructor starts a guest request
 * and no test switches to a member. Work done without a user argument is therefore recorded as the
 * guest, as the check on the resource's creator shows. Where a test changes a setting kept in the
 * shared database, it writes the default back at its end.
 */
using System;
using System.Linq;
using GalviVex.Models.Business;
using GalviVex.Models.Model;
using SiteAPI;
using SiteAPI.Model;
using Xunit;

namespace Enterprise.Tests.Shop
{
    [Collection("Site")]
    public class SiteContentTests
    {
        private readonly SiteFixture _site;

        public SiteContentTests(SiteFixture site)
        {
            _site = site;
            SiteFixture.BeginRequest(null);
        }

        [Fact]
        public void CategoriesAndTheirResourcesAreAddedChangedAndRemoved()
        {
            XinxiManager xinxi = _site.Container.Resolve<XinxiManager>();
            xinxi.CreateFenLei(new FenLei { Name = "房屋" });
            // The newly created category is taken as the last entry of the list, so this relies on
            // SelectFenLei listing the newest last.
            FenLei fenLei = (FenLei)xinxi.SelectFenLei()[xinxi.SelectFenLei().Count - 1];
            fenLei.Name = "住房";
            xinxi.UpdateFenLei(fenLei);
            Assert.Equal("住房", xinxi.SelectFenLeiById(fenLei.FenLeiId).Name);

            xinxi.AddZiYuan(fenLei, new ZiYuan { Name = "两室一厅", Price = 1200 });
            ZiYuan ziYuan = (ZiYuan)Assert.Single(xinxi.SelectZiyuanByFenLei(fenLei));
            // The creator name is the guest's because the constructor's request has no user.
            Assert.Equal("Guest", ziYuan.CreaterName);
            ziYuan.Price = 1000;
            xinxi.UpdateZiYuan(ziYuan);
            Assert.Equal(1000, xinxi.SelectZiyuanById(ziYuan.ZiYuanId).Price);

            xinxi.DeleteZiYuan(ziYuan);
            Assert.Empty(xinxi.SelectZiyuanByFenLei(fenLei));
            xinxi.DeleteFenLei(fenLei);
            Assert.Null(xinxi.SelectFenLeiById(fenLei.FenLeiId));
        }

        [Fact]
        public void BulletinsArePostedChangedAndRemoved()
        {
            IBulletinManager bulletins = _site.Container.Resolve<IBulletinManager>();
            // This user is only an id made up here and is never registered; the bulletin calls
            // take it as an argument.
            User user = new User { UserId = Guid.NewGuid() };
            bulletins.CreateBulletin(new Bulletin { Title = "停电通知", Content = "周五" }, user);
            // The first entry is expected to be the bulletin just posted, so ListBulletin must
            // list the newest first.
            Bulletin bulletin = (Bulletin)bulletins.ListBulletin()[0];
            Assert.Equal("停电通知", bulletin.Title);

            bulletin.Title = "恢复供电";
            bulletins.UpdateBulletin(bulletin, user);
            Assert.Equal("恢复供电", ((Bulletin)bulletins.ListBulletin()[0]).Title);
            bulletins.RemoveBulletin(bulletin, user);
            Assert.DoesNotContain(bulletins.ListBulletin().Cast<Bulletin>(), b => b.BulletinId == bulletin.BulletinId);
        }

        [Fact]
        public void PloysAreListedAndReadById()
        {
            IPloyManager ploys = _site.Container.Resolve<IPloyManager>();
            Ploy ploy = new Ploy { Title = "周末聚会" };
            ploys.CreatePloy(ploy, new User { UserId = Guid.NewGuid() });

            // CreatePloy has filled PloyId on the object passed in, and GetPloyById is given a
            // Ploy that carries only that id.
            Assert.Equal("周末聚会", ploys.GetPloyById(new Ploy { PloyId = ploy.PloyId }).Title);
            Assert.Contains(ploys.ListPloy().Cast<Ploy>(), p => p.PloyId == ploy.PloyId);
        }

        [Fact]
        public void TheShopStrategyKeepsItsSettings()
        {
            StrategyManager strategies = _site.Container.Resolve<StrategyManager>();
            ShopStrategy strategy = strategies.GetShopStrategy();
            // 100 is the stored default, which the end of this test writes back.
            Assert.Equal(100, strategy.UserAvatarMaxKBSize);

            strategy.UserAvatarMaxKBSize = 50;
            strategies.SetShopStrategy(strategy);
            Assert.Equal(50, strategies.GetShopStrategy().UserAvatarMaxKBSize);
            Assert.True(strategies.GetShopStrategy().IsAllowImageExtension(".png"));
            Assert.False(strategies.GetShopStrategy().IsAllowImageExtension(".exe"));

            // Restoring the default keeps later tests that read the strategy from seeing 50.
            strategy.UserAvatarMaxKBSize = 100;
            strategies.SetShopStrategy(strategy);
        }

        [Fact]
        public void NewsIsReadByColumnAndIdAndTheHotUsersAreAsManyAsAsked()
        {
            // The news row goes into the site database by SQL, and column 7 is read back next.
            // Assert.Single requires that no other row there has that type.
            SiteFixture.Execute("INSERT INTO News (NewsTitle, NewsType, NewsContent, NewsCreated) VALUES ('开业', 7, '今天开业', '2026-01-01 10:00:00')");
            NewNoteManager news = _site.Container.Resolve<NewNoteManager>();
            NewNote note = (NewNote)Assert.Single(news.SelectNewNote(7));
            Assert.Equal("开业", ((NewNote)Assert.Single(news.SelectNewsId(note.NewsId))).NewsTitle);

            Framework.UserTests.Register(_site.Container.Resolve<SiteAPI.Security.IUserManager>(), "hot1", "pw");
            Framework.UserTests.Register(_site.Container.Resolve<SiteAPI.Security.IUserManager>(), "hot2", "pw");
            // Two more members exist now, so asking for one hot user and getting exactly one shows
            // that the count limits the result.
            Assert.Single(news.SelectLastActivityUsers(1));
        }
    }
}
