using Autodesk.Map.IM.Forms.My.Resources;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    [DesignerGenerated]
    public class CreateNameDialog : Form
    {
        public CreateNameDialog()
        {
            HelpRequested += new HelpEventHandler(CreateNameDialog_HelpRequested);
            mForbiddenNames = new ArrayList();
            mHelpFilename = "AdministratorGuide.chm";
            mHelpContext = "";
            InitializeComponent();
            ErrorProvider errorProvider = this.ErrorProvider;
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider);
            this.ErrorProvider = errorProvider;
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
            components = new Container();
            var resources = new ComponentResourceManager(typeof(CreateNameDialog));
            this.ErrorProvider = new ErrorProvider(components);
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ButtonHelp = new System.Windows.Forms.Button();
            this.TextBoxName = new System.Windows.Forms.TextBox();
            this.LabelName = new System.Windows.Forms.Label();
            ((ISupportInitialize)this.ErrorProvider).BeginInit();
            SuspendLayout();
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // ButtonOK
            // 
            this.ButtonOK.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // TextBoxName
            // 
            resources.ApplyResources(this.TextBoxName, "TextBoxName");
            this.TextBoxName.Name = "TextBoxName";
            // 
            // LabelName
            // 
            resources.ApplyResources(this.LabelName, "LabelName");
            this.LabelName.Name = "LabelName";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new SizeF(96.0F, 96.0F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(this.LabelName);
            Controls.Add(this.TextBoxName);
            Controls.Add(this.ButtonHelp);
            Controls.Add(this.ButtonCancel);
            Controls.Add(this.ButtonOK);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CreateNameDialog";
            ShowIcon = false;
            ((ISupportInitialize)this.ErrorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        
        private ErrorProvider _ErrorProvider;

        public virtual ErrorProvider ErrorProvider
        {
            get
            {
                return _ErrorProvider;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ErrorProvider = value;
            }
        }

        private System.Windows.Forms.TextBox _TextBoxName;

        public virtual System.Windows.Forms.TextBox TextBoxName
        {
            get
            {
                return _TextBoxName;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var tmp1 = new EventHandler(TextBoxContent_TextChanged);
                var tmp2 = _TextBoxName;
                if (tmp2 is object)
                {
                    tmp2.TextChanged -= tmp1;
                }

                _TextBoxName = value;
                tmp2 = _TextBoxName;
                if (tmp2 is object)
                {
                    tmp2.TextChanged += tmp1;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonHelp;

        public virtual System.Windows.Forms.Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var tmp1 = new EventHandler(ButtonHelp_Click);
                var tmp2 = _ButtonHelp;
                if (tmp2 is object)
                {
                    tmp2.Click -= tmp1;
                }

                _ButtonHelp = value;
                tmp2 = _ButtonHelp;
                if (tmp2 is object)
                {
                    tmp2.Click += tmp1;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonCancel;

        public virtual System.Windows.Forms.Button ButtonCancel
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

        private System.Windows.Forms.Button _ButtonOK;

        public virtual System.Windows.Forms.Button ButtonOK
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

        private System.Windows.Forms.Label _LabelName;

        public virtual System.Windows.Forms.Label LabelName
        {
            get
            {
                return _LabelName;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelName = value;
            }
        }

        private ArrayList mForbiddenNames;
        private string mHelpFilename;
        private string mHelpContext;

        public new DialogResult ShowDialog()
        {
            TextBoxName.Focus();
            return base.ShowDialog();
        }

        public ArrayList ForbiddenNames
        {
            get
            {
                return mForbiddenNames;
            }
        }

        public string HelpFilename
        {
            get
            {
                return mHelpFilename;
            }
            set
            {
                mHelpFilename = value;
            }
        }

        public string HelpContext
        {
            get
            {
                return mHelpContext;
            }
            set
            {
                mHelpContext = value;
            }
        }

        private void TextBoxContent_TextChanged(object sender, EventArgs e)
        {
            string name = TextBoxName.Text.Trim().ToUpper();
            if (name.Length == 0)
            {
                ErrorProvider.SetError(TextBoxName, Resources.NameCanNotBeEmpty);
            }
            else if (mForbiddenNames.Contains(name))
            {
                name = "";
                ErrorProvider.SetError(TextBoxName, Resources.NameAlreadyExists);
            }
            else
            {
                ErrorProvider.SetError(TextBoxName, null);
            }

            ButtonOK.Enabled = name.Length > 0;
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void CreateNameDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            Application application = Application.Active;
            if (application != null)
            {
                application.ShowHelp(HelpFilename, HelpContext);
                return;
            }

            ApplicationDesktop.ShowHelp(HelpFilename, HelpContext);
        }
    }
}
