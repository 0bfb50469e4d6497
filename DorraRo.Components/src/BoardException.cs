/*
 * Defines the board's exception type. Each exception carries a BoardExceptionType and, when it is
 * constructed, takes a snapshot of the current web request from BoardContext.Current: time, user
 * name, referrer, user agent, client address, verb, and path with query. Every constructor runs
 * Init before it records the type, so the snapshot describes the request in which the exception
 * was created, not where it is caught. Message adds bold markup for data provider errors. Log
 * appends all captured fields as one block to a text file named for the current day, under the
 * application's files folder.
 */
using System;
using System.Web;
using System.IO ;
using System.Diagnostics;

using System.Resources;

namespace DorraRo.Components
{
    /// <summary>
    /// Exceptions thrown by the board
    /// </summary>
    public class BoardException : System.ApplicationException 
    {
        /// <summary>
        /// Set in every constructor after Init. It controls the formatting of Message, the
        /// ExceptionType line in the log and, in the HTTP module, which page the user is redirected
        /// to.
        /// </summary>
        private BoardExceptionType exceptionType;
        // 抛出异常的时间
        private DateTime dateCreated;
        // 抛出异常的用户名
        private string username=string.Empty ;
        // 用户代理
        private string userAgent=string.Empty;
        // 客户端 IP 地址
        private string ipAddress=string.Empty ;
        // 引用页
        private string httpReferrer=string.Empty ;
        // 请求方式
        private string httpVerb=string.Empty;
        // 请求路径及参数
        private string httpPathAndQuery=string.Empty ;


        /// <summary>
        /// No message is passed, so the base class supplies its default message text; the request
        /// details still come from Init.
        /// </summary>
        public BoardException(BoardExceptionType t) 
        {
            Init();
            exceptionType = t;
        }

        public BoardException(BoardExceptionType t, string message) : base(message) 
        {
            Init();
            exceptionType = t;
        }

        /// <summary>
        /// The inner exception is kept by the base class, which lets GetBaseException in the HTTP
        /// module reach the innermost cause.
        /// </summary>
        public BoardException(BoardExceptionType t, string message, Exception inner) : base(message, inner) 
        {
            Init();
            exceptionType = t;
        }

        public BoardExceptionType ExceptionType 
        {
            get { return exceptionType; }
        }

 
        /// <summary>
        /// 消息
        /// </summary>
        public override string Message
        {
            // Only DataProvider errors are wrapped in bold tags, so a base message of "timeout"
            // becomes "<b>timeout</b>". Every other type returns the base text unchanged, and Log
            // writes this formatted text as well.
            get 
            {
                string info=base.Message;

                // 数据访问异常的信息加粗显示
                switch(exceptionType)
                {
                    case BoardExceptionType.DataProvider :
                        info=String.Format("<b>{0}</b>",base.Message);
                        break;
                    default:
                        break;
                }

                return  info;
            }

        }
        /// <summary>
        /// 设置户名 
        /// </summary>
        public string UserName
        {
            // Init fills this and the other request fields. The public setters let a caller
            // overwrite them before Log runs.
            get
            {
                return username;
            }
            set
            {
                username=value;
            }
        }

        /// <summary>
        /// 用户代理
        /// </summary>
        public string UserAgent
        {
            get
            {
                return userAgent;
            }
            set
            {
                userAgent=value;
            }
        }

