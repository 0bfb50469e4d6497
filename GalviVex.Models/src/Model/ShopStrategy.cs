/*
 * StrategyBase gives a strategy an id and a name, and exposes the base class's StringNameValues
 * bytes as StrategyContent. ShopStrategy turns named extended attributes into typed settings. Each
 * getter reads an attribute by key, with a default where one is given, and each setter stores the
 * value's string form under the same key. The attributes and StrategyContent sit on the same
 * base-class storage, so copying StrategyContent from another strategy carries all its settings
 * across. IsAllowImageExtension tests an extension against the pipe-separated AllowImageExtensions
 * list.
 */
using System.Text.RegularExpressions;

namespace GalviVex.Models.Model
{
    /// <summary>
    /// 基类策略
    /// </summary>
    public class StrategyBase : SiteAPI.Model.SerializePropertyBase
    {
        private int _strategyId;
        private string _strategyName;

        /// <summary>
        /// 策略Id
        /// </summary>
        public int StrategyId
        {
            get { return _strategyId; }
            set { _strategyId = value; }
        }

        /// <summary>
        /// 策略名称
        /// </summary>
        public string StrategyName
        {
            get { return this._strategyName; }
            set { this._strategyName = value; }
        }

        /// <summary>
        /// 策略内容序列化数据
        /// </summary>
        [SiteAPI.Json.JsonFormatrSkip]
        public byte[] StrategyContent
        {
            // Hidden from the JSON formatter by the JsonFormatrSkip attribute. The getter hands
            // back the base class's byte array.
            get { return this.StringNameValues; }
            set { this.StringNameValues = value; }
        }
    }

    /// <summary>
    /// 商家策略
    /// </summary>
    public class ShopStrategy : StrategyBase
    {
        /// <summary>
        /// Only this constructor sets the name "Shop".
        /// </summary>
        public ShopStrategy()
        {
            StrategyName = "Shop";
        }

        /// <summary>
        /// Copies id, name and content from any StrategyBase. Given null, it copies nothing and
        /// does not set the "Shop" name, so StrategyName stays null.
        /// </summary>
        public ShopStrategy(StrategyBase baseStrategy)
        {
            if (baseStrategy != null)
            {
                StrategyId = baseStrategy.StrategyId;
                StrategyName = baseStrategy.StrategyName;
                StrategyContent = baseStrategy.StrategyContent;
            }
        }



        /// <summary>
        /// 是否需要审核商家发布
        /// </summary>
        public bool IsVerifyShopPublish
        {
            get
            {
                return GetBoolExtendedAttribute("IsVerifyShopPublish");
            }
            set
            {
                // bool.ToString() writes "True" or "False" under the key. The bool getters below
                // read the same key back.
                SetExtendedAttribute("IsVerifyShopPublish", value.ToString());
            }
        }

        /// <summary>
        /// 是否需要审核商家评论发布
        /// </summary>
        public bool IsVerifyAppraisePublish
        {
            get
            {
                return GetBoolExtendedAttribute("IsVerifyAppraisePublish");
            }
            set
            {
                SetExtendedAttribute("IsVerifyAppraisePublish", value.ToString());
            }
        }

        /// <summary>
        /// 是否需要审核用户对评论的回复发布
        /// </summary>
        public bool IsVerifyAppraiseBackPublish
        {
            get
            {
                return GetBoolExtendedAttribute("IsVerifyAppraiseBackPublish");
            }
            set
            {
                SetExtendedAttribute("IsVerifyAppraiseBackPublish", value.ToString());
            }
        }

        /// <summary>
        /// 是否能发布新商家
        /// </summary>
        public bool IsCanShopPublish
        {
            get
            {
                // The only bool setting given an explicit default: true when the attribute is
                // absent.
                return GetBoolExtendedAttribute("IsCanShopPublish", true);
            }
            set
            {
                SetExtendedAttribute("IsCanShopPublish", value.ToString());
            }
        }

        /// <summary>
        /// 店铺图片最大Size，KB为限制
        /// </summary>
        public int ShopPhotoMaxKBSize
        {
            get
            {
                // 300 KB is used when no value is stored. The other int settings default to 100,
                // 128 and 168 in the same way.
                return GetInt32ExtendedAttribute("ShopPhotoMaxKBSize", 300);
            }
            set
            {
                SetExtendedAttribute("ShopPhotoMaxKBSize", value.ToString());
            }
        }

        /// <summary>
        /// 用户头像上传Size
        /// </summary>
        public int UserAvatarMaxKBSize
        {
            get
            {
                return GetInt32ExtendedAttribute("UserAvatarMaxKBSize", 100);
            }
            set
            {
                SetExtendedAttribute("UserAvatarMaxKBSize", value.ToString());
            }
        }

        /// <summary>
        /// 小图尺寸
        /// </summary>
        public int ThumbImgSmallBorder
        {
            get
            {
                return GetInt32ExtendedAttribute("ThumbImgSmallBorder", 128);
            }
            set
            {
                SetExtendedAttribute("ThumbImgSmallBorder", value.ToString());
            }
        }

        /// <summary>
        /// 大图尺寸
        /// </summary>
        public int ThumbImgBigBorder
        {
            get
            {
                return GetInt32ExtendedAttribute("ThumbImgBigBorder", 168);
            }
            set
            {
                SetExtendedAttribute("ThumbImgBigBorder", value.ToString());
            }
        }

        /// <summary>
        /// 商家允许的上传图片格式
        /// </summary>
        public string AllowImageExtensions
        {
            get
            {
                // Each extension must end with "|". The trailing pipe after ".png" is what lets
                // the last entry match in IsAllowImageExtension.
                return GetExtendedAttribute("AllowImageExtensions", ".jpg|.gif|.bmp|.png|");
            }
            set
            {
                // Stored as given. A list like ".jpg|.png" without a final pipe makes ".png" fail
                // to match.
                SetExtendedAttribute("AllowImageExtensions", value);
            }

        }

        public bool IsAllowImageExtension(string ext)
        {
            // Builds (^|\|) + escaped ext + \| and matches it case-insensitively. Example with the
            // default list: ".PNG" becomes \.PNG\|, which matches ".png|", so the result is true.
            // ".jp" fails because 'g' follows, not '|'. A null or empty ext becomes (^|\|)\|,
            // which matches only a list starting with "|" or containing "||", so it is false for
            // the default.
            return Regex.IsMatch(AllowImageExtensions,"(^|\\|)"+Regex.Escape(ext ?? string.Empty)+"\\|",RegexOptions.IgnoreCase);
        }


    }
}
