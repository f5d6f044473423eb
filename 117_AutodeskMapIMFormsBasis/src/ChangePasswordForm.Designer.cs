using System;
using Autodesk.Map.IM.Forms;
namespace Autodesk.Map.IM.Forms.Basis
{
    public partial class ChangePasswordForm : ApplicationForm
    {
        private TextBox _Txt_Username;

        private TextBox _Txt_OldPassword;

        internal virtual TextBox Txt_Username
        {
            get
            {
                return _Txt_Username;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Txt_Username = value;
            }
        }

        private Label _Lbl_Username;

        internal virtual Label Lbl_Username
        {
            get
            {
                return _Lbl_Username;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Lbl_Username = value;
            }
        }

        private Button _cmb_Cancel;

        internal virtual Button cmb_Cancel
        {
            get
            {
                return _cmb_Cancel;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = cmb_Cancel_Click;
                var button = _cmb_Cancel;
                if (button != null)
                {
                    button.Click -= eventHandler;
                }

                _cmb_Cancel = value;
                button = _cmb_Cancel;
                if (button != null)
                {
                    button.Click += eventHandler;
                }
            }
        }

        private Button _cmb_OK;

        internal virtual Button cmb_OK
        {
            get
            {
                return _cmb_OK;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = cmb_OK_Click;
                var button = _cmb_OK;
                if (button != null)
                {
                    button.Click -= eventHandler;
                }

                _cmb_OK = value;
                button = _cmb_OK;
                if (button != null)
                {
                    button.Click += eventHandler;
                }
            }
        }

        private TextBox _Txt_ReEnterPassword;

        internal virtual TextBox Txt_ReEnterPassword
        {
            get
            {
                return _Txt_ReEnterPassword;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Txt_ReEnterPassword = value;
            }
        }

        private Label _Lbl_ReEnterPassword;

        internal virtual Label Lbl_ReEnterPassword
        {
            get
            {
                return _Lbl_ReEnterPassword;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Lbl_ReEnterPassword = value;
            }
        }

        private TextBox _Txt_NewPassword;

        internal virtual TextBox Txt_NewPassword
        {
            get
            {
                return _Txt_NewPassword;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Txt_NewPassword = value;
            }
        }

        private Label _Lbl_NewPassword;

        internal virtual Label Lbl_NewPassword
        {
            get
            {
                return _Lbl_NewPassword;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Lbl_NewPassword = value;
            }
        }

        internal virtual TextBox Txt_OldPassword
        {
            get
            {
                return _Txt_OldPassword;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Txt_OldPassword = value;
            }
        }

        private Button _ButtonHelp;

        internal virtual Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonHelp_Click;
                var button = _ButtonHelp;
                if (button != null)
                {
                    button.Click -= eventHandler;
                }

                _ButtonHelp = value;
                button = _ButtonHelp;
                if (button != null)
                {
                    button.Click += eventHandler;
                }
            }
        }

        private Label _Lbl_OldPassword;

        internal virtual Label Lbl_OldPassword
        {
            get
            {
                return _Lbl_OldPassword;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Lbl_OldPassword = value;
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordForm));
            Txt_Username = new TextBox();
            Lbl_Username = new Label();
            cmb_Cancel = new Button();
            cmb_OK = new Button();
            Txt_ReEnterPassword = new TextBox();
            Lbl_ReEnterPassword = new Label();
            Txt_NewPassword = new TextBox();
            Lbl_NewPassword = new Label();
            Txt_OldPassword = new TextBox();
            Lbl_OldPassword = new Label();
            ButtonHelp = new Button();
            Txt_Username.AllowDoubleClickEvent = null;
            Txt_Username.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(Txt_Username, "Txt_Username");
            Txt_Username.MaxLength = 32767;
            Txt_Username.TabIndex = 1;
            resources.ApplyResources(Lbl_Username, "Lbl_Username");
            Lbl_Username.TabIndex = 1;
            resources.ApplyResources(cmb_Cancel, "cmb_Cancel");
            cmb_Cancel.TabIndex = 6;
            resources.ApplyResources(cmb_OK, "cmb_OK");
            cmb_OK.TabIndex = 5;
            Txt_ReEnterPassword.AllowDoubleClickEvent = null;
            Txt_ReEnterPassword.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(Txt_ReEnterPassword, "Txt_ReEnterPassword");
            Txt_ReEnterPassword.MaxLength = 32767;
            Txt_ReEnterPassword.PasswordStyle = true;
            Txt_ReEnterPassword.TabIndex = 4;
            resources.ApplyResources(Lbl_ReEnterPassword, "Lbl_ReEnterPassword");
            Lbl_ReEnterPassword.TabIndex = 5;
            Txt_NewPassword.AllowDoubleClickEvent = null;
            Txt_NewPassword.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(Txt_NewPassword, "Txt_NewPassword");
            Txt_NewPassword.MaxLength = 32767;
            Txt_NewPassword.PasswordStyle = true;
            Txt_NewPassword.TabIndex = 3;
            resources.ApplyResources(Lbl_NewPassword, "Lbl_NewPassword");
            Lbl_NewPassword.TabIndex = 7;
            Txt_OldPassword.AllowDoubleClickEvent = null;
            Txt_OldPassword.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(Txt_OldPassword, "Txt_OldPassword");
            Txt_OldPassword.MaxLength = 32767;
            Txt_OldPassword.PasswordStyle = true;
            Txt_OldPassword.TabIndex = 2;
            resources.ApplyResources(Lbl_OldPassword, "Lbl_OldPassword");
            Lbl_OldPassword.TabIndex = 9;
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.TabIndex = 7;
            resources.ApplyResources(this, "$this");
            AutoSize = true;
            ClientSize = new System.Drawing.Size(264, 304);
            ContainerName = "ButtonHelp";
            Controls.Add(Txt_Username);
            Controls.Add(Lbl_Username);
            Controls.Add(cmb_Cancel);
            Controls.Add(cmb_OK);
            Controls.Add(Txt_ReEnterPassword);
            Controls.Add(Lbl_ReEnterPassword);
            Controls.Add(Txt_NewPassword);
            Controls.Add(Lbl_NewPassword);
            Controls.Add(Txt_OldPassword);
            Controls.Add(Lbl_OldPassword);
            Controls.Add(ButtonHelp);
        }
    }
}
