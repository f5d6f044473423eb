using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Basis
{
    public partial class SqlFilterDialog : DialogForm
    {
        [System.Runtime.CompilerServices.AccessedThroughProperty("TextSql")]
        private TextBox _TextSql;

        [System.Runtime.CompilerServices.AccessedThroughProperty("Panel1")]
        private Panel _Panel1;

        [System.Runtime.CompilerServices.AccessedThroughProperty("ButtonCancel")]
        private Button _ButtonCancel;

        [System.Runtime.CompilerServices.AccessedThroughProperty("ButtonHelp")]
        private Button _ButtonHelp;

        [System.Runtime.CompilerServices.AccessedThroughProperty("ButtonOK")]
        private Button _ButtonOK;

        internal virtual TextBox TextSql
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return _TextSql;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _TextSql = value;
            }
        }

        internal virtual Panel Panel1
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return _Panel1;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        internal virtual Button ButtonCancel
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return _ButtonCancel;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = ButtonCancel_Click;
                var windowsButton = _ButtonCancel;
                if (windowsButton != null)
                {
                    windowsButton.Click -= eventHandler;
                }

                _ButtonCancel = value;
                windowsButton = _ButtonCancel;
                if (windowsButton != null)
                {
                    windowsButton.Click += eventHandler;
                }
            }
        }

        internal virtual Button ButtonHelp
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return _ButtonHelp;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = ButtonHelp_Click;
                var windowsButton = _ButtonHelp;
                if (windowsButton != null)
                {
                    windowsButton.Click -= eventHandler;
                }

                _ButtonHelp = value;
                windowsButton = _ButtonHelp;
                if (windowsButton != null)
                {
                    windowsButton.Click += eventHandler;
                }
            }
        }

        internal virtual Button ButtonOK
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return _ButtonOK;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = ButtonOK_Click;
                var windowsButton = _ButtonOK;
                if (windowsButton != null)
                {
                    windowsButton.Click -= eventHandler;
                }

                _ButtonOK = value;
                windowsButton = _ButtonOK;
                if (windowsButton != null)
                {
                    windowsButton.Click += eventHandler;
                }
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Forms.Basis.SqlFilterDialog));
            TextSql = new TextBox();
            Panel1 = new Panel();
            ButtonCancel = new Button();
            ButtonOK = new Button();
            ButtonHelp = new Button();
            TextSql.Dock = global::System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(TextSql, "TextSql");
            TextSql.MultiLine = true;
            Panel1.Controls.Add(ButtonCancel);
            Panel1.Controls.Add(ButtonOK);
            Panel1.Controls.Add(ButtonHelp);
            Panel1.Dock = global::System.Windows.Forms.DockStyle.Bottom;
            resources.ApplyResources(Panel1, "Panel1");
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            resources.ApplyResources(ButtonOK, "ButtonOK");
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ClientSize = new global::System.Drawing.Size(480, 336);
            ContainerName = "ButtonHelp";
            Controls.Add(TextSql);
            Controls.Add(Panel1);
            resources.ApplyResources(this, "$this");
        }
    }
}
