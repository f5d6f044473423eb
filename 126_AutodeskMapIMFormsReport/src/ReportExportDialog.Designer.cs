using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report
{
    [DesignerGenerated()]
    public partial class ReportExportDialog : Form
    {
        public ReportExportDialog ()
        {
            Load += ReportExportDialog_Load;

            // This call is required by the designer.
            InitializeComponent ();
        }

        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose (bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose ();
                }
            }
            finally
            {
                base.Dispose (disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent ()
        {
            var resources = new System.ComponentModel.ComponentResourceManager (typeof(ReportExportDialog));
            ListReports = new System.Windows.Forms.ListBox ();
            LabelTitle = new System.Windows.Forms.Label ();
            Panel1 = new System.Windows.Forms.Panel ();
            Panel3 = new System.Windows.Forms.Panel ();
            Label1 = new System.Windows.Forms.Label ();
            ButtonChooseFolder = new System.Windows.Forms.Button ();
            TextBoxDirectory = new System.Windows.Forms.TextBox ();
            Panel2 = new System.Windows.Forms.Panel ();
            ButtonCancel = new System.Windows.Forms.Button ();
            ButtonOK = new System.Windows.Forms.Button ();
            Panel1.SuspendLayout ();
            Panel3.SuspendLayout ();
            Panel2.SuspendLayout ();
            SuspendLayout ();
            // 
            // ListReports
            // 
            resources.ApplyResources (ListReports, "ListReports");
            ListReports.Name = "ListReports";
            ListReports.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            // 
            // LabelTitle
            // 
            resources.ApplyResources (LabelTitle, "LabelTitle");
            LabelTitle.Name = "LabelTitle";
            // 
            // Panel1
            // 
            Panel1.Controls.Add (ListReports);
            Panel1.Controls.Add (Panel3);
            Panel1.Controls.Add (LabelTitle);
            resources.ApplyResources (Panel1, "Panel1");
            Panel1.Name = "Panel1";
            // 
            // Panel3
            // 
            Panel3.Controls.Add (Label1);
            Panel3.Controls.Add (ButtonChooseFolder);
            Panel3.Controls.Add (TextBoxDirectory);
            resources.ApplyResources (Panel3, "Panel3");
            Panel3.Name = "Panel3";
            // 
            // Label1
            // 
            resources.ApplyResources (Label1, "Label1");
            Label1.Name = "Label1";
            // 
            // ButtonChooseFolder
            // 
            resources.ApplyResources (ButtonChooseFolder, "ButtonChooseFolder");
            ButtonChooseFolder.Name = "ButtonChooseFolder";
            ButtonChooseFolder.UseVisualStyleBackColor = true;
            // 
            // TextBoxDirectory
            // 
            resources.ApplyResources (TextBoxDirectory, "TextBoxDirectory");
            TextBoxDirectory.Name = "TextBoxDirectory";
            TextBoxDirectory.ReadOnly = true;
            // 
            // Panel2
            // 
            Panel2.Controls.Add (ButtonCancel);
            Panel2.Controls.Add (ButtonOK);
            resources.ApplyResources (Panel2, "Panel2");
            Panel2.Name = "Panel2";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources (ButtonCancel, "ButtonCancel");
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.Name = "ButtonCancel";
            // 
            // ButtonOK
            // 
            resources.ApplyResources (ButtonOK, "ButtonOK");
            ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            ButtonOK.Name = "ButtonOK";
            // 
            // ReportExportDialog
            // 
            resources.ApplyResources (this, "$this");
            AutoScaleDimensions = new SizeF (96.0f, 96.0f);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add (Panel1);
            Controls.Add (Panel2);
            Name = "ReportExportDialog";
            ShowIcon = false;
            Panel1.ResumeLayout (false);
            Panel3.ResumeLayout (false);
            Panel3.PerformLayout ();
            Panel2.ResumeLayout (false);
            ResumeLayout (false);
        }

        internal virtual System.Windows.Forms.ListBox ListReports
        {
            get
            {
                return _ListReports;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ListReports_SelectedIndexChanged;
                if (_ListReports != null)
                {
                    _ListReports.SelectedIndexChanged -= eventHandler;
                }

                _ListReports = value;
                if (_ListReports != null)
                {
                    _ListReports.SelectedIndexChanged += eventHandler;
                }
            }
        }

        internal virtual System.Windows.Forms.Label LabelTitle
        {
            get
            {
                return _LabelTitle;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelTitle = value;
            }
        }

        internal virtual System.Windows.Forms.Panel Panel1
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

        internal virtual System.Windows.Forms.Panel Panel2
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

        internal virtual System.Windows.Forms.Panel Panel3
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

        internal virtual System.Windows.Forms.Label Label1
        {
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        internal virtual System.Windows.Forms.Button ButtonChooseFolder
        {
            get
            {
                return _ButtonChooseFolder;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonChooseFolder_Click;
                if (_ButtonChooseFolder != null)
                {
                    _ButtonChooseFolder.Click -= eventHandler;
                }

                _ButtonChooseFolder = value;
                if (_ButtonChooseFolder != null)
                {
                    _ButtonChooseFolder.Click += eventHandler;
                }
            }
        }

        internal virtual System.Windows.Forms.TextBox TextBoxDirectory
        {
            get
            {
                return _TextBoxDirectory;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextBoxDirectory = value;
            }
        }

        private ListBox _ListReports;

        private Label _LabelTitle;

        private Panel _Panel1;

        private Panel _Panel2;

        private Button _ButtonCancel;

        private Button _ButtonOK;

        private Panel _Panel3;

        private Label _Label1;

        private Button _ButtonChooseFolder;

        private TextBox _TextBoxDirectory;
    }
}
