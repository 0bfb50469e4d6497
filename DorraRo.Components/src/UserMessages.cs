/*
 * Reads and writes users' short messages through the data provider, with no caching of its own.
 * The inbox and the deleted box come from one paged query, split by a deleted flag. Single writes
 * share one create, update or delete path, and three admin bulk-delete overloads feed one private
 * call with a mode number.
 */
using System;
using System.Collections;
using System.Web;
using System.Security.Cryptography;

namespace DorraRo.Components
{
    public class UserMessages
    {
        public UserMessages()
        {

        }

        /// <summary>
        /// 获取短消息内容
        /// </summary>
        /// <param name="ID">短消息ID</param>
        /// <param name="UserName">用户名</param>
        /// <returns></returns> 
        public static UserMessage GetUserMessage(int ID, string UserName)
        {
            return DataProvider.Instance().GetUserMessage(ID, UserName);
        }

        #region Get Message
        /// <summary>
        /// 获取收信箱
        /// </summary>
        /// <returns></returns>
        public static ArrayList GetUserMessageForInBox(string UserName, int PageIndex, int PageSize, out int TotalRecords)
        {
            // false selects messages not flagged as deleted; the deleted box passes true.
            return GetUserMessagesFromDataProvider(UserName, false, PageIndex, PageSize, out TotalRecords);
        }

        /// <summary>
        /// 获取垃圾箱
        /// </summary>
        /// <returns></returns>
        public static ArrayList GetUserMessageForDeleteBox(string UserName, int PageIndex, int PageSize, out int TotalRecords)
        {
            return GetUserMessagesFromDataProvider(UserName, true, PageIndex, PageSize, out TotalRecords);
        }

        /// <summary>
        /// Returns the provider's list in a single call, with no paging or total count.
        /// </summary>
        public static ArrayList GetNewUserMessages(string UserName)
        {
            return DataProvider.Instance().GetNewUserMessages(UserName);
        }


        private static ArrayList GetUserMessagesFromDataProvider(string username, bool IsDeleted, int PageIndex, int PageSize, out int TotalRecords)
        {
            ArrayList objList = null;
            DataProvider dp = DataProvider.Instance();
            objList = dp.GetUserMessages(username, IsDeleted, PageIndex, PageSize, out TotalRecords);
            return objList;
        }

        /// <summary>
        /// 获取个人信箱短消息数
        /// </summary>
        /// <param name="username">用户名</param>
        /// <returns></returns>
        public static int GetUserMessagesCount(string username)
        {
            DataProvider dp = DataProvider.Instance();
            // The count comes from the provider on every call.
            return dp.GetUserMessagesCount(username);
        }


        public static void CreateUserMessage(UserMessage userMessage)
        {
            CreateUpdateDeleteUserMessage(userMessage, DataAction.Create);
        }

        public static void UpdateUserMessage(UserMessage userMessage)
        {
            CreateUpdateDeleteUserMessage(userMessage, DataAction.Update);
        }

        public static void DeleteUserMessage(UserMessage userMessage)
        {
            CreateUpdateDeleteUserMessage(userMessage, DataAction.Delete);
        }

        private static void CreateUpdateDeleteUserMessage(UserMessage userMessage, DataAction Action)
        {
            DataProvider dp = DataProvider.Instance();
            // Every single-message write goes through here, and no count or cache is touched
            // afterwards.
            dp.CreateUpdateDeleteUserMessage(userMessage, Action);
        }

        #endregion

        #region  Admin Message
        /// <summary>
        /// 按条件删除短消息
        /// </summary>
        /// <param name="SendType">0 删除垃圾箱 1删除收信箱</param>
        /// <returns></returns>
        public static int AdminDelUserMessage(string UserName, int SendType)
        {
            // Mode 1: only UserName and SendType carry values; the date, read, key type and
            // keyword slots get 0, false, 0 and an empty string.
            return AdminDelUserMessage(UserName, SendType, 0, false, 0, "", 1);
        }
        /// <summary>
        /// 按日期、是否已读删除短消息
        /// </summary>
        /// <param name="DelDate">1 1天前 2 1周前 3 1月前 4 三月前 5 半年前 6 一年前</param>
        /// <param name="NoRead">是否已读 true 已阅读</param>
        /// <returns></returns>
        public static int AdminDelUserMessage(int DelDate, bool NoRead)
        {
            // Mode 2 fills only DelDate and NoRead; the user name and keyword are empty and the
            // other numbers are zero.
            return AdminDelUserMessage("", 0, DelDate, NoRead, 0, "", 2);
        }
        /// <summary>
        /// 按关键字删除短消息
        /// </summary>
        /// <param name="KeyType">关键字类型，例如发信人，关键字</param>
        /// <param name="Keyword">关键字："为空时则清空消息"</param>
        /// <returns></returns>
        public static int AdminDelUserMessage(int KeyType, string Keyword)
        {
            // Mode 3 fills only KeyType and Keyword, with an empty user name and zero for the
            // rest.
            return AdminDelUserMessage("", 0, 0, false, KeyType, Keyword, 3);
        }
        /// <summary>
        /// The last argument, 1, 2 or 3 from the public overloads, marks which overload made the
        /// call; the provider's int result is returned unchanged.
        /// </summary>
        private static int AdminDelUserMessage(string UserName, int SendType, int DelDate, bool NoRead, int KeyType, string Keyword, int Type)
        {
            return DataProvider.Instance().AdminDelUserMessage(UserName, SendType, DelDate, NoRead, KeyType, Keyword, Type);
        }

        #endregion


    }
}
