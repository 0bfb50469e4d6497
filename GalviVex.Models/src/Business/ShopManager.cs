/*
 * Business logic for shops, their tags, images, ratings (ShopHow), user reviews and
 * want-to/went-to marks, built on the iBATIS mapper, SiteCache tables, StrategyManager and
 * LogMananger. Shop edits pass through a verification step: ModifyShop runs PreUpdateShop and
 * refuses while GetVerifyShopById finds a record, whereas VerifyShop runs UpdateShop only when
 * such a record exists. Images and ratings are read through per-shop cache entries that later
 * writes reset or remove. The current user comes from SiteContext, and Castle attributes add
 * transactions, sessions and security filters to the marked methods.
 */
using System;
using System.Web;
using System.Collections;
using IBatisNet.DataMapper;
using Castle.Services.Transaction;
using Castle.Facilities.IBatisNetIntegration;
using GalviVex.Models.Model;
using SiteAPI.Model;
using SiteAPI;
using SiteAPI.Security;
using SiteAPI.Business;
using SiteAPI.Helper;

namespace GalviVex.Models.Business
{
    [Transactional]
    [UsesAutomaticSessionCreation]
    [Secure]
    public class ShopManager:IShopManager
    {
        private static readonly string ShopTableKey = SiteGlobalKey.Site("ShopCacheTable");
        private static readonly string ShopImageTableKey = SiteGlobalKey.Site("ShopImageCacheTable");
        /// <summary>
        /// The image and rating tables hold one entry per shop, keyed by formatting the id into
        /// ShopImageByIdKey or ShopHowKey; resetting a table drops every shop's entry at once.
        /// </summary>
        private static readonly string ShopHowTableKey = SiteGlobalKey.Site("ShopHowCacheTable");

        private static readonly string ShopByIdKey = SiteGlobalKey.Site("Shop-{0}");
        private static readonly string ShopHowKey = SiteGlobalKey.Site("ShopHow-{0}");
        private static readonly string ShopImageByIdKey = SiteGlobalKey.Site("ShopImage-{0}");
        #region 成员

        private SqlMapper _mapper;
        private StrategyManager _strategyManager;
        private LogMananger _logger;


        public ShopManager(SqlMapper mapper,StrategyManager manager,LogMananger logger)
        {
            this._mapper = mapper;
            this._strategyManager = manager;
            this._logger = logger;
        }
        #endregion

        #region 查询方法

        public IList ListHotShopByArea(BoundsQuery query)
        {
            return _mapper.QueryForList("ListHotShopByArea",query);
        }

        /// <summary>
        /// 根据编号获得商家
        /// </summary>
        /// <remarks>
        /// 处理标签。
        /// </remarks>
        /// <param name="id"></param>
        /// <returns></returns>
        public Shop GetShopById(Guid id)
        {
            // Tags come from a second query and are attached only when the shop exists; a missing
            // id returns null without any tag query.
            Shop shop= _mapper.QueryForObject("GetShopById", id) as Shop;
            if (shop != null)
            {
                shop.Tags = GetShopTags(shop);
            }
            return shop;
        }

        /// <summary>
        /// 获取个人点评（提交和最终）
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ShopAppraise GetShopAppraiseGradeById(Guid id)
        {
            return _mapper.QueryForObject("GetShopAppraiseGradeById", id) as ShopAppraise;
        }
        #endregion

        #region 商家增改删

        /// <summary>
        /// 创建一个新的商家对象到数据库。
        /// </summary>
        /// <remarks>
        /// 处理标签。
        /// </remarks>
        /// <param name="shop">商家</param>
        [Transaction(TransactionMode.RequiresNew)]
        [SecurityFilter(Info = "Shop.Create",Filter="Filter.Area")]
        public virtual Shop CreateShop(Shop shop)
        {
            User user = SiteContext.CurrentUser;
            // A fresh id is always generated, so any ShopId set by the caller is replaced.
            shop.ShopId = Guid.NewGuid();
            shop.CreatorUserId = user.UserId;
            _mapper.Insert("CreateShop", shop);
            // TagShop stores TagsString again and records the creator as LastModifyUserId.
            TagShop(shop, shop.TagsString,user);
            Log log = new Log();
            log.Message = string.Format("创建了商家【{0}】",shop.ShopName);
            log.UserId = user.UserId;
            log.UserName = user.UserName;
            _logger.Add(log);
            return shop;
        }

