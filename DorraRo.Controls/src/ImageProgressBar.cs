/*
 * Draws a fixed-size progress-bar bitmap: a white background, a gradient strip whose width is
 * proportional to CurrentLength over MaxLength, FirstText at the left and LastText near the right
 * edge. Both constructors validate the size, store the lengths, check the font family and then
 * render once through GenerateImage, so Image reflects only the values present at construction.
 * Later property changes do not redraw it. Dispose releases the bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace DorraRo.Controls
{
	public class ImageProgressBar
	{
		private string firsttext;//前文本		
		private int width;//宽度
		private int height;//高度
		private string familyName;
		private Bitmap image;
		private string lasttext;//隐藏文本
		public int MaxLength{
			get {return maxLength;}
			set { maxLength = value;}
		}
		public int CurrentLength{
			get {return currentLength;}
			set { currentLength = value;}
		}
		public string LastText{
			get { return lasttext; }
			set { lasttext = value; }
		}
		public string FirstText
		{
			get	{	return firsttext;}
			set { firsttext = value; }
		}
		public Bitmap Image{
			get { return image;}
		}

		public int Width{
			get { return width; }
			set { width = value; }
		}

		public int Height{
			get { return height;}
			set { height = value; }
		}

		public int FontSize{
			get {return fontsize;}
			set { fontsize = value;}
		}
		private int fontsize = 9;
		private int maxLength;
		private int currentLength;
		private int GrBrushWidth;

		/// <summary>
		/// Uses a 400 by 23 bitmap, font size 8 and Tahoma, or the generic serif family if Tahoma
		/// cannot be created.
		/// </summary>
		public ImageProgressBar(string fs,string ls,int currentlength,int maxlength)
		{
			FirstText = fs;
			LastText = ls;
			FontSize = 8;
			SetDimensions(400, 23);
			SetLength(maxlength,currentlength);
			SetFamilyName("Tahoma");
			GenerateImage();
		}

		public ImageProgressBar(int width, int height, string fs,string ls,string familyName, int fontsize,int currentlength,int maxlength)
		{
			FirstText = fs;
			LastText = ls;
			FontSize = fontsize;
			SetDimensions(width, height);
			SetLength(maxlength,currentlength);
			SetFamilyName(familyName);
			GenerateImage();
		}

		/// <summary>
		/// Passes false, so the bitmap is left alone on the finalizer thread.
		/// </summary>
		~ImageProgressBar()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			Dispose(true);
		}

		/// <summary>
		/// Only the explicit Dispose path, with disposing set to true, disposes the rendered
		/// bitmap.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				image.Dispose();
		}

		/// <summary>
		/// Zero or negative sizes throw before any field changes, so a failed constructor never
		/// reaches GenerateImage.
		/// </summary>
		private void SetDimensions(int width, int height)
		{
			if (width <= 0)
				throw new System.ArgumentOutOfRangeException("width", width,
					"Argument out of range, must be greater than zero.");
			if (height <= 0)
				throw new System.ArgumentOutOfRangeException("height", height,
					"Argument out of range, must be greater than zero.");

			this.width = width;
			this.height = height;
		}
		private void SetLength(int maxlength,int currentlength)
		{
			MaxLength = maxlength;
			CurrentLength = currentlength;
		}

		/// <summary>
		/// Constructing a throwaway Font tests whether the family can be created; any exception
		/// replaces it with the generic serif name.
		/// </summary>
		private void SetFamilyName(string familyName)
		{
			try
			{
				this.familyName = familyName;
				Font fnt = new Font(this.familyName, 8);
				fnt.Dispose();
			}
			catch
			{
				this.familyName = FontFamily.GenericSerif.Name;
			}
		}
		//求字符串的真实长度
		public static int Length(string Str)
		{
			int k = 0;
			if (Str == "")
				return k;
			else
			{
				System.Text.ASCIIEncoding j = new System.Text.ASCIIEncoding();
				byte[] j2 = j.GetBytes(Str);

				foreach (byte i in j2)
				{
					//如果是汉字就会认为是两个字符
					if (i == 63)
						k = k + 2;
					else//否则是一个
						k = k + 1;
				}
				return k;
			}
		}


		private void GenerateImage()
		{
			try
			{
				// With Width 400, CurrentLength 30 and MaxLength 120, the bar is 100 pixels. A
				// MaxLength of zero throws inside the try and falls back to 1.
				GrBrushWidth = Width * CurrentLength / MaxLength;
			}
			catch
			{
				GrBrushWidth = 1;
			}
			// The lower limit of 1 also covers a zero or negative CurrentLength, so the gradient
			// brush is given two distinct points.
			if (GrBrushWidth < 1)
				GrBrushWidth = 1;
			Bitmap bitmap = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);

			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;

				// Start with a white background
				graphics.Clear(Color.White);
				LinearGradientBrush b = new LinearGradientBrush(new Point(0, Height),
					new Point(GrBrushWidth, Height),
				Color.White,
				Color.FromArgb(179, 201, 232));
				Font font = new Font(familyName, FontSize);
				//画矩形
				graphics.FillRectangle(b, 0, 0, GrBrushWidth, Height);
				
				SolidBrush brush = new SolidBrush(Color.Black);
				graphics.DrawString(FirstText, font, brush,0, 4);
				// Right-aligns by estimate at 6 pixels per counted width unit plus a 5-pixel
				// margin. With Width 400 and "abc", the text starts at x = 377.
				graphics.DrawString(LastText, font, brush,Width - Length(LastText) * 6 - 5, 4);
				brush.Dispose();
				font.Dispose();
				graphics.Dispose();
				b.Dispose();
			}
			this.image = bitmap;
		}


	}
}
