/*
 * Edits a Formula through a modal FormulaDialog opened on the instance shown in the property grid.
 * If the user presses OK while the Formula is an IValidatableControl that reports itself invalid,
 * its error message is shown and the dialog opens again. Any other outcome ends the loop. Resource
 * is then restored to its earlier value and null is returned.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    public class FormulaEditor : UITypeEditor
    {
        public FormulaEditor()
            : base()
        {

        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override System.Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            int res;
            FormulaDialog fd = new FormulaDialog();
            Formula u;

            u = (Formula)context.Instance;
            // Read before the loop so the value can be written back after the dialog, whatever the
            // dialog changed.
            string saveRes = u.Resource;

            while (true)
            {
                fd.Init((Formula)context.Instance);
                res = (int)fd.ShowDialog();
                if (res == (int)DialogResult.OK)
                {
                    if (u is IValidatableControl)
                    {
                        IValidatableControl v = (IValidatableControl)u;
                        if (!v.IsValidControl)
                        {
                            MessageBox.Show(v.FormattedErrorMessage, Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            continue;
                        }
                    }
                    break;
                }
                else
                    break;
            }

            u.Resource = saveRes;

            return null;
        }
    }
}
