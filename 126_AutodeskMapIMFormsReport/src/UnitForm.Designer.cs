using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    internal class UnitForm : System.Windows.Forms.Form
    {
        public UnitForm()
        {
            InitializeComponent();
        }

        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox _ListUnits;

        internal virtual System.Windows.Forms.ListBox ListUnits
        {
            get
            {
                return _ListUnits;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ListUnits = value;
            }
        }

        private System.Windows.Forms.Button _ButtonOK;

        internal virtual System.Windows.Forms.Button ButtonOK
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

        private System.Windows.Forms.Button _ButtonCancel;

        internal virtual System.Windows.Forms.Button ButtonCancel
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

        private System.Windows.Forms.Button _bntHelp;

        internal virtual System.Windows.Forms.Button bntHelp
        {
            get
            {
                return _bntHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler cevent_1 = Button1_Click;
                var withBlock_1 = _bntHelp;
                if (withBlock_1 is not null)
                {
                    withBlock_1.Click -= cevent_1;
                }

                _bntHelp = value;
                withBlock_1 = _bntHelp;
                if (withBlock_1 is not null)
                {
                    withBlock_1.Click += cevent_1;
                }
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UnitForm));
            this.ListUnits = new System.Windows.Forms.ListBox();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.bntHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();// 
                                 // ListUnits
                                 // 
            this.ListUnits.FormattingEnabled = true;
            resources.ApplyResources(this.ListUnits, "ListUnits");
            this.ListUnits.Name = "ListUnits";// 
                                              // ButtonOK
                                              // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.UseVisualStyleBackColor = true;// 
                                                         // ButtonCancel
                                                         // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;// 
                                                             // bntHelp
                                                             // 
            resources.ApplyResources(this.bntHelp, "bntHelp");
            this.bntHelp.Name = "bntHelp";
            this.bntHelp.UseVisualStyleBackColor = true;
            // 
            // UnitForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96.0F, 96.0F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.bntHelp);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ListUnits);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnitForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);

        }

        private void Button1_Click(object sender, EventArgs e)
        {
            Util.Help.HelpUtility.ShowDesktopHelp(this, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.help_UnitForm);
        }
    }
}
