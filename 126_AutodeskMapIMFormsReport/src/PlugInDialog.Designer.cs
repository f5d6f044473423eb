using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    partial class PlugInDialog
    {

        // Form overrides dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is object)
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
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlugInDialog));
            LblAssemblyName = new System.Windows.Forms.Label();
            ListPlugIns = new System.Windows.Forms.ListBox();
            LabelNames = new System.Windows.Forms.Label();
            ButtonAdd = new System.Windows.Forms.Button();
            ButtonRemove = new System.Windows.Forms.Button();
            ButtonClose = new System.Windows.Forms.Button();
            Label1 = new System.Windows.Forms.Label();
            ListAssemblyName = new System.Windows.Forms.ComboBox();
            ListNameSpace = new System.Windows.Forms.ComboBox();
            LabelClassname = new System.Windows.Forms.Label();
            ListClassname = new System.Windows.Forms.ComboBox();
            PanelProperty = new System.Windows.Forms.Panel();
            ListFunctionName = new System.Windows.Forms.ComboBox();
            LabelFunctionName = new System.Windows.Forms.Label();
            ButtonHelp = new System.Windows.Forms.Button();
            PanelProperty.SuspendLayout();
            SuspendLayout();
            // 
            // LblAssemblyName
            // 
            resources.ApplyResources(LblAssemblyName, "LblAssemblyName");
            LblAssemblyName.Name = "LblAssemblyName";
            // 
            // ListPlugIns
            // 
            resources.ApplyResources(ListPlugIns, "ListPlugIns");
            ListPlugIns.Name = "ListPlugIns";
            // 
            // LabelNames
            // 
            resources.ApplyResources(LabelNames, "LabelNames");
            LabelNames.Name = "LabelNames";
            // 
            // ButtonAdd
            // 
            resources.ApplyResources(ButtonAdd, "ButtonAdd");
            ButtonAdd.Name = "ButtonAdd";
            // 
            // ButtonRemove
            // 
            resources.ApplyResources(ButtonRemove, "ButtonRemove");
            ButtonRemove.Name = "ButtonRemove";
            // 
            // ButtonClose
            // 
            resources.ApplyResources(ButtonClose, "ButtonClose");
            ButtonClose.Name = "ButtonClose";
            // 
            // Label1
            // 
            resources.ApplyResources(Label1, "Label1");
            Label1.Name = "Label1";
            // 
            // ListAssemblyName
            // 
            resources.ApplyResources(ListAssemblyName, "ListAssemblyName");
            ListAssemblyName.Name = "ListAssemblyName";
            // 
            // ListNameSpace
            // 
            resources.ApplyResources(ListNameSpace, "ListNameSpace");
            ListNameSpace.Name = "ListNameSpace";
            // 
            // LabelClassname
            // 
            resources.ApplyResources(LabelClassname, "LabelClassname");
            LabelClassname.Name = "LabelClassname";
            // 
            // ListClassname
            // 
            resources.ApplyResources(ListClassname, "ListClassname");
            ListClassname.Name = "ListClassname";
            // 
            // PanelProperty
            // 
            PanelProperty.Controls.Add(ListFunctionName);
            PanelProperty.Controls.Add(LabelFunctionName);
            PanelProperty.Controls.Add(Label1);
            PanelProperty.Controls.Add(ListAssemblyName);
            PanelProperty.Controls.Add(ListNameSpace);
            PanelProperty.Controls.Add(LabelClassname);
            PanelProperty.Controls.Add(ListClassname);
            PanelProperty.Controls.Add(LblAssemblyName);
            resources.ApplyResources(PanelProperty, "PanelProperty");
            PanelProperty.Name = "PanelProperty";
            // 
            // ListFunctionName
            // 
            ListFunctionName.FormattingEnabled = true;
            resources.ApplyResources(ListFunctionName, "ListFunctionName");
            ListFunctionName.Name = "ListFunctionName";
            // 
            // LabelFunctionName
            // 
            resources.ApplyResources(LabelFunctionName, "LabelFunctionName");
            LabelFunctionName.Name = "LabelFunctionName";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // PlugInDialog
            // 
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(ButtonHelp);
            Controls.Add(PanelProperty);
            Controls.Add(LabelNames);
            Controls.Add(ButtonClose);
            Controls.Add(ButtonRemove);
            Controls.Add(ButtonAdd);
            Controls.Add(ListPlugIns);
            Name = "PlugInDialog";
            ShowIcon = false;
            PanelProperty.ResumeLayout(false);
            PanelProperty.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Button _ButtonAdd;

        internal virtual System.Windows.Forms.Button ButtonAdd
        {
            get
            {
                return _ButtonAdd;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonAdd != null)
                {
                    _ButtonAdd.Click -= ButtonAdd_Click;
                }

                _ButtonAdd = value;
                if (_ButtonAdd != null)
                {
                    _ButtonAdd.Click += ButtonAdd_Click;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonRemove;

        internal virtual System.Windows.Forms.Button ButtonRemove
        {
            get
            {
                return _ButtonRemove;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonRemove != null)
                {
                    _ButtonRemove.Click -= ButtonRemove_Click;
                }

                _ButtonRemove = value;
                if (_ButtonRemove != null)
                {
                    _ButtonRemove.Click += ButtonRemove_Click;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonClose;

        internal virtual System.Windows.Forms.Button ButtonClose
        {
            get
            {
                return _ButtonClose;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonClose != null)
                {
                    _ButtonClose.Click -= ButtonClose_Click;
                }

                _ButtonClose = value;
                if (_ButtonClose != null)
                {
                    _ButtonClose.Click += ButtonClose_Click;
                }
            }
        }

        private System.Windows.Forms.Label _LblAssemblyName;

        internal virtual System.Windows.Forms.Label LblAssemblyName
        {
            get
            {
                return _LblAssemblyName;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _LblAssemblyName = value;
            }
        }

        private System.Windows.Forms.Label _LabelNames;

        internal virtual System.Windows.Forms.Label LabelNames
        {
            get
            {
                return _LabelNames;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _LabelNames = value;
            }
        }

        private System.Windows.Forms.Label _Label1;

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

        private System.Windows.Forms.ComboBox _ListAssemblyName;

        internal virtual System.Windows.Forms.ComboBox ListAssemblyName
        {
            get
            {
                return _ListAssemblyName;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ListAssemblyName != null)
                {
                    _ListAssemblyName.TextChanged -= ListAssemblyName_TextChanged;
                }

                _ListAssemblyName = value;
                if (_ListAssemblyName != null)
                {
                    _ListAssemblyName.TextChanged += ListAssemblyName_TextChanged;
                }
            }
        }

        private System.Windows.Forms.ComboBox _ListNameSpace;

        internal virtual System.Windows.Forms.ComboBox ListNameSpace
        {
            get
            {
                return _ListNameSpace;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ListNameSpace != null)
                {
                    _ListNameSpace.TextChanged -= ListNameSpace_TextChanged;
                    _ListNameSpace.DropDown -= ListNameSpace_DropDown;
                }

                _ListNameSpace = value;
                if (_ListNameSpace != null)
                {
                    _ListNameSpace.TextChanged += ListNameSpace_TextChanged;
                    _ListNameSpace.DropDown += ListNameSpace_DropDown;
                }
            }
        }

        private System.Windows.Forms.Label _LabelClassname;

        internal virtual System.Windows.Forms.Label LabelClassname
        {
            get
            {
                return _LabelClassname;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _LabelClassname = value;
            }
        }

        private System.Windows.Forms.ComboBox _ListClassname;

        internal virtual System.Windows.Forms.ComboBox ListClassname
        {
            get
            {
                return _ListClassname;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ListClassname != null)
                {
                    _ListClassname.TextChanged -= ListClassname_TextChanged;
                    _ListClassname.DropDown -= ListClassname_DropDown;
                }

                _ListClassname = value;
                if (_ListClassname != null)
                {
                    _ListClassname.TextChanged += ListClassname_TextChanged;
                    _ListClassname.DropDown += ListClassname_DropDown;
                }
            }
        }

        private System.Windows.Forms.ListBox _ListPlugIns;

        internal virtual System.Windows.Forms.ListBox ListPlugIns
        {
            get
            {
                return _ListPlugIns;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ListPlugIns != null)
                {
                    _ListPlugIns.SelectedIndexChanged -= ListPlugins_SelectedIndexChanged;
                }

                _ListPlugIns = value;
                if (_ListPlugIns != null)
                {
                    _ListPlugIns.SelectedIndexChanged += ListPlugins_SelectedIndexChanged;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonHelp;

        internal virtual System.Windows.Forms.Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click -= ButtonHelp_Click;
                }

                _ButtonHelp = value;
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click += ButtonHelp_Click;
                }
            }
        }

        private System.Windows.Forms.Label _LabelFunctionName;

        internal virtual System.Windows.Forms.Label LabelFunctionName
        {
            get
            {
                return _LabelFunctionName;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _LabelFunctionName = value;
            }
        }

        private System.Windows.Forms.ComboBox _ListFunctionName;

        internal virtual System.Windows.Forms.ComboBox ListFunctionName
        {
            get
            {
                return _ListFunctionName;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_ListFunctionName != null)
                {
                    _ListFunctionName.TextChanged -= listFunctionName_TextChanged;
                    _ListFunctionName.DropDown -= listFunctionName_DropDown;
                }

                _ListFunctionName = value;
                if (_ListFunctionName != null)
                {
                    _ListFunctionName.TextChanged += listFunctionName_TextChanged;
                    _ListFunctionName.DropDown += listFunctionName_DropDown;
                }
            }
        }

        private System.Windows.Forms.Panel _PanelProperty;

        internal virtual System.Windows.Forms.Panel PanelProperty
        {
            get
            {
                return _PanelProperty;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _PanelProperty = value;
            }
        }
    }
}
