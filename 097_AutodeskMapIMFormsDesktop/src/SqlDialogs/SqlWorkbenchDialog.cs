/*
 * Implements a Windows Forms dialog where the user builds SQL in a rich text box by inserting
 * table, field, operator, function and parameter names chosen from lists. RefreshAll fills the
 * table list from the connection's database objects plus the keys of Host.DataTables, and clicking
 * a table fills the field list either from that in-memory table or from the connection's column
 * list. The Test button raises TestClick, which handlers may cancel, then runs the text through
 * ConnectionTools.Execute and reports success or the error text. The Wizard button raises
 * WizzardClick, checks for a selected table and a TB_RELATIONS object, and replaces the SQL text
 * with what SqlRelationWizzard returns. Host and ConnectionTools must be assigned before
 * RefreshAll or either button is used, because those paths dereference them without checks, and
 * all help requests are forwarded to Host.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.Desktop.SqlDialogs
{
    using DataTableReader = Autodesk.Map.IM.Data.Tools.DataTableReader;
    using Interaction = Microsoft.VisualBasic.Interaction;
    using My = Autodesk.Map.IM.Data.Tools.My;

    /// <summary>
    /// A modal SQL editor whose ButtonOK and ButtonCancel close it through their DialogResult
    /// values; the owner reads TextSql afterwards and supplies data through Host and
    /// ConnectionTools.
    /// </summary>
    class SqlWorkbenchDialog : System.Windows.Forms.Form
    {
        #region Windows Form-Designer generated code
        /// <summary>
        /// HelpRequested is subscribed before InitializeComponent, so F1 help is routed to ShowHelp
        /// from the start; the control properties assigned inside InitializeComponent wire their
        /// own click handlers through their setters.
        /// </summary>
        public SqlWorkbenchDialog() : base()
        {
            HelpRequested += SqlWorkbenchDialog_HelpRequested;

            // mAllFields starts as an empty DataTable so it is never null once the dialog exists.
            mAllFields = new DataTable();
            // This call is required by the Windows Form Designer.
            InitializeComponent();

        }

        // Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from a finalizer;
            // the null check covers the case where no designer components were created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base Form dispose always runs, whichever branch above was taken, so the window
            // handle and child controls are released.
            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Plain wrapper around the backing field; the Synchronized setter locks the dialog
        /// instance while the reference is replaced, and no events are attached for this control.
        /// </summary>
        internal virtual System.Windows.Forms.Panel Panel1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Panel1;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }
        /// <summary>
        /// Backing field for Panel1, assigned once in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Panel _Panel1;
        internal virtual System.Windows.Forms.Panel Panel2
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Panel2;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel2 = value;
            }
        }
        private System.Windows.Forms.Panel _Panel2;
        /// <summary>
        /// The editor that every insert handler writes into and that ButtonTest_Click executes and
        /// ButtonWizzard_Click overwrites.
        /// </summary>
        internal virtual System.Windows.Forms.RichTextBox TextSql
        {
            [DebuggerNonUserCode()]
            get
            {
                return _TextSql;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TextSql = value;
            }
        }
        private System.Windows.Forms.RichTextBox _TextSql;
        internal virtual System.Windows.Forms.Splitter Splitter1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Splitter1;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Splitter1 = value;
            }
        }
        private System.Windows.Forms.Splitter _Splitter1;
        internal virtual System.Windows.Forms.Panel Panel3
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Panel3;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel3 = value;
            }
        }
        private System.Windows.Forms.Panel _Panel3;
        internal virtual System.Windows.Forms.Label LabelTables
        {
            [DebuggerNonUserCode()]
            get
            {
                return _LabelTables;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelTables = value;
            }
        }
        private System.Windows.Forms.Label _LabelTables;
        /// <summary>
        /// Field list for the table last clicked in ListTables; ListTables_Click clears and refills
        /// it.
        /// </summary>
        internal virtual System.Windows.Forms.ListBox ListFields
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ListFields;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The setter detaches the handler from the old control before attaching it to the
                // new one, so swapping the control never leaves a double subscription or a handler
                // on a discarded ListBox.
                EventHandler eventHandler = ListFields_DoubleClick;
                if (_ListFields != null)
                {
                    _ListFields.DoubleClick -= eventHandler;
                }

                _ListFields = value;
                if (_ListFields != null)
                {
                    _ListFields.DoubleClick += eventHandler;
                }
            }
        }


        private System.Windows.Forms.ListBox _ListFields;
        /// <summary>
        /// Same rewiring pattern as ListFields: assigning a new button moves ButtonField_Click from
        /// the old instance to the new one.
        /// </summary>
        internal virtual System.Windows.Forms.Button ButtonField
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ButtonField;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonField_Click;
                if (_ButtonField != null)
                {
                    _ButtonField.Click -= eventHandler;
                }

                _ButtonField = value;
                if (_ButtonField != null)
                {
                    _ButtonField.Click += eventHandler;
                }
            }
        }


        private System.Windows.Forms.Button _ButtonField;
        internal virtual System.Windows.Forms.Splitter Splitter2
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Splitter2;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Splitter2 = value;
            }
        }
        private System.Windows.Forms.Splitter _Splitter2;
        /// <summary>
        /// Assigning this property attaches ButtonTable_Click, which inserts the selected table
        /// name.
        /// </summary>
        internal virtual System.Windows.Forms.Button ButtonTable
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ButtonTable;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonTable_Click;
                if (_ButtonTable != null)
                {
                    _ButtonTable.Click -= eventHandler;
                }

                _ButtonTable = value;
                if (_ButtonTable != null)
                {
                    _ButtonTable.Click += eventHandler;
                }
            }
        }


        private System.Windows.Forms.Button _ButtonTable;
        /// <summary>
        /// Holds no handler; it closes the dialog through the DialogResult set in
        /// InitializeComponent.
        /// </summary>
        internal virtual System.Windows.Forms.Button ButtonOK
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ButtonOK;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ButtonOK = value;
            }
        }
        private System.Windows.Forms.Button _ButtonOK;
        internal virtual System.Windows.Forms.Button ButtonCancel
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ButtonCancel;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ButtonCancel = value;
            }
        }
        private System.Windows.Forms.Button _ButtonCancel;
        /// <summary>
        /// The table list is the only control with two handlers: a single click loads its fields, a
        /// double click inserts its name.
        /// </summary>
        internal virtual System.Windows.Forms.ListBox ListTables
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ListTables;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Both delegates are built once per assignment so the same instances are removed
                // from the old list and added to the new one; removal with a different delegate
                // target would fail silently.
                EventHandler clickHandler = ListTables_Click;
                EventHandler doubleClickHandler = ListTables_DoubleClick;
                if (_ListTables != null)
                {
                    _ListTables.Click -= clickHandler;
                    _ListTables.DoubleClick -= doubleClickHandler;
                }

                _ListTables = value;
                if (_ListTables != null)
                {
                    _ListTables.Click += clickHandler;
                    _ListTables.DoubleClick += doubleClickHandler;
                }
            }
        }


        private System.Windows.Forms.ListBox _ListTables;
        internal virtual System.Windows.Forms.Panel Panel4
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Panel4;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel4 = value;
            }
        }
        private System.Windows.Forms.Panel _Panel4;
        internal virtual System.Windows.Forms.Panel Panel5
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Panel5;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel5 = value;
            }
        }
        private System.Windows.Forms.Panel _Panel5;
        internal virtual System.Windows.Forms.Panel Panel7
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Panel7;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel7 = value;
            }
        }
        private System.Windows.Forms.Panel _Panel7;
        internal virtual System.Windows.Forms.Panel Panel6
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Panel6;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel6 = value;
            }
        }
        private System.Windows.Forms.Panel _Panel6;
        internal virtual System.Windows.Forms.TabControl TabControl1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _TabControl1;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TabControl1 = value;
            }
        }
        private System.Windows.Forms.TabControl _TabControl1;
        internal virtual System.Windows.Forms.TabPage TabPage2
        {
            [DebuggerNonUserCode()]
            get
            {
                return _TabPage2;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TabPage2 = value;
            }
        }
        private System.Windows.Forms.TabPage _TabPage2;
        internal virtual System.Windows.Forms.TabPage TabPage3
        {
            [DebuggerNonUserCode()]
            get
            {
                return _TabPage3;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TabPage3 = value;
            }
        }
        private System.Windows.Forms.TabPage _TabPage3;
        internal virtual System.Windows.Forms.TabPage TabPage4
        {
            [DebuggerNonUserCode()]
            get
            {
                return _TabPage4;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TabPage4 = value;
            }
        }
        private System.Windows.Forms.TabPage _TabPage4;
        internal virtual System.Windows.Forms.TabPage TabPageFields
        {
            [DebuggerNonUserCode()]
            get
            {
                return _TabPageFields;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _TabPageFields = value;
            }
        }
        private System.Windows.Forms.TabPage _TabPageFields;
        /// <summary>
        /// Parameter names shown here come from RefreshParameters; double-click inserts the
        /// selected one.
        /// </summary>
        internal virtual System.Windows.Forms.ListBox ListParameters
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ListParameters;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ListParameters_DoubleClick;
                if (_ListParameters != null)
                {
                    _ListParameters.DoubleClick -= eventHandler;
                }

                _ListParameters = value;
                if (_ListParameters != null)
                {
                    _ListParameters.DoubleClick += eventHandler;
                }
            }
        }


        private System.Windows.Forms.ListBox _ListParameters;
        internal virtual System.Windows.Forms.Button ButtonParameters
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ButtonParameters;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonParameters_Click;
                if (_ButtonParameters != null)
                {
                    _ButtonParameters.Click -= eventHandler;
                }

                _ButtonParameters = value;
                if (_ButtonParameters != null)
                {
                    _ButtonParameters.Click += eventHandler;
                }
            }
        }


        private System.Windows.Forms.Button _ButtonParameters;
        /// <summary>
        /// Operator list filled by FillSigns; double-click inserts the entry.
        /// </summary>
        internal virtual System.Windows.Forms.ListBox ListSigns
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ListSigns;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ListSigns_DoubleClick;
                if (_ListSigns != null)
                {
                    _ListSigns.DoubleClick -= eventHandler;
                }

                _ListSigns = value;
                if (_ListSigns != null)
                {
                    _ListSigns.DoubleClick += eventHandler;
                }
            }
        }


        private System.Windows.Forms.ListBox _ListSigns;
        /// <summary>
        /// Function list filled by FillFunctions; double-click inserts the entry.
        /// </summary>
        internal virtual System.Windows.Forms.ListBox ListFunctions
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ListFunctions;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ListFunctions_DoubleClick;
                if (_ListFunctions != null)
                {
                    _ListFunctions.DoubleClick -= eventHandler;
                }

                _ListFunctions = value;
                if (_ListFunctions != null)
                {
                    _ListFunctions.DoubleClick += eventHandler;
                }
            }
        }


        private System.Windows.Forms.ListBox _ListFunctions;
        internal virtual System.Windows.Forms.Button ButtonSigns
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ButtonSigns;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonSigns_Click;
                if (_ButtonSigns != null)
                {
                    _ButtonSigns.Click -= eventHandler;
                }

                _ButtonSigns = value;
                if (_ButtonSigns != null)
                {
                    _ButtonSigns.Click += eventHandler;
                }
            }
        }


        private System.Windows.Forms.Button _ButtonSigns;
        internal virtual System.Windows.Forms.Button ButtonFunctions
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ButtonFunctions;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonFunctions_Click;
                if (_ButtonFunctions != null)
                {
                    _ButtonFunctions.Click -= eventHandler;
                }

                _ButtonFunctions = value;
                if (_ButtonFunctions != null)
                {
                    _ButtonFunctions.Click += eventHandler;
                }
            }
        }


        private System.Windows.Forms.Button _ButtonFunctions;
        /// <summary>
        /// Wired to ButtonTest_Click, which raises TestClick before executing the SQL.
        /// </summary>
        internal virtual System.Windows.Forms.Button ButtonTest
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ButtonTest;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonTest_Click;
                if (_ButtonTest != null)
                {
                    _ButtonTest.Click -= eventHandler;
                }

                _ButtonTest = value;
                if (_ButtonTest != null)
                {
                    _ButtonTest.Click += eventHandler;
                }
            }
        }


        private System.Windows.Forms.Button _ButtonTest;
        /// <summary>
        /// Wired to ButtonWizzard_Click, which raises WizzardClick before opening the relation
        /// wizard.
        /// </summary>
        internal virtual System.Windows.Forms.Button ButtonWizzard
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ButtonWizzard;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonWizzard_Click;
                if (_ButtonWizzard != null)
                {
                    _ButtonWizzard.Click -= eventHandler;
                }

                _ButtonWizzard = value;
                if (_ButtonWizzard != null)
                {
                    _ButtonWizzard.Click += eventHandler;
                }
            }
        }


        private System.Windows.Forms.Button _ButtonWizzard;
        internal virtual System.Windows.Forms.Button ButtonHelp
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ButtonHelp;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonHelp_Click;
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


        private System.Windows.Forms.Button _ButtonHelp;
        /// <summary>
        /// Wired to ButtonClear_Click, which empties the editor.
        /// </summary>
        internal virtual System.Windows.Forms.Button ButtonClear
        {
            [DebuggerNonUserCode()]
            get
            {
                return _ButtonClear;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ButtonClear_Click;
                if (_ButtonClear != null)
                {
                    _ButtonClear.Click -= eventHandler;
                }

                _ButtonClear = value;
                if (_ButtonClear != null)
                {
                    _ButtonClear.Click += eventHandler;
                }
            }
        }


        private System.Windows.Forms.Button _ButtonClear;
        /// <summary>
        /// Connection helper used to list database objects and columns, to execute the SQL under
        /// test and to check for TB_RELATIONS; set through the ConnectionTools property.
        /// </summary>
        private ConnectionTools mConnectionTools;
        /// <summary>
        /// Created empty in the constructor and not otherwise touched by the members shown here.
        /// </summary>
        private DataTable mAllFields;
        /// <summary>
        /// Builds every control, nests them into panels and tab pages, and applies sizes, docking
        /// and text from the form's resources. Assigning each control to its property here is what
        /// subscribes the event handlers, because the property setters do the wiring. Layout is
        /// suspended while controls are added and resumed at the end so docking is computed once.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlWorkbenchDialog));
            Panel1 = new System.Windows.Forms.Panel();
            Panel2 = new System.Windows.Forms.Panel();
            ButtonHelp = new System.Windows.Forms.Button();
            ButtonCancel = new System.Windows.Forms.Button();
            ButtonOK = new System.Windows.Forms.Button();
            TextSql = new System.Windows.Forms.RichTextBox();
            Splitter1 = new System.Windows.Forms.Splitter();
            Panel3 = new System.Windows.Forms.Panel();
            TabControl1 = new System.Windows.Forms.TabControl();
            TabPageFields = new System.Windows.Forms.TabPage();
            Panel6 = new System.Windows.Forms.Panel();
            Panel5 = new System.Windows.Forms.Panel();
            ListFields = new System.Windows.Forms.ListBox();
            ButtonField = new System.Windows.Forms.Button();
            TabPage2 = new System.Windows.Forms.TabPage();
            ListSigns = new System.Windows.Forms.ListBox();
            ButtonSigns = new System.Windows.Forms.Button();
            TabPage3 = new System.Windows.Forms.TabPage();
            ListFunctions = new System.Windows.Forms.ListBox();
            ButtonFunctions = new System.Windows.Forms.Button();
            TabPage4 = new System.Windows.Forms.TabPage();
            ListParameters = new System.Windows.Forms.ListBox();
            ButtonParameters = new System.Windows.Forms.Button();
            Splitter2 = new System.Windows.Forms.Splitter();
            Panel4 = new System.Windows.Forms.Panel();
            ListTables = new System.Windows.Forms.ListBox();
            ButtonTable = new System.Windows.Forms.Button();
            LabelTables = new System.Windows.Forms.Label();
            Panel7 = new System.Windows.Forms.Panel();
            ButtonClear = new System.Windows.Forms.Button();
            ButtonWizzard = new System.Windows.Forms.Button();
            ButtonTest = new System.Windows.Forms.Button();
            Panel2.SuspendLayout();
            Panel3.SuspendLayout();
            TabControl1.SuspendLayout();
            TabPageFields.SuspendLayout();
            Panel6.SuspendLayout();
            Panel5.SuspendLayout();
            TabPage2.SuspendLayout();
            TabPage3.SuspendLayout();
            TabPage4.SuspendLayout();
            Panel4.SuspendLayout();
            Panel7.SuspendLayout();
            SuspendLayout();
            // 
            // Panel1
            // 
            resources.ApplyResources(Panel1, "Panel1");
            Panel1.Name = "Panel1";
            // 
            // Panel2
            // 
            Panel2.Controls.Add(ButtonHelp);
            Panel2.Controls.Add(ButtonCancel);
            Panel2.Controls.Add(ButtonOK);
            resources.ApplyResources(Panel2, "Panel2");
            Panel2.Name = "Panel2";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.Name = "ButtonCancel";
            // 
            // ButtonOK
            // 
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            ButtonOK.Name = "ButtonOK";
            // 
            // TextSql
            // 
            resources.ApplyResources(TextSql, "TextSql");
            TextSql.Name = "TextSql";

            // 
            // Splitter1
            // 
            resources.ApplyResources(Splitter1, "Splitter1");
            Splitter1.Name = "Splitter1";
            Splitter1.TabStop = false;
            // 
            // Panel3
            // 
            Panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            Panel3.Controls.Add(TabControl1);
            Panel3.Controls.Add(Splitter2);
            Panel3.Controls.Add(Panel4);
            resources.ApplyResources(Panel3, "Panel3");
            Panel3.Name = "Panel3";
            // 
            // TabControl1
            // 
            TabControl1.Controls.Add(TabPageFields);
            TabControl1.Controls.Add(TabPage2);
            TabControl1.Controls.Add(TabPage3);
            TabControl1.Controls.Add(TabPage4);
            resources.ApplyResources(TabControl1, "TabControl1");
            TabControl1.Multiline = true;
            TabControl1.Name = "TabControl1";
            TabControl1.SelectedIndex = 0;
            // 
            // TabPageFields
            // 
            TabPageFields.Controls.Add(Panel6);
            resources.ApplyResources(TabPageFields, "TabPageFields");
            TabPageFields.Name = "TabPageFields";
            // 
            // Panel6
            // 
            Panel6.Controls.Add(Panel5);
            resources.ApplyResources(Panel6, "Panel6");
            Panel6.Name = "Panel6";
            // 
            // Panel5
            // 
            Panel5.Controls.Add(ListFields);
            Panel5.Controls.Add(ButtonField);
            resources.ApplyResources(Panel5, "Panel5");
            Panel5.Name = "Panel5";
            // 
            // ListFields
            // 
            ListFields.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(ListFields, "ListFields");
            ListFields.Name = "ListFields";
            // 
            // ButtonField
            // 
            resources.ApplyResources(ButtonField, "ButtonField");
            ButtonField.Name = "ButtonField";
            // 
            // TabPage2
            // 
            TabPage2.Controls.Add(ListSigns);
            TabPage2.Controls.Add(ButtonSigns);
            resources.ApplyResources(TabPage2, "TabPage2");
            TabPage2.Name = "TabPage2";
            // 
            // ListSigns
            // 
            ListSigns.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(ListSigns, "ListSigns");
            ListSigns.Name = "ListSigns";
            // 
            // ButtonSigns
            // 
            resources.ApplyResources(ButtonSigns, "ButtonSigns");
            ButtonSigns.Name = "ButtonSigns";
            // 
            // TabPage3
            // 
            TabPage3.Controls.Add(ListFunctions);
            TabPage3.Controls.Add(ButtonFunctions);
            resources.ApplyResources(TabPage3, "TabPage3");
            TabPage3.Name = "TabPage3";
            // 
            // ListFunctions
            // 
            ListFunctions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(ListFunctions, "ListFunctions");
            ListFunctions.Name = "ListFunctions";
            // 
            // ButtonFunctions
            // 
            resources.ApplyResources(ButtonFunctions, "ButtonFunctions");
            ButtonFunctions.Name = "ButtonFunctions";
            // 
            // TabPage4
            // 
            TabPage4.Controls.Add(ListParameters);
            TabPage4.Controls.Add(ButtonParameters);
            resources.ApplyResources(TabPage4, "TabPage4");
            TabPage4.Name = "TabPage4";
            // 
            // ListParameters
            // 
            ListParameters.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(ListParameters, "ListParameters");
            ListParameters.Name = "ListParameters";
            // 
            // ButtonParameters
            // 
            resources.ApplyResources(ButtonParameters, "ButtonParameters");
            ButtonParameters.Name = "ButtonParameters";
            // 
            // Splitter2
            // 
            Splitter2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(Splitter2, "Splitter2");
            Splitter2.Name = "Splitter2";
            Splitter2.TabStop = false;
            // 
            // Panel4
            // 
            Panel4.Controls.Add(ListTables);
            Panel4.Controls.Add(ButtonTable);
            Panel4.Controls.Add(LabelTables);
            resources.ApplyResources(Panel4, "Panel4");
            Panel4.Name = "Panel4";
            // 
            // ListTables
            // 
            ListTables.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(ListTables, "ListTables");
            ListTables.Name = "ListTables";
            // 
            // ButtonTable
            // 
            resources.ApplyResources(ButtonTable, "ButtonTable");
            ButtonTable.Name = "ButtonTable";
            // 
            // LabelTables
            // 
            resources.ApplyResources(LabelTables, "LabelTables");
            LabelTables.Name = "LabelTables";
            // 
            // Panel7
            // 
            Panel7.Controls.Add(ButtonClear);
            Panel7.Controls.Add(ButtonWizzard);
            Panel7.Controls.Add(ButtonTest);
            resources.ApplyResources(Panel7, "Panel7");
            Panel7.Name = "Panel7";
            // 
            // ButtonClear
            // 
            resources.ApplyResources(ButtonClear, "ButtonClear");
            ButtonClear.Name = "ButtonClear";
            // 
            // ButtonWizzard
            // 
            resources.ApplyResources(ButtonWizzard, "ButtonWizzard");
            ButtonWizzard.Name = "ButtonWizzard";
            // 
            // ButtonTest
            // 
            resources.ApplyResources(ButtonTest, "ButtonTest");
            ButtonTest.Name = "ButtonTest";
            // 
            // SqlWorkbenchDialog
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(TextSql);
            Controls.Add(Panel7);
            Controls.Add(Splitter1);
            Controls.Add(Panel3);
            Controls.Add(Panel2);
            Controls.Add(Panel1);
            Name = "SqlWorkbenchDialog";
            ShowIcon = false;
            Panel2.ResumeLayout(false);
            Panel3.ResumeLayout(false);
            TabControl1.ResumeLayout(false);
            TabPageFields.ResumeLayout(false);
            Panel6.ResumeLayout(false);
            Panel5.ResumeLayout(false);
            TabPage2.ResumeLayout(false);
            TabPage3.ResumeLayout(false);
            TabPage4.ResumeLayout(false);
            Panel4.ResumeLayout(false);
            Panel7.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Raised by ButtonTest_Click with Cancel false; a handler that sets Cancel to true stops
        /// the SQL from being executed.
        /// </summary>
        public event CancelEventHandler TestClick;
        /// <summary>
        /// Raised by ButtonWizzard_Click with Cancel false; a handler that sets Cancel to true
        /// stops the wizard checks and dialog.
        /// </summary>
        public event CancelEventHandler WizzardClick;
        /// <summary>
        /// Holds the last wizard created by ButtonWizzard_Click; it is replaced on each wizard run.
        /// </summary>
        private SqlRelationWizzard _RelationWizzard;

        private SqlRelationWizzard RelationWizzard
        {
            [DebuggerNonUserCode()]
            get
            {
                return _RelationWizzard;
            }

            [DebuggerNonUserCode()]
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Replacing the wizard moves the help subscription from the previous instance to
                // the new one, so only the current wizard forwards its help requests to Host.
                EventHandler eventHandler = RelationWizzard_RelationWizzardHelpRequested;
                if (_RelationWizzard != null)
                {
                    _RelationWizzard.RelationWizzardHelpRequested -= eventHandler;
                }

                _RelationWizzard = value;
                if (_RelationWizzard != null)
                {
                    _RelationWizzard.RelationWizzardHelpRequested += eventHandler;
                }
            }
        }
        #endregion
        /// <summary>
        /// Owner object that supplies DataTables, a dictionary of in-memory tables keyed by name,
        /// and receives the help callbacks.
        /// </summary>
        private SqlWorkbench mHost;
        public SqlWorkbench Host
        {
            [DebuggerStepThrough()]
            get
            {
                return mHost;
            }

            [DebuggerStepThrough()]
            set
            {
                mHost = value;
            }
        }

        /// <summary>
        /// Passes straight through to the editor's MaxLength, so the limit applies to text typed
        /// into TextSql.
        /// </summary>
        public int SqlMaxLength
        {
            [DebuggerStepThrough()]
            get
            {
                return TextSql.MaxLength;
            }
            [DebuggerStepThrough()]
            set
            {
                TextSql.MaxLength = value;
            }
        }

        /// <summary>
        /// Same object as mConnectionTools; ButtonWizzard_Click reads it through this property
        /// while other members use the field.
        /// </summary>
        public ConnectionTools ConnectionTools
        {
            [DebuggerStepThrough()]
            get
            {
                return mConnectionTools;
            }
            [DebuggerStepThrough()]
            set
            {
                mConnectionTools = value;
            }
        }

        /// <summary>
        /// Clears the parameter list and adds each element converted to a string; a null list makes
        /// the foreach throw before anything is added, after the list has already been cleared.
        /// </summary>
        public void RefreshParameters(ArrayList value)
        {
            ListParameters.Items.Clear();

            foreach (object scan in value)
                ListParameters.Items.Add(Conversions.ToString(scan));
        }

        /// <summary>
        /// Fills tables first, which needs both ConnectionTools and Host assigned; the sign and
        /// function lists are appended to, not cleared, so each call adds their entries again after
        /// the existing ones.
        /// </summary>
        public void RefreshAll()
        {
            FillTables();
            FillSigns();
            FillFunctions();
        }

        /// <summary>
        /// Adds sixteen fixed entries; each is inserted verbatim between spaces, so picking "is not
        /// null" puts " is not null " into the editor.
        /// </summary>
        private void FillSigns()
        {
            ListSigns.Items.Add("like");
            ListSigns.Items.Add("is not null");
            ListSigns.Items.Add("is null");
            ListSigns.Items.Add("=");
            ListSigns.Items.Add("<>");
            ListSigns.Items.Add("!=");
            ListSigns.Items.Add(">=");
            ListSigns.Items.Add("<=");
            ListSigns.Items.Add("+");
            ListSigns.Items.Add("-");
            ListSigns.Items.Add("*");
            ListSigns.Items.Add("/");
            ListSigns.Items.Add(",");
            ListSigns.Items.Add("(");
            ListSigns.Items.Add(")");
            ListSigns.Items.Add("SYSDATE");
        }

        /// <summary>
        /// Function names carry empty parentheses; after insertion the caret sits after the
        /// trailing space, so the user moves back to type the arguments, e.g. " UPPER() ".
        /// </summary>
        private void FillFunctions()
        {
            ListFunctions.Items.Add("UPPER()");
            ListFunctions.Items.Add("LOWER()");
            ListFunctions.Items.Add("SUBSTR()");
            ListFunctions.Items.Add("INSTR()");
            ListFunctions.Items.Add("LTRIM()");
            ListFunctions.Items.Add("RTRIM()");
            ListFunctions.Items.Add("RPAD()");
            ListFunctions.Items.Add("LPAD()");
            ListFunctions.Items.Add("LENGTH()");
            ListFunctions.Items.Add("REPLACE()");
            ListFunctions.Items.Add("ROUND()");
            ListFunctions.Items.Add("COUNT()");
            ListFunctions.Items.Add("MAX()");
            ListFunctions.Items.Add("MIN()");
            ListFunctions.Items.Add("SUM()");
            ListFunctions.Items.Add("DISTINCT()");
            ListFunctions.Items.Add("DECODE()");
            ListFunctions.Items.Add("TRANSLATE()");
        }

        /// <summary>
        /// Database objects are listed first by the connection helper, then the names of the
        /// in-memory tables held by Host are appended after them.
        /// </summary>
        private void FillTables()
        {
            mConnectionTools.FillList(ListTables, FillStyleSimple.DBObjects);
            // Host.DataTables is enumerated as a non-generic dictionary, so the in-memory names
            // appear in that collection's enumeration order rather than sorted.
            foreach (DictionaryEntry tableEntry in Host.DataTables)
                ListTables.Items.Add(tableEntry.Key);
        }

        /// <summary>
        /// Switches to the fields tab and rebuilds the field list for the clicked table name. A
        /// name found among Host's in-memory tables is read through a DataTableReader to get its
        /// column names; any other name is passed to the connection helper to list database
        /// columns.
        /// </summary>
        private void ListTables_Click(object sender, EventArgs e)
        {
            TabControl1.SelectedTab = TabPageFields;
            ListFields.Items.Clear();
            // The lookup uses the list's displayed text, so an in-memory table is found only when
            // the item text equals its dictionary key exactly.
            if (Host.DataTables.ContainsKey(ListTables.Text))
            {
                DataTable table = (DataTable)Host.DataTables[ListTables.Text];
                int i;
                var reader = new DataTableReader(table);
                // Opening with select * over the in-memory table exposes all its columns, so
                // FieldCount and GetName give the column names without a database round trip.
                reader.Open("select * from " + ListTables.Text);
                // Indices run from 0 to FieldCount - 1; for a table with three columns the loop
                // adds the names at 0, 1 and 2.
                for (i = 0; i <= reader.FieldCount - 1; i++)
                    ListFields.Items.Add(reader.GetName(i));
                // The reader is closed once the names are read; an exception inside the loop would
                // skip this close.
                reader.Close();
            }
            else
            {
                // Names not held in memory are treated as database objects and their columns
                // listed by the connection helper.
                mConnectionTools.FillList(ListFields, ListTables.Text, FillStyle.DBColumns);
            }
        }

        /// <summary>
        /// Replaces the current selection in the editor, or inserts at the caret, with the table
        /// name padded by spaces so it never fuses with neighbouring words; with "select * from"
        /// and table T the text becomes "select * from T ". Focus returns to the editor so typing
        /// continues there.
        /// </summary>
        private void ButtonTable_Click(object sender, EventArgs e)
        {
            TextSql.SelectedText = " " + ListTables.Text + " ";
            TextSql.Focus();
        }

        /// <summary>
        /// Same insert as ButtonTable_Click; with nothing selected in the list the text is empty
        /// and only two spaces are inserted.
        /// </summary>
        private void ListTables_DoubleClick(object sender, EventArgs e)
        {
            TextSql.SelectedText = " " + ListTables.Text + " ";
            TextSql.Focus();
        }

        /// <summary>
        /// Inserts the selected field name padded by spaces at the editor's caret or over its
        /// selection.
        /// </summary>
        private void ButtonField_Click(object sender, EventArgs e)
        {
            TextSql.SelectedText = " " + ListFields.Text + " ";
            TextSql.Focus();
        }

        /// <summary>
        /// Double-click mirror of ButtonField_Click.
        /// </summary>
        private void ListFields_DoubleClick(object sender, EventArgs e)
        {
            TextSql.SelectedText = " " + ListFields.Text + " ";
            TextSql.Focus();
        }

        /// <summary>
        /// Inserts the selected parameter name padded by spaces at the editor's caret or over its
        /// selection.
        /// </summary>
        private void ButtonParameters_Click(object sender, EventArgs e)
        {
            TextSql.SelectedText = " " + ListParameters.Text + " ";
            TextSql.Focus();
        }

        /// <summary>
        /// Double-click mirror of ButtonParameters_Click.
        /// </summary>
        private void ListParameters_DoubleClick(object sender, EventArgs e)
        {
            TextSql.SelectedText = " " + ListParameters.Text + " ";
            TextSql.Focus();
        }

        /// <summary>
        /// Inserts the selected operator padded by spaces; the spaces keep "like" or "&lt;&gt;"
        /// separated from the tokens around them.
        /// </summary>
        private void ListSigns_DoubleClick(object sender, EventArgs e)
        {
            TextSql.SelectedText = " " + ListSigns.Text + " ";
            TextSql.Focus();
        }

        /// <summary>
        /// Button mirror of ListSigns_DoubleClick.
        /// </summary>
        private void ButtonSigns_Click(object sender, EventArgs e)
        {
            TextSql.SelectedText = " " + ListSigns.Text + " ";
            TextSql.Focus();
        }

        /// <summary>
        /// Inserts the selected function, parentheses included, padded by spaces.
        /// </summary>
        private void ListFunctions_DoubleClick(object sender, EventArgs e)
        {
            TextSql.SelectedText = " " + ListFunctions.Text + " ";
            TextSql.Focus();
        }

        /// <summary>
        /// Button mirror of ListFunctions_DoubleClick.
        /// </summary>
        private void ButtonFunctions_Click(object sender, EventArgs e)
        {
            TextSql.SelectedText = " " + ListFunctions.Text + " ";
            TextSql.Focus();
        }

        /// <summary>
        /// Lets subscribers veto the test through TestClick, then executes the editor text on the
        /// connection. Success shows an information box; any exception is shown in an
        /// SqlErrorDialog instead of propagating.
        /// </summary>
        private void ButtonTest_Click(object sender, EventArgs e)
        {
            var cancelEventArgs = new CancelEventArgs();
            cancelEventArgs.Cancel = false;
            if (TestClick != null)
            {
                TestClick(this, cancelEventArgs);
            }

            // Only a handler setting Cancel changes this, so with no subscribers the SQL is always
            // executed.
            if (cancelEventArgs.Cancel == false)
            {
                try
                {
                    // The statement is executed as written; the message box is reached only if
                    // Execute returns without throwing.
                    mConnectionTools.Execute(TextSql.Text);
                    Interaction.MsgBox(My.Resources.Resources.SqlIsOk, MsgBoxStyle.Information, My.Resources.Resources.Information);
                }
                catch (System.Exception ex)
                {
                    // Records the exception in the Visual Basic error state so
                    // Information.Err().Description below yields its message.
                    ProjectData.SetProjectError(ex);
                    var dialog = new SqlErrorDialog()
                    {
                        TextError =
            {
                Text = Information.Err().Description
            }
                    };

                    // Clears any selection in the error box so the message is not shown
                    // highlighted.
                    dialog.TextError.SelectionLength = 0;
                    dialog.ShowDialog();
                    // Resets the Visual Basic error state after the dialog closes so the recorded
                    // error does not linger.
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Lets subscribers veto through WizzardClick, then requires a selected table and a
        /// TB_RELATIONS object before opening SqlRelationWizzard for that table. Each failed check
        /// shows a message and returns without changing the editor.
        /// </summary>
        private void ButtonWizzard_Click(object sender, EventArgs e)
        {
            var cancelEventArgs = new CancelEventArgs();
            cancelEventArgs.Cancel = false;
            if (WizzardClick != null)
            {
                WizzardClick(this, cancelEventArgs);
            }

            if (cancelEventArgs.Cancel == false)
            {

                // SelectedIndex is -1 when no table is selected; the wizard needs a starting
                // table.
                if (ListTables.SelectedIndex < 0)
                {
                    Interaction.MsgBox(My.Resources.Resources.SelectATableInTheListFirst, MsgBoxStyle.Information, My.Resources.Resources.Information);
                    return;
                }

                // The wizard builds joins from TB_RELATIONS, so it is not opened when the
                // connection reports no such object.
                if (!ConnectionTools.ObjectExists("TB_RELATIONS"))
                {
                    Interaction.MsgBox(My.Resources.Resources.ThereIsNoTBRelations, MsgBoxStyle.Information, My.Resources.Resources.Information);
                    return;
                }

                // Assigning through the property hooks the new wizard's help event; the selected
                // item's string form names the base table.
                RelationWizzard = new SqlRelationWizzard(ConnectionTools.Connection, Conversions.ToString(ListTables.SelectedItem));
                if (RelationWizzard.ShowDialog() == DialogResult.OK)
                {
                    // The wizard's SQL replaces the whole editor text rather than being inserted
                    // at the caret; cancelling the wizard leaves the text unchanged.
                    TextSql.Text = RelationWizzard.Sql;
                }
            }
        }

        /// <summary>
        /// Empties the editor; no event is raised and nothing else is reset.
        /// </summary>
        private void ButtonClear_Click(object sender, EventArgs e)
        {
            TextSql.Text = "";
        }

        /// <summary>
        /// Help button and F1 both end in ShowHelp so the two paths behave the same.
        /// </summary>
        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Routes the form's F1 request to the same Host callback as the help button.
        /// </summary>
        private void SqlWorkbenchDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Delegates help to the host; Host must be assigned or this dereference throws.
        /// </summary>
        private void ShowHelp()
        {
            Host.OnWorkbenchHelpRequested();
        }

        /// <summary>
        /// Forwards help requested inside the relation wizard to the host's separate wizard help
        /// callback.
        /// </summary>
        private void RelationWizzard_RelationWizzardHelpRequested(object sender, EventArgs e)
        {
            Host.OnRelationWizzardHelpRequested();
        }
    }
}
