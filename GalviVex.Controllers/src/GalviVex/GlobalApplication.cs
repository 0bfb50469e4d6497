/*
 * HttpApplication that owns the static Windsor container and gates every request on registration.
 * At start it asks SiteGlobal.HasReg, and only when that returns true is the container built, and
 * later disposed at end. Each request gets a fresh SiteContext in Context.Items at begin. At end,
 * if the container exists, the user is saved to a cookie. Unregistered installs answer every
 * request with a fixed message and end the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using Castle.Windsor;

using SiteAPI;

namespace GalviVex
{
    public class GlobalApplication : System.Web.HttpApplication, IContainerAccessor
    {
        #region Variables

        /// <summary>
        /// The field is static, so every application instance shares the single container built in
        /// Application_OnStart. It is exposed through IContainerAccessor.
        /// </summary>
        static IWindsorContainer container;

        /// <summary>
        /// Also static: it is set once at start and read by every request handler.
        /// </summary>
        static bool hasReg = false;
        private string regMsg = "您的程序未注册，请联系<a href='www.vendor.example'>www.vendor.example</a>";

        #endregion Variables

        #region Constructors

        public GlobalApplication()
        {
            // Handlers are attached per instance, so each HttpApplication object that ASP.NET
            // creates gets its own subscriptions.
            this.BeginRequest += new EventHandler(OnBeginRequest);
            this.EndRequest += new EventHandler(OnEndRequest);
            this.AuthenticateRequest += new EventHandler(Application_AuthenticateRequest);
        }
        #endregion Constructors




        #region IContainerAccessor Membres

        public IWindsorContainer Container
        {
            get { return container; }
        }
        #endregion IContainerAccessor Membres


        #region Application Console
        public void Application_OnStart()
        {
            hasReg = SiteGlobal.HasReg();
            if (!hasReg) 
            {
                return;
            }
            container = IocContainer.Build();
            
        }

        public void Application_OnEnd()
        {
            if (!hasReg) 
            {
                return;
            }

            // The hasReg guard above matters because the container is built only when registration
            // succeeded, so it is null otherwise.
            container.Dispose();
        }

        public void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
        }
        #endregion Application Console

        #region Request Console

        private void GlobalApplication_Error(object sender, EventArgs e)
        {
        }
        #endregion Request Console

        public  void OnBeginRequest(Object sender, EventArgs e)
        {
            if (!hasReg)
            {
                this.Response.Write(regMsg);
                // Response.End stops the request here, so no SiteContext is created for it.
                this.Response.End();
                return;
            }
            // SiteContext
            SiteContext  context = new SiteContext();
            // Context.Items is per request, so each request starts with its own new SiteContext.
            this.Context.Items[SiteContext.ContextStoreKey] = context;
        }

        public  void OnEndRequest(Object sender, EventArgs e)
        {
            if (!hasReg) return;
            SiteContext context = SiteContext.Current;
            
            if (container != null)
            {
                // This passes false, while the JSON login actions pass true.
                context.SaveUserToCookie(false);

            }
        }

    }//end of class ---------------------------------------------------------
}
