/*
 * Names the formatting and insert buttons of the post editor toolbar.
 */
namespace DorraRo.Controls
{
	/// <summary>
	/// 按扭名称
	/// </summary>
	public enum ButtonEnum
	{
		Left,
		Center,
		Right,
		Image,
		Link,
		FontColor,
		HighlightColor,
		Sub,
		Sup,
		Bold,
		Italic,
		UnderLine,
		Quote,
		Help,
		Emot,
		Code
	}
}
