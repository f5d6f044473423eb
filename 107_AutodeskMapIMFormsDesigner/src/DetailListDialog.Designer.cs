using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace Autodesk.Map.IM.Forms.Designer
{
    using Panel = System.Windows.Forms.Panel;
    using Button = System.Windows.Forms.Button;
    using Label = System.Windows.Forms.Label;
    using ListBox = System.Windows.Forms.ListBox;
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class DetailListDialog : Form
    {

		// Component 重写 Dispose，以清理组件列表。
		[global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is object)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		public DetailListDialog()
        {
            HelpRequested += DetailListDialog_HelpRequested;
            InitializeComponent();
        }
		private IContainer components;
		[global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailListDialog));
            Panel1 = new Panel();
            ButtonHelp = new Button();
            ButtonCancel = new Button();
            ButtonOk = new Button();
            Panel2 = new Panel();
            Label1 = new Label();
            Panel3 = new Panel();
            ListDialogs = new ListBox();
            Panel1.SuspendLayout();
            Panel2.SuspendLayout();
            Panel3.SuspendLayout();
            SuspendLayout();
            // 
            // Panel1
            // 
            Panel1.Controls.Add(ButtonHelp);
            Panel1.Controls.Add(ButtonCancel);
            Panel1.Controls.Add(ButtonOk);
            resources.ApplyResources(Panel1, "Panel1");
            Panel1.Name = "Panel1";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            ButtonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonOk
            // 
            ButtonOk.DialogResult = DialogResult.OK;
            resources.ApplyResources(ButtonOk, "ButtonOk");
            ButtonOk.Name = "ButtonOk";
            ButtonOk.UseVisualStyleBackColor = true;
            // 
            // Panel2
            // 
            Panel2.Controls.Add(Label1);
            resources.ApplyResources(Panel2, "Panel2");
            Panel2.Name = "Panel2";
            // 
            // Label1
            // 
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            // 
            // Panel3
            // 
            Panel3.Controls.Add(ListDialogs);
            resources.ApplyResources(Panel3, "Panel3");
            Panel3.Name = "Panel3";
            // 
            // ListDialogs
            // 
            resources.ApplyResources(ListDialogs, "ListDialogs");
            ListDialogs.FormattingEnabled = true;
            ListDialogs.Name = "ListDialogs";
            // 
            // DetailListDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96.0f, 96.0f);
            AutoScaleMode = AutoScaleMode.Dpi;
            ControlBox = false;
            Controls.Add(Panel3);
            Controls.Add(Panel2);
            Controls.Add(Panel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DetailListDialog";
            ShowIcon = false;
            Panel1.ResumeLayout(false);
            Panel2.ResumeLayout(false);
            Panel3.ResumeLayout(false);
            ResumeLayout(false);
        }
        internal virtual Panel Panel1 { get; set; }
        private Button _ButtonHelp;

        internal virtual Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler EventHandler = ButtonHelp_Click;
                if (_ButtonHelp is object)
                {
                    _ButtonHelp.Click -= EventHandler;
                }

                _ButtonHelp = value;
                if (_ButtonHelp is object)
                {
                    _ButtonHelp.Click += EventHandler;
                }
            }
        }

        internal virtual Button ButtonCancel { get; set; }
        internal virtual Button ButtonOk { get; set; }
        internal virtual Panel Panel2 { get; set; }
        internal virtual Label Label1 { get; set; }
        internal virtual Panel Panel3 { get; set; }
        internal virtual ListBox ListDialogs { get; set; }
    }
}
