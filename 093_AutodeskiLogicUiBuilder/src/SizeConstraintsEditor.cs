/*
 * Lets a property grid edit size constraints in a modal dialog.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder
{
    internal class SizeConstraintsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Returns the dialog's constraints only on OK; cancelling returns the original value, and
        /// a value of any other type reaches the dialog as null.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            using (SizeConstraintsEditorDialog dialog = new(value as SizeConstraintsForEditor))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.SizeConstraints;
                }
            }

            return value;
        }
    }
}
