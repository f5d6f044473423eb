/*
 * Modal form for editing the formula text of a Formula item. The constructor builds the controls
 * and picks the window icon for the running product. Init must be called before the form is shown,
 * because it stores the item and its Dialog, which every handler and the help call use. Init fills
 * a sorted list of braced field names from the table definition and loads the formula text,
 * defaulting to result={Fid}. Double-clicking a field inserts it into the formula, OK stores the
 * text, Check and Test regenerate the scripting class through Tools.CreateFormulaScriptingClass,
 * and Test also runs that class against the current record.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.DialogControls.Scripting;
using Autodesk.Map.IM.Forms.Desktop.Scripting;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    /// <summary>
    /// Modal editor for a Formula item's formula text (bh). Check and Test also write the text back to
    /// the item, so cancelling after either keeps what they wrote.
    /// </summary>
    internal class FormulaDialog : System.Windows.Forms.Form
    {

    #region Default Constructor
    /// <summary>
    /// InitializeComponent runs before the icon is chosen, so the product icon replaces any icon
    /// applied from resources. mDialog and mCtrlItem stay unset until Init.
    /// </summary>
    public FormulaDialog()
        {

            // Pressing F1 on the form goes to ShowHelp, which reads mDialog, so help only works
            // after Init.
            HelpRequested += new HelpEventHandler(FormulaDialog_HelpRequested);

            // Get the SysMaster table
            mAllSysTables = new DataTable();

            // This call is required by the Windows Form Designer.
            InitializeComponent();


            // Set the form icon
            switch (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                // Logics and any product not listed here share the Property icon.
                case Autodesk.Map.IM.Config.Product.Logics:
                    this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(Autodesk.Map.IM.ImageResources.Desktop.IconNames.Property);
                    break;
                case Autodesk.Map.IM.Config.Product.Cadastral:
                    this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(Autodesk.Map.IM.ImageResources.Desktop.IconNames.CadastralStatusBar);
                    break;
                case Autodesk.Map.IM.Config.Product.Network:
                    this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(Autodesk.Map.IM.ImageResources.Desktop.IconNames.Network);
                    break;
                case Autodesk.Map.IM.Config.Product.Topology:
                    this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(Autodesk.Map.IM.ImageResources.Desktop.IconNames.Topology);
                    break;
                case Autodesk.Map.IM.Config.Product.OperatorWF:
                    this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(Autodesk.Map.IM.ImageResources.Desktop.IconNames.Workflow);
                    break;
                case Autodesk.Map.IM.Config.Product.Light:
                    this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(Autodesk.Map.IM.ImageResources.Desktop.IconNames.LogicsLite);
                    break;
                default:
                    this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(Autodesk.Map.IM.ImageResources.Desktop.IconNames.Property);
                    break;
            }

        }
        #endregion Default Constructor

        #region Dispose
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when disposing is true, meaning a call from Dispose()
            // rather than from finalization. The null check covers a form with no container.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button _cmb_OK;

        /// <summary>
        /// The setter moves the Click handler from the old button to the new one. The assignment in
        /// InitializeComponent is what wires cmb_OK_Click.
        /// </summary>
        internal virtual System.Windows.Forms.Button cmb_OK
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cmb_OK;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                // Unhooking before hooking means reassigning the same button leaves exactly one
                // subscription, so the handler runs once per click.
                if (_cmb_OK != null)
                {
                    _cmb_OK.Click -= cmb_OK_Click;
                }

                _cmb_OK = value;
                if (_cmb_OK != null)
                {
                    _cmb_OK.Click += cmb_OK_Click;
                }
            }
        }

        private System.Windows.Forms.Button _cmb_Cancel;

        /// <summary>
        /// Same unhook-then-hook setter, keeping cmb_Cancel_Click attached to whichever button is
        /// current.
        /// </summary>
        internal virtual System.Windows.Forms.Button cmb_Cancel
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cmb_Cancel;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                if (_cmb_Cancel != null)
                {
                    _cmb_Cancel.Click -= cmb_Cancel_Click;
                }

                _cmb_Cancel = value;
                if (_cmb_Cancel != null)
                {
                    _cmb_Cancel.Click += cmb_Cancel_Click;
                }
            }
        }

        private Autodesk.Map.IM.Forms.Desktop.Scripting.VbCodeTextBox _TextFormula;

        /// <summary>
        /// Plain storage with no event wiring, like the label, panel and splitter properties.
        /// </summary>
        internal virtual Autodesk.Map.IM.Forms.Desktop.Scripting.VbCodeTextBox TextFormula
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _TextFormula;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _TextFormula = value;
            }
        }

        private System.Windows.Forms.Label _LabelFormula;

        internal virtual System.Windows.Forms.Label LabelFormula
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _LabelFormula;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _LabelFormula = value;
            }
        }

        private System.Windows.Forms.ListBox _ListFields;

        internal virtual System.Windows.Forms.ListBox ListFields
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _ListFields;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                // DoubleClick is rewired the same way, so ListFields_DoubleClick follows whichever
                // list box is assigned.
                if (_ListFields != null)
                {
                    _ListFields.DoubleClick -= ListFields_DoubleClick;
                }

                _ListFields = value;
                if (_ListFields != null)
                {
                    _ListFields.DoubleClick += ListFields_DoubleClick;
                }
            }
        }

        private System.Windows.Forms.Label _LabelFields;

        internal virtual System.Windows.Forms.Label LabelFields
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _LabelFields;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _LabelFields = value;
            }
        }

        private System.Windows.Forms.Button _ButtonCheck;

        internal virtual System.Windows.Forms.Button ButtonCheck
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _ButtonCheck;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                // ButtonCheck, ButtonTest, ButtonClear and ButtonHelp all reuse this
                // unhook-then-hook pattern for their Click handlers.
                if (_ButtonCheck != null)
                {
                    _ButtonCheck.Click -= ButtonCheck_Click;
                }

                _ButtonCheck = value;
                if (_ButtonCheck != null)
                {
                    _ButtonCheck.Click += ButtonCheck_Click;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonTest;

        internal virtual System.Windows.Forms.Button ButtonTest
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _ButtonTest;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                if (_ButtonTest != null)
                {
                    _ButtonTest.Click -= ButtonTest_Click;
                }

                _ButtonTest = value;
                if (_ButtonTest != null)
                {
                    _ButtonTest.Click += ButtonTest_Click;
                }
            }
        }

        private System.Windows.Forms.Button _ButtonClear;

        internal virtual System.Windows.Forms.Button ButtonClear
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _ButtonClear;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                if (_ButtonClear != null)
                {
                    _ButtonClear.Click -= ButtonClear_Click;
                }

                _ButtonClear = value;
                if (_ButtonClear != null)
                {
                    _ButtonClear.Click += ButtonClear_Click;
                }
            }
        }

        private System.Windows.Forms.Panel _Panel1;

        internal virtual System.Windows.Forms.Panel Panel1
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _Panel1;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _Panel1 = value;
            }
        }

        private System.Windows.Forms.Panel _Panel3;

        internal virtual System.Windows.Forms.Panel Panel3
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _Panel3;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _Panel3 = value;
            }
        }

        private System.Windows.Forms.Panel _Panel4;

        internal virtual System.Windows.Forms.Panel Panel4
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _Panel4;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _Panel4 = value;
            }
        }

        private System.Windows.Forms.Button _ButtonHelp;

        internal virtual System.Windows.Forms.Button ButtonHelp
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _ButtonHelp;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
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

        private System.Windows.Forms.Splitter _Splitter1;

        internal virtual System.Windows.Forms.Splitter Splitter1
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _Splitter1;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            set
            {
                _Splitter1 = value;
            }
        }
        #endregion Dispose

        #region InitializeComponent
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {

            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Forms.DialogControls.Editors.FormulaDialog));
            cmb_OK = new System.Windows.Forms.Button();
            cmb_Cancel = new System.Windows.Forms.Button();
            TextFormula = new Autodesk.Map.IM.Forms.Desktop.Scripting.VbCodeTextBox();
            LabelFormula = new System.Windows.Forms.Label();
            ListFields = new System.Windows.Forms.ListBox();
            LabelFields = new System.Windows.Forms.Label();
            ButtonCheck = new System.Windows.Forms.Button();
            ButtonTest = new System.Windows.Forms.Button();
            ButtonClear = new System.Windows.Forms.Button();
            Panel1 = new System.Windows.Forms.Panel();
            ButtonHelp = new System.Windows.Forms.Button();
            Panel3 = new System.Windows.Forms.Panel();
            Panel4 = new System.Windows.Forms.Panel();
            Splitter1 = new System.Windows.Forms.Splitter();
            Panel1.SuspendLayout();
            Panel3.SuspendLayout();
            Panel4.SuspendLayout();
            SuspendLayout();
            // 
            // cmb_OK
            // 
            resources.ApplyResources(cmb_OK, "cmb_OK");
            cmb_OK.BackColor = System.Drawing.SystemColors.Control;
            cmb_OK.Name = "cmb_OK";
            cmb_OK.UseVisualStyleBackColor = true;
            // 
            // cmb_Cancel
            // 
            resources.ApplyResources(cmb_Cancel, "cmb_Cancel");
            cmb_Cancel.BackColor = System.Drawing.SystemColors.Control;
            cmb_Cancel.Name = "cmb_Cancel";
            cmb_Cancel.UseVisualStyleBackColor = true;
            // 
            // TextFormula
            // 
            resources.ApplyResources(TextFormula, "TextFormula");
            TextFormula.MeType = "";
            TextFormula.Name = "TextFormula";
            // 
            // LabelFormula
            // 
            resources.ApplyResources(LabelFormula, "LabelFormula");
            LabelFormula.Name = "LabelFormula";
            // 
            // ListFields
            // 
            resources.ApplyResources(ListFields, "ListFields");
            ListFields.Name = "ListFields";
            // 
            // LabelFields
            // 
            resources.ApplyResources(LabelFields, "LabelFields");
            LabelFields.Name = "LabelFields";
            // 
            // ButtonCheck
            // 
            resources.ApplyResources(ButtonCheck, "ButtonCheck");
            ButtonCheck.BackColor = System.Drawing.SystemColors.Control;
            ButtonCheck.Name = "ButtonCheck";
            ButtonCheck.UseVisualStyleBackColor = true;
            // 
            // ButtonTest
            // 
            resources.ApplyResources(ButtonTest, "ButtonTest");
            ButtonTest.BackColor = System.Drawing.SystemColors.Control;
            ButtonTest.Name = "ButtonTest";
            ButtonTest.UseVisualStyleBackColor = true;
            // 
            // ButtonClear
            // 
            ButtonClear.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(ButtonClear, "ButtonClear");
            ButtonClear.Name = "ButtonClear";
            ButtonClear.UseVisualStyleBackColor = true;
            // 
            // Panel1
            // 
            Panel1.Controls.Add(ButtonHelp);
            Panel1.Controls.Add(cmb_OK);
            Panel1.Controls.Add(cmb_Cancel);
            resources.ApplyResources(Panel1, "Panel1");
            Panel1.Name = "Panel1";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // Panel3
            // 
            Panel3.Controls.Add(LabelFormula);
            Panel3.Controls.Add(LabelFields);
            resources.ApplyResources(Panel3, "Panel3");
            Panel3.Name = "Panel3";
            // 
            // Panel4
            // 
            Panel4.Controls.Add(ButtonClear);
            Panel4.Controls.Add(ButtonCheck);
            Panel4.Controls.Add(ButtonTest);
            resources.ApplyResources(Panel4, "Panel4");
            Panel4.Name = "Panel4";
            // 
            // Splitter1
            // 
            resources.ApplyResources(Splitter1, "Splitter1");
            Splitter1.Name = "Splitter1";
            Splitter1.TabStop = false;
            // 
            // FormulaDialog
            // 
            resources.ApplyResources(this, "$this");
            BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(TextFormula);
            Controls.Add(Panel4);
            Controls.Add(Splitter1);
            Controls.Add(ListFields);
            Controls.Add(Panel3);
            Controls.Add(Panel1);
            MinimizeBox = false;
            Name = "FormulaDialog";
            Panel1.ResumeLayout(false);
            Panel3.ResumeLayout(false);
            Panel3.PerformLayout();
            Panel4.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion  InitializeComponent

        #region  Dialog environment 


        // Dialog environment 
        private Dialog mDialog;

        // IntelliSense of all sys tables
        private DataTable mAllSysTables;

        // IntelliSense of all fields located in exsisting sys tables
        private DataTable mAllFields;
        #endregion  Dialog environment 

        #region  Dialog control item initialization 

        // Control item from Designer or Runtime form
        private Formula mCtrlItem;



        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Initializes the dialog with formula data from the Formula class
        /// </summary>
        /// -----------------------------------------------------------------------------
        public void Init(Formula value)
        {
            // The item is kept for the handlers, because OK, Check and Test write bh into it.
            mCtrlItem = value;
            // mDialog supplies the localisation, the binary directory, the table definition, the
            // current record and the help that the rest of the form uses.
            mDialog = mCtrlItem.Dialog;

            // localize
            mDialog.Document.LocateForm(this, false);


            // Add Reference
            TextFormula.MeType = "Autodesk.Map.IM.Forms.DialogControls.Scripting.FormulaScripting";


            // Each reference path is BinDirectory plus a file name with nothing in between, so
            // BinDirectory must end with a path separator.
            TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Forms.dll");
            TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Data.dll");
            TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Data.Tools.dll");
            TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Map.dll");
            TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Graphic.dll");
            TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Settings.dll");
            TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Util.dll");
            TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Exception.dll");



            // Load Fields into select list
            ListFields.Sorted = true;
            // Clearing first keeps a repeated Init from listing fields twice. With Sorted set, the
            // fields appear in alphabetical order whatever the attribute order.
            ListFields.Items.Clear();
            foreach (Autodesk.Map.IM.Data.Attribute myAttribute in mDialog.TableDefinition.Attributes)
            {
                // Only the eight listed data types are offered. Attributes of any other type are
                // skipped silently.
                switch (myAttribute.Type)
                {
                    case Autodesk.Map.IM.Data.DataType.Long:
                    case Autodesk.Map.IM.Data.DataType.Float:
                    case Autodesk.Map.IM.Data.DataType.Double:
                    case Autodesk.Map.IM.Data.DataType.Currency:
                    case Autodesk.Map.IM.Data.DataType.Boolean:
                    case Autodesk.Map.IM.Data.DataType.Char:
                    case Autodesk.Map.IM.Data.DataType.Varchar2:
                    case Autodesk.Map.IM.Data.DataType.DateTime:
                        // Each field is wrapped in braces, the same form as the starter formula,
                        // so an attribute named Fid is listed as {Fid}.
                        ListFields.Items.Add("{" + myAttribute.Name + "}");
                        break;
                }
            }


            // Get formula
            if (Operators.CompareString(mCtrlItem.bh, "", false) == 0)
            {
                TextFormula.Text = "result={Fid}";
            }
            else
            {
                TextFormula.Text = mCtrlItem.bh;
            }
        }
        #endregion  Dialog control item initialization 

        #region  User interface event handling 


        /// -----------------------------------------------------------------------------
        /// <summary>
        /// OK clicked
        /// </summary>
        /// -----------------------------------------------------------------------------
        private void cmb_OK_Click(System.Object sender, System.EventArgs e)
        {
            // The text is copied to bh before Close, so the caller finds the edit in the item once
            // ShowDialog returns OK.
            DialogResult = DialogResult.OK;
            mCtrlItem.bh = TextFormula.Text;
            Close();
        }


        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Cancel click
        /// </summary>
        /// -----------------------------------------------------------------------------
        private void cmb_Cancel_Click(System.Object sender, System.EventArgs e)
        {
            // bh is left as it is, including anything Check or Test already stored.
            DialogResult = DialogResult.Cancel;
            // Close ends the modal loop, and the caller sees DialogResult.Cancel.
            Close();
        }


        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Copy field to the textbox
        /// </summary>
        /// -----------------------------------------------------------------------------
        private void ListFields_DoubleClick(System.Object sender, System.EventArgs e)
        {
            // The double-clicked entry, already in braces, is placed at the code box's current
            // selection, so the user need not type field names.
            TextFormula.CodeTextBox.SelectedText = Conversions.ToString((ListFields.SelectedItem));
        }


        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Check syntax
        /// </summary>
        /// -----------------------------------------------------------------------------
        private void ButtonCheck_Click(System.Object sender, System.EventArgs e)
        {
            // Regenerate scripting class
            // Showing error popup
            mCtrlItem.bh = TextFormula.Text;
            // Test calls the same method with false. Both write bh first, so the class is
            // generated from the text now in the box rather than from the last saved formula.
            Autodesk.Map.IM.Forms.DialogControls.Tools.CreateFormulaScriptingClass(mCtrlItem, true);
        }


        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Test current formula on current display name
        /// </summary>
        /// -----------------------------------------------------------------------------
        private void ButtonTest_Click(System.Object sender, System.EventArgs e)
        {
            // Exit if no record is loaded
            if (mCtrlItem.Dialog.Record.Count == 0)
            {
                // With no record loaded there is nothing to evaluate, so the handler stops before
                // bh or the scripting class is touched.
                Microsoft.VisualBasic.Interaction.MsgBox(Autodesk.Map.IM.Forms.My.Resources.Resources.SorryCanNotTestNoRecord, Constants.vbInformation, Autodesk.Map.IM.Forms.My.Resources.Resources.Information);
                return;
            }

            // Exit if no formula text
            if (Operators.CompareString(TextFormula.Text.Trim(), "", false) != 0)
            {
                // Regenerate scripting class
                mCtrlItem.bh = TextFormula.Text;
                // This runs only when the box has non-whitespace text. A blank box makes Test do
                // nothing, with no message and no change to bh.
                Autodesk.Map.IM.Forms.DialogControls.Tools.CreateFormulaScriptingClass(mCtrlItem, false);


                // Try to Execute with the current Current Dataset
                try
                {
                    // Control is set on the freshly generated class before Result is called, so
                    // the formula runs in the context of this item.
                    mCtrlItem.FormulaClass.Control = mCtrlItem;
                    // Result returns a string, which is appended to the localised prefix in the
                    // message box.
                    string myResult = mCtrlItem.FormulaClass.Result();
                    Microsoft.VisualBasic.Interaction.MsgBox(Autodesk.Map.IM.Forms.My.Resources.Resources.ResultForTheCurrentRecordIs + myResult, Constants.vbInformation, Autodesk.Map.IM.Forms.My.Resources.Resources.Information);
                }
                catch (System.Exception ex)
                {
                    // SetProjectError must come before the message is built, because
                    // Err().Description reads the error it records.
                    ProjectData.SetProjectError(ex);
                    Microsoft.VisualBasic.Interaction.MsgBox("Result for current Record is: #Error#" + "\r\n\r\n" + "Error Description:" + "\r\n" + Information.Err().Description + "\r\n\r\n" + "In some cases test will fail if you have changed other Controls in the current Designer Session. " + "To avoid this reopen the Designer. " + "Test can also fail if some of the Data is NULL.", Constants.vbInformation, "Test result");
                    // The recorded error is cleared once it has been shown, so it does not linger
                    // in the VB error state.
                    ProjectData.ClearProjectError();
                }
            }
        }


        /// -----------------------------------------------------------------------------
        /// <summary>
        /// Clear the formula text box
        /// </summary>
        /// -----------------------------------------------------------------------------
        private void ButtonClear_Click(System.Object sender, System.EventArgs e)
        {
            // Only the box is emptied. bh keeps its value until OK, Check or Test writes
            // it.
            TextFormula.Text = "";
        }

        private void ButtonHelp_Click(System.Object sender, System.EventArgs e)
        {
            // The Help button and F1 share ShowHelp, so both open the same topic.
            ShowHelp();
        }


        private void FormulaDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // This handler is wired in the constructor and fires when F1 is pressed on the form.
            ShowHelp();
        }

        /// <summary>
        /// Shows the help files.
        /// </summary>
        private void ShowHelp()
        {

            // The help topic comes from the form's resources, and the display goes through the
            // application object of mDialog, which only Init assigns.
            mDialog.ApplicationObject.ShowHelp(My.Resources.Resources.Help_FormulaDialog);

        }

        #endregion  User interface event handling 
    }

}
