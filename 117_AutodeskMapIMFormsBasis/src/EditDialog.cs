/*
 * A modal dialog for entering a report's title and choosing a report file, an output format, web
 * and desktop availability and user groups. The constructor that takes a report engine fills the
 * format list with three built-in entries followed by one entry per engine plug-in, then binds the
 * report combo box to the engine's non-private reports sorted by caption. Callers open it through
 * ShowDialog(Dialog), which stores the Dialog whose connection tools the duplicate-title check
 * queries and records the title shown at opening. On OK, an empty title keeps the form open, and a
 * title already present in TB_GN_REPORT must be confirmed by the user. SelectedProperties converts
 * between "Format=..." strings and the format list's selected index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Util.Help;

using Autodesk.Map.IM.Forms.Basis.My.Resources;
using Autodesk.Map.IM.Config;
using JetBrains.Annotations;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Basis
{
	partial class EditDialog
    {
        private System.Windows.Forms.Label _LabelFileName;
        private System.Windows.Forms.Button _ButtonOK;
        private System.Windows.Forms.Button _ButtonCancel;
        private System.Windows.Forms.Label _LabelTitle;
        private System.Windows.Forms.TextBox _ReportName;
        private System.Windows.Forms.ComboBox _ReportFilename;
        private System.Windows.Forms.ComboBox _listFormat;
        private System.Windows.Forms.Label _Label1;
        private System.Windows.Forms.CheckBox _checkWeb;
        private System.Windows.Forms.CheckBox _checkDesktop;
        private System.Windows.Forms.Label _Label2;
        private System.Windows.Forms.CheckedListBox _listUsergroups;
        private System.Windows.Forms.Button _btnHelp;

        internal virtual System.Windows.Forms.Label LabelFileName
        {
            get
            {
                return _LabelFileName;
            }

            set
            {
                _LabelFileName = value;
            }
        }

        internal virtual System.Windows.Forms.Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }

            // Moves the Click handler from the old button to the new one, so assigning the control
            // in InitializeComponent is enough to wire ButtonOK_Click and no handler stays on a
            // replaced button.
            set
            {
                if (_ButtonOK != null)
                {
                    _ButtonOK.Click -= ButtonOK_Click;
                }
                _ButtonOK = value;
                if (_ButtonOK != null)
                {
                    _ButtonOK.Click += ButtonOK_Click;
                }
            }
        }

        internal virtual System.Windows.Forms.Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }

            set
            {
                _ButtonCancel = value;
            }
        }

        internal virtual System.Windows.Forms.Label LabelTitle
        {
            get
            {
                return _LabelTitle;
            }

            set
            {
                _LabelTitle = value;
            }
        }

        internal virtual System.Windows.Forms.TextBox ReportName
        {
            get
            {
                return _ReportName;
            }

            set
            {
                _ReportName = value;
            }
        }

        internal virtual System.Windows.Forms.ComboBox ReportFilename
        {
            get
            {
                return _ReportFilename;
            }

            set
            {
                _ReportFilename = value;
            }
        }

        internal virtual System.Windows.Forms.ComboBox listFormat
        {
            get
            {
                return _listFormat;
            }

            set
            {
                _listFormat = value;
            }
        }

        internal virtual System.Windows.Forms.Label Label1
        {
            get
            {
                return _Label1;
            }

            set
            {
                _Label1 = value;
            }
        }

        internal virtual System.Windows.Forms.CheckBox checkWeb
        {
            get
            {
                return _checkWeb;
            }

            set
            {
                _checkWeb = value;
            }
        }

        internal virtual System.Windows.Forms.CheckBox checkDesktop
        {
            get
            {
                return _checkDesktop;
            }

            set
            {
                _checkDesktop = value;
            }
        }

        internal virtual System.Windows.Forms.Label Label2
        {
            get
            {
                return _Label2;
            }

            set
            {
                _Label2 = value;
            }
        }

        internal virtual System.Windows.Forms.CheckedListBox listUsergroups
        {
            get
            {
                return _listUsergroups;
            }

            set
            {
                _listUsergroups = value;
            }
        }

        internal virtual System.Windows.Forms.Button btnHelp
        {
            get
            {
                return _btnHelp;
            }

            // Same detach-then-attach pattern as ButtonOK, here for btnHelp_Click.
            set
            {
                if (_btnHelp != null)
                {
                    _btnHelp.Click -= btnHelp_Click;
                }
                _btnHelp = value;
                if (_btnHelp != null)
                {
                    _btnHelp.Click += btnHelp_Click;
                }
            }
        }
    }

	internal partial class EditDialog : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // components is only non-null when the designer created container-owned components, so
            // it is disposed only on an explicit dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditDialog));
            this.LabelFileName = new System.Windows.Forms.Label();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.LabelTitle = new System.Windows.Forms.Label();
            this.ReportName = new System.Windows.Forms.TextBox();
            this.ReportFilename = new System.Windows.Forms.ComboBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.listFormat = new System.Windows.Forms.ComboBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.checkWeb = new System.Windows.Forms.CheckBox();
            this.checkDesktop = new System.Windows.Forms.CheckBox();
            this.Label2 = new System.Windows.Forms.Label();
            this.listUsergroups = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            resources.ApplyResources(this.LabelFileName, "LabelFileName");
            this.LabelFileName.Name = "LabelFileName";
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Name = "ButtonCancel";
            resources.ApplyResources(this.LabelTitle, "LabelTitle");
            this.LabelTitle.Name = "LabelTitle";
            resources.ApplyResources(this.ReportName, "ReportName");
            this.ReportName.Name = "ReportName";
            this.ReportFilename.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ReportFilename, "ReportFilename");
            this.ReportFilename.Name = "ReportFilename";
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.listFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listFormat.FormattingEnabled = true;
            resources.ApplyResources(this.listFormat, "listFormat");
            this.listFormat.Name = "listFormat";
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.Name = "Label1";
            resources.ApplyResources(this.checkWeb, "checkWeb");
            this.checkWeb.Checked = true;
            this.checkWeb.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkWeb.Name = "checkWeb";
            this.checkWeb.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.checkDesktop, "checkDesktop");
            this.checkDesktop.Checked = true;
            this.checkDesktop.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkDesktop.Name = "checkDesktop";
            this.checkDesktop.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.Name = "Label2";
            this.listUsergroups.CheckOnClick = true;
            this.listUsergroups.FormattingEnabled = true;
            resources.ApplyResources(this.listUsergroups, "listUsergroups");
            this.listUsergroups.Name = "listUsergroups";
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.listUsergroups);
            this.Controls.Add(this.checkDesktop);
            this.Controls.Add(this.checkWeb);
            this.Controls.Add(this.listFormat);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.ReportFilename);
            this.Controls.Add(this.ReportName);
            this.Controls.Add(this.LabelTitle);
            this.Controls.Add(this.LabelFileName);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.Label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EditDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region FIELDS

        /// <summary>
        /// Set only by ShowDialog(Dialog); ContainsTitle reads its connection tools, so OK
        /// validation needs that overload to have been used.
        /// </summary>
        private Dialog mDialog;
        /// <summary>
        /// Title text when the dialog was opened, compared in edit mode to tell an unchanged title
        /// from a rename.
        /// </summary>
        private string initialReportTitle;
        /// <summary>
        /// ModeUnknown unless set by the engine constructor; only ModeEdit changes the OK
        /// validation.
        /// </summary>
        private EditMode mode;
        /// <summary>
        /// Null after the parameterless constructor; the property setters, the plug-in lookups and
        /// GetReports all dereference it.
        /// </summary>
        private ReportEngineBase mReportEngine;
        #endregion

        #region PROPERTIES

        [CanBeNull]
        public string SelectedReportName
        {
            get
            {
                // The combo box is bound to Report objects, so SelectedItem is the report itself;
                // with no selection the result is null.
                var report = (Forms.Report.Report)ReportFilename.SelectedItem;
                return report != null ? report.Name : null;
            }

            set
            {
                // A null or empty name, or an empty list, leaves the selection unchanged; the
                // engine lookup by name also leaves it unchanged when nothing matches.
                if (!string.IsNullOrEmpty(value) && ReportFilename.Items.Count > 0)
                {
                    var item = mReportEngine.Reports().Item(value);
                    if (item != null)
                    {
                        // Works because InitializeReportsComboBox sets ValueMember to "Name".
                        ReportFilename.SelectedValue = item.Name;
                    }
                }
            }
        }


        public string SelectedProperties
        {
            get
            {
                // Indices 0 to 2 are the built-in entries added first in the constructor; any
                // later index is a plug-in entry.
                switch (listFormat.SelectedIndex)
                {
                    case 0:
                        return "Format=DEFAULT";
                    case 1:
                        return "Format=PDF";
                    case 2:
                        return "Format=TEXT";
                    default:
                        // Plug-in entries hold the plug-in's Text, so the selected text is matched
                        // back to a plug-in by a case-sensitive comparison; a plug-in at index 3
                        // whose FormatName is X yields "Format=X".
                        var text = Conversions.ToString(listFormat.SelectedItem);

                        foreach (ReportGeneratorPlugIn plugIn in mReportEngine.PlugIns)
                        {
                            if (Operators.CompareString(plugIn.Text, text, false) == 0)
                            {
                                return "Format=" + plugIn.FormatName;
                            }
                        }
                        // No matching plug-in falls through to the default format.
                        break;
                }

                // Default print report
                return "Format=DEFAULT";
            }
            set
            {
                // value must not be null, since non-matching values reach StartsWith below.
                switch (value)
                {
                    case "Format=DEFAULT":
                        listFormat.SelectedIndex = 0;
                        return;
                    case "Format=PDF":
                        listFormat.SelectedIndex = 1;
                        return;
                    case "Format=TEXT":
                        listFormat.SelectedIndex = 2;
                        return;
                }

                if (value.StartsWith("Format=", StringComparison.Ordinal))
                {
                    // Strips the prefix, so "Format=X" gives "X", which is compared
                    // case-sensitively with each plug-in's FormatName.
                    string text = value.Substring("Format=".Length);

                    foreach (ReportGeneratorPlugIn plugIn in mReportEngine.PlugIns)
                    {
                        if (Operators.CompareString(plugIn.FormatName, text, false) == 0)
                        {
                            // Looks up the plug-in's display text in the list; IndexOf returns -1
                            // if that text is absent, which clears the selection.
                            listFormat.SelectedIndex = listFormat.Items.IndexOf(plugIn.Text);
                            return;
                        }
                    }
                }

                // Default print report
                listFormat.SelectedIndex = 0;
            }
        }
        #endregion

        #region CONSTRUCTORS

        public EditDialog()
        {
            // InitializeComponent runs after the mode is set; the engine-based constructor
            // overwrites the mode afterwards.
            mode = EditMode.ModeUnknown;

            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        public EditDialog(ReportEngineBase reportEngine, EditMode mode)
            : this()
        {
            this.mReportEngine = reportEngine;
            this.mode = mode;

            listFormat.Items.Add(Resources.ReportFormatDefault);
            listFormat.Items.Add(Resources.ReportFormatPDF);
            listFormat.Items.Add(Resources.ReportFormatText);

            foreach (var plugIn in reportEngine.PlugIns)
            {
                listFormat.Items.Add(plugIn.Text);
            }

            // Starts on the default format, so SelectedProperties yields "Format=DEFAULT" until
            // the user or the setter changes it.
            listFormat.SelectedIndex = 0;
            
            // Must run after mReportEngine is assigned, because GetReports reads it.
            InitializeReportsComboBox();
        }

        internal enum EditMode : int
        {
            ModeAdd,
            ModeEdit,
            ModeUnknown
        }
        #endregion

        #region METHODS

        public DialogResult ShowDialog(Dialog dialog)
        {
            this.mDialog = dialog;
            // The title must already be filled in by the caller before this call, or the edit-mode
            // comparison sees the wrong starting value; null is turned into empty so Equals in
            // ButtonOK_Click cannot fail on it.
            this.initialReportTitle = this.ReportName.Text;
            if (this.initialReportTitle == null)
            {
                this.initialReportTitle = string.Empty;
            }
            DialogResult dialogResult = base.ShowDialog();
            return dialogResult;
        }

        void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Resources.help_EditDialog);
        }

        void ButtonOK_Click(object sender, EventArgs e)
        {
            string title = this.ReportName.Text;
            if (string.IsNullOrEmpty(title))
            {
                MessageBox.Show(Resources.ReportNameCannotBeNull, ProductInfo.ClientProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // None overrides the close that a click on the AcceptButton would otherwise cause,
                // so the user can correct the title.
                this.DialogResult = DialogResult.None;
                return;
            }
            // Accepts when an edit keeps the exact starting title, when no stored report has the
            // title, or when the user confirms the duplicate. The starting-title test is
            // case-sensitive while ContainsTitle is not, so renaming "Sales" to "sales" in edit
            // mode finds the report's own row and asks.
            if ((this.mode == EditMode.ModeEdit && this.initialReportTitle.Equals(title)) || (!this.ContainsTitle(title) || MessageBox.Show(string.Format(Resources.MsgDuplicateReportName, title), ProductInfo.ClientProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                this.DialogResult = DialogResult.OK;
                return;
            }
            // Reached only when the user answers No, which keeps the dialog open.
            this.DialogResult = DialogResult.None;
        }

        void InitializeReportsComboBox()
        {
            ReportFilename.DataSource = GetReports();
            ReportFilename.DisplayMember = "Caption";
            ReportFilename.ValueMember = "Name";
            // Binding a data source selects the first item, so the index is reset to -1 and no
            // report is preselected.
            ReportFilename.SelectedIndex = -1;
        }

        IList<Forms.Report.Report> GetReports()
        {
            var result = new List<Forms.Report.Report>();

            // With no reports the list stays empty, leaving the combo box without items, so the
            // SelectedReportName setter does nothing.
            if (mReportEngine.Reports().Count > 0)
            {
                foreach (Forms.Report.Report r in mReportEngine.Reports())
                {
                    // Do not return private reports
                    if (!r.IsPrivate)
                    {
                        result.Add(r);
                    }
                }

                // Ordinal comparison orders by character code, so "Zeta" sorts before "alpha".
                result.Sort((r1, r2) => string.Compare(r1.Caption, r2.Caption, StringComparison.Ordinal));
            }

            return result;
        }

        bool ContainsTitle(string value)
        {
            // Trims, upper-cases and doubles single quotes to build the SQL literal, so " it's "
            // is matched as 'IT''S' against upper(name); any count above zero means the title
            // exists.
            return mDialog.ConnectionTools.LngValue(
                "select count(*) from TB_GN_REPORT where upper(name)='"
                + value.Trim().ToUpper().Replace("'", "''") + "'") > 0;
        }
        #endregion
    }
}
