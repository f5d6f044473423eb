/*
 * Modal editor for the detail side of a Reference. It shows the reference's detail table, detail
 * field, filter, master field and detail document in combo and text boxes, and writes the trimmed
 * values back on OK. Init must run before the form is shown, because it stores the Reference and
 * its Dialog, which the later handlers read. The combo lists are filled only when their drop-downs
 * open. Document names come from the dialog document's Documents collection. Tables and detail
 * fields come from whichever document RefreshActualDocument resolves from the detail-document
 * text, so the table combo should hold a table before detail fields are listed.
 */
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    internal class ReferenceDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Designer component container; Dispose releases it along with the components it holds.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Dialog that owns the edited Reference, set in Init. It supplies the current document,
        /// the master table name and the connection used for master fields, and it stays null until
        /// Init runs, which ShowHelp checks.
        /// </summary>
        private Dialog mDialog;
        /// <summary>
        /// Document whose connection lists detail tables and fields. RefreshActualDocument
        /// overwrites it before each such use, so it always reflects the detail-document text at
        /// the moment a list opens.
        /// </summary>
        private Document mfoundDocItem;
        /// <summary>
        /// Reference being edited. OK writes directly into this object instead of handing values
        /// back to the caller.
        /// </summary>
        private Reference mCtrlItem;

        /// <summary>
        /// Help is wired before the designer code runs, so both F1 and the help button end in
        /// ShowHelp.
        /// </summary>
        public ReferenceDialog()
        {
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(ReferenceDialog_HelpRequested);
            InitializeComponent();
        }

        //Free resources
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Procedure is required by the Form Designer
        //it can be modified using the Form Designer.  
        //Do not modify it using the code editor.
        private System.Windows.Forms.Button _cmb_OK;

        /// <summary>
        /// The setter detaches the click handler from the old button and attaches it to the new
        /// one, so replacing the control never leaves a stale or doubled handler.
        /// InitializeComponent assigns through this property, which is how the handler is first
        /// attached. The Synchronized attribute locks the form instance while the setter runs.
        /// </summary>
        internal virtual System.Windows.Forms.Button cmb_OK
        {
            get
            {
                return _cmb_OK;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                EventHandler eventHandler = cmb_OK_Click;
                if (_cmb_OK != null)
                {
                    _cmb_OK.Click -= eventHandler;
                }

                _cmb_OK = value;
                if (_cmb_OK != null)
                {
                    _cmb_OK.Click += eventHandler;
                }
            }
        }

        private System.Windows.Forms.Button _cmb_Cancel;

        /// <summary>
        /// Same rewiring as cmb_OK, so Cancel always routes to cmb_Cancel_Click.
        /// </summary>
        internal virtual System.Windows.Forms.Button cmb_Cancel
        {
            get
            {
                return _cmb_Cancel;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                EventHandler eventHandler = cmb_Cancel_Click;
                if (_cmb_Cancel != null)
                {
                    _cmb_Cancel.Click -= eventHandler;
                }

                _cmb_Cancel = value;
                if (_cmb_Cancel != null)
                {
                    _cmb_Cancel.Click += eventHandler;
                }
            }
        }

        private System.Windows.Forms.ComboBox _listMasterFieldName;

        /// <summary>
        /// Same rewiring pattern, but for DropDown, so master fields are reloaded each time the
        /// list opens.
        /// </summary>
        internal virtual System.Windows.Forms.ComboBox listMasterFieldName
        {
            get
            {
                return _listMasterFieldName;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                EventHandler eventHandler = listMasterFieldName_DropDown;
                if (_listMasterFieldName != null)
                {
                    _listMasterFieldName.DropDown -= eventHandler;
                }

                _listMasterFieldName = value;
                if (_listMasterFieldName != null)
                {
                    _listMasterFieldName.DropDown += eventHandler;
                }
            }
        }

        private System.Windows.Forms.Label _LabelMasterFieldName;

        internal virtual System.Windows.Forms.Label LabelMasterFieldName
        {
            get
            {
                return _LabelMasterFieldName;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                _LabelMasterFieldName = value;
            }
        }

        private System.Windows.Forms.ComboBox _listDetailTable;

        /// <summary>
        /// DropDown rewiring that loads detail tables whenever the list opens.
        /// </summary>
        internal virtual System.Windows.Forms.ComboBox listDetailTable
        {
            get
            {
                return _listDetailTable;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                EventHandler eventHandler = listDetailTable_DropDown;
                if (_listDetailTable != null)
                {
                    _listDetailTable.DropDown -= eventHandler;
                }

                _listDetailTable = value;
                if (_listDetailTable != null)
                {
                    _listDetailTable.DropDown += eventHandler;
                }
            }
        }

        private System.Windows.Forms.Label _LabelDetailTable;

        internal virtual System.Windows.Forms.Label LabelDetailTable
        {
            get
            {
                return _LabelDetailTable;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                _LabelDetailTable = value;
            }
        }

        private System.Windows.Forms.Label _LabelDetailFieldName;

        internal virtual System.Windows.Forms.Label LabelDetailFieldName
        {
            get
            {
                return _LabelDetailFieldName;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                _LabelDetailFieldName = value;
            }
        }

        private System.Windows.Forms.ComboBox _listDetailFieldName;

        /// <summary>
        /// DropDown rewiring that loads the columns of the chosen detail table.
        /// </summary>
        internal virtual System.Windows.Forms.ComboBox listDetailFieldName
        {
            get
            {
                return _listDetailFieldName;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                EventHandler eventHandler = listDetailFieldName_DropDown;
                if (_listDetailFieldName != null)
                {
                    _listDetailFieldName.DropDown -= eventHandler;
                }

                _listDetailFieldName = value;
                if (_listDetailFieldName != null)
                {
                    _listDetailFieldName.DropDown += eventHandler;
                }
            }
        }

        private System.Windows.Forms.TextBox _TextDetailFilter;

        internal virtual System.Windows.Forms.TextBox TextDetailFilter
        {
            get
            {
                return _TextDetailFilter;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                _TextDetailFilter = value;
            }
        }

        private System.Windows.Forms.Label _labelDetailFilter;

        internal virtual System.Windows.Forms.Label labelDetailFilter
        {
            get
            {
                return _labelDetailFilter;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                _labelDetailFilter = value;
            }
        }

        private System.Windows.Forms.ComboBox _listDetailDocument;

        /// <summary>
        /// DropDown rewiring for the document-name list.
        /// </summary>
        internal virtual System.Windows.Forms.ComboBox listDetailDocument
        {
            get
            {
                return _listDetailDocument;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                EventHandler eventHandler = listDetailDocument_DropDown;
                if (_listDetailDocument != null)
                {
                    _listDetailDocument.DropDown -= eventHandler;
                }

                _listDetailDocument = value;
                if (_listDetailDocument != null)
                {
                    _listDetailDocument.DropDown += eventHandler;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonHelp;

        /// <summary>
        /// Click rewiring that routes the help button to ShowHelp.
        /// </summary>
        internal virtual System.Windows.Forms.Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                EventHandler eventHandler = ButtonHelp_Click;
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click -= eventHandler;
                }

                _ButtonHelp = value;
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click += eventHandler;
                }
            }
        }

        private System.Windows.Forms.Label _LabelDetailDocument;

        internal virtual System.Windows.Forms.Label LabelDetailDocument
        {
            get
            {
                return _LabelDetailDocument;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] set
            {
                _LabelDetailDocument = value;
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ReferenceDialog));
            this.listDetailTable = new System.Windows.Forms.ComboBox();
            this.LabelDetailTable = new System.Windows.Forms.Label();
            this.LabelDetailFieldName = new System.Windows.Forms.Label();
            this.listDetailFieldName = new System.Windows.Forms.ComboBox();
            this.cmb_OK = new System.Windows.Forms.Button();
            this.cmb_Cancel = new System.Windows.Forms.Button();
            this.TextDetailFilter = new System.Windows.Forms.TextBox();
            this.labelDetailFilter = new System.Windows.Forms.Label();
            this.listMasterFieldName = new System.Windows.Forms.ComboBox();
            this.LabelMasterFieldName = new System.Windows.Forms.Label();
            this.listDetailDocument = new System.Windows.Forms.ComboBox();
            this.LabelDetailDocument = new System.Windows.Forms.Label();
            this.ButtonHelp = new System.Windows.Forms.Button();

            this.SuspendLayout();
            // 
            // listDetailTable
            // 
            resources.ApplyResources(this.listDetailTable, "listDetailTable");
            this.listDetailTable.Name = "listDetailTable";
            // 
            // LabelDetailTable
            // 
            resources.ApplyResources(this.LabelDetailTable, "LabelDetailTable");
            this.LabelDetailTable.Name = "LabelDetailTable";
            // 
            // LabelDetailFieldName
            // 
            resources.ApplyResources(this.LabelDetailFieldName, "LabelDetailFieldName");
            this.LabelDetailFieldName.Name = "LabelDetailFieldName";
            // 
            // listDetailFieldName
            // 
            resources.ApplyResources(this.listDetailFieldName, "listDetailFieldName");
            this.listDetailFieldName.Name = "listDetailFieldName";
            // 
            // cmb_OK
            // 
            this.cmb_OK.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.cmb_OK, "cmb_OK");
            this.cmb_OK.Name = "cmb_OK";
            this.cmb_OK.UseVisualStyleBackColor = true;
            // 
            // cmb_Cancel
            // 
            this.cmb_Cancel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.cmb_Cancel, "cmb_Cancel");
            this.cmb_Cancel.Name = "cmb_Cancel";
            this.cmb_Cancel.UseVisualStyleBackColor = true;
            // 
            // TextDetailFilter
            // 
            resources.ApplyResources(this.TextDetailFilter, "TextDetailFilter");
            this.TextDetailFilter.Name = "TextDetailFilter";
            // 
            // labelDetailFilter
            // 
            resources.ApplyResources(this.labelDetailFilter, "labelDetailFilter");
            this.labelDetailFilter.Name = "labelDetailFilter";
            // 
            // listMasterFieldName
            // 
            resources.ApplyResources(this.listMasterFieldName, "listMasterFieldName");
            this.listMasterFieldName.Name = "listMasterFieldName";
            // 
            // LabelMasterFieldName
            // 
            resources.ApplyResources(this.LabelMasterFieldName, "LabelMasterFieldName");
            this.LabelMasterFieldName.Name = "LabelMasterFieldName";
            // 
            // listDetailDocument
            // 
            resources.ApplyResources(this.listDetailDocument, "listDetailDocument");
            this.listDetailDocument.Name = "listDetailDocument";
            // 
            // LabelDetailDocument
            // 
            resources.ApplyResources(this.LabelDetailDocument, "LabelDetailDocument");
            this.LabelDetailDocument.Name = "LabelDetailDocument";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // ReferenceDialog
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.ButtonHelp);
            this.Controls.Add(this.LabelDetailDocument);
            this.Controls.Add(this.listDetailDocument);
            this.Controls.Add(this.listDetailFieldName);
            this.Controls.Add(this.TextDetailFilter);
            this.Controls.Add(this.LabelMasterFieldName);
            this.Controls.Add(this.listMasterFieldName);
            this.Controls.Add(this.LabelDetailFieldName);
            this.Controls.Add(this.LabelDetailTable);
            this.Controls.Add(this.cmb_Cancel);
            this.Controls.Add(this.cmb_OK);
            this.Controls.Add(this.listDetailTable);
            this.Controls.Add(this.labelDetailFilter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ReferenceDialog";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Copies the Reference's current values into the controls' Text only, and the combo item
        /// lists stay empty until their drop-downs open. The editor calls this again before each
        /// re-show after a failed validation, so the user sees the values OK just wrote and
        /// validation rejected.
        /// </summary>
        public void Init(Reference value)
        {
            // mCtrlItem must be assigned first because mDialog is read from it.
            mCtrlItem = value;
            mDialog = mCtrlItem.Dialog;

            mDialog.Document.LocateForm(this, false);

            listDetailTable.Text = mCtrlItem.DetailTable;
            listDetailFieldName.Text = mCtrlItem.DetailFieldName;
            TextDetailFilter.Text = mCtrlItem.DetailFilter;
            listMasterFieldName.Text = mCtrlItem.MasterFieldName;
            listDetailDocument.Text = mCtrlItem.DetailDocument;
        }

        /// <summary>
        /// Every field is stored trimmed, so spaces around typed or picked values are not kept. No
        /// validation happens here; the editor checks the Reference after the dialog closes.
        /// </summary>
        private void cmb_OK_Click(object sender, System.EventArgs e)
        {
            mCtrlItem.DetailTable = listDetailTable.Text.Trim();
            mCtrlItem.DetailFieldName = listDetailFieldName.Text.Trim();
            mCtrlItem.DetailFilter = TextDetailFilter.Text.Trim();
            mCtrlItem.MasterFieldName = listMasterFieldName.Text.Trim();
            mCtrlItem.DetailDocument = listDetailDocument.Text.Trim();
            // A detail document that names the dialog's own document is stored as empty, compared
            // trimmed and case-insensitively. For example, with the own document named "Main",
            // picking " main" stores "".
            if (mCtrlItem.DetailDocument.Trim().ToUpper() == mDialog.Document.Name.Trim().ToUpper())
            {
                mCtrlItem.DetailDocument = "";
            }

            // Setting DialogResult makes the editor's ShowDialog return OK, and Close ends the
            // modal loop.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void cmb_Cancel_Click(object sender, System.EventArgs e)
        {
            // The editor answers Cancel by restoring the values it captured before the first show.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The detail document is resolved first so tables come from that document's connection.
        /// Unlike the field combos, a failure here is not caught.
        /// </summary>
        private void listDetailTable_DropDown(object sender, System.EventArgs e)
        {
            RefreshActualDocument();
            mfoundDocItem.ConnectionTools.FillList(listDetailTable, FillStyleSimple.DBTables);
        }

        /// <summary>
        /// Picks the document named in listDetailDocument by comparing trimmed names
        /// case-insensitively, and the first match wins. For example, " Parcels " matches a
        /// document named "parcels", while a name with no match leaves the dialog's own document
        /// selected.
        /// </summary>
        private void RefreshActualDocument()
        {
            Document actDoc;
            string actDocName;
            actDocName = listDetailDocument.Text;
            actDocName = actDocName.Trim().ToUpper();
            // The default is assigned before the loop so that a miss still leaves a usable
            // document.
            mfoundDocItem = mDialog.Document;
            foreach (Document docValue in mDialog.Document.Documents)
            {
                actDoc = docValue;
                if (actDoc.Name.Trim().ToUpper() == actDocName)
                {
                    mfoundDocItem = actDoc;
                    return;
                }
            }
        }

        private void listDetailFieldName_DropDown(object sender, System.EventArgs e)
        {
            FillFieldCombo(listDetailFieldName);
        }

        /// <summary>
        /// Lists the columns of the table currently in listDetailTable, read through the resolved
        /// detail document's connection. If the table name is unusable or the document is closed,
        /// the call throws, and the catch reports it instead of letting it escape the DropDown
        /// event.
        /// </summary>
        private void FillFieldCombo(System.Windows.Forms.ComboBox Combo)
        {
            try
            {
                RefreshActualDocument();
                mfoundDocItem.ConnectionTools.FillList(Combo, listDetailTable.Text, FillStyle.DBColumns);
            }
            catch (System.Exception exc)
            {
                // SetProjectError exposes the exception through Err so its Description can be
                // shown. ClearProjectError resets it afterwards, and the exception is not
                // rethrown.
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exc);
                Microsoft.VisualBasic.Interaction.MsgBox(Information.Err().Description + "\r\nMaybe related the Document is closed", MsgBoxStyle.ApplicationModal, null);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Master fields always come from the dialog's own table and connection, regardless of the
        /// chosen detail document. Errors are shown and swallowed in the same way as in
        /// FillFieldCombo.
        /// </summary>
        private void listMasterFieldName_DropDown(object sender, System.EventArgs e)
        {
            try
            {
                mDialog.ConnectionTools.FillList(listMasterFieldName, mDialog.TableName, FillStyle.DBColumns);
            }
            catch (System.Exception exc)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exc);
                Microsoft.VisualBasic.Interaction.MsgBox(Information.Err().Description, MsgBoxStyle.ApplicationModal, null);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Document names are added only while the list is empty. They are collected on the first
        /// drop-down and kept for the life of this form, including across the editor's re-shows of
        /// the same instance.
        /// </summary>
        private void listDetailDocument_DropDown(object sender, System.EventArgs e)
        {
            if (listDetailDocument.Items.Count <= 0)
            {
                foreach (Document doc in mDialog.Document.Documents)
                {
                    listDetailDocument.Items.Add(doc.Name);
                }
            }
        }

        private void ButtonHelp_Click(object sender, System.EventArgs e)
        {
            ShowHelp();
        }

        private void ReferenceDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Help works even before Init. With no mDialog, the active application is used; otherwise
        /// the application tied to the dialog is used.
        /// </summary>
        private void ShowHelp()
        {
            var pApplicationObj = global::Autodesk.Map.IM.Forms.Application.Active;
            if (mDialog is not null)
            {
                pApplicationObj = mDialog.ApplicationObject;
            }

            pApplicationObj.ShowHelp(global::Autodesk.Map.IM.Forms.My.Resources.Resources.Help_ReferenceDialog);
        }
    }
}
