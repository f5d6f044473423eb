using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.My.Resources;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    partial class MultiReferenceDialog : Form
    {

        // Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiReferenceDialog));
            cmb_OK = new System.Windows.Forms.Button();
            cmb_OK.Click += new EventHandler(cmb_OK_Click);
            cmb_Cancel = new System.Windows.Forms.Button();
            cmb_Cancel.Click += new EventHandler(cmb_Cancel_Click);
            ListDetailTables = new System.Windows.Forms.CheckedListBox();
            ButtonHelp = new System.Windows.Forms.Button();
            ButtonHelp.Click += new EventHandler(ButtonHelp_Click);
            this.SuspendLayout();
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
            // ListDetailTables
            // 
            this.ListDetailTables.CheckOnClick = true;
            resources.ApplyResources(this.ListDetailTables, "ListDetailTables");
            this.ListDetailTables.Name = "ListDetailTables";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // MultiReferenceDialog
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.ButtonHelp);
            this.Controls.Add(this.ListDetailTables);
            this.Controls.Add(this.cmb_Cancel);
            this.Controls.Add(this.cmb_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "MultiReferenceDialog";
            this.ResumeLayout(false);
        }

        internal virtual System.Windows.Forms.Button cmb_OK { get; set; }
        internal virtual System.Windows.Forms.Button cmb_Cancel { get; set; }
        internal virtual System.Windows.Forms.Button ButtonHelp { get; set; }
        internal virtual System.Windows.Forms.CheckedListBox ListDetailTables { get; set; }
    }
}
