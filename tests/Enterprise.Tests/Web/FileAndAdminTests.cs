/*
 * Drives file and admin controllers through the MonoRail helper: an image upload as a member, the
 * category add, modify and remove actions, and the creation of administrators. Results are read
 * from response bodies and redirect locations. They are then checked against the managers and
 * files the actions wrote to.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GalviVex.Models.Business;
using GalviVex.Models.Model;
using SiteAPI.Model;
using SiteAPI.Security;
using Xunit;

namespace Enterprise.Tests.Web
{
    [Collection("Site")]
    public class FileAndAdminTests
    {
        private readonly SiteFixture _site;

        public FileAndAdminTests(SiteFixture site)
        {
            _site = site;
        }

        /// <summary>
        /// Encodes a blank bitmap of the given size as PNG bytes, so that uploads carry a real
        /// image.
        /// </summary>
        internal static byte[] Png(int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        [Fact]
        public void AnUploadedShopImageIsSavedWithItsThumbnailAndAWrongExtensionIsRefused()
        {
            SiteFixture.BeginRequest(null);
            User user = Framework.UserTests.Register(_site.Container.Resolve<IUserManager>(), "uploader", "pw");

            Rails.Result saved = Rails.Upload("/file/tosaveshopimage.rails", user, "shopImg", "shop.png", Png(300, 200));
            // The body reports both stored paths as "saved|big|small", ending at the next tag.
            // Passing the body as the message shows what came back when it doesn't match.
            Match paths = Regex.Match(saved.Body, @"saved\|([^|]+)\|([^<]+)<");
            Assert.True(paths.Success, saved.Body);
            string bigPath = paths.Groups[1].Value;
            string smallPath = paths.Groups[2].Value;
            // The paths are site-relative, so the leading slash is trimmed to join them to the
            // output folder, which is the site root.
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, bigPath.TrimStart('/'))), bigPath);
            using (Image thumbnail = Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, smallPath.TrimStart('/'))))
            {
                // A 300 by 200 upload must give a thumbnail of exactly 168 by 128.
                Assert.Equal(168, thumbnail.Width);
                Assert.Equal(128, thumbnail.Height);
            }

            // The content is a valid PNG and only the .exe file name differs; the refusal text is
            // asserted.
            Rails.Result refused = Rails.Upload("/file/tosaveshopimage.rails", user, "shopImg", "shop.exe", Png(10, 10));
            Assert.Contains("上传文件类型有误", refused.Body);
        }

        [Fact]
        public void TheCategoryActionsAddModifyAndRemoveThenGoBackToTheList()
        {
            XinxiManager xinxi = _site.Container.Resolve<XinxiManager>();

            Rails.Result added = Rails.Post("/admin/fenlei/add.rails", "", null, "fenlei.Name", "家电");
            Assert.Equal("/admin/fenlei/index.rails", added.RedirectLocation);
            // Single by name requires that no other category with this name exists in the shared
            // database.
            FenLei fenLei = xinxi.SelectFenLei().Cast<FenLei>().Single(f => f.Name == "家电");

            // Form fields with the "fenlei." prefix fill the action's category parameter, here
            // with its id and new name.
            Rails.Post("/admin/fenlei/modify.rails", "", null, "fenlei.FenLeiId", fenLei.FenLeiId.ToString(), "fenlei.Name", "电器");
            Assert.Equal("电器", xinxi.SelectFenLeiById(fenLei.FenLeiId).Name);

            Rails.Result removed = Rails.Get("/admin/fenlei/remove.rails", "id=" + fenLei.FenLeiId, null);
            Assert.Equal("/admin/fenlei/index.rails", removed.RedirectLocation);
            Assert.Null(xinxi.SelectFenLeiById(fenLei.FenLeiId));
        }
    
        [Fact]
        public void PostCreateAdminMakesTheFirstAdminWithTheRightCodeAndTheNextOnlyForAnAdmin()
        {
            // The later steps expect a post without a user to be able to create the first
            // administrator, so the test starts from the role memberships this delete leaves.
            SiteFixture.Execute("DELETE FROM UsersInRoles WHERE RoleId = '6f2bd7a4-5c0e-4d43-9d84-5e1a5a7c0002'");
            // With no user and a wrong verification code, the post is refused with this message.
            Rails.Result refused = Rails.Post("/admin/security/postcreateadmin.rails", "", null, "name", "boss", "mail", "boss@example.com", "password", "pw", "req", "wrong");
            Assert.Equal("创建管理员失败：验证码有误", refused.Body);

            Rails.Result created = Rails.Post("/admin/security/postcreateadmin.rails", "", null, "name", "boss", "mail", "boss@example.com", "password", "pw", "req", "cjgly!!!");
            Assert.Equal("创建管理员成功：boss", created.Body);
            User boss = _site.Container.Resolve<IUserManager>().GetUserByUsername("boss");
            Assert.True(_site.Container.Resolve<IRoleManager>().IsUserHasRole(boss, "Admin"));

            // Once an administrator exists, a post without a user is refused even with the right
            // code. The same post made as boss succeeds.
            Rails.Result guest = Rails.Post("/admin/security/postcreateadmin.rails", "", null, "name", "boss2", "mail", "boss2@example.com", "password", "pw", "req", "cjgly!!!");
            Assert.Equal("创建管理员失败：没有权限", guest.Body);
            Rails.Result byAdmin = Rails.Post("/admin/security/postcreateadmin.rails", "", boss, "name", "boss2", "mail", "boss2@example.com", "password", "pw", "req", "cjgly!!!");
            Assert.Equal("创建管理员成功：boss2", byAdmin.Body);
        }
    }
}
