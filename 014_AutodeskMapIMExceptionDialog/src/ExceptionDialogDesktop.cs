/*
 * Shows an error description in a read-only box, with the error picture at the left, an OK strip
 * at the bottom and, only when a stack trace is given, a details box above that strip.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.ExceptionDialog;

/// <summary>
/// The fatal error dialog: the error description and, when given, the details (stack trace,
/// blamed method, SQL command) below it.
/// </summary>
internal class ExceptionDialogDesktop : Form
{
	public ExceptionDialogDesktop(string exceptionDesc, string stackTrace)
	{
		Bitmap errorImage = Images.GetDPIAwareImage(ImageNames.Error, true);
		this.Text = ProductInfo.CurrentProductName;
		this.Icon = Icon.FromHandle(errorImage.GetHicon());
		// The window is 240 high without details and 420 with them, which leaves room for the
		// 180-high details box.
		this.ClientSize = new Size(520, stackTrace == null ? 240 : 420);
		this.StartPosition = FormStartPosition.CenterParent;
		this.MaximizeBox = false;
		this.MinimizeBox = false;

		var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(433, 10) };
		var pnlBottom = new Panel { Dock = DockStyle.Bottom, Height = 44 };
		pnlBottom.Controls.Add(btnOk);
		var pbxError = new PictureBox { Image = errorImage, Dock = DockStyle.Left, Width = 56, SizeMode = PictureBoxSizeMode.CenterImage };
		var tbxDescription = new TextBox { Text = exceptionDesc, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

		// Docking lays out the last-added control first, so the panel, the picture and the details
		// claim their edges before the Fill description takes what remains.
		this.Controls.Add(tbxDescription);
		if (stackTrace != null)
		{
			this.Controls.Add(new TextBox { Text = stackTrace, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Bottom, Height = 180 });
		}
		this.Controls.Add(pbxError);
		this.Controls.Add(pnlBottom);
		this.AcceptButton = btnOk;
	}
}