        /// <summary>
        /// 更新商家。
        /// </summary>
        /// <remarks>
        /// 处理标签。
        /// </remarks>
        /// <param name="shop"></param>
        [SecurityFilter(Info = "Shop.Modify", Filter = "Filter.Area")]
        [Transaction(TransactionMode.RequiresNew)]
        public virtual void ModifyShop(Shop shop)
        {
            // Edits are refused while GetVerifyShopById returns a record for this shop; VerifyShop
            // proceeds only when such a record exists.
            Shop tmpShop = GetVerifyShopById(shop.ShopId);
            if (tmpShop != null)
            {
                throw new SiteException(SiteExceptionType.Shop_EditCannotBeVerify);
            }
            User user = SiteContext.CurrentUser;
            shop.LastModifyUserId = user.UserId;
            shop.LastModifyTime = DateTime.Now;
            // The shop goes to PreUpdateShop rather than UpdateShop; UpdateShop runs only inside
            // VerifyShop.
            _mapper.Update("PreUpdateShop",shop);
        }

        public virtual Shop GetVerifyShopById(Guid shopId)
        {
            return _mapper.QueryForObject("GetVerifyShopById", shopId) as Shop;
        }

        public virtual void VerifyShop(Shop shop)
        {
            Shop tmpShop = GetVerifyShopById(shop.ShopId);
            // Returns without doing anything when there is no record or its id is Guid.Empty, so
            // calling it for a shop with nothing pending has no effect.
            if (tmpShop == null || tmpShop.ShopId==Guid.Empty)
            {
                return;
            }
            _mapper.Update("UpdateShop", shop);
            // Only UserId is filled in, because TagShop reads nothing else from the user; the last
            // modifier is recorded as the tagger.
            User user = new User();
            user.UserId = shop.LastModifyUserId;
            TagShop(shop, shop.TagsString, user);
            // Resets the whole image table, which clears the cached image lists of every shop, not
            // only this one.
            SiteCache.ResetCacheTable(ShopImageTableKey);
        }

        /// <summary>
        /// 将商家移除。
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <param name="shop"></param>
        [Transaction(TransactionMode.RequiresNew)]
        public virtual void RemoveShop(Shop shop)
        {
            // Both the image and rating tables are reset, so no cached list or ShopHow of the
            // deleted shop is served afterwards.
            _mapper.Delete("DeleteShop", shop);
            SiteCache.ResetCacheTable(ShopImageTableKey);
            SiteCache.ResetCacheTable(ShopHowTableKey);
        }
        public void SetEnabled(Shop shop)
        {
            _mapper.Update("SetShopEnabled", shop);
        }
        /// <summary>
        /// 为商家做出等级评估
        /// </summary>
        /// <param name="shop"></param>
        public void GradShop(Shop shop)
        {
            
        }

        /// <summary>
        /// 为商家重置标签
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="tags"></param>
        [Transaction(TransactionMode.RequiresNew)]
        public virtual void TagShop(Shop shop, string tags, User user)
        {
            // Replaces TagsString wholesale and stamps the user as LastModifyUserId before
            // UpdateShopTags runs.
            shop.TagsString = tags;
            shop.LastModifyUserId = user.UserId;
            _mapper.Update("UpdateShopTags",shop);
        }
        #endregion

        #region 查询与列表

        /// <summary>
        /// 根据标签查询商家
        /// </summary>
        /// <remarks>
        /// 根据标签查询 所有商家，建议打开 按配备设置过滤
        /// 处理标签。
        /// </remarks>
        /// <param name="query"></param>
        public ShopQuery ListShopByTags(ShopQuery query)
        {
            User user = SiteContext.CurrentUser;
            // The query is scoped to the current user, overwriting any UserId the caller set.
            query.UserId = user.UserId;
            IList list=_mapper.QueryForList("ListShopByTags",query);
            // The count runs with the same query object, so RecordCount reflects the same filters
            // as the listed rows, and both come back in the one object.
            query.RecordCount = (int)_mapper.QueryForObject("CountShopByTags", query);
            query.Results=list;
            return query;
        }

        /// <summary>
        /// 根据标签查询所有其它热门的商家,用于推荐用的
        /// </summary>
        /// <remarks>
        /// 相关的是指包含指定标签的商家，打开按设备
        /// </remarks>
        /// <param name="tags"></param>
        /// <param name="appraise"></param>
        /// <returns></returns>
        public IList ListRelativeShopByTags(string tags, ShopAppraise appraise)
        {
            ShopQuery query = new ShopQuery();
            query.SearchKeys = tags;
            // With no appraise, Guid.Empty is sent as the shop to exclude.
            query.ExcludeShopId = appraise == null ? Guid.Empty : appraise.ShopId;
            return _mapper.QueryForList("ListRelativeShopByTags", query);
        }

