/*
 * Names a security area and its numeric id. SecurityAreaManager treats an id of 0 as unknown and
 * then looks the area up by Area.
 */
using SiteAPI.Json;

namespace SiteAPI.Security
{
    /// <summary>
    /// 安全区域
    /// </summary>
    public class SecurityArea : IJsonEntity
    {
        private int _securityAreaId = 0;

        private string _area = null;

        public int SecurityAreaId
        {
            set { _securityAreaId = value; }
            get { return _securityAreaId; }
        }

        public string Area
        {
            set { _area = value; }
            get { return _area; }
        }
    }
}
