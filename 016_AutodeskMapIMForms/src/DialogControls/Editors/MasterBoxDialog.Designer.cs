using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    using Button = System.Windows.Forms.Button;
    using ComboBox = System.Windows.Forms.ComboBox;
    using Label = System.Windows.Forms.Label;
    using TextBox = System.Windows.Forms.TextBox;

    internal partial class MasterBoxDialog : System.Windows.Forms.Form
    {
        // Die berschreibungen von Dispose bereinigen die Komponentenliste.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Wird vom Windows Form-Designer bentigt.

        private System.ComponentModel.IContainer components;
        public MasterBoxDialog()
        {
            HelpRequested += new HelpEventHandler(MasterBoxDialog_HelpRequested);
            mDetailAllSysTables = new System.Data.DataTable();
            InitializeComponent();
        }

        // HINWEIS: Die folgende Prozedur ist fr den Windows Form-Designer erforderlich.
        // Sie kann mit dem Windows Form-Designer modifiziert werden.  
        // Verwenden Sie nicht den Code-Editor zur Bearbeitung.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MasterBoxDialog));
            LabelMasterFieldname = new Label();
            listMasterFieldname = new ComboBox();
            cmb_OK = new Button();
            cmb_Cancel = new Button();
            LabelDetailFieldName = new Label();
            LabelMasterTable = new Label();
            listMasterList = new ComboBox();
            LabelMasterList = new Label();
            listMasterTable = new ComboBox();
            TextMasterFilter = new TextBox();
            labelMasterFilter = new Label();
            LabelMasterOrderBy = new Label();
            listMasterOrderBy = new ComboBox();
            ListDetailControl = new ComboBox();
            LabelDetailControl = new Label();
            TextDetailTable = new TextBox();
            LabelDetailTable = new Label();
            ListDetailFieldname = new ComboBox();
            ButtonHelp = new Button();
            SuspendLayout();
            // 
            // LabelMasterFieldname
            // 
            resources.ApplyResources(LabelMasterFieldname, "LabelMasterFieldname");
            LabelMasterFieldname.Name = "LabelMasterFieldname";
            // 
            // listMasterFieldname
            // 
            resources.ApplyResources(listMasterFieldname, "listMasterFieldname");
            listMasterFieldname.Name = "listMasterFieldname";
            // 
            // cmb_OK
            // 
            cmb_OK.BackColor = SystemColors.Control;
            resources.ApplyResources(cmb_OK, "cmb_OK");
            cmb_OK.Name = "cmb_OK";
            cmb_OK.UseVisualStyleBackColor = true;
            // 
            // cmb_Cancel
            // 
            cmb_Cancel.BackColor = SystemColors.Control;
            resources.ApplyResources(cmb_Cancel, "cmb_Cancel");
            cmb_Cancel.Name = "cmb_Cancel";
            cmb_Cancel.UseVisualStyleBackColor = true;
            // 
            // LabelDetailFieldName
            // 
            resources.ApplyResources(LabelDetailFieldName, "LabelDetailFieldName");
            LabelDetailFieldName.Name = "LabelDetailFieldName";
            // 
            // LabelMasterTable
            // 
            resources.ApplyResources(LabelMasterTable, "LabelMasterTable");
            LabelMasterTable.Name = "LabelMasterTable";
            // 
            // listMasterList
            // 
            resources.ApplyResources(listMasterList, "listMasterList");
            listMasterList.Name = "listMasterList";
            // 
            // LabelMasterList
            // 
            resources.ApplyResources(LabelMasterList, "LabelMasterList");
            LabelMasterList.Name = "LabelMasterList";
            // 
            // listMasterTable
            // 
            resources.ApplyResources(listMasterTable, "listMasterTable");
            listMasterTable.Name = "listMasterTable";
            // 
            // TextMasterFilter
            // 
            resources.ApplyResources(TextMasterFilter, "TextMasterFilter");
            TextMasterFilter.Name = "TextMasterFilter";
            // 
            // labelMasterFilter
            // 
            resources.ApplyResources(labelMasterFilter, "labelMasterFilter");
            labelMasterFilter.Name = "labelMasterFilter";
            // 
            // LabelMasterOrderBy
            // 
            resources.ApplyResources(LabelMasterOrderBy, "LabelMasterOrderBy");
            LabelMasterOrderBy.BackColor = Color.Transparent;
            LabelMasterOrderBy.Name = "LabelMasterOrderBy";
            // 
            // listMasterOrderBy
            // 
            resources.ApplyResources(listMasterOrderBy, "listMasterOrderBy");
            listMasterOrderBy.Name = "listMasterOrderBy";
            // 
            // ListDetailControl
            // 
            resources.ApplyResources(ListDetailControl, "ListDetailControl");
            ListDetailControl.Name = "ListDetailControl";
            // 
            // LabelDetailControl
            // 
            resources.ApplyResources(LabelDetailControl, "LabelDetailControl");
            LabelDetailControl.Name = "LabelDetailControl";
            // 
            // TextDetailTable
            // 
            TextDetailTable.BackColor = Color.White;
            resources.ApplyResources(TextDetailTable, "TextDetailTable");
            TextDetailTable.Name = "TextDetailTable";
            TextDetailTable.ReadOnly = true;
            // 
            // LabelDetailTable
            // 
            resources.ApplyResources(LabelDetailTable, "LabelDetailTable");
            LabelDetailTable.Name = "LabelDetailTable";
            // 
            // ListDetailFieldname
            // 
            resources.ApplyResources(ListDetailFieldname, "ListDetailFieldname");
            ListDetailFieldname.Name = "ListDetailFieldname";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // MasterBoxDialog
            // 
            resources.ApplyResources(this, "$this");
            BackColor = SystemColors.Control;
            Controls.Add(ButtonHelp);
            Controls.Add(ListDetailFieldname);
            Controls.Add(TextDetailTable);
            Controls.Add(TextMasterFilter);
            Controls.Add(ListDetailControl);
            Controls.Add(cmb_Cancel);
            Controls.Add(cmb_OK);
            Controls.Add(listMasterTable);
            Controls.Add(listMasterFieldname);
            Controls.Add(listMasterList);
            Controls.Add(listMasterOrderBy);
            Controls.Add(LabelDetailControl);
            Controls.Add(LabelMasterTable);
            Controls.Add(LabelDetailTable);
            Controls.Add(LabelMasterFieldname);
            Controls.Add(LabelDetailFieldName);
            Controls.Add(LabelMasterList);
            Controls.Add(labelMasterFilter);
            Controls.Add(LabelMasterOrderBy);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "MasterBoxDialog";
            ResumeLayout(false);
            PerformLayout();
        }

        internal virtual Button cmb_OK
        {
            get
            {
                return _cmb_OK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = cmb_OK_Click;
                if (_cmb_OK is not null)
                {
                    _cmb_OK.Click -= eventHandler;
                }

                _cmb_OK = value;
                if (_cmb_OK is not null)
                {
                    _cmb_OK.Click -= eventHandler;
                    _cmb_OK.Click += eventHandler;
                }
            }
        }

        private Button _cmb_OK;
        internal virtual Button cmb_Cancel
        {
            get
            {
                return _cmb_Cancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = cmb_Cancel_Click;
                if (_cmb_Cancel is not null)
                {
                    _cmb_Cancel.Click -= eventHandler;
                }

                _cmb_Cancel = value;
                if (_cmb_Cancel is not null)
                {
                    _cmb_Cancel.Click -= eventHandler;
                    _cmb_Cancel.Click += eventHandler;
                }
            }
        }

        private Button _cmb_Cancel;
        internal virtual Label LabelMasterTable
        {
            get
            {
                return _LabelMasterTable;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelMasterTable = value;
            }
        }

        private Label _LabelMasterTable;
        internal virtual ComboBox listMasterTable
        {
            get
            {
                return _listMasterTable;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = listMasterTable_DropDown;
                if (_listMasterTable is not null)
                {
                    _listMasterTable.DropDown -= eventHandler;
                }

                _listMasterTable = value;
                if (_listMasterTable is not null)
                {
                    _listMasterTable.DropDown -= eventHandler;
                    _listMasterTable.DropDown += eventHandler;
                }
            }
        }

        private ComboBox _listMasterTable;
        internal virtual ComboBox listMasterList
        {
            get
            {
                return _listMasterList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = listMasterList_DropDown;
                if (_listMasterList is not null)
                {
                    _listMasterList.DropDown -= eventHandler;
                }

                _listMasterList = value;
                if (_listMasterList is not null)
                {
                    _listMasterList.DropDown -= eventHandler;
                    _listMasterList.DropDown += eventHandler;
                }
            }
        }

        private ComboBox _listMasterList;
        internal virtual Label LabelMasterList
        {
            get
            {
                return _LabelMasterList;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelMasterList = value;
            }
        }

        private Label _LabelMasterList;
        internal virtual TextBox TextMasterFilter
        {
            get
            {
                return _TextMasterFilter;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextMasterFilter = value;
            }
        }

        private TextBox _TextMasterFilter;
        internal virtual Label labelMasterFilter
        {
            get
            {
                return _labelMasterFilter;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _labelMasterFilter = value;
            }
        }

        private Label _labelMasterFilter;
        internal virtual Label LabelMasterOrderBy
        {
            get
            {
                return _LabelMasterOrderBy;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelMasterOrderBy = value;
            }
        }

        private Label _LabelMasterOrderBy;
        internal virtual ComboBox listMasterOrderBy
        {
            get
            {
                return _listMasterOrderBy;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = listMasterOrderBy_DropDown;
                if (_listMasterOrderBy is not null)
                {
                    _listMasterOrderBy.DropDown -= eventHandler;
                }

                _listMasterOrderBy = value;
                if (_listMasterOrderBy is not null)
                {
                    _listMasterOrderBy.DropDown -= eventHandler;
                    _listMasterOrderBy.DropDown += eventHandler;
                }
            }
        }

        private ComboBox _listMasterOrderBy;
        internal virtual Label LabelDetailFieldName
        {
            get
            {
                return _LabelDetailFieldName;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelDetailFieldName = value;
            }
        }

        private Label _LabelDetailFieldName;
        internal virtual Label LabelMasterFieldname
        {
            get
            {
                return _LabelMasterFieldname;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelMasterFieldname = value;
            }
        }

        private Label _LabelMasterFieldname;
        internal virtual ComboBox listMasterFieldname
        {
            get
            {
                return _listMasterFieldname;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = listMasterFieldname_DropDown;
                if (_listMasterFieldname is not null)
                {
                    _listMasterFieldname.DropDown -= eventHandler;
                }

                _listMasterFieldname = value;
                if (_listMasterFieldname is not null)
                {
                    _listMasterFieldname.DropDown -= eventHandler;
                    _listMasterFieldname.DropDown += eventHandler;
                }
            }
        }

        private ComboBox _listMasterFieldname;
        internal virtual ComboBox ListDetailControl
        {
            get
            {
                return _ListDetailControl;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ListDetailControl_SelectedIndexChanged;
                if (_ListDetailControl is not null)
                {
                    _ListDetailControl.SelectedIndexChanged -= eventHandler;
                }

                _ListDetailControl = value;
                if (_ListDetailControl is not null)
                {
                    _ListDetailControl.SelectedIndexChanged -= eventHandler;
                    _ListDetailControl.SelectedIndexChanged += eventHandler;
                }
            }
        }

        private ComboBox _ListDetailControl;
        internal virtual Label LabelDetailControl
        {
            get
            {
                return _LabelDetailControl;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelDetailControl = value;
            }
        }

        private Label _LabelDetailControl;
        internal virtual TextBox TextDetailTable
        {
            get
            {
                return _TextDetailTable;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextDetailTable = value;
            }
        }

        private TextBox _TextDetailTable;
        internal virtual Label LabelDetailTable
        {
            get
            {
                return _LabelDetailTable;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelDetailTable = value;
            }
        }

        private Label _LabelDetailTable;
        internal virtual Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonHelp_Click;
                if (_ButtonHelp is not null)
                {
                    _ButtonHelp.Click -= eventHandler;
                }

                _ButtonHelp = value;
                if (_ButtonHelp is not null)
                {
                    _ButtonHelp.Click -= eventHandler;
                    _ButtonHelp.Click += eventHandler;
                }
            }
        }

        private Button _ButtonHelp;
        internal virtual ComboBox ListDetailFieldname
        {
            get
            {
                return _ListDetailFieldname;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ListDetailFieldname_DropDown;
                if (_ListDetailFieldname is not null)
                {
                    _ListDetailFieldname.DropDown -= eventHandler;
                }

                _ListDetailFieldname = value;
                if (_ListDetailFieldname is not null)
                {
                    _ListDetailFieldname.DropDown -= eventHandler;
                    _ListDetailFieldname.DropDown += eventHandler;
                }
            }
        }

        private ComboBox _ListDetailFieldname;
    }
}
