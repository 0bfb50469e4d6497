using System.Security.Permissions;

namespace DorraRo.Controls
{
	/// <summary>
	/// Represents the method that will handle the DivBySeven event.
	/// </summary>
	public delegate void DivBySevenHandler(object o, DivBySevenEventArgs e);

}
