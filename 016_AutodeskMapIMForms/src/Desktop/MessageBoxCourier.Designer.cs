using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
using Button = System.Windows.Forms.Button;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;
    [DesignerGenerated()]
    public class MessageBoxCourier : Form
    {
        public MessageBoxCourier()
        {
            InitializeComponent();
        }

        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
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
            var resources = new ComponentResourceManager(typeof(MessageBoxCourier));
            this.ButtonOK = new Button();
            this.TextBox1 = new TextBox();
            this.Panel1 = new Panel();
            this.Panel2 = new Panel();
            this.Panel3 = new Panel();
            this.Panel4 = new Panel();
            this.ButtonCancel = new Button();
            this.Panel1.SuspendLayout();
            SuspendLayout();
            // 
            // ButtonOK
            // 
            this.ButtonOK.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            // 
            // TextBox1
            // 
            resources.ApplyResources(this.TextBox1, "TextBox1");
            this.TextBox1.Name = "TextBox1";
            this.TextBox1.ReadOnly = true;
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.ButtonCancel);
            this.Panel1.Controls.Add(this.ButtonOK);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            // 
            // Panel2
            // 
            resources.ApplyResources(this.Panel2, "Panel2");
            this.Panel2.Name = "Panel2";
            // 
            // Panel3
            // 
            resources.ApplyResources(this.Panel3, "Panel3");
            this.Panel3.Name = "Panel3";
            // 
            // Panel4
            // 
            resources.ApplyResources(this.Panel4, "Panel4");
            this.Panel4.Name = "Panel4";
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new SizeF(96.0F, 96.0F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(this.TextBox1);
            Controls.Add(this.Panel4);
            Controls.Add(this.Panel3);
            Controls.Add(this.Panel2);
            Controls.Add(this.Panel1);
            Name = "MessageBoxCourier";
            ShowIcon = false;
            this.Panel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        private Button _ButtonOK;

        internal virtual Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ButtonOK = value;
            }
        }

        private TextBox _TextBox1;

        internal virtual TextBox TextBox1
        {
            get
            {
                return _TextBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextBox1 = value;
            }
        }

        private Panel _Panel1;

        internal virtual Panel Panel1
        {
            get
            {
                return _Panel1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        private Panel _Panel2;

        internal virtual Panel Panel2
        {
            get
            {
                return _Panel2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel2 = value;
            }
        }

        private Panel _Panel3;

        internal virtual Panel Panel3
        {
            get
            {
                return _Panel3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel3 = value;
            }
        }

        private Panel _Panel4;

        internal virtual Panel Panel4
        {
            get
            {
                return _Panel4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel4 = value;
            }
        }

        private Button _ButtonCancel;

        internal virtual Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ButtonCancel = value;
            }
        }

        public string Message
        {
            get
            {
                return TextBox1.Text;
            }
            set
            {
                TextBox1.Text = value;
                TextBox1.SelectionStart = 0;
                TextBox1.SelectionLength = 0;
            }
        }

        public bool ShowCancelButton
        {
            get
            {
                return ButtonCancel.Visible;
            }
            set
            {
                ButtonCancel.Visible = value;
            }
        }
    }
}
