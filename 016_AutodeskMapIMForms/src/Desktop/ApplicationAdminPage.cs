/*
 * Option page whose only setup sets its Name inside a suspended layout.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.Desktop;
[ToolboxItem(false)]
public class ApplicationAdminPage : ApplicationOptionPage
{
	public ApplicationAdminPage()
	{
		InitializeComponent();
	}

	private void InitializeComponent()
	{
		SuspendLayout();
		base.Name = "ApplicationAdminPage";
		ResumeLayout(false);
	}
}
