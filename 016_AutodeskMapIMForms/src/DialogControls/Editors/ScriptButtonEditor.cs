/*
 * A modal property-grid editor for a ScriptButton's script. It reuses one ScriptButtonDialog and
 * reopens it while an accepted script fails the button's validation. On any non-OK close it puts
 * back the code saved at the start, undoing writes made by Check or Test.
 */
using global::Autodesk.Map.IM.Config;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

public class ScriptButtonEditor : UITypeEditor
{
	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		return UITypeEditorEditStyle.Modal;
	}

	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		ScriptButtonDialog scriptButtonDialog = new ScriptButtonDialog();
		ScriptButton scriptButton = (ScriptButton)context.Instance;
		string scriptCode = scriptButton.ScriptCode;
		while (true)
		{
			scriptButtonDialog.Init(scriptButton);
			if (scriptButtonDialog.ShowDialog() != DialogResult.OK)
			{
				scriptButton.ScriptCode = scriptCode;
				break;
			}
			// Invalid code shows the control's error text and the loop reopens the dialog with
			// that code still loaded.
			if (scriptButton is IValidatableControl)
			{
				IValidatableControl validatableControl = scriptButton;
				if (!validatableControl.IsValidControl)
				{
					MessageBox.Show(validatableControl.FormattedErrorMessage, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					continue;
				}
			}
			break;
		}
		// Returns null, because the change is made directly on the button rather than through the
		// grid's value.
		scriptButton.DesignTimePropertyChanged();
		return null;
	}
}
