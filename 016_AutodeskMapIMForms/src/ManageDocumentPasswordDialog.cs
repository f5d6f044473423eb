/*
 * A modal dialog that asks whether a document should get a new password or be removed from the
 * workspace, and reports the answer through SetNewPassword. A caller first calls SetDocument,
 * which stores the application and puts the document name into the label text. Then it shows the
 * dialog and reads DialogResult and SetNewPassword. The properties that wrap each control attach
 * the click and checked-changed handlers when InitializeComponent assigns the controls. The two
 * radio-button handlers keep exactly one option selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.My.Resources;

namespace Autodesk.Map.IM.Forms
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class ManageDocumentPasswordDialog : global::System.Windows.Forms.Form
    {
        private global::System.ComponentModel.IContainer components;

        private global::System.Windows.Forms.Label _lblInfoText;

        private global::System.Windows.Forms.Button _btnOk;

        private global::System.Windows.Forms.Button _btnCancel;

        private global::System.Windows.Forms.Button _btnHelp;

        private global::System.Windows.Forms.RadioButton _rdbSetNewPassword;

        private global::System.Windows.Forms.RadioButton _rdbRemoveFromWorkspace;

        private global::System.Windows.Forms.Panel _pnlRadioButtons;

        private global::System.Windows.Forms.Panel _pnlLabel;

        private global::System.Windows.Forms.Panel _pnlButtons;

        /// <summary>
        /// Set by SetDocument and used only by the Help button; it stays null until SetDocument
        /// runs.
        /// </summary>
        private Autodesk.Map.IM.Forms.Application app;

        public ManageDocumentPasswordDialog()
        {
            this.InitializeComponent();
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The try/finally makes sure base.Dispose runs even if disposing the component
            // container throws.
            try
            {
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Assignments go through the wrapping properties, so the Ok, Help and radio handlers are
        /// attached here. "Set new password" starts checked, so SetNewPassword is true unless the
        /// user changes it. Enter triggers btnOk through AcceptButton. Escape or btnCancel closes
        /// with DialogResult.Cancel through CancelButton and the button's own DialogResult.
        /// </summary>
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Autodesk.Map.IM.Forms.ManageDocumentPasswordDialog));
            this.lblInfoText = new global::System.Windows.Forms.Label();
            this.pnlButtons = new global::System.Windows.Forms.Panel();
            this.btnOk = new global::System.Windows.Forms.Button();
            this.btnCancel = new global::System.Windows.Forms.Button();
            this.btnHelp = new global::System.Windows.Forms.Button();
            this.pnlRadioButtons = new global::System.Windows.Forms.Panel();
            this.rdbRemoveFromWorkspace = new global::System.Windows.Forms.RadioButton();
            this.rdbSetNewPassword = new global::System.Windows.Forms.RadioButton();
            this.pnlLabel = new global::System.Windows.Forms.Panel();
            this.pnlButtons.SuspendLayout();
            this.pnlRadioButtons.SuspendLayout();
            this.pnlLabel.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.lblInfoText, "lblInfoText");
            this.lblInfoText.Name = "lblInfoText";
            this.pnlButtons.Controls.Add(this.btnOk);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnHelp);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.pnlRadioButtons.Controls.Add(this.rdbRemoveFromWorkspace);
            this.pnlRadioButtons.Controls.Add(this.rdbSetNewPassword);
            resources.ApplyResources(this.pnlRadioButtons, "pnlRadioButtons");
            this.pnlRadioButtons.Name = "pnlRadioButtons";
            resources.ApplyResources(this.rdbRemoveFromWorkspace, "rdbRemoveFromWorkspace");
            this.rdbRemoveFromWorkspace.Name = "rdbRemoveFromWorkspace";
            this.rdbRemoveFromWorkspace.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.rdbSetNewPassword, "rdbSetNewPassword");
            this.rdbSetNewPassword.Checked = true;
            this.rdbSetNewPassword.Name = "rdbSetNewPassword";
            this.rdbSetNewPassword.TabStop = true;
            this.rdbSetNewPassword.UseVisualStyleBackColor = true;
            this.pnlLabel.Controls.Add(this.lblInfoText);
            resources.ApplyResources(this.pnlLabel, "pnlLabel");
            this.pnlLabel.Name = "pnlLabel";
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pnlLabel);
            this.Controls.Add(this.pnlRadioButtons);
            this.Controls.Add(this.pnlButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageDocumentPasswordDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.pnlButtons.ResumeLayout(false);
            this.pnlRadioButtons.ResumeLayout(false);
            this.pnlLabel.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private global::System.Windows.Forms.Label lblInfoText
        {
            get
            {
                return this._lblInfoText;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._lblInfoText = value;
            }
        }

        private global::System.Windows.Forms.Button btnOk
        {
            get
            {
                return this._btnOk;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // When the field is replaced, the handler moves from the old button to the new
                // one. A freshly built delegate still unsubscribes the earlier one, because
                // delegate equality compares target and method.
                EventHandler handler = new EventHandler(this.btnOk_Click);
                global::System.Windows.Forms.Button btnOk = this._btnOk;
                if (btnOk != null)
                {
                    btnOk.Click -= handler;
                }
                this._btnOk = value;
                btnOk = this._btnOk;
                if (btnOk != null)
                {
                    btnOk.Click += handler;
                }
            }
        }

        private global::System.Windows.Forms.Button btnCancel
        {
            get
            {
                return this._btnCancel;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._btnCancel = value;
            }
        }

        private global::System.Windows.Forms.Button btnHelp
        {
            get
            {
                return this._btnHelp;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this.btnHelp_Click);
                global::System.Windows.Forms.Button btnHelp = this._btnHelp;
                if (btnHelp != null)
                {
                    btnHelp.Click -= handler;
                }
                this._btnHelp = value;
                btnHelp = this._btnHelp;
                if (btnHelp != null)
                {
                    btnHelp.Click += handler;
                }
            }
        }

        private global::System.Windows.Forms.RadioButton rdbSetNewPassword
        {
            get
            {
                return this._rdbSetNewPassword;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this.rdbSetNewPassword_CheckedChanged);
                global::System.Windows.Forms.RadioButton rdbSetNewPassword = this._rdbSetNewPassword;
                if (rdbSetNewPassword != null)
                {
                    rdbSetNewPassword.CheckedChanged -= handler;
                }
                this._rdbSetNewPassword = value;
                rdbSetNewPassword = this._rdbSetNewPassword;
                if (rdbSetNewPassword != null)
                {
                    rdbSetNewPassword.CheckedChanged += handler;
                }
            }
        }

        private global::System.Windows.Forms.RadioButton rdbRemoveFromWorkspace
        {
            get
            {
                return this._rdbRemoveFromWorkspace;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this.rdbRemoveFromWorkspace_CheckedChanged);
                global::System.Windows.Forms.RadioButton rdbRemoveFromWorkspace = this._rdbRemoveFromWorkspace;
                if (rdbRemoveFromWorkspace != null)
                {
                    rdbRemoveFromWorkspace.CheckedChanged -= handler;
                }
                this._rdbRemoveFromWorkspace = value;
                rdbRemoveFromWorkspace = this._rdbRemoveFromWorkspace;
                if (rdbRemoveFromWorkspace != null)
                {
                    rdbRemoveFromWorkspace.CheckedChanged += handler;
                }
            }
        }

        private global::System.Windows.Forms.Panel pnlRadioButtons
        {
            get
            {
                return this._pnlRadioButtons;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._pnlRadioButtons = value;
            }
        }

        private global::System.Windows.Forms.Panel pnlLabel
        {
            get
            {
                return this._pnlLabel;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._pnlLabel = value;
            }
        }

        private global::System.Windows.Forms.Panel pnlButtons
        {
            get
            {
                return this._pnlButtons;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._pnlButtons = value;
            }
        }

        /// <summary>
        /// Rejects null, then uses the document's application object and name.
        /// </summary>
        public void SetDocument(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            this.SetDocument(document.ApplicationObject, document.Name);
        }

        public void SetDocument(Application application, string documentName)
        {
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }
            if (documentName == null)
            {
                throw new ArgumentNullException("document");
            }
            this.app = application;
            // The resource text is used as a format string whose first placeholder receives the
            // name. The result replaces the template in place, so a later call formats the
            // already-filled text rather than the template.
            this.lblInfoText.Text = string.Format(this.lblInfoText.Text, documentName);
        }

        /// <summary>
        /// True when the new-password option is checked; false means the remove-from-workspace
        /// option was chosen.
        /// </summary>
        public bool SetNewPassword
        {
            get
            {
                return this.rdbSetNewPassword.Checked;
            }
        }

        /// <summary>
        /// Clearing the other button fires its CheckedChanged, but its Checked is then false, so
        /// that handler does nothing and the two handlers never loop. For example, checking
        /// "remove" clears "set new", whose handler sees false and returns.
        /// </summary>
        private void rdbSetNewPassword_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdbSetNewPassword.Checked)
            {
                this.rdbRemoveFromWorkspace.Checked = false;
            }
        }

        private void rdbRemoveFromWorkspace_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdbRemoveFromWorkspace.Checked)
            {
                this.rdbSetNewPassword.Checked = false;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it with OK.
            this.DialogResult = DialogResult.OK;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Needs SetDocument to have run first, because app is null until then.
            this.app.ShowHelp(Resources.Help_ManageDocumentPassword);
        }
    }
}
