/*
 * Property-grid editor for an ApiControl that opens ApiControlDialog modally. It saves the
 * control's three current values, then shows the dialog again until OK yields a valid control or
 * the user cancels. On cancel the saved values are restored. In either case it signals a
 * design-time change and returns null.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
	public class ApiControlEditor : UITypeEditor
	{
		public ApiControlEditor()
		{
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Modal makes the property grid show an ellipsis button that calls EditValue.
			System.Drawing.Design.UITypeEditorEditStyle result = System.Drawing.Design.UITypeEditorEditStyle.Modal;
			return result;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			ApiControlDialog editor = new ApiControlDialog();
			ApiControl ctrlItem = (ApiControl)context.Instance;
			string setupClassName = ctrlItem.ControlClassName;
			string setupAssemblyName = ctrlItem.ControlAssemblyName;
			string setupNamespace = ctrlItem.ControlClassNamespace;
			// The loop repeats only when OK leaves an IValidatableControl invalid; the error is
			// shown and the dialog is reopened.
			while (true)
			{
				editor.Init(ctrlItem);
				if (editor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					if (!(ctrlItem is IValidatableControl))
					{
						break;
					}
					IValidatableControl validatable = ctrlItem;
					if (!validatable.IsValidControl)
					{
						System.Windows.Forms.MessageBox.Show(validatable.FormattedErrorMessage, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						continue;
					}
					break;
				}
				// Reached only when the dialog did not return OK, so cancelling undoes any values
				// written during an earlier rejected OK.
				ctrlItem.ControlClassName = setupClassName;
				ctrlItem.ControlAssemblyName = setupAssemblyName;
				ctrlItem.ControlClassNamespace = setupNamespace;
				break;
			}
			// Null is returned in every case; the edit takes effect through the ApiControl's
			// properties, not through the return value.
			object result = null;
			ctrlItem.DesignTimePropertyChanged();
			return result;
		}
	}
}
