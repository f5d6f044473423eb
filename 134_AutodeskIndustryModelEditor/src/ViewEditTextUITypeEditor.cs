/*
 * Lets a property grid edit a value in ViewEditTextDialog, titled with the property's display name
 * and filled with the value's ToString text.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Autodesk.IndustryModelEditor
{
    public class ViewEditTextUITypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            using (ViewEditTextDialog form = new ViewEditTextDialog())
            {
                form.Text = context.PropertyDescriptor.DisplayName;
                if (value != null)
                    form.ContentText = value.ToString();
                // Cancel returns the original value unchanged; OK returns the edited text as a
                // string.
                if (form.ShowDialog() == DialogResult.Cancel)
                    return value;
                return form.ContentText;
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(
            ITypeDescriptorContext context)
        {
            // Modal style makes the grid show a button that opens this dialog.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
