/*
 * Manages the interface records the forum reads per InterfaceType, and serves an XML endpoint that
 * lets another system register users and change their details or password. GetData parses the
 * request body, checks its SysKey against the SysKey app setting, and dispatches on MethodName to
 * RegisterUser, UpdateUserInfo or UpdateUserPass. Each of these pulls fields from the
 * Passport/User node and answers through GetResultMsg, which fills a Result.xml template with an
 * error flag and a message code, so every reply has one shape. Interface lists are cached per type
 * for two hours, and each write clears those entries so the next read reloads them.
 */
using System;
using System.Collections;
using System.Net;
using System.IO;
using System.Xml;
using System.Configuration;
using System.Web;

namespace DorraRo.Components {
    /// <summary>
    /// /与接口有关的类，如Passport接口/。（BBS_Interfaces）
    /// </summary>
    public class Interfaces {
        /// <summary>
        /// The base key; GetInterfaces stores each type under it with the type appended.
        /// </summary>
        static string cachekey = "Interface_";
        public Interfaces() {
        }

        #region [注释]得到某一接口的信息
        /// <summary>
        /// 得到某一接口的信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static Interface GetInterface(int ID) {
            // A single interface is read straight from the provider, with no caching.
            return DataProvider.Instance().GetInterface(ID);
        }
        #endregion 

        #region [注释]得到某一类别的接口信息
        /// <summary>
        /// 得到某一类别的接口信息
        /// </summary>
        /// <param name="IT"></param>
        /// <returns></returns>
        public static ArrayList GetInterfaces(InterfaceType IT, bool IsCache) {
            ArrayList tempList = new ArrayList();
            if(IsCache) {
                // Concatenating the enum appends its name; for example, InterfaceType.CreateUser
                // becomes "Interface_CreateUser", the same key RemoveCache removes.
                if(HttpRuntime.Cache[cachekey + IT] == null) {
                    // Inserted with a two-hour absolute expiry and no sliding expiry, then read
                    // back from the cache.
                    HttpRuntime.Cache.Insert(cachekey + IT, DataProvider.Instance().GetInterfaces(IT), null, DateTime.Now.AddHours(2), TimeSpan.Zero);
                }
                return (ArrayList)HttpRuntime.Cache[cachekey + IT];
            } else {
                // The uncached path always asks the provider.
                return DataProvider.Instance().GetInterfaces(IT);
            }


        }
        #endregion






        #region [注释]创建接口信息
        /// <summary>
        /// 创建接口信息
        /// </summary>
        /// <param name="interf"></param>
        public static void InterfaceCreate(Interface interf) {
            InterfaceCreateUpdateDelete(interf, DataAction.Create);
        }
        #endregion

        #region [注释]修改接口信息
        /// <summary>
        /// 修改接口信息
        /// </summary>
        /// <param name="interf"></param>
        public static void InterfaceUpdate(Interface interf) {
            InterfaceCreateUpdateDelete(interf, DataAction.Update);
        }
        #endregion

        #region [注释]删除接口信息
        /// <summary>
        /// 删除接口信息
        /// </summary>
        /// <param name="interfaceid"></param>
        public static void InterfaceDelete(int interfaceid) {
            Interface interf = new Interface();
            interf.ID = interfaceid;
            // Only the ID is set, so the provider receives every other field at its default value.
            InterfaceCreateUpdateDelete(interf, DataAction.Delete);
        }




        /// <summary>
        /// 删除接口信息
        /// </summary>
        /// <param name="interf"></param>
        public static void InterfaceDelete(Interface interf) {
            InterfaceCreateUpdateDelete(interf, DataAction.Delete);
        }
        #endregion

