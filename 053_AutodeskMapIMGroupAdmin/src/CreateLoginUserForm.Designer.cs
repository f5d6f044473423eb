using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.GroupAdmin
{
    [DesignerGenerated()]
    internal partial class CreateLoginUserForm : Form
    {

        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateLoginUserForm));
            Label1 = new Label();
            TextBoxUsername = new TextBox();
            Label2 = new Label();
            TextBoxPassword = new TextBox();
            ButtonOK = new Button();
            ButtonCancel = new Button();
            ErrorProvider1 = new ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)ErrorProvider1).BeginInit();
            SuspendLayout();
            // 
            // Label1
            // 
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            // 
            // TextBoxUsername
            // 
            TextBoxUsername.CharacterCasing = CharacterCasing.Upper;
            resources.ApplyResources(TextBoxUsername, "TextBoxUsername");
            TextBoxUsername.Name = "TextBoxUsername";
            // 
            // Label2
            // 
            resources.ApplyResources(Label2, "Label2");
            Label2.Name = "Label2";
            // 
            // TextBoxPassword
            // 
            resources.ApplyResources(TextBoxPassword, "TextBoxPassword");
            TextBoxPassword.Name = "TextBoxPassword";
            TextBoxPassword.UseSystemPasswordChar = true;
            // 
            // ButtonOK
            // 
            ButtonOK.DialogResult = DialogResult.OK;
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.Name = "ButtonOK";
            ButtonOK.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            ButtonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ErrorProvider1
            // 
            ErrorProvider1.ContainerControl = this;
            // 
            // CreateLoginUserForm
            // 
            AcceptButton = ButtonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new SizeF(96.0f, 96.0f);
            AutoScaleMode = AutoScaleMode.Dpi;
            ControlBox = false;
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonOK);
            Controls.Add(TextBoxPassword);
            Controls.Add(Label2);
            Controls.Add(TextBoxUsername);
            Controls.Add(Label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "CreateLoginUserForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)ErrorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        internal virtual Label Label1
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

        internal virtual TextBox TextBoxUsername
        {
            get
            {
                return _TextBoxUsername;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = TextBoxUsername_TextChanged;
                var tmp = _TextBoxUsername;
                if (tmp is not null)
                {
                    tmp.TextChanged -= eventHandler;
                }

                _TextBoxUsername = value;
                tmp = _TextBoxUsername;
                if (tmp is not null)
                {
                    tmp.TextChanged += eventHandler;
                }
            }
        }

        internal virtual Label Label2
        {
            get
            {
                return _Label2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }

        internal virtual TextBox TextBoxPassword
        {
            get
            {
                return _TextBoxPassword;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextBoxPassword = value;
            }
        }

        internal virtual Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonOK_Click;
                var tmp = _ButtonOK;
                if (tmp is not null)
                {
                    tmp.Click -= eventHandler;
                }

                _ButtonOK = value;
                tmp = _ButtonOK;
                if (tmp is not null)
                {
                    tmp.Click += eventHandler;
                }
            }
        }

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

        internal virtual ErrorProvider ErrorProvider1
        {
            get
            {
                return _ErrorProvider1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ErrorProvider1 = value;
            }
        }

        private Label _Label1;
        private TextBox _TextBoxUsername;
        private Label _Label2;
        private TextBox _TextBoxPassword;
        private Button _ButtonOK;
        private Button _ButtonCancel;
        private ErrorProvider _ErrorProvider1;
    }
}
