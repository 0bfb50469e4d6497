/*
 * Extends SqlQuery with an integer rectangle, MinX/MinY to MaxX/MaxY, for area-based queries. The
 * bounds are stored as given, and nothing enforces an order between the minimum and maximum
 * values.
 */
namespace SiteAPI.Model
{
    public class AreaSqlQuery : SqlQuery
    {
        private int _minX;
        public int MinX
        {
            get { return _minX; }
            set { _minX = value; }
        }
        
        private int _minY;
        public int MinY
        {
            get { return _minY; }
            set { _minY = value; }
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