        #region [注释]创建，修改，删除接口设置信息
        /// <summary>
        /// 创建，修改，删除接口设置信息
        /// </summary>
        /// <param name="interf"></param>
        /// <param name="action"></param>
        static void InterfaceCreateUpdateDelete(Interface interf, DataAction action) {
            DataProvider dataProvider = DataProvider.Instance();
            dataProvider.CreateUpdateDeleteInterface(interf, action);
            // Runs after every create, update or delete so the per-type lists are rebuilt from the
            // provider on the next cached read.
            RemoveCache();
        }
        #endregion






        #region [注释]删除接口信息的Cache
        public static void RemoveCache() {
            // These keys add the type name to the base key, as GetInterfaces stores them.
            HttpRuntime.Cache.Remove(cachekey + InterfaceType.All);
            HttpRuntime.Cache.Remove(cachekey + InterfaceType.CreateUser);
            HttpRuntime.Cache.Remove(cachekey + InterfaceType.UpdateInfo);
            HttpRuntime.Cache.Remove(cachekey + InterfaceType.UpdatePass);
        }
        #endregion




        /// <summary>
        /// Expects a body shaped like Passport with MethodName, SysKey and User children. It
        /// returns the XML string from GetResultMsg, or an empty string when no method matched.
        /// </summary>
        public static string GetData(HttpRequest Request) {
            Stream stream = Request.InputStream;
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // body.
            xmldoc.XmlResolver = null;
            bool Loadinged = false;
            string MethodName = "";
            string SysKey = "";
            string sysConfigKey = ConfigurationSettings.AppSettings["SysKey"];
            XmlNode node = null;
            try {
                xmldoc.Load(stream);
                // If any of the three paths is absent, SelectSingleNode returns null and InnerText
                // throws, so a missing element ends in the catch just like unparsable XML.
                MethodName = xmldoc.SelectSingleNode("Passport/MethodName").InnerText;
                SysKey = xmldoc.SelectSingleNode("Passport/SysKey").InnerText;
                node = xmldoc.SelectSingleNode("Passport/User");
                Loadinged = true;
            } catch(Exception e) {
                // The parse error is logged as UnknownError, and the caller receives an error
                // reply with code NoFormatXML.
                BoardException be = new BoardException(BoardExceptionType.UnknownError, e.Message);
                be.Log();
                return GetResultMsg(true, "NoFormatXML");
            }

            string msg = "";
            // The key comparison ignores case. The else is attached to the key check, so a wrong
            // key gives "Error Key", while an unknown method name or an empty or missing
            // configured key returns an empty string.
            if(Loadinged&&!String.IsNullOrEmpty(sysConfigKey))
                if(SysKey.ToLower()==sysConfigKey.ToLower())
                    switch(MethodName.ToLower()) {
                        // Method names are matched after lowercasing, so "RegisterUser" and
                        // "registeruser" both land here.
                        case "registeruser":
                            msg = RegisterUser(node);
                            break;
                        case "updateuserinfo":
                            msg = UpdateUserInfo(node);
                            break;
                        case "updateuserpass":
                            msg = UpdateUserPass(node);
                            break;
                    } else {
                return GetResultMsg(true, "Error Key");
            }
            return msg;
        }

