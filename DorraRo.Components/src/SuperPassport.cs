/*
 * Carries XML between this site and a remote sync server. GetData parses an XML request body
 * posted to the site. PostData sends a string as a text/xml POST and reads the reply back as text.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Web;

namespace DorraRo.Components
{
	/// <summary>
	/// SuperPassport 的摘要说明。
	/// </summary>
	public class SuperPassport
	{
		public SuperPassport()
		{
		}

        /// <summary>
        /// 接收"Superpassport"断点同步服务器发过来的XML
        /// </summary>
        /// <param name="Request"></param>
        public static void GetData(HttpRequest Request)
        {
            //流传输提取XML数据
            Stream inputStream = Request.InputStream;
            XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver, loading fetches no external DTDs or entities named in the posted
            // XML.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(inputStream);
        }



        /// <summary>
        /// 发送Http请求
        /// </summary>
        /// <param name="PosString"></param>
        /// <param name="PostUrl"></param>
        private static void PostData(string PosString,string PostUrl)
        {
            // The outgoing body is encoded as GB2312, while the reply below is decoded with
            // Encoding.Default, so the two directions can use different code pages.
            Encoding encoding = Encoding.GetEncoding("GB2312");
            byte[] requestBytes;
            requestBytes = encoding.GetBytes(PosString);//解码发送参数
            HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(PostUrl); 
            //创建Http请求 
            myReq.Method = "POST";//设置Post方式
            myReq.ContentType = "text/xml";//设置参数格式
            Stream outStream = myReq.GetRequestStream();
            outStream.Write(requestBytes, 0, requestBytes.Length);
            // Closing the request stream finishes the body before GetResponse sends the request.
            outStream.Close();
            // GetResponse throws WebException on an error status, so the reading below runs only
            // for a successful reply.
            HttpWebResponse myRsp = (HttpWebResponse)myReq.GetResponse();//点击提交
            Stream inStream = myRsp.GetResponseStream();//获取页面返回数据

            StreamReader reader = new StreamReader(inStream, Encoding.Default);
            //设置页面内容数据流编码
            string retString = reader.ReadToEnd();
            reader.Close();
            myRsp.Close();            

        }
	}
}
