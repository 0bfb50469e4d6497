/*
 * Holds one application-wide Windsor container. Build creates it, either from the castle
 * configuration section or as an instance of the type named in appSettings, and stores it for
 * Instance, which throws until Build has run. A later Build replaces the stored container.
 */
using System;
using System.Configuration;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;

namespace SiteAPI
{
    /// <summary>
    /// 网站的IOC容器：由配置文件的castle节创建
    /// </summary>
    public class IocContainer
    {
        /// <summary>
        /// appSettings中容器类型的键：未设置时使用WindsorContainer
        /// </summary>
        public readonly static string ContainerTypeKey = "SiteAPI.ContainerType";

        private static IWindsorContainer _instance;

        /// <summary>
        /// 当前容器，Build()之前获取会抛出异常
        /// </summary>
        public static IWindsorContainer Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new SiteException(SiteExceptionType.UnFindIocContainer);
                }
                return _instance;
            }
        }

        /// <summary>
        /// 由配置文件的castle节创建容器
        /// </summary>
        public static IWindsorContainer Build()
        {
            string typeName = ConfigurationManager.AppSettings[ContainerTypeKey];
            if (typeName == null || typeName == string.Empty)
            {
                // The parameterless XmlInterpreter reads the castle section of the application
                // configuration file.
                _instance = new WindsorContainer(new XmlInterpreter());
            }
            else
            {
                // Type.GetType with true throws when the name does not resolve. The type needs a
                // public parameterless constructor and must implement IWindsorContainer, or the
                // cast fails.
                _instance = (IWindsorContainer)Activator.CreateInstance(Type.GetType(typeName, true));
            }
            return _instance;
        }
    }
}
