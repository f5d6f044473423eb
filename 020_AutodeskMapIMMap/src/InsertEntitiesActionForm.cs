/*
 * Asks the user how to treat existing entities during an insert: delete them, leave them intact,
 * or abort. Reading WhatToDo shows the form modally and returns the action recorded when it
 * closed. OnClosing maps the checked radio button to an Action and refuses to close, with a
 * message, while none is checked. Cancel checks the abort option first, so cancelling yields
 * AbortAction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// It's a simple form with the things what can user do when insert entities.
    /// </summary>
    internal class InsertEntitiesActionForm : Form, IInsertEntitiesActionForm
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbDeleteExisting;
        private System.Windows.Forms.RadioButton rbLeaveIntact;
        private System.Windows.Forms.RadioButton rbAbort;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.Container components = null;
        private Autodesk.Map.IM.Forms.Application application;
        private System.Windows.Forms.Button btnHelp;

        /// <summary>
        /// Each read opens the dialog again, so read it once and keep the value.
        /// </summary>
        public Action WhatToDo
        {
            get
            {
                base.ShowDialog();

                return this._whatToDo;
            }
        }

        /// <summary>
        /// AbortAction until OnClosing records a choice.
        /// </summary>
        private Action _whatToDo = Action.AbortAction;

        #region constructor
        internal InsertEntitiesActionForm(Autodesk.Map.IM.Forms.Application application)
        {
            this.InitializeComponent();

            this.Icon = Icons.GetWindowIcon(Resources.TopobaseIconName);

            // Kept for positioning and help, so it must not be null.
            this.application = application;
            // We need to set the location manually, since the form isn't shaped until
            // it's shown, which is exactly what we need to avoid by setting the location
            // before show.
            this.application.LocateForm(this, true);
        }
        #endregion //constructor

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertEntitiesActionForm));
            this.label1 = new System.Windows.Forms.Label();
            this.rbDeleteExisting = new System.Windows.Forms.RadioButton();
            this.rbLeaveIntact = new System.Windows.Forms.RadioButton();
            this.rbAbort = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.UseMnemonic = false;
            // 
            // rbDeleteExisting
            // 
            resources.ApplyResources(this.rbDeleteExisting, "rbDeleteExisting");
            this.rbDeleteExisting.Name = "rbDeleteExisting";
            // 
            // rbLeaveIntact
            // 
            resources.ApplyResources(this.rbLeaveIntact, "rbLeaveIntact");
            this.rbLeaveIntact.Name = "rbLeaveIntact";
            // 
            // rbAbort
            // 
            resources.ApplyResources(this.rbAbort, "rbAbort");
            this.rbAbort.Name = "rbAbort";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // InsertEntitiesActionForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.rbAbort);
            this.Controls.Add(this.rbLeaveIntact);
            this.Controls.Add(this.rbDeleteExisting);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "InsertEntitiesActionForm";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this.ResumeLayout(false);

        }
        #endregion //InitializeComponent

        #region Event Handling
        /// <summary>
        /// Inherited control event
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Checking the abort radio button here runs before the modal dialog closes. That lets
            // OnClosing record AbortAction for both the Cancel button and the Escape key.
            this.rbAbort.PerformClick();
        }

        /// <summary>
        /// Invokes the Help function.
        /// </summary>
        /// This loads and shows the page specific to this form
        /// as opposed to the global help page.
        private void btnHelp_Click(object sender, EventArgs e)
        {
            this.application.ShowHelp(Resources.Help_InsertEntitiesActionForm);
        }

        /// <summary>
        /// Stores the chosen action when the form is closed.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The radio buttons share one container, so at most one is checked and the order of
            // the tests decides nothing.
            if (this.rbAbort.Checked)
            {
                this._whatToDo = Action.AbortAction;
            }
            else if (this.rbDeleteExisting.Checked)
            {
                this._whatToDo = Action.EraseExisting;
            }
            else if (this.rbLeaveIntact.Checked)
            {
                this._whatToDo = Action.LeaveExistingIntact;
            }
            else
            {
                // Reached when OK or the window's close box is used with no option checked. The
                // user is told to choose.
                System.Windows.Forms.MessageBox.Show(this, Resources.ChooseFromOptions, this.Text);
                // Cancelling the close keeps the dialog open until an option is checked.
                e.Cancel = true;
            }
        }
        #endregion //Event Handling
    }
}
