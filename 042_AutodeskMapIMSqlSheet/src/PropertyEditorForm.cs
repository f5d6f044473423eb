/*
 * Modal text dialog with a rich text box and OK/Cancel buttons.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.SqlSheet
{
  /// <summary>
  /// PropertyEditorForm.
  /// </summary>
	partial class PropertyEditorForm : Form
	{
    public PropertyEditorForm()
    {
      InitializeComponent();
    }
	}
}
