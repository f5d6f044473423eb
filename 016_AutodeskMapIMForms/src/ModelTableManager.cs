/*
 * Links a feature dialog to its model feature class. For a calling dialog, it finds the model
 * class's dialog and opens it as a grid picker. It also copies the attribute values of a chosen
 * model feature into a target dialog's controls. The model dialog is looked up by the model
 * feature class name in the calling dialog's document. Its combo boxes are filled by a plug-in
 * method called through reflection.
 */
namespace Autodesk.Map.IM.Forms;

public class ModelTableManager
{
    public ModelTableManager()
    {
    }

    public void OpenModelDialog(Dialog callingDialog)
    {
        Dialog modelDialog;
        modelDialog = ModelDialog(callingDialog);
        if ((modelDialog != null))
        {
            // Records the calling dialog as opener. Grid mode and hidden tab pages are set only
            // after Show, so the model dialog appears as a table without tabs.
            modelDialog.Opener = callingDialog;
            modelDialog.Show("");
            modelDialog.GridMode = true;
            modelDialog.TabPages.Visible = false;
            // Script aufrufen für das Setzen der Combo-Box-Inhalte:
            Autodesk.Map.IM.Forms.PlugIn modelDialogPlugIn;
            // The plug-in is looked up by its full name; if it is not found, the combo boxes are
            // left as they are.
            modelDialogPlugIn = modelDialog.PlugIns.Item("Autodesk.Map.IM.Forms.Basis.ModelDialogFlyIn");
            if ((modelDialogPlugIn != null))
            {
                // InitComboBoxes is called by name with no arguments and its return value is
                // ignored, so no compile-time reference to the plug-in type is needed.
                modelDialogPlugIn.PlugInObject.GetType().InvokeMember("InitComboBoxes", System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.IgnoreReturn, null, modelDialogPlugIn.PlugInObject, new object[] { }, System.Globalization.CultureInfo.CurrentCulture);
            }
        }

    }

    /// <summary>
    /// Returns null unless the calling dialog has a feature class whose model feature class ID is
    /// set and positive. In that case the dialog is looked up in the calling document by the model
    /// class name, and that lookup may also give null.
    /// </summary>
    private Autodesk.Map.IM.Forms.Dialog ModelDialog(Autodesk.Map.IM.Forms.Dialog callingDialog)
    {
        Dialog model = null;

        if (callingDialog.FeatureClass != null)
        {
            if ((callingDialog.FeatureClass.ModelFeatureClassID.HasValue))
            {
                if (callingDialog.FeatureClass.ModelFeatureClassID.Value > 0) //versichert, dass Dialog und Modell zugeordnet sind
                {
                    string modelName = callingDialog.FeatureClass.ModelFeatureClass.Name;
                    model = callingDialog.Document.Dialogs.Item(modelName);
                }
            }
        }

        return model;
    }

    /// <summary>
    /// Copies the non-system attributes of the model feature with ID fidModel into the dialog's
    /// controls of the same name; attributes with no matching control are skipped.
    /// </summary>
    public void ApplyModel(Dialog dialog, long fidModel)
    {
        if (dialog.FeatureClass != null && dialog.FeatureClass.ModelFeatureClass != null)
        {
            // A dialog with no record is first switched to its default mode, so that the mode
            // check below can pass.
            if (dialog.Mode == DialogMode.NoRecord)
            {
                dialog.Mode = (DialogMode)dialog.DefaultMode;
            }
            // Only these five modes receive values; in any other mode the dialog is left
            // unchanged.
            if (dialog.Mode == DialogMode.Edit | dialog.Mode == DialogMode.AddNew
                | dialog.Mode == DialogMode.GlobalUpdate | dialog.Mode == DialogMode.ReferenceRecord | dialog.Mode == DialogMode.Filter)
            {
                Autodesk.Map.IM.Data.Feature model = dialog.FeatureClass.ModelFeatureClass.GetFeature(fidModel);
                if (model != null)
                {
                    foreach (Autodesk.Map.IM.Data.Attribute attr in model.Attributes)
                    {
                        if (!attr.IsSystemAttribute)
                        {
                            if (dialog.Controls.Contains(attr.Name))
                            {
                                Autodesk.Map.IM.Forms.DialogControls.Control ctrl = dialog.Controls.Item(attr.Name);
                                // Both the model attribute and the control's column must be
                                // non-system, so system columns of the dialog are never
                                // overwritten.
                                if (!ctrl.ColumnDefinition.IsSystemAttribute)
                                {
                                    try
                                    {
                                        // Appending an empty string turns the attribute value into
                                        // a string, and a null value becomes an empty string.
                                        ctrl.Value = (attr.Value + "");//+ wird für Auto-Konvertierung in Strings gebraucht!?!?
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // A failed assignment shows a message with the value and
                                        // the exception text, then the loop goes on with the next
                                        // attribute.
                                        dialog.ApplicationObject.MessageBox(string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.CanNotCopyValueOfAttribute, attr.Value) + "\r\n" + ex.Message);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }


}
