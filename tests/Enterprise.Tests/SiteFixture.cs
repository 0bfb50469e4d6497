using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;
using Castle.Windsor;
using Mono.Data.Sqlite;
using SiteAPI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Enterprise.Tests
{
    /// <summary>
    /// The site as the tests see it: fresh databases made from App_Data/site.sql and forum.sql, and the container
    /// that IocContainer.Build() makes from web.config, once for the whole run.
    /// </summary>
    public class SiteFixture
    {
        public SiteFixture()
        {
            // The output folder is the site's root, as the web server would give it.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            AppDomain.CurrentDomain.SetData(".appPath", root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            ConfigurationManager.GetSection("appSettings");
            _applicationConfiguration = ConfigSystem.GetValue(null);
            MakeDatabase(Path.Combine(root, "App_Data", "site.db"), Path.Combine(root, "App_Data", "site.sql"));
            MakeDatabase(Path.Combine(root, "App_Data", "forum.db"), Path.Combine(root, "App_Data", "forum.sql"));
            Container = IocContainer.Build();
        }

        public IWindsorContainer Container { get; private set; }

        private static readonly FieldInfo ConfigSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
        private static object _applicationConfiguration;

        /// <summary>
        /// Mono's System.Web puts its own configuration system in place the first time a request is made;
        /// outside a web server it finds no web.config, so the tests keep reading theirs, web.config.
        /// </summary>
        private static void KeepApplicationConfiguration()
        {
            ConfigSystem.SetValue(null, _applicationConfiguration);
        }

        public static void MakeDatabase(string file, string schema)
        {
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = File.ReadAllText(schema);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Runs SQL on the shop site's database, or the forum's, as its administrator would by hand.</summary>
        public static void Execute(string sql, string database = "site.db")
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", database)))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Starts a request for the given user (a guest when null), as GlobalApplication does.</summary>
        public static HttpContext BeginRequest(SiteAPI.Model.User user)
        {
            return BeginRequest(new WorkerRequest("default.aspx", ""), user);
        }

        public static HttpContext BeginRequest(WorkerRequest request, SiteAPI.Model.User user)
        {
            HttpContext context = new HttpContext(request);
            KeepApplicationConfiguration();
            HttpContext.Current = context;
            context.Items[SiteContext.ContextStoreKey] = new SiteContext();
            if (user != null)
            {
                SiteContext.Current.User = user;
            }
            return context;
        }
    }

    /// <summary>A request to the site in the output folder: a GET, or a POST of the body given.</summary>
    public class WorkerRequest : System.Web.Hosting.SimpleWorkerRequest
    {
        private readonly StringWriter _output;
        private readonly string _contentType;
        private readonly byte[] _body;

        public WorkerRequest(string page, string query) : this(page, query, new StringWriter(), null, null)
        {
        }

        public WorkerRequest(string page, string query, string contentType, byte[] body) : this(page, query, new StringWriter(), contentType, body)
        {
        }

        private WorkerRequest(string page, string query, StringWriter output, string contentType, byte[] body)
            : base("/", AppDomain.CurrentDomain.BaseDirectory, page, query, output)
        {
            _output = output;
            _contentType = contentType;
            _body = body;
        }

        /// <summary>What the response sent, once flushed.</summary>
        public string Output { get { return _output.ToString(); } }

        public override string GetHttpVerbName()
        {
            return _body == null ? "GET" : "POST";
        }

        public override string GetKnownRequestHeader(int index)
        {
            if (_body != null && index == HeaderContentType) return _contentType;
            if (_body != null && index == HeaderContentLength) return _body.Length.ToString();
            return base.GetKnownRequestHeader(index);
        }

        public override byte[] GetPreloadedEntityBody()
        {
            return _body;
        }

        public override bool IsEntireEntityBodyIsPreloaded()
        {
            return true;
        }

        public override string MapPath(string path)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('/'));
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
