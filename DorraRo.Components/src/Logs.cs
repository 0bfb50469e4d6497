using System;
using System.Collections;

namespace DorraRo.Components {
    /// <summary>
    /// 与论坛日志有关的类（BBS_Logs）
    /// </summary>
    public class Logs {
        public Logs() {
        }

        #region [注释]保存日志（版块级）
        /// <summary>
        /// 保存日志（版块级）
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="ToUserName"></param>
        /// <param name="Content"></param>
        public static void SaveLog(int BoardID, string ToUserName, string Content) {
            // The acting user is the current request's user; this overload needs a current user.
            SaveLog(
                BoardID,
                Users.GetUser().UserName,
                ToUserName,
                Content,
                Globals.IPAddress,
                LogType.Board);
        }
        #endregion 

        #region [注释]保存日志（系统级）
        /// <summary>
        /// 保存日志（系统级）
        /// </summary>
        /// <param name="Content"></param>
        public static void SaveLog(string Content) {
            // System log entries use board 0, and the request URL goes into the ToUserName field.
            SaveLog(
                0,
                Users.GetUser().UserName,
                System.Web.HttpContext.Current.Request.RawUrl,
                Content,
                Globals.IPAddress,
                LogType.Admin);
        }
        #endregion

        #region [注释]保存日记
        /// <summary>
        /// 保存日记
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="UserName"></param>
        /// <param name="ToUserName"></param>
        /// <param name="Content"></param>
        /// <param name="IP"></param>
        /// <param name="Type"></param>
        public static void SaveLog(int BoardID,
            string UserName,
            string ToUserName,
            string Content,
            string IP,
            LogType Type) {
            Log log = new Log();
            log.BoardID = BoardID;
            log.UserName = UserName;
            log.ToUserName = ToUserName;
            log.Content = Content;
            log.IP = IP;
            // The enum is stored as an integer, so changing LogType values changes how existing
            // rows are read.
            log.Type = (int)Type;
            CreateLog(log);
        }
        #endregion


        #region [注释]获取日记
        /// <summary>
        /// 获取日记列表
        /// </summary>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="TotalRecords"></param>
        /// <returns></returns>
        public static ArrayList GetLogs(LogType Type, int PageIndex, int PageSize,out int TotalRecords) {
            // Board 0 is passed, which the shown callers use when the log is not tied to a board.
            return GetLogsFromDataProvider(0,PageIndex,PageSize,Type,out TotalRecords);
        }

        /// <summary>
        /// 获取日记列表
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="TotalRecords"></param>
        /// <returns></returns>
        public static ArrayList GetLogs(int BoardID, int PageIndex, int PageSize, out int TotalRecords) {
            return GetLogsFromDataProvider(BoardID,PageIndex,PageSize,LogType.Board,out TotalRecords);
        }

        /// <summary>
        /// 获取日记列表
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="Type"></param>
        /// <param name="TotalRecords"></param>
        /// <returns></returns>
        public static ArrayList GetLogs(int BoardID, int PageIndex, int PageSize, LogType Type,
            out int TotalRecords) {
            return GetLogsFromDataProvider(BoardID, PageIndex, PageSize, Type,out TotalRecords);
        }

        /// <summary>
        /// 获取日记列表
        /// </summary>
        /// <param name="BoardID"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="Type"></param>
        /// <param name="TotalRecords"></param>
        /// <returns></returns>
        static ArrayList GetLogsFromDataProvider(int BoardID, int PageIndex, int PageSize, LogType Type,
            out int TotalRecords) {
            return DataProvider.Instance().GetLogs(BoardID,PageIndex,PageSize,Type,out TotalRecords);
        }
        #endregion



        #region [注释]删除所有的日志
        /// <summary>
        /// 删除所有的日志
        /// </summary>
        public static void DeleteAllLog() {
            DataProvider.Instance().DeleteAllLog();
        }
        #endregion

        #region [注释]删除一条日志
        /// <summary>
        /// 删除一条日志
        /// </summary>
        /// <param name="ID"></param>
        public static void DeleteLog(int ID) {
            // Only the ID is set, which is all the delete needs.
            Log log = new Log();
            log.ID = ID;
            DeleteLog(log);
        }
        #endregion

        #region [注释]删除日志
        /// <summary>
        /// 删除日志
        /// </summary>
        /// <param name="log"></param>
        public static void DeleteLog(Log log) {

            CreateDeleteLog(log,DataAction.Delete);
        }
        #endregion

        #region [注释]创建日志
        /// <summary>
        /// 创建日志
        /// </summary>
        /// <param name="log"></param>
        public static void CreateLog(Log log) {
            CreateDeleteLog(log, DataAction.Create);
        }

        #endregion

        #region [注释]创建或删除日记
        /// <summary>
        /// 创建或删除日记
        /// </summary>
        /// <param name="log"></param>
        /// <param name="Action"></param>
        static void CreateDeleteLog(Log log, DataAction Action) {
            DataProvider dataProvider = DataProvider.Instance();
            dataProvider.CreateDeleteLog(log, Action);
        }
        #endregion
    }
}
