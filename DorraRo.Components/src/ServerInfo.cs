/*
 * Gathers a snapshot of the web server's environment for display: request server variables,
 * runtime version, OS and browser version strings, uptime, time zone, drives and managed memory,
 * plus processor and memory structures filled by kernel32 calls. All values are read once in the
 * constructor and stored as strings or structs behind plain properties, so an instance shows the
 * state at the moment it was built. Current returns an instance found in HttpContext.Items under
 * "ServerInfo", or a new one when none is there. GetCPUInfo queries WMI again on each call and
 * reports failure through ExceptionMessage instead of throwing; CheckObject and GetObj test
 * whether a COM component can be created.
 */
using System;
using System.Web;
using System.Data ;
using System.Management;
using System.Runtime.InteropServices;

namespace DorraRo.Components
{
	/// <summary>
	/// ServerInfo 的摘要说明。
	/// </summary>
	public class ServerInfo
	{
        /// <summary>
        /// 用于获取CPU 类型的API声明
        /// </summary>
        /// <param name="cpuinfo">传回 CPU 信息数据的数据结构</param>
        [DllImport("kernel32")]
        public static extern void GetSystemInfo(ref CPU_INFO cpuinfo);

        /// <summary>
        /// 用于获取系统内存状态的API声明。
        /// </summary>
        /// <param name="meminfo"></param>
        [DllImport("kernel32")]
        public static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo);

        /// <summary>
        /// 用于获取系统启动以来毫秒数的API声明（64位，不会回绕）。
        /// </summary>
        [DllImport("kernel32")]
        public static extern ulong GetTickCount64();

        /// <summary>
        /// 获取有关某些 Microsoft Windows 2000 信息的数据结构
        /// </summary>
        /// 
        public struct CPU_INFO
        {
            /// <summary>
            /// GetSystemInfo fills these fields in declaration order, so reordering or retyping any
            /// field shifts every later one. The UIntPtr fields take pointer width, which makes the
            /// struct size differ between 32-bit and 64-bit processes.
            /// </summary>
            public uint OEMID;          //包含 OEM 定义的处理器体系结构
            public uint PageSize;       //文件转储打印时的页面大小和粒度（以字节为单位）
            public UIntPtr c;           //二进制掩码，该掩码表示一组处理器的处理器
            public UIntPtr d;           //与应用程序可用内存的上部（最大）边界
            public UIntPtr e;           //与应用程序的可用内存中的下部（最小）边界
            public uint Count;          //系统中已配置的处理器数的计数
            public uint Type;           //系统的处理器类型
            public uint h;              //处理器的粒度
            public ushort Level;        //系统级或制造商特有的信息
            public ushort j;            //可由每个计算机制造商或用户用来识别处理器的已配置级别信息
        }

        /// <summary>
        /// 获取有关 Microsoft Windows 2000 虚拟内存数的信息的数据结构。
        /// </summary>
        public struct MEMORY_INFO
        {
            /// <summary>
            /// GlobalMemoryStatus fills this struct by position, like CPU_INFO. The UIntPtr byte
            /// counts follow the process's pointer width.
            /// </summary>
            public uint a;                  //该结构的长度，以字节为单位
            public uint OnUse;              //当前正在使用的虚拟内存百分比
            public UIntPtr All;             //机器中的物理内存的总字节数
            public UIntPtr CanUse;          //物理内存中可用的字节数
            public UIntPtr Exchange;        //尚未提交的交换文件的总字节数
            public UIntPtr CanExchange;     //交换文件中可用的字节数
            public UIntPtr Virtual;         //调用进程的用户模式虚拟地址空间中的字节数
            public UIntPtr CanUseVirtual;   //调用进程的用户模式虚拟地址空间中未保留和未提交的字节数
        }