        #region [注释]调用接口进行用户注册
        /// <summary>
        /// Registers a new user from the User node. It reads 16 child elements, validates the name
        /// and required fields, encodes the record with FormatUser and stores it with
        /// Users.CreateUser, replying with Succreg on success.
        /// </summary>
        private static string RegisterUser(XmlNode Node) {
            string UserName = "";
            string Password = "";
            string Question = "";

            string Answer = "";
            string Email = "";
            string Sex = "";
            string Sign = "";
            string HeadFile = "";

            string HeadWidth = "";
            string HeadHeight = "";
            string QQ = "";
            string MSN = "";
            string HomePage = "";

            string ComeFrom = "";
            string Blog = "";
            string BirthDate = "";
            string MsgEndString = "Succreg";
            try {
                // Every element must be present, even if empty; one missing element makes
                // InnerText throw, and the whole call returns ErrXMLFormater.
                UserName = Node.SelectSingleNode("UserName").InnerText;
                Password = Node.SelectSingleNode("Password").InnerText;
                Question = Node.SelectSingleNode("Question").InnerText;

                Answer = Node.SelectSingleNode("Answer").InnerText;
                Email = Node.SelectSingleNode("Email").InnerText;
                Sex = Node.SelectSingleNode("Sex").InnerText;
                Sign = Node.SelectSingleNode("Sign").InnerText;
                HeadFile = Node.SelectSingleNode("HeadFile").InnerText;

                HeadWidth = Node.SelectSingleNode("HeadWidth").InnerText;
                HeadHeight = Node.SelectSingleNode("HeadHeight").InnerText;
                QQ = Node.SelectSingleNode("QQ").InnerText;
                MSN = Node.SelectSingleNode("MSN").InnerText;
                HomePage = Node.SelectSingleNode("HomePage").InnerText;

                ComeFrom = Node.SelectSingleNode("ComeFrom").InnerText;
                Blog = Node.SelectSingleNode("Blog").InnerText;
                BirthDate = Node.SelectSingleNode("BirthDate").InnerText;
            } catch {
                MsgEndString = "ErrXMLFormater";
                return GetResultMsg(true, MsgEndString);
            }
            // The checks run in order and only the first failure's code is kept; every validation
            // failure falls through to the error reply at the end.
            if(UserName == "" || Formatter.HasUnRegWords(UserName)) {
                MsgEndString = "HasUnRegWords";
            } else {
                int UserNameLength = Formatter.Length(UserName);
                // The length from Formatter.Length must lie between the configured
                // UserNameMinLength and UserNameMaxLength, both inclusive.
                if(UserNameLength < Globals.SysConfig().UserNameMinLength || UserNameLength > Globals.SysConfig().UserNameMaxLength) {
                    MsgEndString = "ErrUserNameLength";
                } else {
                    if(Password == "" || Question == "" || Answer == "" || Email =="") {
                        MsgEndString = "Password Or Question Or Answer Or Email Is Empty";
                    } else {

                        User tempUser = new User();
                        tempUser.UserName = UserName;
                        tempUser.Password = Password;
                        tempUser.Question = Question;

                        tempUser.Answer = Answer;
                        // "0" or the literal 男 map to 男; any other value, including an empty Sex,
                        // becomes 女.
                        if(Sex == "0" || Sex == "男") {
                            Sex = "男";
                        } else {
                            Sex = "女";
                        }
                        tempUser.Sex = Sex;
                        tempUser.ComeFrom = ComeFrom;
                        tempUser.Email = Email;

                        tempUser.HeadFile = HeadFile;
                        tempUser.HomePage = HomePage;
                        tempUser.MSN = MSN;
                        tempUser.QQ = QQ;
                        tempUser.Blog = Blog;

                        tempUser.Sign = Sign;
                        tempUser.RegTime = DateTime.Now;
                        DateTime dtBirthDate = DateTime.Now.Date;
                        try {
                            // An empty or unparsable BirthDate throws here and leaves today's date
                            // as the birth date.
                            dtBirthDate = DateTime.Parse(BirthDate).Date;
                        } catch {
                        }
                        tempUser.BirthDate = dtBirthDate;


                        tempUser.LastLoginIP = Globals.IPAddress;
                        tempUser.LoginCount = 0;

                        // FormatUser changes tempUser in place, encrypting and encoding its fields
                        // before it is stored.
                        tempUser = FormatUser(tempUser);
                        // The OnlyOneEmail setting tells CreateUser whether a duplicate e-mail
                        // address is refused.
                        bool BoolOnlyOneEmail = Globals.SysConfig().OnlyOneEmail;
                        CreateUserStatus CreateUserStatus = Users.CreateUser(tempUser, BoolOnlyOneEmail);
                        switch(CreateUserStatus) {
                            case
                            CreateUserStatus.DuplicateEmailAddress:
                                MsgEndString = "DuplicateEmailAddress";
                                return GetResultMsg(true, MsgEndString);
                            case CreateUserStatus.DuplicateUsername:
                                MsgEndString = "DuplicateUsername";
                                return GetResultMsg(true, MsgEndString);
                            case CreateUserStatus.Created:
                                break;
                            default:
                                MsgEndString = "UnknowError";
                                return GetResultMsg(true, MsgEndString);
                        }
                        // Only the Created status reaches this line, giving error flag 0 with
                        // Succreg; every other status has returned its own error code above.
                        return GetResultMsg(false, MsgEndString);
                    }
                }
            }
            return GetResultMsg(true, MsgEndString);
        }
        #endregion

