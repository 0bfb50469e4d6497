/*
 * Names the font size, color and face drop-down lists.
 */
namespace DorraRo.Controls
{
	public enum DroupDownListEnum
	{
		FontSize,
		FontColor,
		FontFace
	}
}