		/// <summary>
		/// Requires a current HttpContext with a request, because nearly every field is read from
		/// Server or Request.
		/// </summary>
		public ServerInfo()
		{
            HttpContext context = HttpContext.Current;
            MachineName=context.Server.MachineName;
            // Server variables are stored as returned; a variable the server does not supply is
            // stored as null.
            ServerName=context.Request.ServerVariables["SERVER_NAME"];
            IPAddress=context.Request.ServerVariables["LOCAL_ADDR"];
            Port=context.Request.ServerVariables["SERVER_PORT"];
            // InstalledUICulture is the operating system's installed UI language, not the culture
            // of the current thread or request.
            FrameworkLanguage=System.Globalization.CultureInfo.InstalledUICulture.EnglishName;
            FrameworkVersion=System.Environment.Version.Major.ToString() + "."+System.Environment.Version.Minor.ToString() + "."+System.Environment.Version.Build.ToString() + "."+System.Environment.Version.Revision.ToString();
            // Formatted with the current culture, so the text layout depends on the thread's
            // culture settings.
            ServerTime=DateTime.Now.ToString();
            OSVersion=GetOSVersion();
            IEVersion=IE_Version();
            IIS=context.Request.ServerVariables["Server_SoftWare"];
            // Milliseconds since startup divided by 3,600,000 gives hours, formatted N2 with
            // grouping. For example, 12,345,678,900 ms becomes "3,429.36".
            TickCount=(GetTickCount64()/3600000D).ToString("N2");
            ScriptTimeout=context.Server.ScriptTimeout.ToString();
            PhysicalPath=context.Request.ServerVariables["APPL_PHYSICAL_PATH"];
            TranslatedPath=context.Request.ServerVariables["PATH_TRANSLATED"];
            // ExpandEnvironmentVariables leaves an undefined variable as its literal %name% text
            // instead of failing.
            SystemRoot=System.Environment.ExpandEnvironmentVariables("%SystemRoot%");
            ProgramFiles=System.Environment.ExpandEnvironmentVariables("%ProgramFiles%");
            // The struct is passed by reference so the native call can fill it; the property then
            // keeps a copy.
            CPU_INFO cpu=new CPU_INFO();
            GetSystemInfo(ref cpu);
            CPUInfo=cpu;

            MEMORY_INFO mem=new MEMORY_INFO();
            GlobalMemoryStatus(ref mem);
            MemoryInfo=mem;
            
            // Drive roots lose their separator and are joined with non-breaking spaces for HTML,
            // for example "C:\" and "D:\" give "C: &nbsp;D: ".
            LogicalDrive=string.Join("&nbsp;",System.IO.Directory.GetLogicalDrives()).Replace(System.IO.Path.DirectorySeparatorChar,' ');

            // Only the whole-hour part of the UTC offset is kept, so a +5:30 zone is shown as
            // "+5".
            int tm=TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
            // Positive offsets get an explicit plus sign; negative ones already carry a minus and
            // zero stays "0". For example, 8 gives "+8" and -5 gives "-5".
            ServerTimezone=(tm>0)?"+"+tm.ToString():tm.ToString();
            // GC.GetTotalMemory(false) counts managed heap bytes without forcing a collection;
            // dividing by 1024 gives KB, so 2,097,152 bytes becomes 2048.
            UseMonery=System.GC.GetTotalMemory(false)/1024D;

        }

        /// <summary>
        /// 获取当前服务器信息
        /// </summary>
        public static ServerInfo Current
        {
            get
            {
                // A new instance is returned without being stored in Items, so each such access
                // reruns every probe in the constructor.
                if (HttpContext.Current.Items["ServerInfo"] == null)
                {
                    return new ServerInfo();
                }
                else
                {
                    return (ServerInfo)HttpContext.Current.Items["ServerInfo"];
                }
            }
        }