        #region [注释]格式化用户信息（HTMLEncode化）
        /// <summary>
        /// 格式化用户信息（HTMLEncode化）
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        static User FormatUser(User user) {
            // Only the user name has its tags stripped. Password and answer go through
            // Formatter.Encrypt, the signature through FormatPost, and the other text fields
            // through HtmlEncode.
            user.UserName = Formatter.StripHtmlXmlTags(user.UserName);
            user.Password = Formatter.Encrypt(user.Password);
            user.Answer = Formatter.Encrypt(user.Answer);
            user.Sex = Formatter.HtmlEncode(user.Sex);
            user.ComeFrom= Formatter.HtmlEncode(user.ComeFrom);
            user.Email = Formatter.HtmlEncode(user.Email);
            user.HeadFile = Formatter.HtmlEncode(user.HeadFile);
            user.HomePage = Formatter.HtmlEncode(user.HomePage);
            user.MSN = Formatter.HtmlEncode(user.MSN);
            user.QQ = Formatter.HtmlEncode(user.QQ);
            user.Blog = Formatter.HtmlEncode(user.Blog);
            user.Sign = Formatter.FormatPost(user.Sign);
            return user;
        }
        #endregion

        #region [注释]调用接口进行修改密码
        /// <summary>
        /// Checks the given password against the stored one, then replaces the password, question
        /// and answer with any non-empty new values and saves the user.
        /// </summary>
        private static string UpdateUserPass(XmlNode Node) {
            string UserName = "";
            string Password = "";
            string NewPassword = "";
            string Question = "";
            string Answer = "";
            string MsgEndString = "SucceccUpdate";
            try {
                UserName = Node.SelectSingleNode("UserName").InnerText;
                Password = Node.SelectSingleNode("Password").InnerText;
                NewPassword = Node.SelectSingleNode("NewPassword").InnerText;
                Question = Node.SelectSingleNode("Question").InnerText;
                Answer = Node.SelectSingleNode("Answer").InnerText;
            } catch {
                MsgEndString = "ErrXMLFormater";
                return GetResultMsg(true, MsgEndString);
            }
            // Both values are needed before any lookup; an empty one returns an error straight
            // away.
            if(UserName == "" || Password == "") {
                MsgEndString = "UserName  Or Passowrd Is Null";
                return GetResultMsg(true, MsgEndString);
            } else {
                // A UserID of 0 on the returned User is how a missing account is detected.
                User tempUser = Users.GetUser(UserName, false, true);
                //用户不存在
                if(tempUser.UserID == 0) {
                    MsgEndString = "User Not Found";
                    return GetResultMsg(true, MsgEndString);
                } else if(tempUser.Password != Formatter.Encrypt(Password)) {
                    MsgEndString = "PasswordErr";
                    return GetResultMsg(true, MsgEndString);
                } else {
                    //修改内容
                    if(NewPassword != "") tempUser.Password = Formatter.Encrypt(NewPassword);
                    if(Question != "") tempUser.Question = Formatter.HtmlEncode(Question);
                    if(Answer != "") tempUser.Answer = Formatter.Encrypt(Answer);
                    Users.UpdateUser(tempUser);
                    return GetResultMsg(false, MsgEndString);
                }
            }
        }
        #endregion

