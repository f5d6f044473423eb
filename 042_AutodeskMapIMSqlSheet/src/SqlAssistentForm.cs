/*
 * Dialog hosting a SqlSheetControl. Once shown, it enables the assistant tools and makes the
 * control read-only. On closing, it folds every DialogResult into OK or Cancel and then calls Done
 * on the control.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.SqlSheet {

  /// <summary>
  /// SQL assistent.
  /// </summary>
  internal partial class SqlAssistentForm : Form
  {
    public SqlAssistentForm(Connection connection)
    {
      InitializeComponent();
      this.Icon = Icons.GetWindowIcon(IconNames.SqlSheet);
      new FormLocatorDisk(this, true);
    }

    public SqlSheetControl SqlSheetControl
    {
      get { return sqlSheetControl1; }
    }

    private void SqlAssistentForm_FormClosing(object sender, FormClosingEventArgs e) {
      // Cancel and Abort become Cancel. Every other result, including None when the window is
      // closed another way, becomes OK.
      switch (DialogResult) {
        case DialogResult.Cancel:
        case DialogResult.Abort:
          DialogResult = DialogResult.Cancel;
          break;
        default:
          DialogResult = DialogResult.OK;
          break;
      }
      sqlSheetControl1.Done();
    }

    private void SqlAssistentForm_Shown(object sender, EventArgs e) {
      // These settings run on Shown, after the designer's initial values of false have applied.
      sqlSheetControl1.ShowAssistentTools = true;
      sqlSheetControl1.ReadOnly = true;
    }
	}

}
