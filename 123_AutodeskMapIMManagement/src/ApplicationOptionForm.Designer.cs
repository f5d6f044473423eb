using System.ComponentModel;

namespace Autodesk.Map.IM.Management
{
	partial class ApplicationOptionForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;
	}
}
