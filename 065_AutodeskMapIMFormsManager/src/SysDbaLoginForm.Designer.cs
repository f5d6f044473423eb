using Autodesk.Map.IM.Forms.Manager.My;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Manager
{
    internal class SysDbaLoginForm : Autodesk.Map.IM.Forms.Desktop.ApplicationForm
    {
        [Obsolete("Use constructor New(application) instead.", true)]
        public SysDbaLoginForm()
            : this(Autodesk.Map.IM.Forms.Application.Active)
        {
        }

        public SysDbaLoginForm(Application application)
            : base(application)
        {
            InitializeComponent();
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer

        private global::System.ComponentModel.IContainer components;


        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SysDbaLoginForm));
            LabelUsername = new global::System.Windows.Forms.Label();
            TextUsername = new global::System.Windows.Forms.TextBox();
            LabelPassword = new global::System.Windows.Forms.Label();
            TextPassword = new Autodesk.Map.IM.Forms.Desktop.PasswordBox();
            LabelService = new global::System.Windows.Forms.Label();
            TextService = new global::System.Windows.Forms.TextBox();
            ButtonOk = new global::System.Windows.Forms.Button();
            ButtonCancel = new global::System.Windows.Forms.Button();
            LabelInfo = new global::System.Windows.Forms.Label();
            ButtonHelp = new global::System.Windows.Forms.Button();
            CheckBoxAsSysDba = new global::System.Windows.Forms.CheckBox();
            SuspendLayout();
            // 
            // LabelUsername
            // 
            resources.ApplyResources(LabelUsername, "LabelUsername");
            LabelUsername.Name = "LabelUsername";
            // 
            // TextUsername
            // 
            resources.ApplyResources(TextUsername, "TextUsername");
            TextUsername.Name = "TextUsername";
            // 
            // LabelPassword
            // 
            resources.ApplyResources(LabelPassword, "LabelPassword");
            LabelPassword.Name = "LabelPassword";
            // 
            // TextPassword
            // 
            resources.ApplyResources(TextPassword, "TextPassword");
            TextPassword.Name = "TextPassword";
            TextPassword.UseSystemPasswordChar = true;
            // 
            // LabelService
            // 
            resources.ApplyResources(LabelService, "LabelService");
            LabelService.Name = "LabelService";
            // 
            // TextService
            // 
            resources.ApplyResources(TextService, "TextService");
            TextService.Name = "TextService";
            TextService.ReadOnly = true;
            // 
            // ButtonOk
            // 
            resources.ApplyResources(ButtonOk, "ButtonOk");
            ButtonOk.DialogResult = global::System.Windows.Forms.DialogResult.OK;
            ButtonOk.Name = "ButtonOk";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.Name = "ButtonCancel";
            // 
            // LabelInfo
            // 
            LabelInfo.ForeColor = global::System.Drawing.Color.Black;
            resources.ApplyResources(LabelInfo, "LabelInfo");
            LabelInfo.Name = "LabelInfo";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // CheckBoxAsSysDba
            // 
            resources.ApplyResources(CheckBoxAsSysDba, "CheckBoxAsSysDba");
            CheckBoxAsSysDba.Name = "CheckBoxAsSysDba";
            CheckBoxAsSysDba.UseVisualStyleBackColor = true;
            // 
            // SysDbaLoginForm
            // 
            AcceptButton = ButtonOk;
            resources.ApplyResources(this, "$this");
            CancelButton = ButtonCancel;
            Controls.Add(CheckBoxAsSysDba);
            Controls.Add(ButtonHelp);
            Controls.Add(LabelInfo);
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonOk);
            Controls.Add(TextService);
            Controls.Add(LabelService);
            Controls.Add(TextPassword);
            Controls.Add(LabelPassword);
            Controls.Add(TextUsername);
            Controls.Add(LabelUsername);
            FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SysDbaLoginForm";
            ShowIcon = false;
            ResumeLayout(false);
            PerformLayout();
        }

        internal virtual global::System.Windows.Forms.Label LabelUsername
        {
            get => _LabelUsername;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _LabelUsername = value;
        }

        private global::System.Windows.Forms.Label _LabelUsername;

        internal virtual global::System.Windows.Forms.TextBox TextUsername
        {
            get => _TextUsername;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _TextUsername = value;
        }

        private global::System.Windows.Forms.TextBox _TextUsername;

        internal virtual global::System.Windows.Forms.Label LabelPassword
        {
            get => _LabelPassword;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _LabelPassword = value;
        }

        private global::System.Windows.Forms.Label _LabelPassword;

        internal virtual global::System.Windows.Forms.Label LabelService
        {
            get => _LabelService;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _LabelService = value;
        }

        private global::System.Windows.Forms.Label _LabelService;

        internal virtual global::System.Windows.Forms.TextBox TextService
        {
            get => _TextService;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _TextService = value;
        }

        private global::System.Windows.Forms.TextBox _TextService;

        internal virtual global::System.Windows.Forms.Button ButtonOk
        {
            get => _ButtonOk;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _ButtonOk = value;
        }

        private global::System.Windows.Forms.Button _ButtonOk;

        internal virtual global::System.Windows.Forms.Button ButtonCancel
        {
            get => _ButtonCancel;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _ButtonCancel = value;
        }

        private global::System.Windows.Forms.Button _ButtonCancel;

        internal virtual global::System.Windows.Forms.Label LabelInfo
        {
            get => _LabelInfo;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _LabelInfo = value;
        }

        private global::System.Windows.Forms.Label _LabelInfo;

        internal virtual global::System.Windows.Forms.Button ButtonHelp
        {
            get => _ButtonHelp;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = ButtonHelp_Click;
                if (_ButtonHelp is not null)
                    _ButtonHelp.Click -= obj;
                _ButtonHelp = value;
                if (_ButtonHelp is not null)
                    _ButtonHelp.Click += obj;
            }
        }

        private global::System.Windows.Forms.Button _ButtonHelp;

        internal virtual global::System.Windows.Forms.CheckBox CheckBoxAsSysDba
        {
            get => _CheckBoxAsSysDba;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _CheckBoxAsSysDba = value;
        }

        private global::System.Windows.Forms.CheckBox _CheckBoxAsSysDba;

        internal virtual Autodesk.Map.IM.Forms.Desktop.PasswordBox TextPassword
        {
            get => _TextPassword;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                KeyEventHandler obj = TextPassword_KeyDown;
                if (_TextPassword is not null)
                    _TextPassword.KeyDown -= obj;
                _TextPassword = value;
                if (_TextPassword is not null)
                    _TextPassword.KeyDown += obj;
            }
        }

        private Autodesk.Map.IM.Forms.Desktop.PasswordBox _TextPassword;

        private void TextPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            Autodesk.Map.IM.Util.Help.HelpUtility.ShowDesktopHelp(this, string.Empty);
        }
    }
}
