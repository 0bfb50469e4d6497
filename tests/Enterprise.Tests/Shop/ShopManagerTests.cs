/*
 * Exercises the shop manager against the site database that every test in the "Site" collection
 * shares for the whole run. Each test gets a new class instance. Its constructor registers a
 * member with a random name and makes that member the current request's user, so shops made here
 * carry that member as their creator. Tests that search by tag build a tag with a random suffix,
 * because shops from other tests stay in the same database and would otherwise match.
 */
using System;
using System.Collections;
using System.Linq;
using GalviVex.Models.Business;
using GalviVex.Models.Model;
using SiteAPI;
using SiteAPI.Model;
using SiteAPI.Security;
using Xunit;

namespace Enterprise.Tests.Shop
{
    [Collection("Site")]
    public class ShopManagerTests
    {
        /// <summary>
        /// The member registered for this test; requests that switch back from a guest use this
        /// value.
        /// </summary>
        private readonly IShopManager _shops;
        private readonly User _user;

        public ShopManagerTests(SiteFixture site)
        {
            _shops = site.Container.Resolve<IShopManager>();
            // Registration runs in a fresh guest request. The call after it starts another request
            // with the new member as current user, which is where each new shop's creator comes
            // from, as the first test checks.
            SiteFixture.BeginRequest(null);
            _user = Framework.UserTests.Register(site.Container.Resolve<IUserManager>(), "shopper" + Guid.NewGuid().ToString("N").Substring(0, 8), "pw");
            SiteFixture.BeginRequest(_user);
        }

        /// <summary>
        /// Persists a shop with a name and a tag string as typed, and returns the shop CreateShop
        /// hands back, whose ShopId the tests read by.
        /// </summary>
        private GalviVex.Models.Model.Shop NewShop(string name, string tags)
        {
            GalviVex.Models.Model.Shop shop = new GalviVex.Models.Model.Shop();
            shop.ShopName = name;
            shop.TagsString = tags;
            return _shops.CreateShop(shop);
        }

        [Fact]
        public void AShopIsCreatedReadBackByIdAndAnUnknownIdGivesNull()
        {
            GalviVex.Models.Model.Shop shop = NewShop("Noodle House", "面馆, 小吃");

            GalviVex.Models.Model.Shop read = _shops.GetShopById(shop.ShopId);
            Assert.Equal("Noodle House", read.ShopName);
            Assert.Equal(_user.UserId, read.CreatorUserId);
            // Tags are enumerated into an ArrayList so they compare against an object array. The
            // space after the comma in "面馆, 小吃" is not kept, which gives exactly two tags.
            Assert.Equal(new object[] { "面馆", "小吃" }, new ArrayList(read.Tags).ToArray());
            Assert.Null(_shops.GetShopById(Guid.NewGuid()));
        }

        [Fact]
        public void TagsTypedWithSpacesOrWideCommasAreSeparateTags()
        {
            GalviVex.Models.Model.Shop shop = NewShop("Spaced Tags", "茶馆 午餐，夜宵");

            // A space and a full-width comma both split, so "茶馆 午餐，夜宵" yields three tags in the
            // order typed.
            Assert.Equal(new object[] { "茶馆", "午餐", "夜宵" }, new ArrayList(_shops.GetShopById(shop.ShopId).Tags).ToArray());
        }

        [Fact]
        public void ShopsAreFoundByTagOnPagesWithTheRecordCount()
        {
            string tag = "tag" + Guid.NewGuid().ToString("N").Substring(0, 6);
            NewShop("First", tag);
            NewShop("Second", tag + ",其他");
            NewShop("Other", "其他");

            // Two shops carry the tag and the third does not. With one record per page,
            // RecordCount is 2 and PageCount is 2 / 1 = 2.
            ShopQuery query = _shops.ListShopByTags(new ShopQuery { SearchKeys = tag, PageIndex = 0, PageSize = 1 });
            Assert.Equal(2, query.RecordCount);
            Assert.Equal(2, query.PageCount);
            Assert.Single(query.Results);

            // PageIndex counts from zero, so index 1 is the second and last page, which still
            // holds one shop.
            query = _shops.ListShopByTags(new ShopQuery { SearchKeys = tag, PageIndex = 1, PageSize = 1 });
            Assert.Single(query.Results);
        }

