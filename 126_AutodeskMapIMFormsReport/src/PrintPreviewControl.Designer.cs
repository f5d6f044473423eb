using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class PrintPreviewControl : System.Windows.Forms.UserControl
    {

        //UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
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

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        internal Autodesk.Map.IM.Forms.Report.PreViewControl _PreViewControl1;
        internal virtual Autodesk.Map.IM.Forms.Report.PreViewControl PreViewControl1
        {
            get { return _PreViewControl1; }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            set
            {
                _PreViewControl1 = value;
            }
        }

        //Required by the Windows Form Designer
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.PreViewControl1 = new Autodesk.Map.IM.Forms.Report.PreViewControl();
            this.SuspendLayout();
            //
            //PreviewControl1
            //
            this.PreViewControl1.Dock = DockStyle.Fill;
            this.PreViewControl1.Location = new Point(0, 0);
            this.PreViewControl1.Name = "PreViewControl1";
            this.PreViewControl1.ShowCloseButton = false;
            this.PreViewControl1.Size = new Size(606, 561);
            this.PreViewControl1.TabIndex = 0;
            //
            //PrintPreviewControl
            //
            this.AutoScaleDimensions = new SizeF(96.0f, 96.0f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.PreViewControl1);
            this.Name = "PrintPreviewControl";
            this.Size = new Size(606, 561);
            this.ResumeLayout(false);

        }
    }
}
