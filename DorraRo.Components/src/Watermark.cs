using System;
using System.Drawing;
using System.Drawing.Imaging; 

namespace DorraRo.Components
{
    /// <summary>
    /// 功能：生成文字或图片水印
    /// </summary>
    public class Watermark
    {
        public Watermark()
        {
        }

        #region 字体样式
        /// <summary>
        /// 根据参数组合字体样式
        /// </summary>
        /// <param name="Bold">从WebForm传入参数来定义加粗斜体等样式</param>
        /// <param name="Italic">参见“加粗”</param>
        /// <param name="Strikeout">参见“加粗”</param>
        /// <param name="Underline">参见“加粗”</param>
        /// <returns></returns>
        public FontStyle Style(bool Bold, bool Italic, bool Strikeout, bool Underline)
        {
            // The default FontStyle is Regular, which is returned when no flag is set.
            FontStyle fontStyle = new FontStyle();
            if (!Bold && !Italic && !Strikeout && !Underline)
                return fontStyle;

            // Bold is assigned, not OR-ed, because it is the first flag; the others combine with
            // it, for example Bold and Underline give Bold|Underline.
            if (Bold)
                fontStyle = FontStyle.Bold;
            if (Italic)
                fontStyle |= FontStyle.Italic;
            if (Strikeout)
                fontStyle |= FontStyle.Strikeout;
            if (Underline)
                fontStyle |= FontStyle.Underline;

            return fontStyle;
        }
        #endregion

        #region 16进制颜色值转换为颜色RGB值
        /// <summary>
        /// 16进制颜色值转换为颜色RGB值
        /// </summary>
        /// <param name="StringColor"></param>
        /// <returns></returns>
        public Color StringToRGB(string StringColor)
        {
            // Expects "#RRGGBB": the first character is skipped and exactly six hex digits follow.
            // Shorter input throws. For example "#FF8000" gives 255, 128, 0.
            int red = Convert.ToInt16("0x" + StringColor.Substring(1, 2), 16);
            int green = Convert.ToInt16("0x" + StringColor.Substring(3, 2), 16);
            int blue = Convert.ToInt16("0x" + StringColor.Substring(5, 2), 16);
            return Color.FromArgb(red, green, blue);
        }
        #endregion

        #region 添加文字水印
        /// <summary>
        /// 添加文字水印
        /// </summary>
        /// <param name="imgPhoto">原图片</param>
        /// <param name="Text">水印文件</param>
        /// <param name="FontFamily">字体</param>
        /// <param name="FontSize">字号</param>
        /// <param name="FontColor">字体颜色</param> 
        /// <param name="fontStyle">字体样式</param>
        /// <param name="Alpha">透明度</param>
        /// <param name="Shadow">是否有阴影</param>
        /// <param name="ShadowColor">阴影颜色</param>
        /// <param name="ShadowDistance">阴影距离</param>
        /// <param name="ShadowAlpha">阴影的透明度</param>
        /// <param name="PosOn">位置</param>
        /// <param name="CuteWidth">边距</param>
        /// <returns></returns> 
        public Image TextWatermark(Image imgPhoto, string Text,
            string FontFamily, int FontSize,
            Color FontColor, FontStyle fontStyle,
            int Alpha,
            bool Shadow,
            Color ShadowColor,
            int ShadowDistance,
            int ShadowAlpha,
            int PosOn,
            int CuteWidth)
        {

            int phWidth = imgPhoto.Width;
            int phHeight = imgPhoto.Height;

            //设置的新图片
            Bitmap bmPhoto = new Bitmap(imgPhoto, phWidth, phHeight);

            Graphics grPhoto = Graphics.FromImage(bmPhoto);

            // Alpha is a percentage; anything outside 0 to 100 is treated as fully opaque.
            if (Alpha < 0 || Alpha > 100)
                Alpha = 100;

            // Percent is scaled to 0 to 255 with integer division, for example 50 gives 127.
            SolidBrush drawBrush = new SolidBrush(Color.FromArgb(Alpha * 255 / 100, FontColor));

            // The text is drawn at CuteWidth pixels from the top-left corner in both directions.
            grPhoto.DrawString(Text, new Font(FontFamily, (float)FontSize, fontStyle), drawBrush, new PointF((float)CuteWidth, (float)CuteWidth), new StringFormat());
            grPhoto.Dispose();
            return bmPhoto;
        }
        #endregion

        #region 添加图片水印
        /// <summary>
        /// 添加图片水印
        /// </summary>
        /// <param name="imgPhoto">原图</param>
        /// <param name="imgWatermark">水印图</param>
        /// <param name="Alpha">透明度</param>
        /// <param name="PosOn">水印位置</param>
        /// <param name="CuteWidth">距离边框边距</param>
        /// <returns></returns>
        public Image ImgWatermark(Image imgPhoto, Image imgWatermark,
            int Alpha,
            int PosOn,
            int CuteWidth)
        {
            int wmWidth = imgWatermark.Width;
            int wmHeight = imgWatermark.Height;

            int phWidth = imgPhoto.Width;
            int phHeight = imgPhoto.Height;
            int xPosOfWm = 0;
            int yPosOfWm = 0;
            int WeightOn = PosOn;

            // The watermark is always placed at CuteWidth from the top-left corner and drawn at
            // its own full size, with Alpha percent of its opacity.
            yPosOfWm = CuteWidth;
            xPosOfWm = CuteWidth;

            //设置的新图片
            Bitmap bmPhoto = new Bitmap(imgPhoto, phWidth, phHeight);
            //使用当前图片创建一个Bitmap变量（可绘图的对象）
            Bitmap bmWmPhoto = new Bitmap(imgPhoto);
            //开启绘图程序，使用上面的Bitmap变量（bmWmPhoto）进行绘图
            Graphics grWmPhoto = Graphics.FromImage(bmWmPhoto);

            // As for text, anything outside 0 to 100 is treated as fully opaque.
            if (Alpha < 0 || Alpha > 100)
                Alpha = 100;
            ColorMatrix colorMatrix = new ColorMatrix();
            colorMatrix.Matrix33 = Alpha / 100F;
            ImageAttributes imageAttributes = new ImageAttributes();
            imageAttributes.SetColorMatrix(colorMatrix);

            grWmPhoto.DrawImage(imgWatermark,
                new Rectangle(xPosOfWm, yPosOfWm, wmWidth, wmHeight),
                0, 0, wmWidth, wmHeight, GraphicsUnit.Pixel, imageAttributes);

            imageAttributes.Dispose();
            grWmPhoto.Dispose();
            // The returned bitmap is a copy; the caller owns it and must dispose it, and imgPhoto
            // is left unchanged.
            return bmWmPhoto;
        }
        #endregion
    }
}