        /// <summary>
        /// 按商家名查询所有相关的商家，用于提交报告时的匹配
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public IList ListShopsByName(Shop shop)
        {
            return _mapper.QueryForList("ListShopsByName", shop);
        }

        /// <summary>
        /// 在指定商家里提交点评
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="appraise"></param>
        public void CreateShopAppraise(Shop shop, ShopAppraise appraise)
        {
           
        }

        /// <summary>
        /// 修改服务评论，用于评润后，计算最终得到的分数
        /// </summary>
        /// <param name="appraise"></param>
        public void UpdateShopAppraise(ShopAppraise appraise)
        {
            appraise.LastModifyTime = DateTime.Now;
            // FormatContent is the HTML-encoded copy and Content is kept as entered, so "<b>"
            // appears as "&lt;b&gt;" only in FormatContent.
            appraise.FormatContent = SiteContext.Current.Server.HtmlEncode(appraise.Content);
            _mapper.Update("UpdateShopAppraise", appraise);
        }

        /// <summary>
        /// 设置去过或想去的商家
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="wantTo"></param>
        [SecurityFilter(Info = "Shop.WantToOrWentTo", Filter = "Filter.Area")]
        public ShopQuery SetWantOrWentToShop(Shop shop, bool wantTo)
        {
            User user = SiteContext.CurrentUser;
            // Visitors who are not logged in get a NoLogin exception before any query runs.
            if (!user.IsUser)
            {
                throw new SiteException(SiteExceptionType.NoLogin);
            }
            ShopQuery query = new ShopQuery();
            // ExcludeShopId carries the target shop here, and CustomeValue encodes the mark: 1 for
            // want-to and 2 for went-to, the same codes GetWantHasToMans uses.
            query.ExcludeShopId = shop.ShopId;
            query.UserId = user.UserId;
            query.CustomeValue = wantTo ? 1 : 2;
            _mapper.Update("WantOrWentToShop", query);
            return query;
        }

        /// <summary>
        /// 列出标签集
        /// </summary>
        /// <returns></returns>
        public IList ListShopTagSet()
        {
            return _mapper.QueryForList("ListShopTagSet", null);
        }

        /// <summary>
        /// 增加一个集合
        /// </summary>
        /// <param name="setKey"></param>
        public void AddShopTagSet(ShopKey setKey)
        {
            // The creator is always the current user, overriding any value from the caller.
            setKey.CreatorUserId = SiteContext.CurrentUser.UserId;
            _mapper.Insert("AddShopTagSet", setKey);
        }
        public void ModifyShopTagSet(ShopKey setKey)
        {
            _mapper.Update("ModifyShopTagSet", setKey);
        }

        public IList GetShopTags(Shop shop)
        {
            return _mapper.QueryForList("GetShopTags", shop);
        }

        /// <summary>
        /// 获取商家所有图片的地址，按排序方式排序
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public IList GetShopImages(Shop shop)
        {
            string key = string.Format(ShopImageByIdKey, shop.ShopId.ToString());
            // Cache-aside read: on a miss the list is loaded and stored under this shop's key.
            // Unlike GetShopHow, the result is stored without a null check.
            IList list = SiteCache.GetByTable(ShopImageTableKey, key) as IList;
            if (list == null)
            {
                list = _mapper.QueryForList("SelectShopImage", shop.ShopId);
                SiteCache.SetByTable(ShopImageTableKey, key, list);
            }
            return list;
        }

        public IList GetVerifyShopImages(Shop shop)
        {
            // Reads pending images straight from the database, bypassing the cache.
            return _mapper.QueryForList("GetVerifyShopImages", shop.ShopId);
        }

        public void UpdateShopImages(Shop shop, ShopImage[] imgs)
        {
            for (int index = 0; index < imgs.Length; ++index)
            {
                // Every image is bound to the given shop and inserted as unverified, one insert
                // per array element; an empty array writes nothing.
                imgs[index].ShopId = shop.ShopId;
                imgs[index].IsVerify = false;
                _mapper.Insert("InsertShopImage",imgs[index]);
            }
        }

        [SecurityFilter(Info = "Shop.Grade", Filter = "Filter.Area")]
        public ShopHow GradeShop(ShopHow how)
        {
            _mapper.Update("UpdateShopHow", how);
            string key = string.Format(ShopHowKey, how.ShopId.ToString());
            // Only this shop's entry is removed, and the GetShopHow call that follows reloads and
            // re-caches it.
            SiteCache.RemoveByTable(ShopHowTableKey, key);
            return GetShopHow(how.ShopId);
        }

