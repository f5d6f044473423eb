namespace Autodesk.Map.IM.Forms.Manager
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class InputBox : System.Windows.Forms.Form
    {

        // Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(InputBox));
            btnCancel = new System.Windows.Forms.Button();
            btnOk = new System.Windows.Forms.Button();
            tbxInputText = new System.Windows.Forms.TextBox();
            lblMessage = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Name = "btnOk";
            btnOk.UseVisualStyleBackColor = true;
            // 
            // tbxInputText
            // 
            resources.ApplyResources(tbxInputText, "tbxInputText");
            tbxInputText.Name = "tbxInputText";
            // 
            // lblMessage
            // 
            resources.ApplyResources(lblMessage, "lblMessage");
            lblMessage.Name = "lblMessage";
            // 
            // InputBox
            // 
            AcceptButton = btnOk;
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            CancelButton = btnCancel;
            Controls.Add(lblMessage);
            Controls.Add(tbxInputText);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InputBox";
            ShowIcon = false;
            ShowInTaskbar = false;
            TopMost = true;
            ResumeLayout(false);
            PerformLayout();
        }

        internal virtual System.Windows.Forms.Button btnCancel { get; set; }

        internal virtual System.Windows.Forms.Button btnOk { get; set; }

        internal virtual System.Windows.Forms.TextBox tbxInputText { get; set; }

        internal virtual System.Windows.Forms.Label lblMessage { get; set; }
    }
}
