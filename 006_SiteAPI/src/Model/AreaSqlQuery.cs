namespace SiteAPI.Model
{
    public class AreaSqlQuery : SqlQuery
    {
        private int _mixX;
        public int MinX
        {
            get { return _mixX; }
            set { _mixX = value; }
        }
        
        private int _mixY;
        public int MinY
        {
            get { return _mixY; }
            set { _mixY = value; }
        }

        private int _maxX;
        public int MaxX
        {
            get { return _maxX; }
            set { _maxX = value; }
        }

        private int _maxY;
        public int MaxY
        {
            get { return _maxY; }
            set { _maxY = value; }
        }
    }
}
