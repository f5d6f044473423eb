/*
 * A modal dialog that asks for a new workspace name and accepts it only when validation passes.
 * ShowDialog(Application) stores the application before Load runs, and the Load handler needs it
 * to build a WorkspaceNameValidator, bind the text box to that validator's WorkspaceNameProperty
 * and cap the length from the Name column of TB_WORKSPACE. Each edit flows through the binding
 * into the validator, and its PropertyChanged event copies the value into mWorkspaceName for the
 * WorkspaceName property. Create, or Enter in the text box, closes with OK only if the validator
 * reports valid; otherwise the errors show through the ErrorProvider and the dialog stays open.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using JetBrains.Annotations;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.Map.IM;

namespace Autodesk.Map.IM.Forms.Manager
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    internal class CreateWorkspaceForm : System.Windows.Forms.Form
    {

        // Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Hinweis: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
        // Das Bearbeiten ist mit dem Windows Form-Designer möglich.  
        // Das Bearbeiten mit dem Code-Editor ist nicht möglich.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateWorkspaceForm));
            Label1 = new System.Windows.Forms.Label();
            TextWorkspaceName = new System.Windows.Forms.TextBox();
            ButtonCreate = new System.Windows.Forms.Button();
            ButtonCancel = new System.Windows.Forms.Button();
            ButtonHelp = new System.Windows.Forms.Button();
            ErrorProvider = new System.Windows.Forms.ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)ErrorProvider).BeginInit();
            SuspendLayout();
            // 
            // Label1
            // 
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            // 
            // TextWorkspaceName
            // 
            resources.ApplyResources(TextWorkspaceName, "TextWorkspaceName");
            TextWorkspaceName.Name = "TextWorkspaceName";
            // 
            // ButtonCreate
            // 
            resources.ApplyResources(ButtonCreate, "ButtonCreate");
            ButtonCreate.Name = "ButtonCreate";
            ButtonCreate.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // ErrorProvider
            // 
            ErrorProvider.ContainerControl = this;
            // 
            // CreateWorkspaceForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96.0f, 96.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AcceptButton = ButtonCreate;
            CancelButton = ButtonCancel;
            Controls.Add(ButtonHelp);
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonCreate);
            Controls.Add(TextWorkspaceName);
            Controls.Add(Label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CreateWorkspaceForm";
            ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)ErrorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        internal virtual System.Windows.Forms.Label Label1
        {
            get
            {
                return _Label1;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label1 = value;
            }
        }

        internal virtual System.Windows.Forms.TextBox TextWorkspaceName
        {
            get
            {
                return _TextWorkspaceName;
            }

            // The setter locks on the form instance and detaches KeyDown from the previous text
            // box before attaching it to the new one, so replacing the control never leaves the
            // handler on two boxes or on none.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.KeyEventHandler obj_TextWorkspaceName_KeyDown = TextWorkspaceName_KeyDown;
                if (_TextWorkspaceName != null)
                {
                    _TextWorkspaceName.KeyDown -= obj_TextWorkspaceName_KeyDown;
                }

                _TextWorkspaceName = value;
                if (_TextWorkspaceName != null)
                {
                    _TextWorkspaceName.KeyDown += obj_TextWorkspaceName_KeyDown;
                }
            }
        }

        internal virtual System.Windows.Forms.Button ButtonCreate
        {
            get
            {
                return _ButtonCreate;
            }

            // This setter moves Click from the old button to the new one in the same way, which is
            // how ButtonCreate_Click gets wired when InitializeComponent assigns the button.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler obj_ButtonCreate_Click = ButtonCreate_Click;
                if (_ButtonCreate != null)
                {
                    _ButtonCreate.Click -= obj_ButtonCreate_Click;
                }

                _ButtonCreate = value;
                if (_ButtonCreate != null)
                {
                    _ButtonCreate.Click += obj_ButtonCreate_Click;
                }
            }
        }

        internal virtual System.Windows.Forms.Button ButtonCancel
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

        internal virtual System.Windows.Forms.Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler obj_ButtonHelp_Click = ButtonHelp_Click;
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click -= obj_ButtonHelp_Click;
                }

                _ButtonHelp = value;
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click += obj_ButtonHelp_Click;
                }
            }
        }

        internal virtual System.Windows.Forms.ErrorProvider ErrorProvider
        {
            get
            {
                return _ErrorProvider;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ErrorProvider = value;
            }
        }

        /// <summary>
        /// This overload hides Form.ShowDialog() and must be the one used, because mApplication has
        /// to be set before base.ShowDialog raises Load, which reads it.
        /// </summary>
        public DialogResult ShowDialog(Application application)
        {
            mApplication = application;

            // Assigning a non-empty value first forces a real change to empty text, so change
            // notifications fire even when the box already held an empty string.
            TextWorkspaceName.Text = "NoName";
            TextWorkspaceName.Text = "";

            // WorkspaceName is refreshed on every bound edit, so after Cancel it can still hold
            // typed text; callers should check the returned DialogResult.
            mWorkspaceName = "";

            return base.ShowDialog();
        }

        public string WorkspaceName
        {
            get
            {
                return mWorkspaceName;
            }
        }

        private Application mApplication = null;

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            mApplication.ShowHelp(string.Empty);
        }

        internal const string TB_WORKSPACE = "TB_WORKSPACE";
        internal const string TB_WORKSPACE_NAME = "Name";

        private void CreateWorkspaceForm_Load(object sender, EventArgs args)
        {
            // A new validator is created on each Load. Binding with OnPropertyChanged pushes each
            // keystroke into WorkspaceNameProperty, whose setter validates it, and the
            // ErrorProvider shows the validator's errors next to the box.
            validator = new WorkspaceNameValidator(mApplication);
            TextWorkspaceName.DataBindings.Add(new System.Windows.Forms.Binding("Text", validator, "WorkspaceNameProperty", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            ErrorProvider.DataSource = validator;
            validator.PropertyChanged += (e, args2) => { this.OnDataModified(args2); };
            // The length limit comes from the Name attribute of TB_WORKSPACE. When GetMaxLength
            // yields no int, for example null, the pattern fails and MaxLength is reset to 0
            // rather than keeping an earlier value.
            if (Data.DataValidation.AttributeCache.GetAttribute(mApplication.Connection, TB_WORKSPACE, TB_WORKSPACE_NAME).GetMaxLength() is int maxLength)
            {
                TextWorkspaceName.MaxLength = maxLength;
            }
            else
            {
                TextWorkspaceName.MaxLength = 0;
            }
        }

        private void TextWorkspaceName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter runs the same validated path as clicking Create, and Handled is set so the
                // text box does not process the key any further.
                e.Handled = true;
                ButtonCreate.PerformClick();
            }
        }

        private WorkspaceNameValidator validator;
        private void OnDataModified(object args)
        {
            // Only the bound property is copied; PropertyChanged events with other names leave
            // mWorkspaceName unchanged.
            if (string.Equals(((PropertyChangedEventArgs)args).PropertyName, "WorkspaceNameProperty"))
            {
                mWorkspaceName = validator.WorkspaceNameProperty;
            }
        }

        private void ButtonCreate_Click(object sender, EventArgs e)
        {
            // NotifyInvalidProperties makes the failing rules appear in the ErrorProvider, and
            // DialogResult None keeps the modal dialog open, since any other value would close it.
            if (!validator.IsValid)
            {
                validator.NotifyInvalidProperties();
                base.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            // The Create button has no DialogResult of its own, so this assignment is what ends
            // ShowDialog with OK.
            base.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        public CreateWorkspaceForm()
        {
            // Load is hooked before InitializeComponent, but the handler only runs when the form
            // is shown, after ShowDialog(Application) has set mApplication.
            Load += new EventHandler(CreateWorkspaceForm_Load);
            InitializeComponent();
            // The backing field is passed by ref, so the helper works on the field directly rather
            // than through the ErrorProvider property setter.
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref _ErrorProvider);
        }

        // Wird vom Windows Form-Designer benötigt.
        private System.ComponentModel.IContainer components;
        [System.Runtime.CompilerServices.AccessedThroughProperty("Label1")]
        private System.Windows.Forms.Label _Label1;

        [System.Runtime.CompilerServices.AccessedThroughProperty("TextWorkspaceName")]
        private System.Windows.Forms.TextBox _TextWorkspaceName;

        [System.Runtime.CompilerServices.AccessedThroughProperty("ButtonCreate")]
        private System.Windows.Forms.Button _ButtonCreate;

        [System.Runtime.CompilerServices.AccessedThroughProperty("ButtonCancel")]
        private System.Windows.Forms.Button _ButtonCancel;

        [System.Runtime.CompilerServices.AccessedThroughProperty("ButtonHelp")]
        private System.Windows.Forms.Button _ButtonHelp;

        [System.Runtime.CompilerServices.AccessedThroughProperty("ErrorProvider")]
        private System.Windows.Forms.ErrorProvider _ErrorProvider;

        private string mWorkspaceName;
    }
}
