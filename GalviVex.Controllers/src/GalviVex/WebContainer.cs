/*
 * Windsor container configured from XML through an XmlInterpreter. The constructor then calls
 * AddFacilities and AddComponents. Both methods have empty bodies, so every registration comes
 * from the XML configuration.
 */
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;


namespace GalviVex
{
    /// <summary>
    /// 基于SiteAPI配置实现的Web应用程序Container
    /// </summary>
    public class WebContainer : WindsorContainer
    {
        #region Variables
        #endregion Variables
        #region Constructors

        public WebContainer()
            : base(new XmlInterpreter())
        {
            AddFacilities();
            AddComponents();
        }

        #endregion Constructors
        #region Events

        #endregion Events

        #region Methods

        private void AddFacilities()
        {
        }

        private void AddComponents()
        {
        }

        #endregion Methods
    }//end of class --------------------------------------------
  
}
