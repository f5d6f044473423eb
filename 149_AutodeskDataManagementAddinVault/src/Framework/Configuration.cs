using System.Drawing;

namespace Autodesk.DataManagement.Addin.Framework.Configuration
{
	/// <summary>
	/// The options the host system hands to the add-in.
	/// </summary>
	public class Options
	{
		public Font Font { get; set; }
	}
}