        /// <summary>
        /// 获取操作系统版本
        /// </summary>
        /// <returns>系统版本</returns>
        private string GetOSVersion()
        {
            // Maps platform and version numbers to a name, falling back to "UnKnow System".
            // Win32Windows is matched on the minor version (0, 10, 90) and Win32NT on the major
            // version (3, 4, 5). For example, NT 5.1 gives the XP name, while an NT major version
            // of 6 or above stays unknown.
            string OSVersion="UnKnow System";
            System.OperatingSystem myEnvironment=System.Environment.OSVersion;
            switch(myEnvironment.Platform)
            {
                case PlatformID.Win32Windows:
                    switch(myEnvironment.Version.Minor)
                    {      
                        case 0:
                            OSVersion="Microsoft Windows 95";
                            break;
                        case 10:
                            if(myEnvironment.Version.Revision.ToString()=="2222A") 
                                OSVersion="Microsoft Windows 98 Second Edition";
                            else    OSVersion="Windows 98";
                            break;
                        case 90:
                            OSVersion="Microsoft Windows Me";
                            break;
                    }
                    break;
                case PlatformID.Win32NT :
                    switch(myEnvironment.Version.Major)
                    {    
                        case 3:
                            OSVersion="Microsoft Windows NT 3.51";
                            break;
                        case 4:
                            OSVersion="Microsoft Windows NT 4.0";
                            break;
                        case 5:
                            if(myEnvironment.Version.Minor==0 )   
                                OSVersion="Microsoft Windows 2000";
                            else    if(myEnvironment.Version.Minor ==1 )     
                                OSVersion="Microsoft Windows XP";
                            else    if(myEnvironment.Version.Minor==2 )  
                                OSVersion="Microsoft Windows 2003";
                            break;
                    }
                    break;
                default:
                    return OSVersion;
            }
            return OSVersion;
        }

