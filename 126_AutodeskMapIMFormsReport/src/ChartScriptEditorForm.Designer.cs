#nullable disable

using Autodesk.Map.IM.Forms.Desktop.Scripting;

namespace Autodesk.Map.IM.Forms.Report
{
    partial class ChartScriptEditorForm : System.Windows.Forms.Form
    {
        internal virtual VbCodeTextBox VbScriptTextControl { get; set; }

        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        internal virtual System.Windows.Forms.Panel Panel1 { get; set; }
        internal virtual System.Windows.Forms.Button ButtonCancel { get; set; }
        internal virtual System.Windows.Forms.Button ButtonOK { get; set; }

        private System.Windows.Forms.Button _ButtonSyntaxCheck;

        internal virtual System.Windows.Forms.Button ButtonSyntaxCheck
        {
            get { return _ButtonSyntaxCheck; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonSyntaxCheck != null)
                {
                    _ButtonSyntaxCheck.Click -= ButtonSnytaxCheck_Click;
                }
                _ButtonSyntaxCheck = value;
                if (_ButtonSyntaxCheck != null)
                {
                    _ButtonSyntaxCheck.Click += ButtonSnytaxCheck_Click;
                }
            }
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.VbScriptTextControl = new Autodesk.Map.IM.Forms.Desktop.Scripting.VbCodeTextBox();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.ButtonSyntaxCheck = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // VbScriptTextControl
            // 
            this.VbScriptTextControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VbScriptTextControl.Font = new System.Drawing.Font("Courier New", 10.2f, System.Drawing.FontStyle.Bold);
            this.VbScriptTextControl.Location = new System.Drawing.Point(0, 0);
            this.VbScriptTextControl.MeType = "";
            this.VbScriptTextControl.Name = "VbScriptTextControl";
            this.VbScriptTextControl.Size = new System.Drawing.Size(657, 356);
            this.VbScriptTextControl.TabIndex = 4;
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.ButtonSyntaxCheck);
            this.Panel1.Controls.Add(this.ButtonCancel);
            this.Panel1.Controls.Add(this.ButtonOK);
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Panel1.Location = new System.Drawing.Point(0, 356);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(657, 39);
            this.Panel1.TabIndex = 5;
            // 
            // ButtonSyntaxCheck
            // 
            this.ButtonSyntaxCheck.Location = new System.Drawing.Point(3, 6);
            this.ButtonSyntaxCheck.Name = "ButtonSyntaxCheck";
            this.ButtonSyntaxCheck.Size = new System.Drawing.Size(103, 23);
            this.ButtonSyntaxCheck.TabIndex = 2;
            this.ButtonSyntaxCheck.Text = "Syntax Check";
            this.ButtonSyntaxCheck.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(579, 6);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.ButtonCancel.TabIndex = 1;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonOK
            // 
            this.ButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.Location = new System.Drawing.Point(497, 6);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(75, 23);
            this.ButtonOK.TabIndex = 0;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            // 
            // ChartScriptEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96.0f, 96.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(657, 395);
            this.ControlBox = false;
            this.Controls.Add(this.VbScriptTextControl);
            this.Controls.Add(this.Panel1);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "ChartScriptEditorForm";
            this.Text = "Script";
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
