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
            LabelMasterFieldname = new System.Windows.Forms.Label();
            listMasterFieldname = new System.Windows.Forms.ComboBox();
            cmb_OK = new System.Windows.Forms.Button();
            cmb_Cancel = new System.Windows.Forms.Button();
            LabelDetailFieldName = new System.Windows.Forms.Label();
            LabelMasterTable = new System.Windows.Forms.Label();
            listMasterList = new System.Windows.Forms.ComboBox();
            LabelMasterList = new System.Windows.Forms.Label();
            listMasterTable = new System.Windows.Forms.ComboBox();
            TextMasterFilter = new System.Windows.Forms.TextBox();
            labelMasterFilter = new System.Windows.Forms.Label();
            LabelMasterOrderBy = new System.Windows.Forms.Label();
            listMasterOrderBy = new System.Windows.Forms.ComboBox();
            ListDetailControl = new System.Windows.Forms.ComboBox();
            LabelDetailControl = new System.Windows.Forms.Label();
            TextDetailTable = new System.Windows.Forms.TextBox();
            LabelDetailTable = new System.Windows.Forms.Label();
            ListDetailFieldname = new System.Windows.Forms.ComboBox();
            ButtonHelp = new System.Windows.Forms.Button();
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

        internal virtual System.Windows.Forms.Button cmb_OK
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

        private System.Windows.Forms.Button _cmb_OK;
        internal virtual System.Windows.Forms.Button cmb_Cancel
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

        private System.Windows.Forms.Button _cmb_Cancel;
        internal virtual System.Windows.Forms.Label LabelMasterTable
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

        private System.Windows.Forms.Label _LabelMasterTable;
        internal virtual System.Windows.Forms.ComboBox listMasterTable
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

        private System.Windows.Forms.ComboBox _listMasterTable;
        internal virtual System.Windows.Forms.ComboBox listMasterList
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

        private System.Windows.Forms.ComboBox _listMasterList;
        internal virtual System.Windows.Forms.Label LabelMasterList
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

        private System.Windows.Forms.Label _LabelMasterList;
        internal virtual System.Windows.Forms.TextBox TextMasterFilter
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

        private System.Windows.Forms.TextBox _TextMasterFilter;
        internal virtual System.Windows.Forms.Label labelMasterFilter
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

        private System.Windows.Forms.Label _labelMasterFilter;
        internal virtual System.Windows.Forms.Label LabelMasterOrderBy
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

        private System.Windows.Forms.Label _LabelMasterOrderBy;
        internal virtual System.Windows.Forms.ComboBox listMasterOrderBy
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

        private System.Windows.Forms.ComboBox _listMasterOrderBy;
        internal virtual System.Windows.Forms.Label LabelDetailFieldName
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

        private System.Windows.Forms.Label _LabelDetailFieldName;
        internal virtual System.Windows.Forms.Label LabelMasterFieldname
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

        private System.Windows.Forms.Label _LabelMasterFieldname;
        internal virtual System.Windows.Forms.ComboBox listMasterFieldname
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

        private System.Windows.Forms.ComboBox _listMasterFieldname;
        internal virtual System.Windows.Forms.ComboBox ListDetailControl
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

        private System.Windows.Forms.ComboBox _ListDetailControl;
        internal virtual System.Windows.Forms.Label LabelDetailControl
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

        private System.Windows.Forms.Label _LabelDetailControl;
        internal virtual System.Windows.Forms.TextBox TextDetailTable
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

        private System.Windows.Forms.TextBox _TextDetailTable;
        internal virtual System.Windows.Forms.Label LabelDetailTable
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

        private System.Windows.Forms.Label _LabelDetailTable;
        internal virtual System.Windows.Forms.Button ButtonHelp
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

        private System.Windows.Forms.Button _ButtonHelp;
        internal virtual System.Windows.Forms.ComboBox ListDetailFieldname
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

        private System.Windows.Forms.ComboBox _ListDetailFieldname;
    }
}
