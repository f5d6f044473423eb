/*
 * Lets a user edit a control's validation script and its error message. Init must run before the
 * form is shown: it stores the control and its dialog, sets up the code box, lists the table's
 * numeric and date/time fields as brace-wrapped tokens, and loads the control's current code and
 * message. OK writes both texts back to the control, and Cancel writes nothing. Check writes only
 * the code and then builds the validation scripting class in test mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Desktop.Scripting;
using Autodesk.Map.IM.Forms.My.Resources;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    internal class ValidationDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.Button cmb_OK;
        internal System.Windows.Forms.Button cmb_Cancel;
        internal System.Windows.Forms.ListBox ListFields;
        internal System.Windows.Forms.Label LabelFields;
        internal Autodesk.Map.IM.Forms.Desktop.Scripting.VbCodeTextBox TextCode;
        internal System.Windows.Forms.Label LabelCode;
        internal System.Windows.Forms.TextBox TextMessage;
        internal System.Windows.Forms.Label LabelMessage;
        internal System.Windows.Forms.Button ButtonCheck;
        internal System.Windows.Forms.Button ButtonHelp;
        internal System.Windows.Forms.Button ButtonClear;

        private System.Data.DataTable mAllSysTables;
        private System.Data.DataTable mAllFields;

        /// <summary>
        /// Both are set only in Init; the OK, Check and help paths use them, so calling them before
        /// Init would fail on a null reference.
        /// </summary>
        private Dialog mDialog;
        private Control mCtrlItem;

        public ValidationDialog()
        {
            this.HelpRequested += ValidationDialog_HelpRequested;
            mAllSysTables = new System.Data.DataTable();
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationDialog));
            this.cmb_OK = new System.Windows.Forms.Button();
            this.cmb_Cancel = new System.Windows.Forms.Button();
            this.TextCode = new Autodesk.Map.IM.Forms.Desktop.Scripting.VbCodeTextBox();
            this.LabelCode = new System.Windows.Forms.Label();
            this.ListFields = new System.Windows.Forms.ListBox();
            this.LabelFields = new System.Windows.Forms.Label();
            this.TextMessage = new System.Windows.Forms.TextBox();
            this.LabelMessage = new System.Windows.Forms.Label();
            this.ButtonCheck = new System.Windows.Forms.Button();
            this.ButtonClear = new System.Windows.Forms.Button();
            this.ButtonHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // cmb_OK
            //
            this.cmb_OK.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.cmb_OK, "cmb_OK");
            this.cmb_OK.Name = "cmb_OK";
            this.cmb_OK.UseVisualStyleBackColor = true;
            this.cmb_OK.Click += new System.EventHandler(this.cmb_OK_Click);
            //
            // cmb_Cancel
            //
            this.cmb_Cancel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.cmb_Cancel, "cmb_Cancel");
            this.cmb_Cancel.Name = "cmb_Cancel";
            this.cmb_Cancel.UseVisualStyleBackColor = true;
            this.cmb_Cancel.Click += new System.EventHandler(this.cmb_Cancel_Click);
            //
            // TextCode
            //
            resources.ApplyResources(this.TextCode, "TextCode");
            this.TextCode.MeType = "";
            this.TextCode.Name = "TextCode";
            //
            // LabelCode
            //
            resources.ApplyResources(this.LabelCode, "LabelCode");
            this.LabelCode.Name = "LabelCode";
            //
            // ListFields
            //
            resources.ApplyResources(this.ListFields, "ListFields");
            this.ListFields.Name = "ListFields";
            this.ListFields.DoubleClick += new System.EventHandler(this.ListFields_DoubleClick);
            this.ListFields.SelectedIndexChanged += new System.EventHandler(this.ListFields_SelectedIndexChanged);
            //
            // LabelFields
            //
            resources.ApplyResources(this.LabelFields, "LabelFields");
            this.LabelFields.Name = "LabelFields";
            //
            // TextMessage
            //
            resources.ApplyResources(this.TextMessage, "TextMessage");
            this.TextMessage.Name = "TextMessage";
            //
            // LabelMessage
            //
            resources.ApplyResources(this.LabelMessage, "LabelMessage");
            this.LabelMessage.Name = "LabelMessage";
            //
            // ButtonCheck
            //
            this.ButtonCheck.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.ButtonCheck, "ButtonCheck");
            this.ButtonCheck.Name = "ButtonCheck";
            this.ButtonCheck.UseVisualStyleBackColor = true;
            this.ButtonCheck.Click += new System.EventHandler(this.ButtonCheck_Click);
            //
            // ButtonClear
            //
            this.ButtonClear.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.ButtonClear, "ButtonClear");
            this.ButtonClear.Name = "ButtonClear";
            this.ButtonClear.UseVisualStyleBackColor = true;
            this.ButtonClear.Click += new System.EventHandler(this.ButtonClear_Click);
            //
            // ButtonHelp
            //
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            this.ButtonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            //
            // ValidationDialog
            //
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ControlBox = false;
            this.Controls.Add(this.ButtonHelp);
            this.Controls.Add(this.ButtonClear);
            this.Controls.Add(this.ButtonCheck);
            this.Controls.Add(this.LabelMessage);
            this.Controls.Add(this.TextMessage);
            this.Controls.Add(this.LabelFields);
            this.Controls.Add(this.ListFields);
            this.Controls.Add(this.LabelCode);
            this.Controls.Add(this.TextCode);
            this.Controls.Add(this.cmb_Cancel);
            this.Controls.Add(this.cmb_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ValidationDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Can be called again on the same form instance, which ValidationEditor does on every
        /// retry. Each call rebuilds the field list and reloads both texts from the control.
        /// </summary>
        public void Init(Control value)
        {
            mCtrlItem = value;
            mDialog = mCtrlItem.Dialog;
            mDialog.Document.LocateForm(this, false);
            // Gives the code box the scripting type name and the application assemblies, taken
            // from the bin directory, that the script is compiled against.
            TextCode.MeType = "Autodesk.Map.IM.Forms.DialogControls.Scripting.ValidationScripting";
            TextCode.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Forms.dll");
            TextCode.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Data.dll");
            TextCode.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Data.Tools.dll");
            TextCode.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Graphic.dll");
            TextCode.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Settings.dll");
            TextCode.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Util.dll");
            TextCode.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Exception.dll");

            ListFields.Sorted = true;
            // Cleared first so that a repeated Init does not add every field a second time.
            ListFields.Items.Clear();
            foreach (Autodesk.Map.IM.Data.Attribute objAttribute in mDialog.TableDefinition.Attributes)
            {
                // Only numeric and date/time attributes are offered. For example, a Long attribute
                // named LENGTH appears as "{LENGTH}", while text or other types are skipped.
                switch (objAttribute.Type)
                {
                    case DataType.Long:
                    case DataType.Short:
                    case DataType.Number:
                    case DataType.Float:
                    case DataType.Time:
                    case DataType.Date:
                    case DataType.DateTime:
                    case DataType.UInteger:
                        ListFields.Items.Add("{" + objAttribute.Name + "}");
                        break;
                    default:
                        break;
                }
            }
            // On a repeated Init these are the values the last OK wrote, so the user's rejected
            // edit reappears instead of the original.
            TextCode.Text = mCtrlItem.ValidationCode;
            TextMessage.Text = mCtrlItem.ValidationMessage;
        }

        /// <summary>
        /// Nothing is checked here; the caller decides whether the stored code is acceptable.
        /// </summary>
        private void cmb_OK_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            mCtrlItem.ValidationCode = TextCode.Text;
            mCtrlItem.ValidationMessage = TextMessage.Text;
            Close();
        }

        private void cmb_Cancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void ListFields_DoubleClick(object sender, System.EventArgs e)
        {
            // Inserts the chosen field token at the caret, replacing any selected text, then
            // returns focus so typing can continue.
            TextCode.CodeTextBox.SelectedText = Conversions.ToString(ListFields.SelectedItem);
            TextCode.Focus();
        }

        private void ButtonCheck_Click(object sender, System.EventArgs e)
        {
            // The control is changed before OK is pressed, so a later Cancel still leaves this
            // code on it unless the caller restores a saved copy, as ValidationEditor does.
            mCtrlItem.ValidationCode = TextCode.Text;
            Tools.CreateValidationScriptingClass(mCtrlItem, testMode: true);
        }

        private void ListFields_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        private void ButtonClear_Click(object sender, System.EventArgs e)
        {
            TextCode.Text = "";
        }

        private void ButtonHelp_Click(object sender, System.EventArgs e)
        {
            ShowHelp();
        }

        private void ValidationDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ShowHelp();
        }
        /// <summary>
        /// Reached both from the help button and from the form's HelpRequested event.
        /// </summary>
        private void ShowHelp()
        {
            mDialog.ApplicationObject.ShowHelp(Resources.Help_ValidationDialog);
        }
    }
}
