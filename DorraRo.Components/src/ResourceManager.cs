/*
 * Serves localized strings and error messages from XML language files. Each parsed table is cached
 * in HttpRuntime.Cache with a dependency on its file, so editing the file drops the cached copy
 * and the next call reloads it. GetString and GetMessage both go through GetLanguage, which picks
 * the file from the configured default language and caches the String and Message tables under
 * separate keys. GetLanguages lists the available languages from languages.xml in the same way.
 */
using System;
using System.Xml;
using System.Collections ;
using System.Collections.Specialized ;
using System.Security.Cryptography ;
using System.Web;
using System.Web.Caching;


namespace DorraRo.Components
{
	/// <summary>
	/// Summary description for ResourceManager.
	/// </summary>
	public class ResourceManager
	{
		/// <summary>
		/// The enum name becomes the start of the cache key. With DefaultLanguage "en" the two
		/// tables are cached as "Stringen" and "Messageen".
		/// </summary>
		enum ResourceManagerType
		{
			String,Message
		};
		/// <summary>
		/// 默认构造函数
		/// </summary>
		public ResourceManager()
		{
		}
		/// <summary>
		/// 获取所有支持的语言包
		/// </summary>
		/// <returns></returns>
		public static NameValueCollection GetLanguages() 
		{
			string key="Languages";
            NameValueCollection languages;
			
			if (HttpRuntime.Cache[key]==null) 
			{
				string filePath=Globals.Physical+"Languages\\languages.xml";
                CacheDependency dependency=new CacheDependency(filePath);
				
				languages=new NameValueCollection();

				XmlDocument xRoot=new XmlDocument();
                // With no resolver set, the loaded documents do not fetch external resources such
                // as DTDs.
                xRoot.XmlResolver=null;
                xRoot.Load(filePath);

				// Expects a top element named root. Comment nodes are skipped, and every other
				// child must carry name and key attributes. A name that appears twice keeps both
				// keys as one comma-joined value in the NameValueCollection.
				XmlNodeList languageNodes=xRoot.SelectSingleNode("root").ChildNodes ;

				foreach(XmlNode languageNode in languageNodes)
					if (languageNode.NodeType != XmlNodeType.Comment) 
						languages.Add(languageNode.Attributes["name"].Value,languageNode.Attributes["key"].Value);

				// Absolute expiry at DateTime.MaxValue with zero sliding time means the entry
				// stays until the file changes or the cache evicts it.
				HttpRuntime.Cache.Insert(key,languages,dependency,DateTime.MaxValue,TimeSpan.Zero);
			}
			return (NameValueCollection)HttpRuntime.Cache[key];
		}
        /// <summary>
        /// 根据key获取相应的值
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
		public static string GetString(string name) 
		{
			Hashtable language= GetLanguage(ResourceManagerType.String);			
			// A missing name throws instead of returning null, so every name a page asks for must
			// exist in the language file.
			if(language[name]==null) 
				throw new Exception("Value not found for: "+name);
			return (string)language[name];
		}
		/// <summary>
		/// 获取信息
		/// </summary>
		/// <param name="exceptionType"></param>
		/// <returns></returns>
		public static string GetMessage(BoardExceptionType exceptionType) 
		{
			Hashtable language= GetLanguage(ResourceManagerType.Message);			
			// Messages are keyed by the integer value of the exception type, matching the numeric
			// id attributes that LoadResource parses.
			if(language[(int)exceptionType]==null) 
				throw new Exception("Value not found for: "+exceptionType );
			return language[(int)exceptionType].ToString();
		}
		private static Hashtable GetLanguage(ResourceManagerType resourceType) 
		{
            Hashtable language;

            String languageKey="ZH-CN";
			// The configured DefaultLanguage supplies both the language file name and the cache
			// key suffix.
			languageKey=Globals.SysConfig().DefaultLanguage ;
			String key=resourceType.ToString()+languageKey ;
			if (HttpRuntime.Cache[key]==null) 
			{
                // The file is taken from the physical application root plus Globals.FilesPath plus
                // Languages, for example Languages/en.xml for language "en".
                string filePath=HttpContext.Current.Request.PhysicalApplicationPath+Globals.FilesPath+"/Languages/"+languageKey +".xml";
				CacheDependency dependency=new CacheDependency(filePath);
                
				language=LoadResource(resourceType,filePath);
				//把加载的语言 添加到 Cache中
				HttpRuntime.Cache.Insert(key,language,dependency,DateTime.MaxValue,TimeSpan.Zero);
			}
			// 从Cache 中返回语言包
			return (Hashtable)HttpRuntime.Cache[key];
		}
        /// <summary>
        /// 装载指定的语言包
        /// </summary>
        /// <param name="resourceType"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
		private static Hashtable LoadResource(ResourceManagerType resourceType,string filePath) 
		{
			Hashtable language=new Hashtable();
			XmlDocument xmlDoc=new XmlDocument();
			xmlDoc.XmlResolver=null;

			try 
			{
				xmlDoc.Load(filePath);
			}
			catch
			{
                // Any load failure, whether a missing file or malformed XML, is replaced by this
                // generic exception, and the original error is not attached.
                throw new Exception("语言包文件没找到");
			}


			XmlNodeList resourceNode=null;

			switch (resourceType)
			{
					// 获取信息
				case ResourceManagerType.Message:
                    resourceNode=xmlDoc.SelectNodes("Language/Messages/Message");
					break;

					// 字符串
				case ResourceManagerType.String:
					resourceNode=xmlDoc.SelectNodes("Language/Resource/String");
					break;
			}


			if (resourceNode != null)
				foreach (XmlNode node in resourceNode)
					if (node.NodeType != XmlNodeType.Comment) 
					{

						switch (resourceType) 
						{
							case ResourceManagerType.Message:
								// The id attribute must parse as an integer or int.Parse throws. A
								// repeated id or name overwrites the earlier value, so the last
								// entry in the file wins.
								if (language[int.Parse(node.Attributes["id"].Value)]==null)
									language.Add(int.Parse(node.Attributes["id"].Value),node.InnerText);
								else
									language[int.Parse(node.Attributes["id"].Value)]=node.InnerText;
								break;
							case ResourceManagerType.String:
								if (language[node.Attributes["name"].Value]==null)
									language.Add(node.Attributes["name"].Value,node.InnerText);
								else
									language[node.Attributes["name"].Value]=node.InnerText;
								break;
						}
					}
			return language;
		}
	}
}
