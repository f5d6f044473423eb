/*
 * Lists the names of the current connection's workspaces in a checked list box for the user to
 * mark. The list is filled on Load. OK and Cancel close the dialog through their DialogResult
 * values, and Help opens this form's help topic.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms.Manager

{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using ApplicationForm = Autodesk.Map.IM.Forms.Desktop.ApplicationForm;

    public class RemoveWorkspaceForm : ApplicationForm
    {
        /// <summary>
        /// Marked as an error, so calling it fails to compile; it would chain to the application
        /// constructor with Application.Active.
        /// </summary>
        [Obsolete("Use constructor New(application) instead.", true)]
        public RemoveWorkspaceForm() : this(Autodesk.Map.IM.Forms.Application.Active)
        {
        }

        /// <summary>
        /// Load is subscribed before InitializeComponent, whose property setters attach the Cancel
        /// and Help click handlers.
        /// </summary>
        public RemoveWorkspaceForm(Autodesk.Map.IM.Forms.Application application) : base(application)
        {
            Load += new System.EventHandler(RemoveWorkspaceForm_Load);
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _ButtonCancel;

        /// <summary>
        /// Moves the Click handler from the old button to the new one. Removing a newly built
        /// delegate works because delegates with the same target and method compare equal.
        /// Synchronized locks this form instance during the swap.
        /// </summary>
        internal virtual System.Windows.Forms.Button ButtonCancel

        {
            get { return _ButtonCancel; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new System.EventHandler(ButtonCancel_Click);
                if (_ButtonCancel is not null)
                    _ButtonCancel.Click -= handler;
                _ButtonCancel = value;
                if (_ButtonCancel is not null)
                    _ButtonCancel.Click += handler;
            }
        }

        private System.Windows.Forms.Button _ButtonOK;

        internal virtual System.Windows.Forms.Button ButtonOK

        {
            get { return _ButtonOK; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ButtonOK = value;
            }
        }

        private System.Windows.Forms.Label _Label1;

        internal virtual System.Windows.Forms.Label Label1

        {
            get { return _Label1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        private System.Windows.Forms.Button _ButtonHelp;

        internal virtual System.Windows.Forms.Button ButtonHelp

        {
            get { return _ButtonHelp; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new System.EventHandler(ButtonHelp_Click);
                if (_ButtonHelp is not null)
                    _ButtonHelp.Click -= handler;
                _ButtonHelp = value;
                if (_ButtonHelp is not null)
                    _ButtonHelp.Click += handler;
            }
        }

        private Autodesk.Map.IM.Forms.Desktop.Controls.CheckedListBox _ListWorkspaces;

        /// <summary>
        /// The entries are plain strings holding the workspace names, not Workspace objects, so a
        /// checked entry gives back only its name.
        /// </summary>
        internal virtual Autodesk.Map.IM.Forms.Desktop.Controls.CheckedListBox ListWorkspaces

        {
            get { return _ListWorkspaces; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ListWorkspaces = value;
            }
        }

        /// <summary>
        /// ButtonOK and ButtonCancel carry DialogResult OK and Cancel and are AcceptButton and
        /// CancelButton. Enter and Esc therefore close the dialog with those results without extra
        /// handlers.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoveWorkspaceForm));
            ListWorkspaces = new Autodesk.Map.IM.Forms.Desktop.Controls.CheckedListBox();
            ButtonCancel = new System.Windows.Forms.Button();
            ButtonOK = new System.Windows.Forms.Button();
            Label1 = new System.Windows.Forms.Label();
            ButtonHelp = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // ListWorkspaces
            // 
            resources.ApplyResources(ListWorkspaces, "ListWorkspaces");
            ListWorkspaces.Name = "ListWorkspaces";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.Name = "ButtonCancel";
            // 
            // ButtonOK
            // 
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            ButtonOK.Name = "ButtonOK";
            // 
            // Label1
            // 
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // RemoveWorkspaceForm
            // 
            this.AcceptButton = ButtonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = ButtonCancel;
            Controls.Add(ButtonHelp);
            Controls.Add(Label1);
            Controls.Add(ListWorkspaces);
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonOK);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RemoveWorkspaceForm";
            ShowIcon = false;
            ResumeLayout(false);
            PerformLayout();

        }

        /// <summary>
        /// Adds one entry per workspace name, in the order the connection enumerates them; an empty
        /// collection leaves the list empty.
        /// </summary>
        private void RemoveWorkspaceForm_Load(object sender, System.EventArgs e)
        {
            foreach (Autodesk.Map.IM.Data.Sys.Workspace ws in Application.Connection.Workspaces)
                ListWorkspaces.Items.Add(ws.Name);
        }

        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Opens, through the application, the help topic named by the help_RemoveWorkspaceForm
        /// resource.
        /// </summary>
        private void ButtonHelp_Click(object sender, System.EventArgs e)
        {
            Application.ShowHelp(Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.help_RemoveWorkspaceForm);
        }
    }
}
