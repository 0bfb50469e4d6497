using System.Security.Permissions;

namespace DorraRo.Controls
{
	/// <summary>
	/// Represents the method that will handle the DivBySeven event.
	/// </summary>
	public delegate void DivBySevenHandler(object o, DivBySevenEventArgs e);

	/// <summary>
	/// Provides data for the DivBySeven event.
	/// </summary>
	public class DivBySevenEventArgs : System.EventArgs
	{
	}

}
