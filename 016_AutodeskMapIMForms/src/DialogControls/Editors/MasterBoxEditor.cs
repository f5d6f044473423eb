/*
 * Provides the logic for the dialog that edits a MasterBox's master/detail link, plus the
 * property-grid editor that opens it. Init copies seven properties of the box into the dialog's
 * controls. The drop-down handlers load table and column names through the owning dialog's
 * ConnectionTools. OK writes the values straight back into the box, so MasterBoxEditor snapshots
 * them first and restores them if the user cancels. The editor reopens the dialog until the box
 * passes validation or the user cancels.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
  internal partial class MasterBoxDialog
  {
    private System.Data.DataTable mDetailAllSysTables;
    private System.Data.DataTable mDetailAllFields;
    /// <summary>
    /// The box being edited; cmb_OK_Click writes into it directly, not into a copy.
    /// </summary>
    private MasterBox mCtrlItem;
    /// <summary>
    /// The box's owning dialog, which supplies Controls, ConnectionTools and ApplicationObject;
    /// every handler uses it, so Init must run before the form is shown.
    /// </summary>
    private Dialog mDialog;
    /// <summary>
    /// The combos hold no items at this point, so setting Text only displays the stored names until
    /// the user drops a list down.
    /// </summary>
    public void Init(MasterBox value)
    {
      mCtrlItem = value;
      mDialog = value.Dialog;
      mDialog.Document.LocateForm(this, false);

      // Runs first because its candidate list and detail selection are what
      // ListDetailControl_SelectedIndexChanged uses to fill TextDetailTable, the only place that
      // text box is set.
      InitControlList();
      ListDetailFieldname.Text = mCtrlItem.DetailFieldName;
      listMasterList.Text = mCtrlItem.MasterList;
      listMasterOrderBy.Text = mCtrlItem.MasterOrderBy;
      listMasterFieldname.Text = mCtrlItem.MasterFieldName;
      listMasterTable.Text = mCtrlItem.MasterTable;
      TextMasterFilter.Text = mCtrlItem.MasterFilter;
    }

    /// <summary>
    /// Lists the dialog's other ComboBox and MasterBox controls as detail controls and shows the
    /// box's own detail control.
    /// </summary>
    private void InitControlList()
    {
      ListDetailControl.Items.Clear();
      foreach (Control c in mDialog.Controls)
      {
        // Skipping the edited box keeps it from being offered as its own detail control.
        if ((c is ComboBox || c is MasterBox) && !ReferenceEquals(c, mCtrlItem))
        {
          ListDetailControl.Items.Add(c.Name);
        }
      }
      ListDetailControl.Text = mCtrlItem.DetailControl;
    }

    /// <summary>
    /// Shows the detail table for the selected control, taken from a ComboBox's DetailTable or a
    /// MasterBox's MasterTable; the first name match wins, and with no match the text is left
    /// unchanged.
    /// </summary>
    private void ListDetailControl_SelectedIndexChanged(object sender, EventArgs e)
    {
      foreach (Control c in mDialog.Controls)
      {
        if (c is ComboBox)
        {
          // The false argument makes this a binary, case-sensitive comparison of the item with the
          // control name.
          if (Operators.ConditionalCompareObjectEqual(ListDetailControl.SelectedItem, c.Name, false))
          {
            TextDetailTable.Text = ((ComboBox)c).DetailTable;
            return;
          }
        }
        else if (c is MasterBox)
        {
          if (Operators.ConditionalCompareObjectEqual(ListDetailControl.SelectedItem, c.Name, false))
          {
            TextDetailTable.Text = ((MasterBox)c).MasterTable;
            return;
          }
        }
      }
    }
    /// <summary>
    /// All seven values are written before the check below, so a type mismatch only informs the
    /// user and never blocks or rolls back the change.
    /// </summary>
    private void cmb_OK_Click(object sender, EventArgs e)
    {
      mCtrlItem.DetailControl = ListDetailControl.Text;
      mCtrlItem.DetailFieldName = ListDetailFieldname.Text;
      mCtrlItem.MasterList = listMasterList.Text;
      mCtrlItem.MasterOrderBy = listMasterOrderBy.Text;
      mCtrlItem.MasterFieldName = listMasterFieldname.Text;
      mCtrlItem.MasterTable = listMasterTable.Text;
      mCtrlItem.MasterFilter = TextMasterFilter.Text;

      // Check if field exists on both sides:
      if (Operators.CompareString(mCtrlItem.MasterTable, "", false) > 0 & Operators.CompareString(mCtrlItem.MasterFieldName, "", false) > 0 && Operators.CompareString(this.TextDetailTable.Text, "", false) > 0 & Operators.CompareString(mCtrlItem.DetailFieldName, "", false) > 0 && mDialog.ConnectionTools.ObjectExists(mCtrlItem.MasterTable, mCtrlItem.MasterFieldName) && mDialog.ConnectionTools.ObjectExists(TextDetailTable.Text, mCtrlItem.DetailFieldName))
      {
        // Check Datatype
        DataType MasterType = mDialog.ConnectionTools.GetDataType(mCtrlItem.MasterTable, mCtrlItem.MasterFieldName);
        DataType DetailType = mDialog.ConnectionTools.GetDataType(TextDetailTable.Text, mCtrlItem.DetailFieldName);
        // Reached only when all four names are non-empty and both columns exist; for example, a
        // master Integer column paired with a detail String column shows the message, but the
        // values stay saved.
        if (MasterType != DetailType)
        {
          Microsoft.VisualBasic.Interaction.MsgBox(Autodesk.Map.IM.Forms.My.Resources.Resources.UseSameDatatype, MsgBoxStyle.Information, Autodesk.Map.IM.Forms.My.Resources.Resources.Information);
        }
      }
      // OK is returned even after the mismatch message.
      DialogResult = System.Windows.Forms.DialogResult.OK;
      Close();
    }
    private void cmb_Cancel_Click(object sender, EventArgs e)
    {
      DialogResult = System.Windows.Forms.DialogResult.Cancel;
      Close();
    }
    private void listMasterTable_DropDown(object sender, EventArgs e)
    {
      // The table list is filled only on the first drop-down; later drops reuse it.
      if (listMasterTable.Items.Count == 0)
      {
        mDialog.ConnectionTools.FillList(listMasterTable, FillStyleSimple.DBTables);
      }
    }

    /// <summary>
    /// The master field, list and order-by combos all read columns of the table currently typed or
    /// chosen in listMasterTable.
    /// </summary>
    private void listMasterFieldname_DropDown(object sender, EventArgs e)
    {
      FillMasterFieldCombo(listMasterFieldname);
    }

    private void listMasterList_DropDown(object sender, EventArgs e)
    {
      FillMasterFieldCombo(listMasterList);
    }

    private void listMasterOrderBy_DropDown(object sender, EventArgs e)
    {
      FillMasterFieldCombo(listMasterOrderBy);
    }

    private void ListDetailFieldname_DropDown(object sender, EventArgs e)
    {
      FillDetailFieldCombo(ListDetailFieldname);
    }

    /// <summary>
    /// Clears and refills on every drop-down, so changing the master table updates its columns; on
    /// failure the error text is shown and the list stays empty.
    /// </summary>
    private void FillMasterFieldCombo(System.Windows.Forms.ComboBox Combo)
    {
      try
      {
        Combo.Items.Clear();
        mDialog.ConnectionTools.FillList(Combo, listMasterTable.Text, FillStyle.DBColumns);
      }
      catch (System.Exception ex)
      {
        ProjectData.SetProjectError(ex);
        Microsoft.VisualBasic.Interaction.MsgBox(Information.Err().Description, MsgBoxStyle.ApplicationModal, null);
        ProjectData.ClearProjectError();
      }
    }

    /// <summary>
    /// Reads columns of TextDetailTable, which stays empty until a detail control with a known
    /// table is selected.
    /// </summary>
    private void FillDetailFieldCombo(System.Windows.Forms.ComboBox Combo)
    {
      try
      {
        Combo.Items.Clear();
        mDialog.ConnectionTools.FillList(Combo, TextDetailTable.Text, FillStyle.DBColumns);
      }
      catch (System.Exception ex)
      {
        ProjectData.SetProjectError(ex);
        Microsoft.VisualBasic.Interaction.MsgBox(Information.Err().Description, MsgBoxStyle.ApplicationModal, null);
        ProjectData.ClearProjectError();
      }
    }
    private void ButtonHelp_Click(object sender, EventArgs e)
    {
      ShowHelp();
    }
    
    private void MasterBoxDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      ShowHelp();
    }
    /// <summary>
    /// Shared by the help button and the F1 HelpRequested event.
    /// </summary>
    private void ShowHelp()
    {
      mDialog.ApplicationObject.ShowHelp(Autodesk.Map.IM.Forms.My.Resources.Resources.Help_MasterBoxDialog);
    }
  }
  // ******************************************************************  
  // Inherited from UITypeEditor: Adding editing capability to MasterBox
  // ******************************************************************  
  public class MasterBoxEditor : UITypeEditor
  {
    public MasterBoxEditor()
    {
    }

    /// <summary>
    /// Modal makes the property grid show an ellipsis button that calls EditValue.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal; // Display dialog to modify
    }

    public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      object result = null;

      MasterBoxDialog EditorForm = new MasterBoxDialog();

      MasterBox Box;
      
      // New item to be edited at master-level
      Box = (MasterBox)context.Instance;
      // Snapshot taken because the dialog writes into the box on OK; cancel uses it to undo every
      // edit.
      string PrevDetailControl = Box.DetailControl;
      string PrevDetailFieldName = Box.DetailFieldName;
      string PrevMasterList = Box.MasterList;
      string PrevMasterOrderBy = Box.MasterOrderBy;
      string PrevMasterFieldName = Box.MasterFieldName;
      string PrevMasterTable = Box.MasterTable;
      string PrevMasterFilter = Box.MasterFilter;

      // Each pass calls Init again, so after a validation error the user sees the values they just
      // entered.
      while (true)
      {
        EditorForm.Init((MasterBox)context.Instance);
        if (EditorForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          // Boxes that do not implement IValidatableControl are accepted as soon as OK is pressed.
          if (Box is IValidatableControl)
          {
            if (((IValidatableControl)Box).IsValidControl == false)
            {
              System.Windows.Forms.MessageBox.Show(((IValidatableControl)Box).FormattedErrorMessage, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
              break;
            }
          }
          else
          {
            break;
          }
        }
        else
        {
          // Restores the seven snapshotted properties.
          Box.DetailControl = PrevDetailControl;
          Box.DetailFieldName = PrevDetailFieldName;
          Box.MasterList = PrevMasterList;
          Box.MasterOrderBy = PrevMasterOrderBy;
          Box.MasterFieldName = PrevMasterFieldName;
          Box.MasterTable = PrevMasterTable;
          Box.MasterFilter = PrevMasterFilter;
          break;
        }
      }
      return result;
    }
  }
}
