using System;
using System.Collections;
using System.Configuration;
using System.Xml;

namespace DorraRo.Components 
{
    /// <summary>
    /// Stores all configuration settings for this installation of the board.
    /// </summary>
    public class BoardConfiguration  
    {
        private Hashtable providers = new Hashtable();

        private string defaultProvider;
        private string defaultLanguage;
        private string filesPath;
        private short smtpServerConnectionLimit = -1;
        private string uploadFilesPath;

        /// <summary>
        /// Returns null when the "CyleMex/DorraRo" section is not present in the configuration.
        /// </summary>
        public static BoardConfiguration GetConfig()
        {
            object obj = ConfigurationSettings.GetConfig("CyleMex/DorraRo");
            return (BoardConfiguration)obj;
        }
        /// <summary>
        /// Loads all configuration settings from the root node of the configuration.xml file.
        /// </summary>
        /// <param name="node"></param>
        internal void LoadValuesFromConfigurationXml(XmlNode node) 
        {
            XmlAttributeCollection attrs = node.Attributes;
            // Default values needed by all providers
            this.defaultProvider = attrs["defaultProvider"].Value;
            this.defaultLanguage = attrs["defaultLanguage"].Value;
            this.filesPath = attrs["FilesPath"].Value;
            try 
            {
                // -1 stands for "not set" whenever the attribute is missing or is not a valid
                // Int16.
                this.smtpServerConnectionLimit = Int16.Parse(attrs["smtpServerConnectionLimit"].Value);
            }
            catch 
            {
                this.smtpServerConnectionLimit = -1;
            }
            this.uploadFilesPath = attrs["uploadFilesPath"].Value;

            // Get provider settings
            foreach (XmlNode child in node.ChildNodes) 
            {
                // Only "providers" children are read; other child elements are ignored.
                if (child.Name == "providers") 
                    GetProviders(child);

            }
        }

        /// <summary>
        /// Loads all the provider settings from the configuration.xml file
        /// </summary>
        /// <param name="node"></param>
        internal void GetProviders(XmlNode node) 
        {
            XmlNodeList nodes = node.ChildNodes;

            // The entries apply in document order, so a "clear" wipes only the providers added
            // before it.
            foreach (XmlNode child in nodes) 
            {
                switch (child.Name) 
                {
                    case "add":
                        // Adding a name that is already present throws an ArgumentException, so a
                        // redefinition needs a "remove" first.
                        this.providers.Add(child.Attributes["name"].Value,new Provider(child.Attributes));
                        break;
                    case "remove":
                        this.providers.Remove(child.Attributes["name"].Value);
                        break;
                    case "clear":
                        this.providers.Clear();
                        break;
                }
            }
        }

        /// <summary>
        /// Number of concurrent connections to the email server
        /// </summary>
        public short SmtpServerConnectionLimit 
        {
            get { return this.smtpServerConnectionLimit; }
        }

        /// <summary>
        /// Physical directory where all uploaded files are stored
        /// </summary>
        public string UploadFilesPath 
        {
            get{ return this.uploadFilesPath; }
        }
  
        /// <summary>
        /// Virtual directory on the website where your files are stored (used by the ASCX controls)
        /// </summary>
        public string FilesPath 
        {
            get{ return this.filesPath; }
        }

        /// <summary>
        /// Default language for the forum software (en, sv-Se, ect)
        /// </summary>
        public string DefaultLanguage 
        {
            get{ return this.defaultLanguage; }
        }
  
        /// <summary>
        /// Name of the default provider
        /// </summary>
        public string DefaultProvider 
        {
            get{ return this.defaultProvider; }
        }
  
        /// <summary>
        /// A hash list of all the provider setting
        /// </summary>
		public Hashtable Providers 
        {
			get{ return this.providers; }
		}
   }

    /// <summary>
    /// Handler for the BoardConfiguration object
    /// </summary>
    internal class BoardConfigurationHandler : IConfigurationSectionHandler
    {
        /// <summary>
        /// The section node is parsed once, and the result is what ConfigurationSettings.GetConfig
        /// returns.
        /// </summary>
        public virtual object Create(object parent, object context, XmlNode node) 
        {
            BoardConfiguration config = new BoardConfiguration();
            config.LoadValuesFromConfigurationXml(node);
            return config;
        }
    }
}
