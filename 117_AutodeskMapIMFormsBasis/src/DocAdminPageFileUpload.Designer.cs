using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Forms.Basis
{
    using Label = System.Windows.Forms.Label;
    using TextBox = System.Windows.Forms.TextBox;
    using GroupBox = System.Windows.Forms.GroupBox;

    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class DocAdminPageFileUpload: DocumentAdminPage
    {
        private System.ComponentModel.IContainer components;

        public DocAdminPageFileUpload()
        {
            Load += DocAdminPageFileUpload_Load;
            ActivatedFirstTime += DocAdminPageFileUpload_ActivatedFirstTime;

            // Required By Designer
            InitializeComponent();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DocAdminPageFileUpload));
            Label1 = new Label();
            Label2 = new Label();
            TextBoxLocalDirectory = new TextBox();
            TextBoxIISAlias = new TextBox();
            GroupBox1 = new GroupBox();
            GroupBox1.SuspendLayout();
            SuspendLayout();
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            resources.ApplyResources(Label2, "Label2");
            Label2.Name = "Label2";
            resources.ApplyResources(TextBoxLocalDirectory, "TextBoxLocalDirectory");
            TextBoxLocalDirectory.Name = "TextBoxLocalDirectory";
            resources.ApplyResources(TextBoxIISAlias, "TextBoxIISAlias");
            TextBoxIISAlias.Name = "TextBoxIISAlias";
            GroupBox1.Controls.Add(TextBoxLocalDirectory);
            GroupBox1.Controls.Add(TextBoxIISAlias);
            GroupBox1.Controls.Add(Label2);
            GroupBox1.Controls.Add(Label1);
            resources.ApplyResources(GroupBox1, "GroupBox1");
            GroupBox1.Name = "GroupBox1";
            GroupBox1.TabStop = false;
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(GroupBox1);
            Name = "DocAdminPageFileUpload";
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            ResumeLayout(false);
        }

        private Label _Label1;

        internal virtual Label Label1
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

        private Label _Label2;

        internal virtual Label Label2
        {
            get
            {
                return _Label2;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label2 = value;
            }
        }

        private TextBox _TextBoxLocalDirectory;

        internal virtual TextBox TextBoxLocalDirectory
        {
            get
            {
                return _TextBoxLocalDirectory;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = TextBoxLocalDirectory_TextChanged;
                var textBox = _TextBoxLocalDirectory;
                if (textBox is not null)
                {
                    textBox.TextChanged -= eventHandler;
                }

                _TextBoxLocalDirectory = value;
                textBox = _TextBoxLocalDirectory;
                if (textBox is not null)
                {
                    textBox.TextChanged += eventHandler;
                }
            }
        }

        private TextBox _TextBoxIISAlias;

        internal virtual TextBox TextBoxIISAlias
        {
            get
            {
                return _TextBoxIISAlias;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = TextBoxIISAlias_TextChanged;
                var textBox = _TextBoxIISAlias;
                if (textBox is not null)
                {
                    textBox.TextChanged -= eventHandler;
                }

                _TextBoxIISAlias = value;
                textBox = _TextBoxIISAlias;
                if (textBox is not null)
                {
                    textBox.TextChanged += eventHandler;
                }
            }
        }

        private GroupBox _GroupBox1;

        internal virtual GroupBox GroupBox1
        {
            get
            {
                return _GroupBox1;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _GroupBox1 = value;
            }
        }

        private void DocAdminPageFileUpload_Load(object sender, EventArgs e)
        {
            Text = Forms.Basis.My.Resources.Resources.FileUpload;
            MenuItemText = Forms.Basis.My.Resources.Resources.FileUploadMenuItem;
        }

        private void DocAdminPageFileUpload_ActivatedFirstTime(object sender, EventArgs e)
        {
            TextBoxLocalDirectory.Text = Document.Settings.ReadString("FILEUPLOAD", "DirectoryName", Dependency.AllUsers);
            TextBoxIISAlias.Text = Document.Settings.ReadString("FILEUPLOAD", "WebUrl", Dependency.AllUsers);
        }

        private void TextBoxLocalDirectory_TextChanged(object sender, EventArgs e)
        {
            Document.Settings.Write("FILEUPLOAD", "DirectoryName", Dependency.AllUsers, TextBoxLocalDirectory.Text);
        }

        private void TextBoxIISAlias_TextChanged(object sender, EventArgs e)
        {
            Document.Settings.Write("FILEUPLOAD", "WebUrl", Dependency.AllUsers, TextBoxIISAlias.Text);
        }

        public override bool IsPlugInAvailable
        {
            get
            {
                return ((Connection)Document.Connection).EnterpriseMode;
            }
        }
    }
}