        [Fact]
        public void AnEditWaitsForVerificationAndIsPublishedWithItsImages()
        {
            GalviVex.Models.Model.Shop shop = NewShop("Old Name", "a");
            GalviVex.Models.Model.Shop edit = _shops.GetShopById(shop.ShopId);
            edit.ShopName = "New Name";
            // The edit is held for verification instead of being written to the shop, and the
            // images given next are held with it.
            _shops.ModifyShop(edit);
            _shops.UpdateShopImages(shop, new[] { new ShopImage { BigImgPath = "/big.jpg", SmallImgPath = "/s.big.jpg" } });

            Assert.Equal("Old Name", _shops.GetShopById(shop.ShopId).ShopName);
            Assert.Contains(_shops.ListVerifyShops().Cast<GalviVex.Models.Model.Shop>(), s => s.ShopId == shop.ShopId);
            Assert.Single(_shops.GetVerifyShopImages(shop));
            // A second edit of the same shop is refused with SiteException while the first is
            // still pending.
            Assert.Throws<SiteException>(() => _shops.ModifyShop(edit));

            // Verifying the pending copy publishes its name and images to the live shop and
            // removes the pending entry.
            _shops.VerifyShop(_shops.GetVerifyShopById(shop.ShopId));
            Assert.Equal("New Name", _shops.GetShopById(shop.ShopId).ShopName);
            Assert.Null(_shops.GetVerifyShopById(shop.ShopId));
            Assert.Equal("/big.jpg", ((ShopImage)Assert.Single(_shops.GetShopImages(shop))).BigImgPath);
        }

        [Fact]
        public void GradesAverageAndAppraisalsAndWantWentAreCounted()
        {
            GalviVex.Models.Model.Shop shop = NewShop("Graded", "g");
            _shops.GradeShop(new ShopHow { ShopId = shop.ShopId, AllGrade = 4 });
            // Each grade returns the running totals: grades 4 and 1 give GradeMan 2 and an average
            // of (4 + 1) / 2 = 2.5.
            ShopHow how = _shops.GradeShop(new ShopHow { ShopId = shop.ShopId, AllGrade = 1 });
            Assert.Equal(2, how.GradeMan);
            Assert.Equal(2.5, how.AvgAllGrade);

            _shops.CreateAppraise(new ShopAppraise { ShopId = shop.ShopId, Content = "<b>good</b>" });
            ShopAppraise appraise = (ShopAppraise)Assert.Single(_shops.ListAppraiseOfShop(shop));
            // FormatContent is the content with its HTML markup encoded, so tags typed into an
            // appraisal show as text.
            Assert.Equal("&lt;b&gt;good&lt;/b&gt;", appraise.FormatContent);
            // The pair returned after grading the appraisal with false is asserted as given.
            Assert.Equal(new[] { 1, 0 }, _shops.GradeAppraise(appraise, false));

            _shops.SetWantOrWentToShop(shop, true);
            Assert.Single(_shops.GetWantHasToMans(shop, true));
            // Marking the shop as visited moves the member out of the want list and into the went
            // list, so one member is in only one of them.
            _shops.SetWantOrWentToShop(shop, false);
            Assert.Empty(_shops.GetWantHasToMans(shop, true));
            Assert.Single(_shops.GetWantHasToMans(shop, false));
        }

        [Fact]
        public void ARemovedShopIsGoneAndADisabledOneIsNotListed()
        {
            GalviVex.Models.Model.Shop shop = NewShop("Removed", "r");
            _shops.RemoveShop(shop);
            Assert.Null(_shops.GetShopById(shop.ShopId));

            string tag = "off" + Guid.NewGuid().ToString("N").Substring(0, 6);
            GalviVex.Models.Model.Shop off = NewShop("Disabled", tag);
            off.Enable = false;
            // SetEnabled stores the Enable flag. A disabled shop drops out of tag search even
            // though its tag still matches.
            _shops.SetEnabled(off);
            Assert.Equal(0, _shops.ListShopByTags(new ShopQuery { SearchKeys = tag }).RecordCount);
        }

        [Fact]
        public void AGuestIsRefusedWhereTheAreaDeniesGuests()
        {
            ISecurityAreaManager areas = IocContainer.Instance.Resolve<ISecurityAreaManager>();
            IRoleManager roles = IocContainer.Instance.Resolve<IRoleManager>();
            // Guests are denied the area named "Shop.Create", but the member request that follows
            // must still be allowed.
            areas.CreateArea(new SecurityArea { Area = "Shop.Create" });
            SecurityArea area = areas.GetAreaByName("Shop.Create");
            areas.AddRoleToArea(area, roles.GetRoleByRoleName("Guest"), false);
            try
            {
                SiteFixture.BeginRequest(null);
                Assert.Throws<SiteException>(() => NewShop("By Guest", "x"));
                SiteFixture.BeginRequest(_user);
                Assert.NotNull(NewShop("By Member", "x"));
            }
            finally
            {
                // The area is deleted even when an assertion fails, because the database is shared
                // and later guest requests would otherwise be refused too.
                areas.DeleteArea(area);
            }
        }

        [Fact]
        public void AGradeIsRememberedInTheUsersHistory()
        {
            IUserHistoryManager history = IocContainer.Instance.Resolve<IUserHistoryManager>();
            GalviVex.Models.Model.Shop shop = NewShop("Remembered", "h");

            Assert.False(history.HasGradeShop(_user, shop));
            // The ShopHow logged here carries only the ShopId, which is all HasGradeShop is shown
            // to need.
            history.LogGradeShop(_user, new ShopHow { ShopId = shop.ShopId });
            Assert.True(history.HasGradeShop(_user, shop));
        }
    }
}
