/*
 * Property-grid editor that opens ReferenceDialog modally for the Reference owning the property
 * and edits that object in place. It snapshots the five reference fields first. It re-shows the
 * dialog while the object reports itself invalid after OK. On Cancel it writes the snapshot back,
 * because each OK has already changed the object.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using ProductInfo = Autodesk.Map.IM.Config.ProductInfo;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    /// <summary>
    ///Ading an bediting the Attribute guide 
    /// when you push the ... button in the Attributeproperty in the dialog designer
    /// </summary>
    public class ReferenceEditor : UITypeEditor
    {
        public ReferenceEditor() : base()
        {
        }

        /// <summary>
        /// Modal style makes the property grid offer the ... button that leads to EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            var modalEditor = UITypeEditorEditStyle.Modal;
            return modalEditor;
        }

        /// <summary>
        /// All changes are made on context.Instance; the incoming value is ignored, and null is
        /// returned instead of a new value.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var editorDialog = new ReferenceDialog();

            var writeBack = (Reference)context.Instance;
            string detailTable = writeBack.DetailTable;
            string detailFieldName = writeBack.DetailFieldName;
            string detailFilter = writeBack.DetailFilter;
            string masterFieldName = writeBack.MasterFieldName;
            string detailDocument = writeBack.DetailDocument;

            // The loop exits only through break, on a valid OK or on Cancel. An invalid OK shows
            // the error, and continue re-runs Init and the dialog on the same form instance.
            do
            {
                editorDialog.Init((Reference)context.Instance);
                if (editorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (writeBack is IValidatableControl)
                    {
                        IValidatableControl writeBackDisable = writeBack;
                        if (!writeBackDisable.IsValidControl)
                        {
                            System.Windows.Forms.MessageBox.Show(writeBackDisable.FormattedErrorMessage, ProductInfo.CurrentProductName,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            continue;
                        }
                    }
                    break;
                }
                else
                {
                    // Restores the snapshot, undoing values written by earlier OK presses that
                    // failed validation.
                    writeBack.DetailTable = detailTable;
                    writeBack.DetailFieldName = detailFieldName;
                    writeBack.DetailFilter = detailFilter;
                    writeBack.MasterFieldName = masterFieldName;
                    writeBack.DetailDocument = detailDocument;
                    break;
                }
            }
            while (true);

            return null;
        }
    }
}
