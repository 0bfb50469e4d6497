/*
 * Declares the shop service contract. It covers creating, changing, enabling and removing shops,
 * tags and tag sets, images, appraisals and grading, want/went marks, and a separate group of
 * verify-shop calls. Most listings come back as an untyped IList, so callers must cast each
 * element themselves. Query objects such as ShopQuery and BoundsQuery carry filter input.
 * ListShopByTags and SetWantOrWentToShop both return a ShopQuery.
 */
using System;
using SiteAPI.Model;
using GalviVex.Models.Model;

namespace GalviVex.Models.Business
{
    /// <summary>
    ///  店铺类管理模块
    /// </summary>
    public interface IShopManager
    {
        /// <summary>
        /// 创建新的店铺
        /// </summary>
        Shop CreateShop(Shop shop);

        /// <summary>
        /// 修改店铺
        /// </summary>
        void ModifyShop(Shop shop);

        /// <summary>
        /// 删除店铺
        /// </summary>
        void RemoveShop(Shop shop);

        /// <summary>
        /// 设置店铺状态
        /// </summary>
        void SetEnabled(Shop shop);

        /// <summary>
        /// 对店铺进行评分
        /// </summary>
        void GradShop(Shop shop);

        /// <summary>
        /// 对店铺打标签
        /// </summary>
        void TagShop(Shop shop, string tags, User user);

        /// <summary>
        /// 根据商店编号取出该店铺信息
        /// </summary>
        Shop GetShopById(System.Guid id);

        /// <summary>
        /// 根据标签列出相关店铺
        /// </summary>
        ShopQuery ListShopByTags(ShopQuery query);

        /// <summary>
        /// Combines a tag string with an appraise argument, unlike ListShopByTags, which takes a
        /// ShopQuery.
        /// </summary>
        System.Collections.IList ListRelativeShopByTags(string tags, ShopAppraise appraise);

        System.Collections.IList ListShopsByName(Shop shop);

        /// <summary>
        /// 获取某区域热度最高的店铺
        /// </summary>
        System.Collections.IList ListHotShopByArea(BoundsQuery query);

        /// <summary>
        /// Takes the shop and the appraise as separate arguments, while CreateAppraise below takes
        /// only the appraise.
        /// </summary>
        void CreateShopAppraise(Shop shop, ShopAppraise appraiser);

        void UpdateShopAppraise(ShopAppraise appraise);

        /// <summary>
        /// 设置 "想去/已去"
        /// </summary>
        ShopQuery SetWantOrWentToShop(Shop shop,bool wantTo);

        /// <summary>
        /// 列出所有的标签集合
        /// </summary>
        System.Collections.IList ListShopTagSet();

        /// <summary>
        /// 添加一个新的标签集合
        /// </summary>
        void AddShopTagSet(ShopKey shopKey);

        void ModifyShopTagSet(ShopKey setKey);

        /// <summary>
        /// 根据店铺列出标签列表
        /// </summary>
        System.Collections.IList GetShopTags(Shop shop);

        /// <summary>
        /// 更新店铺的图片
        /// </summary>
        void UpdateShopImages(Shop shop, ShopImage[] imgs);

        /// <summary>
        /// 根据店铺的GUID获取相关发布过的图片
        /// </summary>
        System.Collections.IList GetShopImages(Shop shop);

        /// <summary>
        /// Takes a ShopHow and returns a ShopHow, and GetShopHow reads one back by shop id.
        /// </summary>
        ShopHow GradeShop(ShopHow how);

        ShopHow GetShopHow(Guid shopId);

        void CreateAppraise(ShopAppraise appraise);

        System.Collections.IList ListAppraiseOfShop(Shop shop);

        /// <summary>
        /// The top argument is an int count passed by the caller; ListShopNewAdd takes the same
        /// kind of argument.
        /// </summary>
        System.Collections.IList ListLastAppraise(int top);

        System.Collections.IList ListShopNewAdd(int top);

        /// <summary>
        /// The wantTo flag picks between the same two marks that SetWantOrWentToShop records.
        /// </summary>
        System.Collections.IList GetWantHasToMans(Shop shop, bool wantTo);

        int[] GradeAppraise(ShopAppraise app, bool isEgg);

        /// <summary>
        /// VerifyShop and the three verify lookups below sit beside GetShopById, GetShopImages and
        /// the shop lists as separate calls.
        /// </summary>
        void VerifyShop(Shop shop);

        Shop GetVerifyShopById(Guid shopId);

        System.Collections.IList ListVerifyShops();

        System.Collections.IList GetVerifyShopImages(Shop shop);

        System.Collections.IList ListUserAppraise(Guid userId);
    }
}
