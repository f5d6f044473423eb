/*
 * Edits one highlight entry of a dialog in a modal form. ShowDialog(dialog, highlightItem) fills
 * the combo box with database objects, wraps a validator that holds a working copy of the filter,
 * binds the text box to it and shows the form. Save writes the combo text and the filter back to
 * the entry only when the wrapper reports it valid. The SQL assistant button round-trips the
 * filter through a full select statement. The button handlers rely on fields that only
 * ShowDialog(dialog, highlightItem) sets, so that overload must be the one used.
 */
namespace Autodesk.Map.IM.Forms.Designer
{
    using global::System;
    using global::System.Diagnostics;
    using global::Autodesk.Map.IM.Data;
    using global::Autodesk.Map.IM.Data.DataValidation;
    using global::Autodesk.Map.IM.Data.Doc.Forms;
    using global::Autodesk.Map.IM.Data.Provider;
    using global::Autodesk.Map.IM.Data.Tools;
    using global::Autodesk.Map.IM.Forms.Desktop;
    using global::Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
    using global::Autodesk.Map.IM.SqlSheet;
    using global::Autodesk.Map.IM.Tools;
    using global::Autodesk.Map.IM.Tools.DataValidation;
    using global::Autodesk.Map.IM.Config;
    using Dialog = global::Autodesk.Map.IM.Forms.Dialog;
    using Tools = global::Autodesk.Map.IM.Forms.Tools;

    public partial class HighlightRelatedEdit
    {
        public HighlightRelatedEdit()
        {
            this.InitializeComponent();
            // The DPI helper takes its argument by ref, which a property cannot be, so the
            // provider goes through a local and is assigned back.
            global::System.Windows.Forms.ErrorProvider errorProviderHighlightRelated = ErrorProviderHighlightRelated;
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProviderHighlightRelated);
            ErrorProviderHighlightRelated = errorProviderHighlightRelated;
        }

        public global::System.Windows.Forms.DialogResult ShowDialog(Dialog dialog, DialogHighlight highlightItem)
        {
            mDialog = dialog;
            mHighlightItem = highlightItem;

            mDialog.ConnectionTools.FillList(ComboBox1, FillStyleSimple.DBObjects);
            // With no stored feature class the first listed object is preselected, if the list has
            // any; otherwise the stored name is put into the combo text.
            if (string.IsNullOrEmpty(highlightItem.HighlightFeatureClass))
            {
                if (ComboBox1.Items.Count > 0)
                    ComboBox1.SelectedIndex = 0;
            }
            else
                ComboBox1.Text = highlightItem.HighlightFeatureClass;
            // The validator copies the filter, so typing changes only this copy until Save writes
            // it back; Cancel leaves the entry untouched.
            mHighlightRelatedEditWrapper = new DynamicValidationBaseNotifyWrapper<HighlightRelatedEditValidator>(
                new HighlightRelatedEditValidator(mDialog, mHighlightItem));

            // The text box limit follows the filter column's length, falling back to 0 when the
            // column reports no length.
            TextBox1.MaxLength = AttributeCache.GetAttribute(mDialog.Connection, "TB_GN_DIALOG_HIGHLIGHT", "HIGHLIGHT_FILTER").GetMaxLength() ?? 0;
            
            // OnPropertyChanged pushes every keystroke into the wrapper, so the error provider and
            // Save always see the current text.
            TextBox1.DataBindings.Add(
                "Text",
                mHighlightRelatedEditWrapper,
                ReflectionUtilities.GetPropertyName<HighlightRelatedEditValidator, string>(
                    highlightRelatedEditVal => highlightRelatedEditVal.HighlightFilter),
                    false,
                    global::System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            ErrorProviderHighlightRelated.DataSource = mHighlightRelatedEditWrapper;
            return ShowDialog();
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            if (mHighlightRelatedEditWrapper.IsValid)
            {
                mHighlightItem.HighlightFeatureClass = ComboBox1.Text;
                mHighlightItem.HighlightFilter = mHighlightRelatedEditWrapper.WrappedObject.HighlightFilter;
                DialogResult = global::System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                global::Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(
                    this,
                    mHighlightRelatedEditWrapper.Error,
                    TaskDialogButtons.OK,
                    TaskDialogIcons.Warning);
                // Resetting the result overrides ButtonSave's designer-set OK result, which keeps
                // the form open after the warning.
                DialogResult = global::System.Windows.Forms.DialogResult.None;
            }
        }

        private void ButtonSqlAssistent_Click(object sender, EventArgs e)
        {
            SqlAssistent sqlAssistent = new SqlAssistent(mDialog.Connection);
            // The assistant edits a full query, so the filter is wrapped in one, e.g. class PIPE
            // and filter "ID=1" give "select fid from PIPE where ID=1".
            sqlAssistent.SqlStatement = "select fid from " + ComboBox1.Text + " where " + mHighlightRelatedEditWrapper.WrappedObject.HighlightFilter;
            Tools.AddParameters(sqlAssistent, mDialog);
            if (sqlAssistent.ShowDialog() == global::System.Windows.Forms.DialogResult.OK)
            {
                string right = "";
                string sqlStatement = sqlAssistent.SqlStatement;
                // Only the text after " where " is kept; setting TextBox1 then reaches the
                // validator through the data binding.
                Tools.StrSplit(ref sqlStatement, ref right, " where ");
                sqlAssistent.SqlStatement = sqlStatement;
                TextBox1.Text = right;
            }
        }

        /// <summary>
        /// Exposes the connection alongside the filter so that the validation rules attached to the
        /// wrapped object can reach the database.
        /// </summary>
        internal class HighlightRelatedEditValidator: IExposeConnection
        {
            private Dialog mDialog;
            private string mHighlightFilter;

            public HighlightRelatedEditValidator(Dialog dialog, DialogHighlight highlightItem)
            {
                if (dialog == null)
                {
                    throw new ArgumentNullException(nameof(dialog));
                }

                if (highlightItem == null)
                {
                    throw new ArgumentNullException(nameof(highlightItem));
                }

                mDialog = dialog;
                mHighlightFilter = highlightItem.HighlightFilter;
            }

            /// <summary>
            /// Applies the validation rules declared for DialogHighlight.HighlightFilter to this
            /// copy of the filter.
            /// </summary>
            [UnderlyingLayerValidationRule(
                typeof(DialogHighlight),
                nameof(HighlightFilter))]
            public string HighlightFilter
            { 
                get
                {
                    return mHighlightFilter;
                }
                set
                {
                    mHighlightFilter = value;
                }
            }

            public Connection Connection
            {
                get
                {
                    return this.mDialog.Connection;
                }
            }
        }
    }
}
