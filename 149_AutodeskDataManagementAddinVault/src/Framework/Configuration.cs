using System;
using System.Drawing;

namespace Autodesk.DataManagement.Addin.Framework.Configuration
{
	/// <summary>
	/// The options the host system hands to the add-in.
	/// </summary>
	public class Options
	{
		public Font Font { get; set; }

		/// <summary>
		/// The title of the add-in's dialogs.
		/// </summary>
		public string DialogTitle { get; set; }

		public Icon Icon { get; set; }

		/// <summary>
		/// The host's main window, which owns the add-in's dialogs.
		/// </summary>
		public IntPtr MainWindow { get; set; }

		/// <summary>
		/// The host system's preferences store.
		/// </summary>
		public Autodesk.DataManagement.Client.Framework.Forms.Services.IApplicationPreferencesService Preferences { get; set; }
	}
}
