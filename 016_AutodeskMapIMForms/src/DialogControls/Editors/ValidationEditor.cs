/*
 * Property-grid editor that opens ValidationDialog modally for the control being edited. It keeps
 * reopening the dialog until the control accepts the entered validation or the user cancels.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    public class ValidationEditor : UITypeEditor
    {
        public ValidationEditor() : base() { }
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Indicates that this editor can display a Form-based interface
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Returns null on every path; the dialog writes its results straight onto the control.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ValidationDialog objForm = new ValidationDialog();
            Control objCtrl = (Control)context.Instance;

            // Saved so that a cancel can undo anything OK or Check wrote during earlier passes.
            String sValidationCode = objCtrl.ValidationCode;
            String sValidationMessage = objCtrl.ValidationMessage;

            // show validation dialog untill user click Cancel or a correct value is input.
            while (true)
            {
                objForm.Init(objCtrl);
                if (objForm.ShowDialog() != DialogResult.OK)
                {
                    break;
                }
                // A control that does not implement IValidatableControl is accepted after any OK.
                // A control that does and is invalid gets an error box, and the loop shows the
                // dialog again.
                if (!(objCtrl is IValidatableControl) || ((IValidatableControl)objCtrl).IsValidControl)
                {
                    return null;
                }
                MessageBox.Show(((IValidatableControl)objCtrl).FormattedErrorMessage, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            objCtrl.ValidationCode = sValidationCode;
            objCtrl.ValidationMessage = sValidationMessage;
            return null;
        }
    }
}
