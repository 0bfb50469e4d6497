/*
 * Checks Watermark's two drawing methods on a white 120x40 photo. Text drawn bold must darken more
 * pixels than the same text drawn regular, and a black 10x10 picture laid over the photo at alpha
 * 50 must leave a middle grey.
 */
using System.Drawing;
using DorraRo.Components;
using Xunit;

namespace Enterprise.Tests.Forum
{
    /// <summary>The watermark that an uploaded picture takes (AddAttachments), drawn by DorraRo.Components.Watermark.</summary>
    public class WatermarkTests
    {
        [Fact]
        public void TextIsDrawnInItsStyleAndAPictureAtItsAlpha()
        {
            Watermark watermark = new Watermark();
            using (Bitmap photo = new Bitmap(120, 40))
            using (Bitmap mark = new Bitmap(10, 10))
            {
                using (Graphics graphics = Graphics.FromImage(photo))
                {
                    graphics.Clear(Color.White);
                }
                using (Graphics graphics = Graphics.FromImage(mark))
                {
                    graphics.Clear(Color.Black);
                }

                // Both calls differ only in FontStyle, so any difference in dark pixels comes from
                // the weight alone.
                Bitmap regular = (Bitmap)watermark.TextWatermark(photo, "WWW", "DejaVu Sans", 20, Color.Black, FontStyle.Regular, 100, false, Color.Black, 0, 0, 0, 0);
                Bitmap bold = (Bitmap)watermark.TextWatermark(photo, "WWW", "DejaVu Sans", 20, Color.Black, FontStyle.Bold, 100, false, Color.Black, 0, 0, 0, 0);
                Assert.True(DarkPixels(bold) > DarkPixels(regular));

                Bitmap half = (Bitmap)watermark.ImgWatermark(photo, mark, 50, 0, 0);
                // Half of white (255) over black (0) is about 128, and the test accepts red values
                // from 100 to 155 around it.
                Assert.InRange(half.GetPixel(5, 5).R, 100, 155);
            }
        }

        /// <summary>
        /// Counts pixels whose red channel is below 128, which is enough to tell black text from
        /// white background.
        /// </summary>
        private static int DarkPixels(Bitmap bitmap)
        {
            int dark = 0;
            for (int x = 0; x < bitmap.Width; x++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    dark += bitmap.GetPixel(x, y).R < 128 ? 1 : 0;
                }
            }
            return dark;
        }
    }
}
