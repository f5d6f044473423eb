/*
 * Design-time modal editors for the forms configuration. MultiReferenceDialog lists the relations
 * from TB_RELATIONS that touch the edited MultiReference's table as checkable entries and writes
 * the checked ones back to DetailRelations as a comma-separated string. MultiReferenceEditor
 * reopens that dialog until the control validates or the user cancels, restoring the earlier value
 * on cancel. PictureFileNameEditor lets the user pick a file and stores its path, made relative to
 * the control's DefaultDirectory when the file lies under it.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    internal partial class MultiReferenceDialog : Form
    {
        /// <summary>
        /// Init must run before the form is shown, because help, OK and the list contents all
        /// depend on mDialog and mCtrlItem.
        /// </summary>
        public MultiReferenceDialog()
        {
            this.HelpRequested += MultiReferenceDialog_HelpRequested;
            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        private Dialog mDialog;
        private Document mfoundDocItem;
        private MultiReference mCtrlItem;

        public void Init(MultiReference value)
        {
            string fillSql;

            mCtrlItem = value;
            mDialog = mCtrlItem.Dialog;

            mDialog.Document.LocateForm(this, false);
            // Upper-casing matches the UPPER() comparison in the queries, and doubling single
            // quotes keeps the name a valid SQL literal; for example pipe becomes PIPE.
            string tableName = (mDialog.TableName ?? "").ToUpper().Replace("'", "''");
            //form up the list
            fillSql = "select PARENT_COLUMN_NAME||'->'||CHILD_TABLE_NAME||'.'||CHILD_COLUMN_NAME " + " from TB_RELATIONS " + " where UPPER(PARENT_TABLE_NAME)='" + tableName + "'";
            // Relations where this table is the parent are added first, then those where it is the
            // child, so both directions appear as COLUMN->TABLE.COLUMN entries.
            mDialog.Document.ConnectionTools.FillList(ListDetailTables, fillSql);

            fillSql = "select CHILD_COLUMN_NAME||'->'||PARENT_TABLE_NAME||'.'||PARENT_COLUMN_NAME " + " from TB_RELATIONS " + " where UPPER(CHILD_TABLE_NAME)='" + tableName + "'";
            mDialog.Document.ConnectionTools.FillList(ListDetailTables, fillSql);


            //set the selected items:
            string[] selectedItems = Strings.Split(mCtrlItem.DetailRelations, ",", -1, CompareMethod.Binary);
            foreach (string selectedItem in selectedItems)
            {
                // Only stored entries that exactly match a list item get checked; the rest stay
                // unchecked and are dropped when OK rebuilds the value.
                int index = ListDetailTables.Items.IndexOf(selectedItem);
                if (index >= 0)
                {
                    ListDetailTables.SetItemCheckState(index, CheckState.Checked);
                }
            }

        }

        /// <summary>
        /// The result follows list order, not the order of the previous DetailRelations string.
        /// </summary>
        private void cmb_OK_Click(object sender, EventArgs e)
        {
            string sNewLinks = "";
            foreach (object checkedInList in ListDetailTables.CheckedItems)
            {
                sNewLinks = sNewLinks + "," + Conversions.ToString(checkedInList);
            }
            // Each item is prefixed with a comma, so Mid from position 2 removes the leading one:
            // checked A and B give A,B, and nothing checked gives an empty string.
            mCtrlItem.DetailRelations = Strings.Mid(sNewLinks, 2);
            DialogResult = DialogResult.OK;
            Close();
        }
        private void cmb_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void MultiReferenceDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            mDialog.ApplicationObject.ShowHelp(Resources.Help_MultiReferenceDialog);
        }
    }

    /// <summary>
    /// An editor for displaying a special form of editor for multi reference.
    /// </summary>
    /// <remarks></remarks>
    public class MultiReferenceEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// The same form is re-initialised on every pass, so the user edits again after a failed
        /// validation. The value is written straight to the instance's DetailRelations, which is
        /// why null is returned.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            MultiReferenceDialog frm = new MultiReferenceDialog();
            MultiReference ctrlItem = (MultiReference)context.Instance;
            string prevValues = ctrlItem.DetailRelations;
            while (true)
            {
                frm.Init((MultiReference)context.Instance);
                if (frm.ShowDialog() != DialogResult.OK)
                {
                    // prevValues was captured before the first pass, so cancelling after any
                    // number of invalid attempts restores the original value.
                    ctrlItem.DetailRelations = prevValues;
                    break;
                }
                if (ctrlItem is IValidatableControl)
                {
                    IValidatableControl validatable = (IValidatableControl)ctrlItem;
                    if (!validatable.IsValidControl)
                    {
                        MessageBox.Show(validatable.FormattedErrorMessage, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        continue;
                    }
                }
                break;
            }
            return null;
        }
    }

    public class PictureFileNameEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            Control control = (Control)context.Instance;
            string strResourceFilepointer;
            try
            {
                // DefaultDirectory is read by name at runtime. Appending an empty string turns a
                // null result into an empty string, and any failure leaves the path empty.
                strResourceFilepointer = Conversions.ToString(NewLateBinding.LateGet(context.Instance, null, "DefaultDirectory", new object[] { }, null, null, null) + "");
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                strResourceFilepointer = "";
                ProjectData.ClearProjectError();
            }

            // A comparison greater than zero against the empty string simply means a directory was
            // found.
            if (Operators.CompareString(strResourceFilepointer, "", false) > 0)
            {
                openFile.InitialDirectory = strResourceFilepointer;
            }
            openFile.Multiselect = false;
            openFile.Filter = "*.*|*.*|*.bmp|*.bmp|*.jpeg|*.jpeg|*.jpg|*.jpg|*.gif|*.gif";
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                string filename;
                if (Operators.CompareString(strResourceFilepointer, "", false) > 0)
                {
                    // This is a case-insensitive prefix test on the chosen path.
                    if (Operators.CompareString(Strings.Left(openFile.FileName.ToUpper(), Strings.Len(strResourceFilepointer)), strResourceFilepointer.ToUpper(), false) != 0)
                    {
                        filename = openFile.FileName;
                        // The property being edited is set by its descriptor name, using late
                        // binding.
                        NewLateBinding.LateSetComplex(context.Instance, null, context.PropertyDescriptor.Name, new object[] { filename }, null, null, false, false);
                    }
                    else
                    {
                        // The directory prefix is cut off: with C:\Img\ and C:\Img\a.bmp the
                        // stored value is a.bmp, while C:\Img without a trailing separator would
                        // leave \a.bmp.
                        filename = Strings.Mid(openFile.FileName, Strings.Len(strResourceFilepointer) + 1);
                        NewLateBinding.LateSetComplex(context.Instance, null, context.PropertyDescriptor.Name, new object[] { filename }, null, null, false, false);
                    }
                }
                else
                {
                    filename = openFile.FileName;
                    NewLateBinding.LateSetComplex(context.Instance, null, context.PropertyDescriptor.Name, new object[] { filename }, null, null, false, false);
                }
            }
            // This runs even when the file dialog was cancelled.
            control.DesignTimePropertyChanged();
            return null;
        }
    }

}
