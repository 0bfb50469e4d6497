/*
 * Draws a horizontal progress bar as two skin images side by side, a filled part and an empty
 * remainder, whose widths add up to MaxWidth. The percentage given is clamped to 0 through 100 and
 * stored as a fraction, from which the filled width is derived at render time.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using DorraRo.Components;

namespace DorraRo.Controls
{
	[DefaultProperty("Text"), ToolboxData("<{0}:ProgressBar runat=server></{0}:ProgressBar>")]
	public class ProgressBar : Control , INamingContainer
	{
		private int maxWidth = 260;
	 	private float progress = 0.00F; 
		
		public ProgressBar()
		{
		
		}


		/// <summary>
		/// Set as a percentage but read back as a fraction from 0 to 1: setting 150 stores 1, and
		/// setting 37.5 reads back 0.375.
		/// </summary>
		public float PercentageOfProgress
		{
			get { return progress;}
			set 
			{ 
				if (value > 100)
					value = 100;
				else if(value < 0)
					  value = 0; 

				progress = (float)value/100;
			}
		}
		public int Width
		{
			// Truncates toward zero: 0.375 of 260 is 97.5, giving 97 pixels filled.
			get{ return (int)(PercentageOfProgress * MaxWidth); }
			
		}
		public int MaxWidth
		{
			get{ return maxWidth; }
			set  { maxWidth = value; }
			
		}

		protected override void Render(HtmlTextWriter output)
		{
			Image img =new Image();
			Image img1 =new Image();
			Image img2 =new Image();
			Image img3 =new Image();
			img.ImageUrl = Globals.SkinPath+"/Images/Poll_BarGraph.gif";
			img.Height  = 12;
			img2.ImageUrl = Globals.SkinPath+"/Images/Poll_BarGraph1.gif";
			img2.Height  = 12;
			if(PercentageOfProgress >0)
			{	
				img.Width   = Width;
				// The empty image takes the rest, 163 pixels in the example above, so the bar
				// keeps its full length.
				img2.Width = (MaxWidth-Width);
				img.RenderControl(output);
				img2.RenderControl(output);			

			}
			else
			{
				// At zero progress only the empty image is drawn, at full width.
				img2.Width = maxWidth;
				img2.RenderControl(output);
			}
		}
	}
}
