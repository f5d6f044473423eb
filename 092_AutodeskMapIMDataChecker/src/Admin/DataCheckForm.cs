/*
 * Lets the user create or edit a data check. An existing DataCheck passed in fills the fields, and
 * the parent combo box and row-level-security radios are filled on Load from the connection; after
 * OK the caller reads the results back through the read-only properties. While the statement box
 * is empty it shows a gray hint, which the Enter and Leave handlers swap in and out, and which
 * CheckStmt and TextChanged treat as no statement. OK checks the field lengths, checks name
 * uniqueness for new checks and runs the optional delegate from SetSqlExecuteDelegate before
 * closing.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.SqlSheet;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Resources = Autodesk.Map.IM.DataChecker.Properties.Resources;

namespace Autodesk.Map.IM.DataChecker.Admin
{
    public partial class DataCheckForm : Form
    {

        /// <summary>
        /// Stays null when only the parameterless constructor runs; InitRLSSettingRadio checks for
        /// that case.
        /// </summary>
        private readonly TBConnection connection;
        /// <summary>
        /// Null means a new check is being created; it decides whether the name must be unique,
        /// which checks leave the parent list and whether the RLS radios get defaults.
        /// </summary>
        private readonly DataCheck dataCheck;
        /// <summary>
        /// -1 means no parent is preselected; the editing constructor maps a null ParentDataCheckID
        /// to -1.
        /// </summary>
        private readonly long parentDataCheckId;
        /// <summary>
        /// The hint is compared by exact equality in several handlers, so carriage returns are
        /// stripped once here to keep those comparisons working on plain "\n" line breaks.
        /// </summary>
        private readonly string DEFAULT_STATEMENT_HINT = Resources.DefaultStatementHint.Replace("\r", "");
        /// <summary>
        /// Optional action run by btnOK_Click after all validation passes; a ValueTooLargeException
        /// from it keeps the dialog open.
        /// </summary>
        private Action sqlExecute;

        /// <summary>
        /// Create a new dataCheck form
        /// </summary>
        public DataCheckForm()
        {
            InitializeComponent();
            this.Icon = Icons.GetWindowIcon("CheckDataRelationship16");
            pnlAdvancedOptions.ExpandImage = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.GetIconAsImage("ExpanderSwitch15");           
            pnlAdvancedOptions.CollapseImage = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.GetIconAsImage("ExpanderSwitch7");            
            // Every constructor chain starts with the hint in gray; the editing constructor
            // replaces it only for a non-empty statement.
            sctbCheckStmt.Text = DEFAULT_STATEMENT_HINT;
            sctbCheckStmt.ForeColor = SystemColors.GrayText;
        }

        /// <summary>
        /// Create a new dataCheck form
        /// </summary>
        /// <param name="connection">Represents a connection to a database</param>
        /// <param name="parentDataCheckId">ID of the parent datacheck that the new datacheck will be assigned to</param>
        public DataCheckForm(TBConnection connection, long parentDataCheckId)
            : this()
        {
            // The chained parameterless constructor has already built the controls, so only the
            // fields are stored here.
            this.connection = connection;
            this.parentDataCheckId = parentDataCheckId;
        }

        /// <summary>
        /// Create a new dataCheck form
        /// </summary>
        /// <param name="connection">Represents a connection to a database</param>
        /// <param name="dataCheck">The datacheck to edit</param>
        public DataCheckForm(TBConnection connection, DataCheck dataCheck)
            : this(connection, dataCheck.ParentDataCheckID ?? -1L)
        {
            // Runs after both chained constructors, so the values assigned here override their
            // defaults.
            this.dataCheck = dataCheck;
            tbxName.Text = dataCheck.Name;
            tbxDescription.Text = dataCheck.Description;
            if (!string.IsNullOrEmpty(dataCheck.DataCheckSqlStatement))
            {
                sctbCheckStmt.ForeColor = SystemColors.WindowText;
                sctbCheckStmt.Text = dataCheck.DataCheckSqlStatement;
            }

            // Both radios are set explicitly so they always agree with the stored WithoutRLS
            // value.
            rbtWithoutRLS.Checked = dataCheck.WithoutRLS;
            rbtStandard.Checked = !rbtWithoutRLS.Checked;
            cbxActive.Checked = dataCheck.Active;
            tbxModuleName.Text = dataCheck.ModuleName;
        }

        /// <summary>
        /// Get DataCheck name
        /// </summary>
        public string DataCheckName
        {
            get { return this.tbxName.Text; }
        }

        /// <summary>
        /// Get ParentDataCheck
        /// </summary>
        public DataCheck ParentDataCheck
        {
            get
            {
                // The "as" cast returns null for the blank string entry or when nothing is
                // selected, which means no parent.
                return this.cmbParentCheck.SelectedItem as DataCheck;
            }
        }

        /// <summary>
        /// Get description of the Datacheck
        /// </summary>
        public string Description
        {
            get { return tbxDescription.Text; }
        }

        /// <summary>
        /// Get statement of the Datacheck
        /// </summary>
        public string CheckStmt
        {
            get
            {
                // Returns an empty string while the gray hint is shown, so callers never get the
                // hint text as SQL.
                if (sctbCheckStmt.Text.Equals(DEFAULT_STATEMENT_HINT))
                {
                    return string.Empty;
                }

                return sctbCheckStmt.Text;
            }
        }

        /// <summary>
        /// Get Module Name of the Datacheck 
        /// </summary>
        public string ModuleName
        {
            get { return tbxModuleName.Text; }
        }

        /// <summary>
        /// Get whether without active Row-Level-Setting are true or false
        /// </summary>
        public bool WithoutRLS
        {
            get { return rbtWithoutRLS.Checked; }
        }

        /// <summary>
        /// Get whether Active value is true or false
        /// </summary>
        public bool Active
        {
            get { return cbxActive.Checked; }
        }

        /// <summary>
        /// Initial the ParentCheckComboBox
        /// </summary>
        private void InitParentCheckCombobox()
        {
            // Blank first entry lets the user choose no parent.
            cmbParentCheck.Items.Add("");            

            ICollection<DataCheck> childDataChecks = null;
            if (dataCheck != null)
            {
                childDataChecks = dataCheck.GetAllChildDataChecks(true);
            }

            foreach (DataCheck item in connection.DataChecks)
            {
                // Leaves out the edited check and its children so a check cannot become its own
                // ancestor; editing A with child B lists neither A nor B. For a new check every
                // check is listed.
                if (dataCheck == null || (dataCheck.ID != item.ID && !childDataChecks.Contains(item)))
                {
                    cmbParentCheck.Items.Add(item);
                }
            }

            // The parent is looked up by id; the selection takes effect only if that DataCheck is
            // among the items added above.
            if (parentDataCheckId != -1)
            {
                DataCheck parentDataCheck = connection.DataChecks[parentDataCheckId];
                cmbParentCheck.SelectedItem = parentDataCheck;
            }
        }

        /// <summary>
        /// Initial the RLS setting radio
        /// </summary>
        private void InitRLSSettingRadio()
        {
            if (connection != null)
            {
                bool supportsJobs = connection.SupportsJobs;
                // The RLS choice is hidden entirely when the connection has no job support.
                gbxRowLevelSecurity.Visible = supportsJobs;
                rbtStandard.Visible = supportsJobs;
                rbtWithoutRLS.Visible = supportsJobs;
                // Only new checks get a default: WithoutRLS is checked when jobs are not
                // supported; an edited check keeps its stored setting.
                if (dataCheck == null)
                {
                    rbtWithoutRLS.Checked = !supportsJobs;
                    rbtStandard.Checked = !rbtWithoutRLS.Checked;
                }
            }
        }

        #region events

        /// <summary>
        /// Determines the event handling of the Load of DataCheckEditor form 
        /// </summary>
        private void DataCheckForm_Load(object sender, EventArgs e)
        {
            // Runs on Load rather than in a constructor because connection, dataCheck and
            // parentDataCheckId are only set after the chained constructors finish.
            InitParentCheckCombobox();
            InitRLSSettingRadio();
        }

        /// <summary>
        /// Raises the Click event of the btnCheckStmt
        /// </summary>
        private void btnCheckStmt_Click(object sender, EventArgs e)
        {
            // A name is filled in so the temporary check has one even when the user has not typed
            // it yet.
            string datacheckname = DataCheckName;
            if (string.IsNullOrEmpty(datacheckname))
            {
                datacheckname = "temporary datacheck";
            }

            // Only name, description, statement and RLS setting are copied; module name and Active
            // do not affect the syntax check.
            DataCheck check = new DataCheck(connection) { Name = datacheckname };
            check.Description = Description;
            check.DataCheckSqlStatement = CheckStmt;
            check.WithoutRLS = rbtWithoutRLS.Checked;
            try
            {
                // Syntax errors arrive as DataCheckFailedException and are shown as an error;
                // other exceptions are not caught here.
                check.CheckSyntax(true);
                MessageBox.Show(Resources.CheckStmtIsCorrect, Resources.MessageBoxTitle);
            }
            catch (DataCheckFailedException exc)
            {
                MessageBox.Show(exc.Message, Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the Enter event of sctb_CheckStmt control.
        /// </summary>
        private void sctb_CheckStmt_Enter(object sender, EventArgs e)
        {
            // Clears the hint on focus so the user starts typing into an empty box in normal
            // color.
            if (sctbCheckStmt.Text.Equals(DEFAULT_STATEMENT_HINT))
            {
                sctbCheckStmt.Text = "";
                sctbCheckStmt.ForeColor = SystemColors.WindowText;
            }
        }

        /// <summary>
        /// Handles the Leave event of sctb_CheckStmt control.
        /// </summary>
        private void sctb_CheckStmt_Leave(object sender, EventArgs e)
        {
            // Restores the gray hint when the user leaves the box empty.
            if (string.IsNullOrEmpty(sctbCheckStmt.Text))
            {
                sctbCheckStmt.Text = DEFAULT_STATEMENT_HINT;
                sctbCheckStmt.ForeColor = SystemColors.GrayText;
            }
        }

        private void btnSqlAssistant_Click(object sender, EventArgs e)
        {
            SqlAssistent sqlAssistent = new SqlAssistent(this.connection);
            // CheckStmt hands the assistant an empty string instead of the hint.
            sqlAssistent.SqlStatement = this.CheckStmt;
            if (sqlAssistent.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Assigning Text raises TextChanged, which updates the enabled state of
                // btnCheckStmt.
                sctbCheckStmt.Text = sqlAssistent.SqlStatement;
            }
        }

        private void sctbCheckStmt_TextChanged(object sender, EventArgs e)
        {
            string sqlStmt = sctbCheckStmt.Text;
            // The check button is enabled only for real statement text, never for empty text or
            // the hint.
            if (string.IsNullOrEmpty(sqlStmt) || sqlStmt.Equals(DEFAULT_STATEMENT_HINT))
            {
                btnCheckStmt.Enabled = false;
            }
            else
            {
                btnCheckStmt.Enabled = true;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Each failed check shows a message and returns without setting DialogResult, so the
            // dialog stays open; for example a 256-character name is rejected by the 255 limit.
            if (string.IsNullOrEmpty(tbxName.Text))
            {
                MessageBox.Show(string.Format(Resources.ValidationFailed, lblName.Text), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (tbxName.Text.Length > 255)
            {
                MessageBox.Show(string.Format(Resources.ValidationFailedTooLong, lblName.Text, 255), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!string.IsNullOrEmpty(tbxDescription.Text))
            {
                if (tbxDescription.Text.Length > 255)
                {
                    MessageBox.Show(string.Format(Resources.ValidationFailedTooLong, lblDescription.Text, 255), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // Uniqueness is checked only when creating; editing does not look for other checks
            // with the same name.
            if (dataCheck == null)
            {
                // create new just check for double names
                if (this.connection.DataChecks.Contains((string)tbxName.Text))
                {
                    MessageBox.Show(Resources.DataCheckNameIsNotUnique, Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            if (tbxModuleName.Text.Length > 255)
            {
                MessageBox.Show(string.Format(Resources.ValidationFailedTooLong, lblModuleName.Text, 255), Resources.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Runs only after every field check passes; a ValueTooLargeException aborts the close
            // without a message here.
            if (sqlExecute != null)
            {
                try
                {
                    sqlExecute();
                }
                catch (ValueTooLargeException)
                {
                    return;
                }
            }

            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Must be set before OK is clicked to take part; a later call replaces the earlier
        /// delegate.
        /// </summary>
        internal void SetSqlExecuteDelegate(Action func)
        {
            sqlExecute = func;
        }
        #endregion
    }
}
