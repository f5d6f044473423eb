/*
 * Shows completion candidates in a sorted list inside a small window with no control box and no
 * taskbar entry; it uses manual start positioning, so the caller places it. Double-clicking an
 * entry raises ItemSelected with that entry's text. Double-click and mouse-up both give focus back
 * to the text box passed to Init, so typing continues in the editor.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.Desktop.Scripting
{
    class CodeCompleteForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        public CodeCompleteForm()
        {
            InitializeComponent();
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CodeCompleteForm));
            this.Panel1 = new System.Windows.Forms.Panel();
            this.ListMembers = new System.Windows.Forms.ListBox();
            this.ListMembers.DoubleClick += new System.EventHandler(this.ListMembers_DoubleClick);
            this.ListMembers.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListMembers_MouseUp);
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            //
            //Panel1
            //
            this.Panel1.BackColor = System.Drawing.Color.White;
            this.Panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Panel1.Controls.Add(this.ListMembers);
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel1.Location = new System.Drawing.Point(0, 0);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(184, 208);
            this.Panel1.TabIndex = 1;
            //
            //ListMembers
            //
            this.ListMembers.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ListMembers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListMembers.ItemHeight = 16;
            this.ListMembers.Location = new System.Drawing.Point(0, 0);
            this.ListMembers.Name = "ListMembers";
            this.ListMembers.Size = new System.Drawing.Size(182, 192);
            this.ListMembers.Sorted = true;
            this.ListMembers.TabIndex = 0;
            //
            //CodeCompleteForm
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(184, 208);
            this.ControlBox = false;
            this.Controls.Add(this.Panel1);
            this.Name = "CodeCompleteForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        internal Panel Panel1;
        internal ListBox ListMembers;
        public delegate void ItemSelectedEventHandler(string value);
        public event ItemSelectedEventHandler ItemSelected;

        private RichTextBox mTextControl;

        /// <summary>
        /// Must run before the list is clicked, since both handlers focus this text box.
        /// </summary>
        public void Init(RichTextBox textControl)
        {
            mTextControl = textControl;
        }

        private void ListMembers_DoubleClick(object sender, System.EventArgs e)
        {
            if (ItemSelected != null)
                ItemSelected(System.Convert.ToString(ListMembers.SelectedItem));

            mTextControl.Focus();
        }

        private void ListMembers_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            mTextControl.Focus();
        }

    }
}
