/*
 * Carries a map rectangle as integer corners, from lower-left (MinX, MinY) to upper-right (MaxX,
 * MaxY), and is passed whole to ListHotShopByArea. The setters store values as given, with no
 * ordering or range check.
 */
using SiteAPI.Json;

namespace GalviVex.Models.Model
{
    /// <summary>
    /// 地图Bounds方式查询辅助
    /// </summary>
    /// <remarks>
    /// <list>
    /// <item>按地图Bounds方式查询，包含左下角(MinX,MinY)，右上角(MaxX,MaxY)矩形内的的数据</item>
    /// </list>
    /// </remarks>
	public class BoundsQuery:IJsonEntity
	{
        private int _minX;
        /// <summary>
        /// 左下角X坐标，默认为0
        /// </summary>
        public int MinX
        {
            get { return _minX; }
            set
            {
                _minX = value;
            }
        }
        private int _minY;
         /// <summary>
        /// 左下角Y坐标，默认为0
        /// </summary>
        public int MinY
        {
            get { return _minY; }
            set { _minY = value; }
        }

        private int _maxX;
       /// <summary>
        /// 右上角X坐标，默认为0
        /// </summary>
        public int MaxX
        {
            get { return _maxX; }
            set { _maxX = value; }
        }

        private int _maxY;
        /// <summary>
        /// 右上角Y坐标，默认为0
        /// </summary>
        public int MaxY
        {
            get { return _maxY; }
            set { _maxY = value; }
        }
       	/// <summary>
       	/// Until its corners are set, a new instance describes a zero-size rectangle at the origin.
       	/// </summary>
       	public BoundsQuery()
		{
		}

	}
}
