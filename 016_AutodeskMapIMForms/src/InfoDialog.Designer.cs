using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Forms
{
    internal partial class InfoDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal virtual System.Windows.Forms.Label Lbl_Info
        {
            get
            {
                return _Lbl_Info;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler lblInfoClickHandler = new System.EventHandler(Lbl_Info_Click);
                System.Windows.Forms.Label lblInfoControl = _Lbl_Info;
                if (lblInfoControl != null)
                {
                    lblInfoControl.Click -= lblInfoClickHandler;
                }

                _Lbl_Info = value;
                lblInfoControl = _Lbl_Info;
                if (lblInfoControl != null)
                {
                    lblInfoControl.Click += lblInfoClickHandler;
                }
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoDialog));
            Lbl_Info = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // Lbl_Info
            // 
            Lbl_Info.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(Lbl_Info, "Lbl_Info");
            Lbl_Info.Name = "Lbl_Info";
            // 
            // InfoDialog
            // 
            resources.ApplyResources(this, "$this");
            BackColor = System.Drawing.Color.White;
            ControlBox = false;
            Controls.Add(Lbl_Info);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "InfoDialog";
            ShowInTaskbar = false;
            TopMost = true;
            ResumeLayout(false);
        }
    }
}
