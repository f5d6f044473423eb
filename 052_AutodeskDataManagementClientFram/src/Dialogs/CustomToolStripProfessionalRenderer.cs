/*
 * Renderer that keeps the professional tool strip look but draws no border, since its border
 * override is empty.
 */
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
	internal class CustomToolStripProfessionalRenderer : ToolStripProfessionalRenderer
	{
		public CustomToolStripProfessionalRenderer()
		{
		}

		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
		}
	}
}
