/*
 * Defines an application exception that carries a SiteExceptionType. Constructors given a type but
 * no message take their text from GetMessageOfExceptionType, and constructors given only a message
 * leave the type as UnDefine. In the enum, the values after DuplicateUniqueField are numbered
 * implicitly, from NoAuthority as 7 through RequestUriFormatError as 12.
 */
using System;

namespace SiteAPI
{
    #region Class: SiteException
    /// <summary>
    /// 网站异常
    /// </summary>
    [Serializable()]
    public class SiteException : ApplicationException
    {
        // errorType
        private SiteExceptionType _errType = SiteExceptionType.UnDefine;

        #region Constructor
        /// <summary>
        /// Leaves _errType at its default, UnDefine.
        /// </summary>
        public SiteException(string message)
            : base(message)
        { }

        public SiteException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// The message is looked up from the type, so each type always gets the same fixed text.
        /// </summary>
        public SiteException(SiteExceptionType errType)
            : base(GetMessageOfExceptionType(errType))
        {
            this._errType = errType;
        }

        /// <summary>
        /// The message given here replaces the standard text for the type.
        /// </summary>
        public SiteException(SiteExceptionType errType, string message)
            : base(message)
        {
            this._errType = errType;

        }
        public SiteException(SiteExceptionType errType, Exception innerException)
            : base(GetMessageOfExceptionType(errType), innerException)
        {
            this._errType = errType;
        }

        public SiteException(SiteExceptionType errType, string message, Exception innerException)
            : base(message, innerException)
        {
            this._errType = errType;
        }
        #endregion

        /// <summary>
        /// Maps each enum value to a fixed message and returns the undefined-error text for
        /// UnDefine or any value outside the enum.
        /// </summary>
        public static string GetMessageOfExceptionType(SiteExceptionType errType)
        {
            string retMessage = string.Empty;

            switch (errType)
            {
                case SiteExceptionType.DuplicateUniqueField:
                    retMessage = "唯一字段中已有同样的值";
                    break;
                case SiteExceptionType.UnFindComponentInIoc:
                    retMessage = "无法从IOC容器中获取组件";
                    break;
                case SiteExceptionType.UnFindIocContainer:
                    retMessage = "无法获取IOC容器";
                    break;
                case SiteExceptionType.NoDataMatch:
                    retMessage = "无匹配数据";
                    break;
                case SiteExceptionType.NoDataFound:
                    retMessage = "找不到相关数据";
                    break;
                case SiteExceptionType.NullParameter:
                    retMessage = "未定义的参数";
                    break;
                case SiteExceptionType.NoAuthority:
                    retMessage = "没有权限进行该操作";
                    break;
                case SiteExceptionType.NoRegister:
                    retMessage = "软件未注册，操作无效";
                    break;
                case SiteExceptionType.StillVerify:
                    retMessage ="还在审核，稍后再更新";
                    break;
                case SiteExceptionType.NoLogin:
                    retMessage = "请先登录";
                    break;
                case SiteExceptionType.Shop_EditCannotBeVerify:
                    retMessage = "该修改无法审核";
                    break;
                case SiteExceptionType.RequestUriFormatError:
                    retMessage = "请求的地址格式有误";
                    break;
                case SiteExceptionType.UnDefine:
                // default also catches integers cast to SiteExceptionType that match no member,
                // such as 99.
                default:
                    retMessage = "未定义错误";
                    break;
            }

            return retMessage;
        }
    }
    #endregion

    #region Enum: SiteExceptionType
    /// <summary>
    /// 异常情况的枚举
    /// </summary>
    public enum SiteExceptionType
    {
        /// <summary>
        /// 未定义的异常
        /// </summary>
        UnDefine = 0,

        /// <summary>
        /// 引用类型参数值为空
        /// </summary>
        NullParameter = 1,

        /// <summary>
        /// 查询数据未找到
        /// </summary>
        NoDataFound = 2,

        /// <summary>
        /// 匹配不了数据
        /// </summary>
        NoDataMatch = 3,

        /// <summary>
        /// 无法找到IOC容器
        /// </summary>
        UnFindIocContainer = 4,

        /// <summary>
        /// 无法在IOC容器找到组件
        /// </summary>
        UnFindComponentInIoc = 5,

        /// <summary>
        /// 指定唯一的字段的值重复
        /// </summary>
        DuplicateUniqueField = 6,

        /// <summary>
        /// 没有权限操作
        /// </summary>
        NoAuthority,

        /// <summary>
        /// 软件未注册情况
        /// </summary>
        NoRegister,

        /// <summary>
        /// 审核
        /// </summary>
        StillVerify,
        /// <summary>
        /// 未登录
        /// </summary>
        NoLogin,
        /// <summary>
        /// 商家修改无法审核
        /// </summary>
        Shop_EditCannotBeVerify,
        /// <summary>
        /// 请求地址格式错误
        /// </summary>
        RequestUriFormatError
    }
    #endregion
}
