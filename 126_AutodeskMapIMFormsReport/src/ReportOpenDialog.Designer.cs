using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
    internal partial class ReportOpenDialog : Form
    {
        public ReportOpenDialog ()
        {
            InitializeComponent ();
        }

        // Form overrides dispose to clean up the component list.
        protected override void Dispose (bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose ();
            }

            base.Dispose (disposing);
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent ()
        {
            var resources = new System.ComponentModel.ComponentResourceManager (typeof(ReportOpenDialog));
            ButtonOK = new System.Windows.Forms.Button();
            ButtonCancel = new System.Windows.Forms.Button();
            ListReports = new System.Windows.Forms.ListBox();
            Panel1 = new System.Windows.Forms.Panel();
            LabelTitle = new System.Windows.Forms.Label();
            Panel2 = new System.Windows.Forms.Panel();
            btnHelp = new System.Windows.Forms.Button();
            Panel1.SuspendLayout();
            Panel2.SuspendLayout();
            SuspendLayout ();
            // 
            // ButtonOK
            // 
            resources.ApplyResources (ButtonOK, "ButtonOK");
            ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            ButtonOK.Name = "ButtonOK";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources (ButtonCancel, "ButtonCancel");
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.Name = "ButtonCancel";
            // 
            // ListReports
            // 
            resources.ApplyResources (ListReports, "ListReports");
            ListReports.Name = "ListReports";
            // 
            // Panel1
            // 
            Panel1.Controls.Add (ListReports);
            Panel1.Controls.Add (LabelTitle);
            resources.ApplyResources (Panel1, "Panel1");
            Panel1.Name = "Panel1";
            // 
            // LabelTitle
            // 
            resources.ApplyResources (LabelTitle, "LabelTitle");
            LabelTitle.Name = "LabelTitle";
            // 
            // Panel2
            // 
            Panel2.Controls.Add (btnHelp);
            Panel2.Controls.Add (ButtonCancel);
            Panel2.Controls.Add (ButtonOK);
            resources.ApplyResources (Panel2, "Panel2");
            Panel2.Name = "Panel2";
            // 
            // btnHelp
            // 
            resources.ApplyResources (btnHelp, "btnHelp");
            btnHelp.Name = "btnHelp";
            btnHelp.UseVisualStyleBackColor = true;
            // 
            // ReportOpenDialog
            // 
            resources.ApplyResources (this, "$this");
            Controls.Add (Panel1);
            Controls.Add (Panel2);
            Name = "ReportOpenDialog";
            ShowIcon = false;
            Panel1.ResumeLayout (false);
            Panel2.ResumeLayout (false);
            ResumeLayout (false);
        }

        internal virtual Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ButtonOK = value;
            }
        }

        internal virtual Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ButtonCancel = value;
            }
        }

        internal virtual ListBox ListReports
        {
            get
            {
                return _ListReports;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ListReports_DoubleClick;
                EventHandler eventHandler1 = ListReports_SelectedIndexChanged;
                if (_ListReports != null)
                {
                    _ListReports.DoubleClick -= eventHandler;
                    _ListReports.SelectedIndexChanged -= eventHandler1;
                }

                _ListReports = value;
                if (_ListReports != null)
                {
                    _ListReports.DoubleClick += eventHandler;
                    _ListReports.SelectedIndexChanged += eventHandler1;
                }
            }
        }

        internal virtual Panel Panel1
        {
            get
            {
                return _Panel1;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        internal virtual Label LabelTitle
        {
            get
            {
                return _LabelTitle;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _LabelTitle = value;
            }
        }

        internal virtual Button btnHelp
        {
            get
            {
                return _btnHelp;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = btnHelp_Click;
                if (_btnHelp != null)
                {
                    _btnHelp.Click -= eventHandler;
                }

                _btnHelp = value;
                if (_btnHelp != null)
                {
                    _btnHelp.Click += eventHandler;
                }
            }
        }

        internal virtual Panel Panel2
        {
            get
            {
                return _Panel2;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel2 = value;
            }
        }

        private Button _ButtonOK;

        private Button _ButtonCancel;

        private ListBox _ListReports;

        private Panel _Panel1;

        private Label _LabelTitle;

        private Button _btnHelp;

        private Panel _Panel2;
    }
}
