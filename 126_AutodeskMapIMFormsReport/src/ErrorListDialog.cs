/*
 * Shows a report's collected error messages, one per line, in a modal topmost text box, with OK to
 * close and Help to open desktop help.
 */
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Util.Help;
using System;
using System.Windows.Forms;
using My = Autodesk.Map.IM.Forms.Report.My;

namespace Autodesk.Map.IM.Forms.Report;

// This dialog is the dialog to show the list of error.
internal partial class ErrorListDialog
{

	public ErrorListDialog()
	{
		InitializeComponent();
	}

	public void ShowErrors(Definition.Report report)
	{
		RichTextBox1.Text = "";
		foreach (string error in report.ErrorList)
			RichTextBox1.AppendText(error + "\r\n");
		// Because the list is cleared after it is copied, each call shows only the errors added
		// since the previous call.
		report.ErrorList.Clear();
		TopMost = true;
		ShowDialog();
	}

	private void ButtonOK_Click(object sender, EventArgs e)
	{
	}

	private void ButtonHelp_Click(object sender, EventArgs e)
	{
		HelpUtility.ShowDesktopHelp(this, My.Resources.Resources.help_ErrorListDialog);
	}
}
