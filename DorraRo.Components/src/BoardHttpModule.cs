/*
 * Hooks the board into the ASP.NET request pipeline. At the start of each request it forces a
 * UTF-8 charset, applies the first URL rewrite rule that matches, resets the timing and query
 * counters, and adds a new BoardContext to HttpContext.Items, ahead of the authentication and
 * error handlers. After authentication it copies the user's name into the board context and calls
 * GetUserRoles on a new Roles instance. Unhandled errors are reduced to their base exception,
 * wrapped in a BoardException if needed, logged in some cases, and turned into a redirect to a
 * message page chosen by the exception type's number.
 */
using System;
using System.Web;
using System.Security;
using System.Web.Security ;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace DorraRo.Components
{
    /// <summary>
    /// Summary description for BoardHttpModule
    /// </summary>
    public class BoardHttpModule : IHttpModule 
    {

        public string ModuleName 
        {
            get 
            {
                return "BoardHttpModule";
            }
        }

        /// <summary>
        /// Subscribes five handlers; the EndRequest and AuthorizeRequest handlers are empty.
        /// </summary>
        public void Init(HttpApplication application) 
        {
            application.BeginRequest += new EventHandler(Application_BeginRequest);
            application.AuthenticateRequest += new EventHandler(Application_AuthenticateRequest);
            application.Error += new EventHandler(Application_OnError);
            application.AuthorizeRequest += new EventHandler(Application_AuthorizeRequest);
            application.EndRequest += new EventHandler(Application_EndRequest);

        }


        /// <summary>
        /// 请求开始
        /// </summary>
        protected void Application_BeginRequest(Object sender,EventArgs e)
        {
            HttpApplication app=(HttpApplication)sender;
            HttpContext context=app.Context;
            // Mono sends the charset only when it is set: every page of both sites is UTF-8.
            context.Response.Charset="utf-8";
            // Rewriting uses the path as requested, before any board context exists for this
            // request, so the rules cannot depend on it.
            Rewrite(app.Request.Path,app);

            // StartTime and QueryNum are set through the type name, so they are static members
            // shared by every request in the application.
            BoardContext.StartTime=DateTime.Now;
            BoardContext.QueryNum=0;
            context.Items.Add("BoardContext",new BoardContext());
        }

        protected void Application_EndRequest(Object sender,EventArgs e)
        {
            
        }

        protected void Application_AuthorizeRequest(Object sender,EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(Object sender,EventArgs e)
        {
            HttpContext context=HttpContext.Current ;
            // Returns without setting a name when there is no context or no user principal.
            if (context==null || context.User==null)
              return ;
            // Copies the authenticated name, then calls GetUserRoles on a new Roles instance; the
            // handler keeps nothing from that call.
            BoardContext.Current.Name=context.User.Identity.Name ;
            Roles r=new Roles();
    		r.GetUserRoles();
        }

        protected void Application_OnError(Object sender,EventArgs e)
        {
            HttpApplication app=(HttpApplication)sender;
            HttpContext context=app.Context;


            BoardException ex;
            // GetBaseException returns the innermost exception, so a BoardException that the page
            // framework wrapped in its own exception is still recognized.
            if(context.Server.GetLastError().GetBaseException() is BoardException)
            {
                // 获取一个最原始的异常
                ex =(BoardException)context.Server.GetLastError().GetBaseException(); 
                // A DataProvider error writes its bold message straight to the response and ends
                // it. Response.End stops the request at that point, so the redirect code below is
                // not reached for this type.
                switch(ex.ExceptionType)
                {
                    case BoardExceptionType.DataProvider :
                        context.Response.Write(ex.Message);
                        context.Response.End();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // 包装一下异常信息
                ex=new BoardException(BoardExceptionType.UnknownError,context.Server.GetLastError().GetBaseException().Message,context.Server.GetLastError().GetBaseException());
            }

            // Non-board exceptions become UnknownError, and so does a BoardException thrown with
            // that type. These are logged and redirected only when custom errors are enabled and
            // the request is not local; otherwise the handler returns and default error handling
            // runs. Every other BoardException type is redirected without being logged.
            if(ex.ExceptionType==BoardExceptionType.UnknownError)
            {   
                // 仅在启用自定义错误且非本机访问时处理
                if(context.IsCustomErrorEnabled &&  !context.Request.Url.IsLoopback)
                {
                    // 写日志
                    ex.Log();

                    // 重定向
                    RedirectToMessage(context,ex);
                }
            }
            else
            {
                // 重定向
                RedirectToMessage(context,ex);
            }
        }


        /// <summary>
        /// 重定向到错误处理页面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="exception"></param>
        private void RedirectToMessage(HttpContext context,BoardException exception)
        {
            // The page is chosen from the numeric value of the exception type: 100 gives
            // StopRun.aspx?MsgID=100 and 5 gives Message.aspx?MsgID=5. Passing true to Redirect
            // ends the response.
            int MessageID=(int)exception.ExceptionType;

            // 转向
            if(MessageID >99)
            {
                context.Response.Redirect(Globals.Path + "/StopRun.aspx?MsgID=" + MessageID, true);
                return;
            }
            
            // 转向
            context.Response.Redirect(Globals.Path + "/Message.aspx?MsgID=" + MessageID,true);
        }
        
        public void Dispose() 
        {
        }

        /// <summary>
        /// Rewrites the requestedPath using the rules defined in the web.config file
        /// </summary>
        /// <param name="requestedPath"></param>
        /// <param name="app"></param>
        private void Rewrite(string requestedPath,HttpApplication app)
        {
            app.Context.Trace.Write("ModuleRewriter","Entering ModuleRewriter");

            // Rules are tried in order and the loop breaks on the first match, so an earlier rule
            // shadows any later rule that would match the same path.
            RewriterRule[] rewriterRules=XmlConfig.Config();

            for(int i=0;i<rewriterRules.Length;i++)
            {
                string lookFor=rewriterRules[i].LookFor;
                string sendTo=rewriterRules[i].SendTo;

                // When FilesPath is not "/", every "~/" in both patterns is replaced by the
                // FilesPath prefix. For example, with FilesPath "/bbs/", "~/show.aspx" becomes
                // "/bbs/show.aspx".
                if (BoardConfiguration.GetConfig().FilesPath!="/")
                {
                    lookFor=BoardConfiguration.GetConfig().FilesPath+lookFor.Replace("~/","");
                    sendTo=BoardConfiguration.GetConfig().FilesPath+sendTo.Replace("~/","");
                }
                
                // The pattern text is used as a regular expression anchored with ^ and $, so the
                // whole path must match, ignoring case. Characters such as "." and "?" in a rule
                // act as regex syntax, not as literal text.
                string lookForRegex="^" + RewriterUtils.ResolveUrl(app.Context.Request.ApplicationPath, lookFor) + "$";
                Regex re=new Regex(lookForRegex,RegexOptions.IgnoreCase);

                // re.Replace builds the target from sendTo, so group references such as $1 in
                // sendTo receive text captured by lookFor.
                if (re.IsMatch(requestedPath)) 
                {
                    // If match found, we rewrite the Url here!   
                    string rewriteUrl=
                        RewriterUtils.ResolveUrl(app.Context.Request.ApplicationPath, 
                        re.Replace(requestedPath,sendTo));

                    app.Context.Trace.Write("ModuleRewriter","Rewriting URL to "+rewriteUrl);

                    RewriterUtils.RewriteUrl(app.Context,rewriteUrl);

                    break;
                }
            }
            app.Context.Trace.Write("ModuleRewriter","Exiting ModuleRewriter");
        }        
  }
}