        /// <summary>
        /// 检查组件是否存在
        /// </summary>
        /// <param name="ObjString">组件类</param>
        /// <returns>布尔值</returns>
        public bool CheckObject(string ObjString)
        {
            try
            {
                // Creates the object by its ProgID through the server; any failure, such as an
                // unregistered component, becomes false.
                HttpContext.Current.Server.CreateObject(ObjString);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 输出组件检查
        /// </summary>
        /// <param name="Obj">组件类</param>
        /// <returns>HTML 标记</returns>
        public string GetObj(string Obj)
        {
            // Returns ready-made HTML: a bold red check mark when the component can be created,
            // otherwise a bold cross.
            return CheckObject(Obj)?"<b><font color=red>√</font></b>":"<b>×</b>";
        }

        /// <summary>
        /// 检测浏览器版本
        /// </summary>
        /// <returns>浏览器版本</returns>
        private string IE_Version()
        {
            //取得本机注册表中存放的IE版本
            Microsoft.Win32.RegistryKey registrykey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Version Vector");
            // "未知浏览器" is returned when the key is absent or holds no "IE" value.
            if (registrykey == null) return "未知浏览器";
            // The second argument is the default used when the key exists but has no "IE" value.
            return  registrykey.GetValue("IE", "未知浏览器").ToString();

        }

        /// <summary>
        /// 获取系统CPU信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetCPUInfo()
        {
            // Returns a table with one row per Win32_Processor instance, or null on any failure.
            DataTable dt = new DataTable();
            DataColumn column = new DataColumn();
            try
            {
                ManagementClass managementClass = new ManagementClass("Win32_Processor");
                ManagementObjectCollection instances = managementClass.GetInstances();
                column.DataType = System.Type.GetType("System.Int32");
                column.ColumnName = "CpuNum";
                // CpuNum numbers rows 1, 2, 3 and so on as they are added, so the loop never
                // assigns it.
                column.AutoIncrement = true;
                column.AutoIncrementSeed = 1;
                column.AutoIncrementStep = 1;
                dt.Columns.Add(column);
                column = new DataColumn();
                // The remaining columns are typed as strings, so numeric WMI values such as clock
                // speeds are stored as text.
                column.DataType = System.Type.GetType("System.String");
                column.ColumnName = "ProcessorID";
                dt.Columns.Add(column);
                column = new DataColumn();
                column.DataType = System.Type.GetType("System.String");
                column.ColumnName = "Description";
                dt.Columns.Add(column);
                column = new DataColumn();
                column.DataType = System.Type.GetType("System.String");
                column.ColumnName = "CurrentClockSpeed";
                dt.Columns.Add(column);
                column = new DataColumn();
                column.DataType = System.Type.GetType("System.String");
                column.ColumnName = "MaxClockSpeed";
                dt.Columns.Add(column);
                column = new DataColumn();
                column.DataType = System.Type.GetType("System.String");
                column.ColumnName = "L2CacheSize";
                dt.Columns.Add(column);
                column = new DataColumn();
                column.DataType = System.Type.GetType("System.String");
                column.ColumnName = "L2CacheSpeed";
                dt.Columns.Add(column);
        
                foreach (ManagementObject instance in instances)
                {
                    DataRow row = dt.NewRow();
                    row["ProcessorID"] = instance["ProcessorID"];
                    row["Description"] = instance["Description"];
                    row["CurrentClockSpeed"] = instance["CurrentClockSpeed"];
                    row["MaxClockSpeed"] = instance["MaxClockSpeed"];
                    row["L2CacheSize"] = instance["L2CacheSize"];
                    row["L2CacheSpeed"] = instance["L2CacheSpeed"];
                    dt.Rows.Add(row);
                }
                return dt;
            }
            catch (Exception err)
            {
                // The error text is kept for the caller, who must check for null and read
                // ExceptionMessage; any partly filled table is discarded.
                this.ExceptionMessage = err.Message.ToString();
                return null; 
            }
        }

        /// <summary>
        /// 异常信息
        /// </summary>
        private string exceptionMessage;
        /// <summary>
        /// 异常信息
        /// </summary>
        public string ExceptionMessage
        {
            get
            {
                return exceptionMessage;
            }
            set
            {
                exceptionMessage = value;
            }
        }
		
		/// <summary>
        /// 内存已使用情况
        /// </summary>
        private double usemonery;
        /// <summary>
        /// 内存已使用情况
        /// </summary>
        public double UseMonery
        {
            // Holds the managed heap size in KB as measured in the constructor, not the machine's
            // total memory use.
            get
            {
                return usemonery;
            }
            set
            {
                usemonery = value;
            }
        }
		
               
        /// <summary>
        /// 内存状态
        /// </summary>
        private MEMORY_INFO memoryinfo;
        /// <summary>
        /// 内存状态
        /// </summary>
        public MEMORY_INFO MemoryInfo
        {
            // The property returns a struct, so callers get a copy; changing its fields does not
            // alter the stored value.
            get
            {
                return memoryinfo;
            }
            set
            {
                memoryinfo = value;
            }
        }

        /// <summary>
        /// CPU 信息
        /// </summary>
        private CPU_INFO cpuinfo;
        /// <summary>
        /// CPU 信息
        /// </summary>
        public CPU_INFO CPUInfo
        {
            get
            {
                return cpuinfo;
            }
            set
            {
                cpuinfo = value;
            }
        }

        /// <summary>
        /// 服务器时区
        /// </summary>
        private string servertimezone;
        /// <summary>
        /// 服务器时区
        /// </summary>
        public string ServerTimezone
        {
            // Holds the whole-hour UTC offset text built in the constructor, such as "+8".
            get
            {
                return servertimezone;
            }
            set
            {
                servertimezone = value;
            }
        }

        /// <summary>
        /// 服务器分区
        /// </summary>
        private string logicaldrive;
        /// <summary>
        /// 服务器分区
        /// </summary>
        public string LogicalDrive
        {
            // Already contains HTML entities, so it is meant to be written to a page without
            // further encoding.
            get
            {
                return logicaldrive;
            }
            set
            {
                logicaldrive = value;
            }
        }
        
        /// <summary>
        /// 系统程序目录
        /// </summary>
        private string programfiles;
        /// <summary>
        /// 系统程序目录
        /// </summary>
        public string ProgramFiles
        {
            get
            {
                return programfiles;
            }
            set
            {
                programfiles = value;
            }
        }

        /// <summary>
        /// 系统操作目录
        /// </summary>
        private string systemroot;
        /// <summary>
        /// 系统操作目录
        /// </summary>
        public string SystemRoot
        {
            get
            {
                return systemroot;
            }
            set
            {
                systemroot = value;
            }
        }

        /// <summary>
        /// WWW根目录
        /// </summary>
        private string path_translated;
        /// <summary>
        /// WWW根目录
        /// </summary>
        public string TranslatedPath
        {
            get
            {
                return path_translated;
            }
            set
            {
                path_translated = value;
            }
        }
        
        /// <summary>
        /// 网站物理路径
        /// </summary>
        private string physicalpath;
        /// <summary>
        /// 网站物理路径
        /// </summary>
        public string PhysicalPath
        {
            get
            {
                return physicalpath;
            }
            set
            {
                physicalpath = value;
            }
        }

        /// <summary>
        /// 网站脚本超时时间
        /// </summary>
        private string scripttimeout;
        /// <summary>
        /// 网站脚本超时时间
        /// </summary>
        public string ScriptTimeout
        {
            // The text of HttpServerUtility.ScriptTimeout, which is measured in seconds.
            get
            {
                return scripttimeout;
            }
            set
            {
                scripttimeout = value;
            }
        }


        /// <summary>
        /// 系统已启动
        /// </summary>
        private string tickcount;
        /// <summary>
        /// 系统已启动
        /// </summary>
        public string TickCount
        {
            // Hours since system start as formatted text with two decimals, not a raw tick count.
            get
            {
                return tickcount;
            }
            set
            {
                tickcount = value;
            }
        }


        /// <summary>
        /// IIS 版本
        /// </summary>
        private string iis;
        /// <summary>
        /// IIS 版本
        /// </summary>
        public string IIS
        {
            // Holds the Server_SoftWare server variable as the server reported it.
            get
            {
                return iis;
            }
            set
            {
                iis = value;
            }
        }

        /// <summary>
        /// IE 版本
        /// </summary>
        private string ieversion;
        /// <summary>
        /// IE 版本
        /// </summary>
        public string IEVersion
        {
            get
            {
                return ieversion;
            }
            set
            {
                ieversion = value;
            }
        }

        /// <summary>
        /// Windows 版本
        /// </summary>
        private string osversion;
        /// <summary>
        /// Windows 版本
        /// </summary>
        public string OSVersion
        {
            get
            {
                return osversion;
            }
            set
            {
                osversion = value;
            }
        }


        /// <summary>
        /// 服务器时间
        /// </summary>
        private string servertime;
        /// <summary>
        /// 服务器时间
        /// </summary>
        public string ServerTime
        {
            get
            {
                return servertime;
            }
            set
            {
                servertime = value;
            }
        }
        

        /// <summary>
        /// .Net 版本
        /// </summary>
        private string frameworkversion;
        /// <summary>
        /// .Net 版本
        /// </summary>
        public string FrameworkVersion
        {
            get
            {
                return frameworkversion;
            }
            set
            {
                frameworkversion = value;
            }
        }


        
        /// <summary>
        /// .Net 语言包
        /// </summary>
        private string englishname;
        /// <summary>
        /// .Net 语言包
        /// </summary>
        public string FrameworkLanguage
        {
            get
            {
                return englishname;
            }
            set
            {
                englishname = value;
            }
        }

        /// <summary>
        /// 端口
        /// </summary>
        private string port;
        /// <summary>
        /// 端口
        /// </summary>
        public string Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }

        /// <summary>
        /// 站点 IP 地址
        /// </summary>
        private string ipaddress;
        /// <summary>
        /// 站点 IP 地址
        /// </summary>
        public string IPAddress
        {
            get
            {
                return ipaddress;
            }
            set
            {
                ipaddress = value;
            }
        }

        /// <summary>
        /// 服务器名称
        /// </summary>
        private string servername;
        /// <summary>
        /// 服务器名称
        /// </summary>
        public string ServerName
        {
            get
            {
                return servername;
            }
            set
            {
                servername = value;
            }
        }


        /// <summary>
        /// 计算机名称
        /// </summary>
        private string machineName;
        /// <summary>
        /// 计算机名称
        /// </summary>
        public string MachineName
        {
            get
            {
                return machineName;
            }
            set
            {
                machineName = value;
            }
        }
	}
}
