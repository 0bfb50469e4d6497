using System;
using System.Collections;

namespace DorraRo.Components {
    /// <summary>
    /// 统计汇总用
    /// </summary>
    public class DataUpdates {
        public DataUpdates() {
        }

        #region [用户统计]
        /// <summary>
        /// 获得新注册用户
        /// </summary>
        /// <returns></returns>
        public static string DataUpdateNewUser() {
            // Each member here passes straight through to the provider; what is counted or fixed
            // is decided there.
            return DataProvider.Instance().DataUpdateNewUser();
        }

        /// <summary>
        /// 获取最后一位用户编号
        /// </summary>
        /// <returns></returns>
        ///
        public static int DataUpdateUserCount() {
            return DataProvider.Instance().DataUpdateUserCount();
        }
        #endregion

        #region [主题统计]
        /// <summary>
        /// 获得指定版块的当前主题数
        /// </summary>
        /// <param name="BoardID"></param>
        /// <returns></returns>
        public static int DataUpdateBBSTopicCount() {
            // A board id of 0 is passed, which the shown callers use for the all-boards case.
            return DataUpdateBBSTopicCount(0);
        }

        /// <summary>
        /// 获得指定版块的当前主题数
        /// </summary>
        /// <param name="BoardID"></param>
        /// <returns></returns>
        public static int DataUpdateBBSTopicCount(int BoardID) {
            return DataProvider.Instance().DataUpdateBBSTopicCount(BoardID);
        }
        /// <summary>
        /// 更新指定版块的最后主题与回复
        /// </summary>
        public static void DataUpdateBoardLastData(int BoardID) {
            DataProvider.Instance().DataUpdateBoardLastData(BoardID);
        }
        #endregion 

        #region [回复统计]
        /// <summary>
        /// 获得所有回复数量
        /// </summary>
        /// <returns></returns>
        public static int DataUpdateBBSArticleCount() {
            // Type 0 counts all replies and Type 1 counts only today's, matching the comment on
            // the four-argument overload.
            return DataUpdateBBSArticleCount(0,0);
        }

        /// <summary>
        /// 获得今日回复数量
        /// </summary>
        /// <returns></returns>
        public static int DataUpdateTodayBBSArticleCount() {
            return DataUpdateBBSArticleCount(0,1);
        }

        /// <summary>
        /// 获得指定版块的回复数量
        /// </summary>
        /// <returns></returns>
        public static int DataUpdateBBSArticleCount(int BoardID) {
            return DataUpdateBBSArticleCount(BoardID,0);
        }

        /// <summary>
        /// 获得指定版块的回复数量，当Type=1时，为当天
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        public static int DataUpdateBBSArticleCount(int BoardID,int Type) {
            return DataProvider.Instance().DataUpdateBBSArticleCount(BoardID,Type);
        }
        #endregion 

        #region [主题修正]
        /// <summary>
        /// 获得所有未被删除的主题ID列表（主题与回复通过，子主题与此无关）
        /// </summary>
        /// <returns></returns>
        public static ArrayList DataUpdateGetTopicID(int Begin, int End) {
            // Begin and End limit the range so a large repair can be run in batches.
            return DataProvider.Instance().DataUpdateGetTopicID(Begin,End);
        }

        /// <summary>
        /// 指定修正某一主题
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="UpdateReply"></param>
        /// <returns></returns>
        public static bool DataUpdateTopic(int ID,bool UpdateReply) {
            return DataProvider.Instance().DataUpdateTopic(ID,UpdateReply);
        }
        #endregion

        #region [用户回复修正]
        /// <summary>
        /// 指定修正用户的回复数量
        /// </summary>
        /// <param name="Begin"></param>
        /// <param name="End"></param>
        /// <returns></returns>
        public static int DataUpdateUserRMC(int Begin,int End) {
            // Type 1 repairs reply counts and Type 0 repairs topic counts; any other value is
            // passed through unchanged.
            return DataUpdateUser(Begin,End,1);
        }

        /// <summary>
        /// 指定修正用户的主题数量
        /// </summary>
        /// <param name="Begin"></param>
        /// <param name="End"></param>
        /// <returns></returns>
        public static int DataUpdateUserTP(int Begin,int End) {
            return DataUpdateUser(Begin,End,0);
        }

        public static int DataUpdateUser(int Begin,int End,int Type) {
            return DataProvider.Instance().DataUpdateUser(Begin,End,Type);
        }
        #endregion
    }
}
