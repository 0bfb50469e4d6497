using SiteAPI.Json;

namespace SiteAPI.Security
{
    /// <summary>
    /// 安全区域
    /// </summary>
    public class SecurityArea : IJsonEntity
    {
        private int _said = 0;

        private string _area = null;

        public int SecurityAreaId
        {
            set { _said = value; }
            get { return _said; }
        }

        public string Area
        {
            set { _area = value; }
            get { return _area; }
        }
    }
}