        #region [注释]调用接口进行修改用户资料
        /// <summary>
        /// Updates profile fields after the same password check as UpdateUserPass. Each non-empty
        /// field replaces the stored one, and a value that fails validation is skipped without
        /// failing the call.
        /// </summary>
        private static string UpdateUserInfo(XmlNode Node) {
            string UserName = "";
            string Password = "";
            string Email = "";
            string Sex = "";
            string Sign = "";
            string HeadFile = "";

            string HeadWidth = "";
            string HeadHeight = "";
            string QQ = "";
            string MSN = "";
            string HomePage = "";

            string ComeFrom = "";
            string Blog = "";
            string BirthDate = "";
            string MsgEndString = "SuccrUpdate";
            try {
                UserName = Node.SelectSingleNode("UserName").InnerText;
                Password = Node.SelectSingleNode("Password").InnerText;
                Email = Node.SelectSingleNode("Email").InnerText;
                Sex = Node.SelectSingleNode("Sex").InnerText;
                Sign = Node.SelectSingleNode("Sign").InnerText;
                HeadFile = Node.SelectSingleNode("HeadFile").InnerText;

                HeadWidth = Node.SelectSingleNode("HeadWidth").InnerText;
                HeadHeight = Node.SelectSingleNode("HeadHeight").InnerText;
                QQ = Node.SelectSingleNode("QQ").InnerText;
                MSN = Node.SelectSingleNode("MSN").InnerText;
                HomePage = Node.SelectSingleNode("HomePage").InnerText;

                ComeFrom = Node.SelectSingleNode("ComeFrom").InnerText;
                Blog = Node.SelectSingleNode("Blog").InnerText;
                BirthDate = Node.SelectSingleNode("BirthDate").InnerText;
            } catch {
                MsgEndString = "ErrXMLFormater";
                return GetResultMsg(true, MsgEndString);
            }

            {
                User tempUser = Users.GetUser(UserName, false, true);
                //用户不存在
                if(tempUser.UserID == 0) {
                    MsgEndString = "User Not Found";
                    return GetResultMsg(true, MsgEndString);
                } else if(tempUser.Password != Formatter.Encrypt(Password)) {
                    MsgEndString = "PasswordErr";
                    return GetResultMsg(true, MsgEndString);
                } else {
                    //修改内容
                    if(Email != "") tempUser.Email = Formatter.HtmlEncode(Email);
                    // Sex is only touched when given, and then mapped as at registration: "0" or 男
                    // gives 男, anything else 女.
                    if(Sex != "") {
                        if(Sex == "0" || Sex == "男") {
                            Sex = "男";
                        } else {
                            Sex = "女";
                        }
                        tempUser.Sex = Formatter.HtmlEncode(Sex);
                    }

                    if(Sign != "") tempUser.Sign = Formatter.HtmlEncode(Sign);



                    //下面的修改因为修改（头像文件，头像大小）比较麻烦
                    //有必要把格式进行验证
                    //头像文件格式
                    if(HeadFile != "" && HeadFile.StartsWith("http://")) {
                        string[] ss = HeadFile.Split(new char[] { '.' });
                        try {
                            // Split always returns at least one element, so with no dot the last
                            // element is the whole string.
                            string fileName = ss[ss.Length - 1].ToString();
                            if(ValidateAttachmentType(fileName))
                                tempUser.HeadFile = Formatter.HtmlEncode(HeadFile);
                        } catch {
                        }
                    }
                    int InttmpHeadHeight = 120;
                    int InttmpHeadWidth = 120;
                    try {
                        InttmpHeadHeight = int.Parse(HeadHeight);
                        InttmpHeadWidth = int.Parse(HeadWidth);
                        // Both sizes must parse and each must lie in 1..120; for example, 100 by
                        // 80 is stored, while 150 by 80 leaves both unchanged. If HeadHeight
                        // parses but HeadWidth does not, the exception skips the assignment, so
                        // neither size is set.
                        if(InttmpHeadWidth <= 120 && InttmpHeadWidth >= 1 && InttmpHeadHeight <= 120 && InttmpHeadHeight >= 1) {
                            tempUser.HeadWidth = InttmpHeadWidth;
                            tempUser.HeadHeight = InttmpHeadHeight;
                        }
                    } catch {
                    }

                    if(QQ != "") tempUser.QQ = Formatter.HtmlEncode(QQ);
                    if(MSN != "") tempUser.MSN = Formatter.HtmlEncode(MSN);
                    if(HomePage != "") tempUser.HomePage = Formatter.HtmlEncode(HomePage);

                    if(ComeFrom != "") tempUser.ComeFrom = Formatter.HtmlEncode(ComeFrom);
                    if(Blog != "") tempUser.Blog = Formatter.HtmlEncode(Blog);
                    try {
                        // An empty or invalid BirthDate throws inside Parse, and the stored date
                        // is kept.
                        DateTime dt = DateTime.Parse(BirthDate).Date;
                        tempUser.BirthDate = dt;
                    } catch {
                    }


                    // Saves all accepted changes in one update; the reply is SuccrUpdate even if
                    // some fields were skipped.
                    Users.UpdateUser(tempUser);
                    return GetResultMsg(false, MsgEndString);
                }
            }
        }
        #endregion

