namespace Autodesk.Map.IM.Forms.Report
{
    partial class AddDBControlDialog : global::System.Windows.Forms.Form
    {
        private global::System.ComponentModel.IContainer components;

        private global::System.Windows.Forms.Panel _Panel1;

        private global::System.Windows.Forms.Button _ButtonOK;

        private global::System.Windows.Forms.Panel _Panel2;

        private global::System.Windows.Forms.ListBox _ListColumns;

        private global::System.Windows.Forms.Label _LabelSql;

        private global::System.Windows.Forms.Label _LabelColumns;

        private global::System.Windows.Forms.Button _ButtonHelp;

        private global::System.Windows.Forms.TextBox _TextSql;

        private global::System.Windows.Forms.Button _ButtonCancel;

        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Autodesk.Map.IM.Forms.Report.AddDBControlDialog));
            Panel1 = new global::System.Windows.Forms.Panel();
            ButtonHelp = new global::System.Windows.Forms.Button();
            ButtonCancel = new global::System.Windows.Forms.Button();
            ButtonOK = new global::System.Windows.Forms.Button();
            Panel2 = new global::System.Windows.Forms.Panel();
            ListColumns = new global::System.Windows.Forms.ListBox();
            LabelColumns = new global::System.Windows.Forms.Label();
            TextSql = new global::System.Windows.Forms.TextBox();
            LabelSql = new global::System.Windows.Forms.Label();
            Panel1.SuspendLayout();
            Panel2.SuspendLayout();
            SuspendLayout();

            Panel1.Controls.Add(ButtonHelp);
            Panel1.Controls.Add(ButtonCancel);
            Panel1.Controls.Add(ButtonOK);
            resources.ApplyResources(Panel1, "Panel1");
            Panel1.Name = "Panel1";

            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;

            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.Name = "ButtonCancel";

            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.Name = "ButtonOK";

            Panel2.Controls.Add(ListColumns);
            Panel2.Controls.Add(LabelColumns);
            Panel2.Controls.Add(TextSql);
            Panel2.Controls.Add(LabelSql);
            resources.ApplyResources(Panel2, "Panel2");
            Panel2.Name = "Panel2";

            resources.ApplyResources(ListColumns, "ListColumns");
            ListColumns.Name = "ListColumns";
            ListColumns.SelectionMode = global::System.Windows.Forms.SelectionMode.MultiSimple;

            resources.ApplyResources(LabelColumns, "LabelColumns");
            LabelColumns.Name = "LabelColumns";

            resources.ApplyResources(TextSql, "TextSql");
            TextSql.Name = "TextSql";
            TextSql.ReadOnly = true;

            resources.ApplyResources(LabelSql, "LabelSql");
            LabelSql.Name = "LabelSql";

            resources.ApplyResources(this, "$this");
            Controls.Add(Panel2);
            Controls.Add(Panel1);
            Name = "AddDBControlDialog";
            ShowIcon = false;
            Panel1.ResumeLayout(false);
            Panel2.ResumeLayout(false);
            Panel2.PerformLayout();
            ResumeLayout(false);
        }

        internal virtual global::System.Windows.Forms.Panel Panel1
        {
            get
            {
                return _Panel1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        internal virtual global::System.Windows.Forms.Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = ButtonOK_Click;
                if (_ButtonOK != null)
                {
                    _ButtonOK.Click -= eventHandler;
                }

                _ButtonOK = value;
                if (_ButtonOK != null)
                {
                    _ButtonOK.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Panel Panel2
        {
            get
            {
                return _Panel2;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel2 = value;
            }
        }

        internal virtual global::System.Windows.Forms.ListBox ListColumns
        {
            get
            {
                return _ListColumns;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = ListColumns_DoubleClick;
                if (_ListColumns != null)
                {
                    _ListColumns.DoubleClick -= eventHandler;
                }

                _ListColumns = value;
                if (_ListColumns != null)
                {
                    _ListColumns.DoubleClick += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.Label LabelSql
        {
            get
            {
                return _LabelSql;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _LabelSql = value;
            }
        }

        internal virtual global::System.Windows.Forms.Label LabelColumns
        {
            get
            {
                return _LabelColumns;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _LabelColumns = value;
            }
        }

        internal virtual global::System.Windows.Forms.Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = ButtonHelp_Click;
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click -= eventHandler;
                }

                _ButtonHelp = value;
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click += eventHandler;
                }
            }
        }

        internal virtual global::System.Windows.Forms.TextBox TextSql
        {
            get
            {
                return _TextSql;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _TextSql = value;
            }
        }

        internal virtual global::System.Windows.Forms.Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler eventHandler = ButtonCancel_Click;
                if (_ButtonCancel != null)
                {
                    _ButtonCancel.Click -= eventHandler;
                }

                _ButtonCancel = value;
                if (_ButtonCancel != null)
                {
                    _ButtonCancel.Click += eventHandler;
                }
            }
        }
    }
}