        /// <summary>
        /// 获取商家评级
        /// </summary>
        /// <param name="shopId"></param>
        /// <returns></returns>		
        public ShopHow GetShopHow(Guid shopId)
        {
            string key = string.Format(ShopHowKey, shopId.ToString());
            ShopHow how = SiteCache.GetByTable(ShopHowTableKey, key)as ShopHow;
            if (how == null)
            {
                how = _mapper.QueryForObject("SelectShopHow", shopId) as ShopHow;
                // Null results are not cached, so a shop with no rating is looked up again on
                // every call.
                if (how != null)
                {
                    SiteCache.SetByTable(ShopHowTableKey, key, how);
                }
            }
            return how;
        }

        /// <summary>
        /// 用户提交商家点评
        /// </summary>
        /// <param name="appraise"></param>
        [SecurityFilter(Info = "Shop.CreateAppraise", Filter = "Filter.Area")]
        public void CreateAppraise(ShopAppraise appraise)
        {
            User user = SiteContext.CurrentUser;
            // An id is generated only when none was supplied, so a caller can fix the id in
            // advance.
            if (appraise.ShopAppraiseId.Equals(Guid.Empty))
            {
                appraise.ShopAppraiseId = Guid.NewGuid();
            }
            appraise.CreatorUserId = user.UserId;
            // The client address is turned into a number by SiteFormatHelper.IpToLong before it is
            // stored.
            appraise.CreatorIp = SiteFormatHelper.IpToLong(SiteContext.Current.RequestHttpContext.Request.UserHostAddress);
            appraise.FormatContent = SiteContext.Current.Server.HtmlEncode(appraise.Content);
            _mapper.Insert("InsertShopAppraise", appraise);
            Log log = new Log();
            log.UserName = user.UserName;
            log.UserId = user.UserId;
            // Logs at most the first 8 characters: a 20-character review logs 8 and a 3-character
            // one logs all 3.
            log.Message = "发表点评： " + appraise.Content.Substring(0, Math.Min(8,appraise.Content.Length));
            _logger.Add(log);
        }

        public IList ListAppraiseOfShop(Shop shop)
        {
            return _mapper.QueryForList("SelectShopAppraise", shop);
        }

        public IList ListLastAppraise(int top)
        {
            // Counts below 1 fall back to 10, so 0 or -3 become 10 while 5 stays 5.
            if (top < 1)
            {
                top = 10;
            }
            return _mapper.QueryForList("SelectLastShopAppraise", top);
        }
        public IList ListShopNewAdd(int top)
        {
            // Same rule, with a fallback of 8.
            if (top < 1)
            {
                top = 8;
            }
            return _mapper.QueryForList("SelectListShopNewAdd", top);
        }

        /// <summary>
        /// 获取商家去了或想去的人
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public IList GetWantHasToMans(Shop shop, bool wantTo)
        {
            ShopQuery query = new ShopQuery();
            query.ExcludeShopId = shop.ShopId;
            // Same 1/2 encoding as SetWantOrWentToShop, with ExcludeShopId again carrying the
            // shop.
            query.CustomeValue = wantTo ? 1 : 2;
            return _mapper.QueryForList("GetWantHasToMans", query);
        }

        [SecurityFilter(Info = "Shop.GradeAppraise", Filter = "Filter.Area")]
        public int[] GradeAppraise(ShopAppraise app, bool isEgg)
        {
            // isEgg true sends Pwy=1 and Pyy=0; false sends Pyy=1 and Pwy=0.
            app.Pwy = isEgg ? 1 : 0;
            app.Pyy = isEgg ? 0 : 1;
            _mapper.Update("GradeAppraise", app);
            // The appraise is reloaded, so the returned pair [Pyy, Pwy] holds the stored values
            // after the update, not the 0/1 flags just sent.
            app=GetShopAppraiseGradeById(app.ShopAppraiseId);
            int[] data = new int[2];
            data[0] = app.Pyy;
            data[1] = app.Pwy;
            return data;
        }
        #endregion
        //获得未审核的商家
        public virtual IList  ListVerifyShops()
        {
            return _mapper.QueryForList("ListVerifyShops",null);
        }

        /// <summary>
        /// 获得个人服务的点评
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public virtual IList ListUserAppraise(Guid userId)
        {
            return _mapper.QueryForList("ListUserAppraise", userId);
        }
    }
}