        #region [注释]得到返回的XMl
        /// <summary>
        /// 得到返回的XMl
        /// </summary>
        /// <param name="IsError"></param>
        /// <param name="Msg"></param>
        /// <returns></returns>
        static string GetResultMsg(bool IsError, string Msg) {
            // The template is read from disk on each call, from the Passport folder under
            // Globals.Physical.
            StreamReader sr = File.OpenText(Globals.Physical + "Passport\\" + "Result.xml");
            string body = sr.ReadToEnd();
            sr.Close();
            string ErrFlag = IsError ? "1" : "0";
            // Placeholder {0} receives "1" for an error or "0" for success, and {1} the message
            // code. Any other literal braces in Result.xml would have to be doubled for
            // string.Format.
            return (string.Format(body, ErrFlag, Msg));


        }
        #endregion

        /// <summary>
        /// Sends PosString as a GB2312-encoded text/xml POST body to PostUrl, and reads the whole
        /// response before closing it.
        /// </summary>
        static void PostData(string PosString, string PostUrl) {
            System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("GB2312");
            //编码请求数据   

            byte[] byteRequest = encoding.GetBytes(PosString);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(PostUrl);
            request.Method = "POST";
            request.ContentType = "text/xml";
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(byteRequest, 0, byteRequest.Length);
            requestStream.Close();
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.Default);
            string str = sr.ReadToEnd();
            sr.Close();
            response.Close();

        }

        /// <summary>
        /// 验证原始上传文件的扩展名是否合法
        /// </summary>
        /// <param name="rawExtension"></param>
        /// <returns></returns>
        public static bool ValidateAttachmentType(string rawExtension) {
            // The comparison ignores case. The blocked list is checked first, then the allowed
            // image list, and anything in neither returns false; for example, "JPG" is true, while
            // "php" and "txt" are false.
            string badstr = "asp|aspx|ascx|jsp|php";	//禁止上传的类型
            foreach(string sValue in badstr.Split('|')) {
                if(sValue.Trim().ToLower() == rawExtension.ToLower())
                    return false;
            }
            string okstr = "gif|bmp|jpe|jpeg|png|jpg";			//允许上传的类型
            foreach(string sValue in okstr.Split('|')) {
                if(sValue.Trim().ToLower() == rawExtension.ToLower())
                    return true;
            }
            return false;
        }
    }
}