        /// <summary>
        /// 设置Ip地址
        /// </summary>
        public string IPAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                ipAddress=value;
            }
        }

        /// <summary>
        /// 引用页
        /// </summary>
        public string HttpReferrer
        {
            get
            {
                return httpReferrer;
            }
            set
            {
                httpReferrer=value;
            }
        }
        /// <summary>
        /// 请求方式
        /// </summary>
        public string HttpVerb
        {
            get
            {
                return httpVerb;
            }
            set
            {
                httpVerb=value;
            }
        }
        /// <summary>
        /// 请求路径及参数
        /// </summary>
        public string HttpPathAndQuery
        {
            get
            {
                return httpPathAndQuery;
            }
            set
            {
                httpPathAndQuery=value;
            }
        }
        /// <summary>
        /// 抛出异常时间
        /// </summary>
        public DateTime DateCreated
        {
            get
            {
                return dateCreated;
            }
            set
            {
                dateCreated=value;
            }
        }


        /// <summary>
        /// Expects BoardContext.Current and its HttpContext request to exist, because the referrer,
        /// user agent and host address reads go through Context.Request. Each field keeps
        /// string.Empty when its source is null.
        /// </summary>
        private void Init()
        {
            BoardContext bc=BoardContext.Current;
            // Local server time taken at construction; Log writes this value, not the time of
            // logging.
            DateCreated=DateTime.Now;
            
            // 登录名
            if (BoardContext.Current.Name!=null)
                username=bc.Name;

            // The full referrer URL is stored first; the last step of Init may replace it with a
            // shorter form.
            if(bc.Context.Request.UrlReferrer!=null)
                httpReferrer = bc.Context.Request.UrlReferrer.ToString();
            
            if(bc.Context.Request.UserAgent!=null)
                 userAgent=bc.Context.Request.UserAgent;

            if(bc.Context.Request.UserHostAddress!=null)
                ipAddress=bc.Context.Request.UserHostAddress;
            
            // Reading RequestType is wrapped so that any failure is only written to debug output.
            // httpVerb then stays empty and Init still finishes the remaining fields.
            try 
            {
                if (bc.Context.Request!=null && bc.Context.Request.RequestType !=null)
                    httpVerb=bc.Context.Request.RequestType;
            }
            catch(Exception e) 
            {
                Debug.WriteLine(e.ToString());
            }
  
             
            if (bc.Context.Request!=null && bc.Context.Request.Url!=null && bc.Context.Request.Url.PathAndQuery!=null)
                httpPathAndQuery=bc.Context.Request.Url.PathAndQuery;

            if (bc.Context.Request!=null && bc.Context.Request.UrlReferrer!=null && bc.Context.Request.UrlReferrer.PathAndQuery !=null)
                httpReferrer=bc.Context.Request.UrlReferrer.PathAndQuery;
        }
        /// <summary>
        /// 记录错误
        /// </summary>
        public void Log()
        {
            // The file name comes from the local date when Log runs (yyyy-MM-dd.txt), so every
            // exception logged on the same day shares one file.
            string logName=DateTime.Now.ToString("yyyy-MM-dd")+".txt" ;
            // The path is the physical application root plus Globals.FilesPath plus a Log folder.
            // That folder must already exist, because File.CreateText does not create directories.
            string logpath=HttpContext.Current.Request.PhysicalApplicationPath + Globals.FilesPath + "\\Log\\" + logName ;
            // The header line is written only when the day's file is first created; later calls
            // just append.
            if(!File.Exists (logpath))
            {
                using (StreamWriter sw=File.CreateText (logpath))
                {
                    sw.WriteLine ("Fields           :Value");
                    sw.WriteLine ( );
                }
            }
			
            // Each entry starts with a separator line and puts one field per line, with labels
            // padded so the colons line up.
            using (StreamWriter sw=File.AppendText( logpath))
            {
                sw.WriteLine ("======================================");
                sw.WriteLine ("DateTime         :" +this.DateCreated);
                sw.WriteLine ("ExceptionType    :" +this.ExceptionType);
                sw.WriteLine ("Message          :" +this.Message );
                sw.WriteLine ("IPAddress        :" +this.IPAddress);
                sw.WriteLine ("HttpReferrer     :" +this.HttpReferrer);
                sw.WriteLine ("HttpVerb         :" +this.HttpVerb );
                sw.WriteLine ("HttpPathAndQuery :" +this.HttpPathAndQuery);
                sw.WriteLine ("UserName         :" +this.UserName);
                sw.WriteLine ("UserAgent        :" +this.UserAgent);
                sw.WriteLine ( );
            }
        }
    }
}
