/*
 * Edits one server-side rule definition in a modal dialog. The constructor hands the connection
 * and the definition's parameters to the parameter list. Load then copies the definition's values
 * into a validator wrapper that the text boxes are bound to, and stores each original value in the
 * control's Tag so a change handler can tint edited fields. Further handlers tint an empty name or
 * description, or a bad priority, salmon, and SetSaveButtonState enables Save only when no box is
 * salmon and the parameter list reports valid input. Saving copies the values back, adds or
 * updates the definition and each rule base using it, then saves the parameters; a trigger
 * compilation failure keeps the dialog open and makes Cancel ask before closing.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Util.Help;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using GroupBox = System.Windows.Forms.GroupBox;
using Panel = System.Windows.Forms.Panel;
using RadioButton = System.Windows.Forms.RadioButton;
using TextBox = System.Windows.Forms.TextBox;
using Control = System.Windows.Forms.Control;

namespace Autodesk.Map.IM.Administrator.RuleBaseAdmin
{
    /// <summary>
    /// Save writes into the RuleDef passed in before calling the connection, so the caller's object
    /// holds the edited values even when that call throws.
    /// </summary>
    internal class EditRuleDefForm : Form
    {
        private RuleDef mRuleBaseDef;
        private TBConnection mTBConnection;
        /// <summary>
        /// Reentrancy guard for tbTriggerText_TextChanged, which rewrites the Text it reacts to.
        /// </summary>
        private bool mTriggerTextChanging;
        /// <summary>
        /// Reentrancy guard for tbDescription_TextChanged, kept apart from the trigger flag so the
        /// two boxes never block each other.
        /// </summary>
        private bool mDescriptionTextChanging;
        /// <summary>
        /// Message of the last trigger compilation failure from SaveRuleBaseDef; while non-empty,
        /// Cancel asks for confirmation, and a successful update clears it.
        /// </summary>
        private string mInvalidTriggerMessage;

        /// <summary>
        /// Holds the editable name, execute column, description, trigger text and priority; the
        /// text boxes and errorProvider1 are bound to it, and its IsValid gates saving.
        /// </summary>
        private DynamicValidationBaseNotifyWrapper<RuleBaseDefValidator> mRuleBaseDefValidatorWrapper;

        private Label lblID;
        private Label lblName;
        private Label lblTriggerText;
        private Label lblDescription;
        private TextBox tbId;
        private TextBox tbName;
        private TextBox tbTriggerText;
        private TextBox tbExecColumn;
        private TextBox tbDescription;
        private Label lblExecColumn;
        private Button btnCancel;
        private Button btnSave;
        private GroupBox gbBefore;
        private CheckBox cbBeforeInsert;
        private CheckBox cbBeforeUpdate;
        private CheckBox cbBeforeDelete;
        private GroupBox gbAfter;
        private CheckBox cbAfterUpdate;
        private CheckBox cbAfterInsert;
        private CheckBox cbAfterDelete;
        private TextBox tbDefaultPriority;
        private Label lblDefaultPriority;
        private GroupBox gbDefaults;
        private ParameterList parameterList;
        private Label lblParamTitle;
        private Button btnHelp;
        private ErrorProvider errorProvider1;
        private System.ComponentModel.IContainer components;
        private Panel pnlTrigger;
        private RadioButton rbRowTrigger;
        private RadioButton rbStatementTrigger;

        public EditRuleDefForm(RuleDef ruleDef, TBConnection tbConnection)
        {
            InitializeComponent();
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);

            mRuleBaseDef = ruleDef;
            mTBConnection = tbConnection;
            // The parameter list is given the definition's own Parameters collection and the
            // trigger text box, not copies made here.
            parameterList.TBConnection = mTBConnection;
            parameterList.RuleParams = mRuleBaseDef.Parameters;
            parameterList.TriggerTextBox = tbTriggerText;

            mRuleBaseDefValidatorWrapper = new DynamicValidationBaseNotifyWrapper<RuleBaseDefValidator>(new RuleBaseDefValidator(mTBConnection));
        }

        //Only for the designer
        [Obsolete("Only for the designer", true)]
        public EditRuleDefForm()
        {
            // Obsolete with error set to true, so any call from code fails to compile; only the
            // designer uses this constructor.
            InitializeComponent();
        }

        private void EditRuleBaseDefForm_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            // Client-side definitions only get a notice; Close during Load ends the dialog before
            // any control is filled.
            if (!(mRuleBaseDef.IsServerRuleDef))
            {
                MessageBox.Show(this, Resources.ClientDefinitionNotEditableInManager, Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
                return;
            }
            // New definitions carry a negative ID (SaveRuleBaseDef treats -1 as new) and show an
            // empty box.
            tbId.Text = mRuleBaseDef.ID < 0 ? "" : mRuleBaseDef.ID.ToString();
            mRuleBaseDefValidatorWrapper.WrappedObject.Name = mRuleBaseDef.Name;
            mRuleBaseDefValidatorWrapper.WrappedObject.ExecuteColumn = mRuleBaseDef.ExecuteColumn;

            bool isRowTriggersSupported = mTBConnection.ServerSideRowFeatureRulesSupported;
            bool isStatementTriggersSupported = mTBConnection.ServerSideStatementFeatureRulesSupported;

            // The row/statement choice is editable only when the server supports both kinds;
            // otherwise the radio buttons just show the stored kind.
            pnlTrigger.Enabled = isStatementTriggersSupported && isRowTriggersSupported;
            // Checking the row button clears the statement button, which the designer checks by
            // default.
            rbRowTrigger.Checked = mRuleBaseDef.IsRowTrigger;

            mRuleBaseDefValidatorWrapper.WrappedObject.Description = mRuleBaseDef.Description;
            mRuleBaseDefValidatorWrapper.WrappedObject.TriggerText = mRuleBaseDef.TriggerText;
            mRuleBaseDefValidatorWrapper.WrappedObject.DefaultPriority = mRuleBaseDef.DefaultPriority;
            cbBeforeInsert.Checked = mRuleBaseDef.BeforeInsert;
            cbBeforeUpdate.Checked = mRuleBaseDef.BeforeUpdate;
            cbBeforeDelete.Checked = mRuleBaseDef.BeforeDelete;
            cbAfterInsert.Checked = mRuleBaseDef.AfterInsert;
            cbAfterUpdate.Checked = mRuleBaseDef.AfterUpdate;
            cbAfterDelete.Checked = mRuleBaseDef.AfterDelete;
            // Bindings are added after the wrapper is filled and before the Tags are captured, so
            // each Tag holds the bound, displayed value.
            SetUpValidationBindings();

            tbName.Tag = tbName.Text;
            tbExecColumn.Tag = tbExecColumn.Text;
            tbDescription.Tag = tbDescription.Text;
            tbTriggerText.Tag = tbTriggerText.Text;
            tbDefaultPriority.Tag = tbDefaultPriority.Text;
            cbBeforeInsert.Tag = cbBeforeInsert.Checked;
            cbBeforeUpdate.Tag = cbBeforeUpdate.Checked;
            cbBeforeDelete.Tag = cbBeforeDelete.Checked;
            cbAfterInsert.Tag = cbAfterInsert.Checked;
            cbAfterUpdate.Tag = cbAfterUpdate.Checked;
            cbAfterDelete.Tag = cbAfterDelete.Checked;

            // Change handlers are attached only after the Tags are set, so filling the form does
            // not mark any field as edited.
            tbId.TextChanged += DataBaseControl_DataChanged;
            tbName.TextChanged += DataBaseControl_DataChanged;
            tbExecColumn.TextChanged += DataBaseControl_DataChanged;
            rbStatementTrigger.CheckedChanged += DataBaseControl_DataChanged;
            rbRowTrigger.CheckedChanged += DataBaseControl_DataChanged;
            tbDescription.TextChanged += DataBaseControl_DataChanged;
            tbTriggerText.TextChanged += DataBaseControl_DataChanged;
            tbDefaultPriority.TextChanged += DataBaseControl_DataChanged;
            cbBeforeInsert.CheckedChanged += DataBaseControl_DataChanged;
            cbBeforeUpdate.CheckedChanged += DataBaseControl_DataChanged;
            cbBeforeDelete.CheckedChanged += DataBaseControl_DataChanged;
            cbAfterInsert.CheckedChanged += DataBaseControl_DataChanged;
            cbAfterUpdate.CheckedChanged += DataBaseControl_DataChanged;
            cbAfterDelete.CheckedChanged += DataBaseControl_DataChanged;

            // Subscribed after DataBaseControl_DataChanged, so on each change the edited tint is
            // applied first and the salmon invalid tint then overrides it.
            tbDefaultPriority.TextChanged += tbDefaultPriority_TextChanged;
            tbDescription.TextChanged += CheckTextLength_Handler;
            tbName.TextChanged += CheckTextLength_Handler;

            //Ensure the background colors are initialized correctly
            tbDefaultPriority_TextChanged(tbDefaultPriority, new EventArgs());
            CheckTextLength_Handler(tbDescription, new EventArgs());
            CheckTextLength_Handler(tbName, new EventArgs());

            // Disable editing of system rules
            if (mRuleBaseDef.IsSystemRule)
            {
                pnlTrigger.Enabled = false;
                tbId.ReadOnly = true;
                tbName.ReadOnly = true;
                tbTriggerText.ReadOnly = true;
                tbExecColumn.ReadOnly = true;
                tbDescription.ReadOnly = true;
                tbDefaultPriority.ReadOnly = true;
                cbBeforeInsert.Enabled = false;
                cbBeforeUpdate.Enabled = false;
                cbBeforeDelete.Enabled = false;
                cbAfterInsert.Enabled = false;
                cbAfterUpdate.Enabled = false;
                cbAfterDelete.Enabled = false;
                parameterList.Enabled = false;
                // Save stays disabled afterwards because SetSaveButtonState returns early for
                // system rules.
                btnSave.Enabled = false;
            }

            // Parameter validity changes then recompute Save; the call below covers the initial
            // state, including parameters that are already invalid.
            parameterList.DataChanged += parameterList_DataChanged;
            SetSaveButtonState();

            //Select the top-left corner of the text box
            tbName.Select(0, 0);
        }

        private void tbTriggerText_TextChanged(object sender, EventArgs e)
        {
            // Assigning Text below raises TextChanged again; the flag makes that nested call
            // return at once.
            if (mTriggerTextChanging)
            {
                return;
            }

            // finally clears the flag even if the assignment throws, so later edits are still
            // normalised.
            try
            {
                mTriggerTextChanging = true;
                TextBox tempTextBox = sender as TextBox;
                tempTextBox.Text = FixNewLineCharacters(tempTextBox.Text);
            }
            finally
            {
                mTriggerTextChanging = false;
            }
        }

        private void tbDescription_TextChanged(object sender, EventArgs e)
        {
            if (mDescriptionTextChanging)
            {
                return;
            }

            try
            {
                mDescriptionTextChanging = true;
                TextBox tempTextBox = sender as TextBox;
                tempTextBox.Text = FixNewLineCharacters(tempTextBox.Text);
            }
            finally
            {
                mDescriptionTextChanging = false;
            }
        }

        private string FixNewLineCharacters(string text)
        {
            // Pattern matches newline characters. Given '\n\r' as input this will match the entire string, while \r or \n would match for each character.
            string pattern = @"(\" + "\n" + @"\" + "\r" + @"|" + @"\" + "\r" + @"\" + "\n" + @"|" + @"\" + "\r" + @"|" + @"\" + "\n" + @")";
            // Alternatives are tried left to right, so a two-character pair wins over single
            // characters: "a\r\nb" gets one Environment.NewLine, and "a\rb" or "a\nb" each get one
            // too, giving one break per break in the input.
            var regex = new Regex(pattern, RegexOptions.Singleline);
            return regex.Replace(text, Environment.NewLine);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // NotifyInvalidProperties is tried first, and the error dialog with the wrapper's
            // Error text appears only when it returns false; either way the form stays open.
            if (!mRuleBaseDefValidatorWrapper.IsValid)
            {
                if (!mRuleBaseDefValidatorWrapper.NotifyInvalidProperties())
                {
                    TaskDialog.Show(this, string.Format(Resources.ErrorCouldNotEditRuleDefinition), ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error, mRuleBaseDefValidatorWrapper.Error, false);
                }
                return;
            }

            // The dialog closes with OK only after a successful save; a failed trigger compile
            // leaves it open for correction.
            if (SaveRuleBaseDef())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel has DialogResult.Cancel and is the form's CancelButton, so Esc or a click
            // closes the dialog unless this handler resets it. After a failed trigger compile the
            // user must confirm; No sets DialogResult.None, which keeps the modal form open.
            if (!string.IsNullOrEmpty(mInvalidTriggerMessage))
            {
                DialogResult result = MessageBox.Show(this, string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.EditedRuleBaseTriggerCompilationNotOkWhenClosing, mInvalidTriggerMessage), ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }
                else
                {
                    DialogResult = DialogResult.None;
                }
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Resources.help_EditRuleBaseForm);
        }

        private void DataBaseControl_DataChanged(object sender, EventArgs e)
        {
            // Each control is compared with the value its Tag got during Load: equal restores the
            // default colour, different applies the edited colour, so ticking and unticking a
            // check box returns it to SystemColors.Control. Any other sender, here the radio
            // buttons, which have no Tag, is always tinted as edited, even when switched back.
            if (sender is CheckBox)
            {
                CheckBox c = (sender as CheckBox);
                if (Equals(c.Checked, c.Tag))
                {
                    c.BackColor = SystemColors.Control;
                }
                else
                {
                    c.BackColor = MainForm.EditedFieldBackColor;
                }
            }
            else if (sender is TextBox)
            {
                TextBox c = (sender as TextBox);
                // Ordinal comparison, so a change in case alone counts as an edit.
                if (String.Compare(c.Text, c.Tag.ToString(), StringComparison.Ordinal) == 0)
                {
                    c.BackColor = SystemColors.Window;
                }
                else
                {
                    c.BackColor = MainForm.EditedFieldBackColor;
                }
            }
            else
            {
                (sender as Control).BackColor = MainForm.EditedFieldBackColor;
            }
        }

        private void tbDefaultPriority_TextChanged(object sender, EventArgs e)
        {
            int number = 0;
            // Valid means a non-negative int such as "5"; "-1", "abc" or "" turn the box salmon. A
            // valid value keeps whatever colour DataBaseControl_DataChanged just set.
            if (int.TryParse(tbDefaultPriority.Text, out number) && number >= 0)
            {
                SetSaveButtonState();
                return;
            }
            tbDefaultPriority.BackColor = Color.Salmon;
            SetSaveButtonState();
        }

        private void CheckTextLength_Handler(object sender, EventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            // Empty and whitespace-only text such as "   " both count as missing; valid text keeps
            // the colour set by the edited-field handler, which runs first.
            if (txtBox.Text.Length == 0 || txtBox.Text.Trim().Length == 0)
            {
                txtBox.BackColor = Color.Salmon;
            }
            SetSaveButtonState();
        }

        private void parameterList_DataChanged(object sender, ParameterList.DataChangedEventArgs e)
        {
            SetSaveButtonState();
        }

        private bool SaveRuleBaseDef()
        {
            // Text values come from the validator wrapper, which the bindings keep in sync; the
            // check boxes and the row button are read directly.
            mRuleBaseDef.Name = mRuleBaseDefValidatorWrapper.WrappedObject.Name;
            mRuleBaseDef.ExecuteColumn = mRuleBaseDefValidatorWrapper.WrappedObject.ExecuteColumn;
            mRuleBaseDef.IsRowTrigger = rbRowTrigger.Checked;
            mRuleBaseDef.Description = mRuleBaseDefValidatorWrapper.WrappedObject.Description;
            mRuleBaseDef.TriggerText = mRuleBaseDefValidatorWrapper.WrappedObject.TriggerText;
            mRuleBaseDef.DefaultPriority = mRuleBaseDefValidatorWrapper.WrappedObject.DefaultPriority;
            mRuleBaseDef.BeforeInsert = cbBeforeInsert.Checked;
            mRuleBaseDef.BeforeUpdate = cbBeforeUpdate.Checked;
            mRuleBaseDef.BeforeDelete = cbBeforeDelete.Checked;
            mRuleBaseDef.AfterInsert = cbAfterInsert.Checked;
            mRuleBaseDef.AfterUpdate = cbAfterUpdate.Checked;
            mRuleBaseDef.AfterDelete = cbAfterDelete.Checked;

            // -1 marks a definition not yet stored; after Add, the definition's ID is read back
            // for the parameter list.
            if (mRuleBaseDef.ID == -1)
            {
                mTBConnection.RuleDefs.Add(mRuleBaseDef);

                // The newly created mob and choice list solutions should get the rule base def ID
                parameterList.RuleDefID = mRuleBaseDef.ID;
            }
            else
            {
                try
                {
                    mTBConnection.RuleDefs.Update(mRuleBaseDef);

                    // The newly created mob and choice list solutions should get the rule base def ID 
                    parameterList.RuleDefID = mRuleBaseDef.ID;

                    // Every rule base built on this definition is updated too; an
                    // InvalidTriggerException from these calls or from the definition update lands
                    // in the catch below.
                    foreach (RuleBase rb in mTBConnection.RuleBases[mRuleBaseDef])
                    {
                        mTBConnection.RuleBases.Update(rb, true);
                    }
                }
                catch (Exception.DbException.InvalidTriggerException ex)
                {
                    // The message is kept for btnCancel_Click, and returning false keeps the
                    // dialog open.
                    mInvalidTriggerMessage = ex.Message;
                    MessageBox.Show(this, string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.EditedRuleBaseTriggerCompilationFailed, ex.Message), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                mInvalidTriggerMessage = null;
            }

            // Parameters are saved last, after RuleDefID has been set from the stored definition.
            parameterList.SaveChanges();

            return true;
        }

        private void SetSaveButtonState()
        {
            if (mRuleBaseDef.IsSystemRule) return;
            // Salmon is the invalid marker set by the validation handlers, so the colour check
            // doubles as the validity test: any salmon box or invalid parameter disables Save.
            btnSave.Enabled = tbName.BackColor != Color.Salmon && tbDescription.BackColor != Color.Salmon && tbDefaultPriority.BackColor != Color.Salmon && parameterList.ValidInput;
        }

        private void SetUpValidationBindings()
        {
            // errorProvider1 shows the wrapper's per-property errors next to the bound controls.
            errorProvider1.DataSource = mRuleBaseDefValidatorWrapper;

            // Setup validation bindings
            tbName.DataBindings.Add(new Binding("Text", mRuleBaseDefValidatorWrapper, "Name", false, DataSourceUpdateMode.OnPropertyChanged));

            string propertyName = ReflectionUtilities.GetPropertyName<RuleDef, string>(def => def.Name);
            // The stored column length limits input; when the attribute reports no length, 0 is
            // used, which TextBox treats as no explicit limit.
            tbName.MaxLength = mTBConnection.GetAttribute(typeof(RuleDef), propertyName).GetMaxLength() ?? 0;

            tbExecColumn.DataBindings.Add(new Binding("Text", mRuleBaseDefValidatorWrapper, "ExecuteColumn", false, DataSourceUpdateMode.OnPropertyChanged));

            propertyName = ReflectionUtilities.GetPropertyName<RuleDef, string>(def => def.ExecuteColumn);
            tbExecColumn.MaxLength = mTBConnection.GetAttribute(typeof(RuleDef), propertyName).GetMaxLength() ?? 0;

            // This binding uses the default update mode, OnValidation, so the priority reaches the
            // wrapper when the box is validated rather than on each keystroke.
            tbDefaultPriority.DataBindings.Add(new Binding("Text", mRuleBaseDefValidatorWrapper, "DefaultPriority"));

            tbDescription.DataBindings.Add(new Binding("Text", mRuleBaseDefValidatorWrapper, "Description", false, DataSourceUpdateMode.OnPropertyChanged));

            propertyName = ReflectionUtilities.GetPropertyName<RuleDef, string>(def => def.Description);
            tbDescription.MaxLength = mTBConnection.GetAttribute(typeof(RuleDef), propertyName).GetMaxLength() ?? 0;

            tbTriggerText.DataBindings.Add(new Binding("Text", mRuleBaseDefValidatorWrapper, "TriggerText", false, DataSourceUpdateMode.OnPropertyChanged));

            propertyName = ReflectionUtilities.GetPropertyName<RuleDef, string>(def => def.TriggerText);
            tbTriggerText.MaxLength = mTBConnection.GetAttribute(typeof(RuleDef), propertyName).GetMaxLength() ?? 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Resources supply positions and texts. tbTriggerText and tbDescription get their newline
        /// handlers here, ahead of those Load attaches, and rbStatementTrigger starts checked until
        /// Load applies the stored kind.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditRuleDefForm));
            tbId = new TextBox();
            tbName = new TextBox();
            tbTriggerText = new TextBox();
            tbExecColumn = new TextBox();
            tbDescription = new TextBox();
            lblID = new Label();
            lblName = new Label();
            lblTriggerText = new Label();
            lblDescription = new Label();
            lblExecColumn = new Label();
            btnSave = new Button();
            btnCancel = new Button();
            tbDefaultPriority = new TextBox();
            lblDefaultPriority = new Label();
            gbBefore = new GroupBox();
            cbBeforeInsert = new CheckBox();
            cbBeforeUpdate = new CheckBox();
            cbBeforeDelete = new CheckBox();
            gbAfter = new GroupBox();
            cbAfterUpdate = new CheckBox();
            cbAfterInsert = new CheckBox();
            cbAfterDelete = new CheckBox();
            gbDefaults = new GroupBox();
            lblParamTitle = new Label();
            parameterList = new ParameterList();
            btnHelp = new Button();
            errorProvider1 = new ErrorProvider(components);
            pnlTrigger = new Panel();
            rbRowTrigger = new RadioButton();
            rbStatementTrigger = new RadioButton();
            gbBefore.SuspendLayout();
            gbAfter.SuspendLayout();
            gbDefaults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();
            pnlTrigger.SuspendLayout();
            SuspendLayout();
            // 
            // tbId
            // 
            resources.ApplyResources(tbId, "tbId");
            tbId.Name = "tbId";
            tbId.ReadOnly = true;
            tbId.TabStop = false;
            // 
            // tbName
            // 
            resources.ApplyResources(tbName, "tbName");
            tbName.Name = "tbName";
            // 
            // tbTriggerText
            // 
            tbTriggerText.AcceptsReturn = true;
            tbTriggerText.AcceptsTab = true;
            resources.ApplyResources(tbTriggerText, "tbTriggerText");
            tbTriggerText.Name = "tbTriggerText";
            tbTriggerText.TextChanged += tbTriggerText_TextChanged;
            // 
            // tbExecColumn
            // 
            resources.ApplyResources(tbExecColumn, "tbExecColumn");
            tbExecColumn.Name = "tbExecColumn";
            // 
            // tbDescription
            // 
            tbDescription.AcceptsReturn = true;
            tbDescription.AcceptsTab = true;
            resources.ApplyResources(tbDescription, "tbDescription");
            tbDescription.Name = "tbDescription";
            tbDescription.TextChanged += tbDescription_TextChanged;
            // 
            // lblID
            // 
            resources.ApplyResources(lblID, "lblID");
            lblID.Name = "lblID";
            // 
            // lblName
            // 
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            // 
            // lblTriggerText
            // 
            resources.ApplyResources(lblTriggerText, "lblTriggerText");
            lblTriggerText.Name = "lblTriggerText";
            // 
            // lblDescription
            // 
            resources.ApplyResources(lblDescription, "lblDescription");
            lblDescription.Name = "lblDescription";
            // 
            // lblExecColumn
            // 
            resources.ApplyResources(lblExecColumn, "lblExecColumn");
            lblExecColumn.Name = "lblExecColumn";
            // 
            // btnSave
            // 
            resources.ApplyResources(btnSave, "btnSave");
            btnSave.Name = "btnSave";
            btnSave.Click += btnSave_Click;
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // tbDefaultPriority
            // 
            resources.ApplyResources(tbDefaultPriority, "tbDefaultPriority");
            tbDefaultPriority.Name = "tbDefaultPriority";
            // 
            // lblDefaultPriority
            // 
            resources.ApplyResources(lblDefaultPriority, "lblDefaultPriority");
            lblDefaultPriority.Name = "lblDefaultPriority";
            // 
            // gbBefore
            // 
            gbBefore.Controls.Add(cbBeforeInsert);
            gbBefore.Controls.Add(cbBeforeUpdate);
            gbBefore.Controls.Add(cbBeforeDelete);
            gbBefore.FlatStyle = FlatStyle.System;
            resources.ApplyResources(gbBefore, "gbBefore");
            gbBefore.Name = "gbBefore";
            gbBefore.TabStop = false;
            // 
            // cbBeforeInsert
            // 
            resources.ApplyResources(cbBeforeInsert, "cbBeforeInsert");
            cbBeforeInsert.Name = "cbBeforeInsert";
            // 
            // cbBeforeUpdate
            // 
            resources.ApplyResources(cbBeforeUpdate, "cbBeforeUpdate");
            cbBeforeUpdate.Name = "cbBeforeUpdate";
            cbBeforeUpdate.TabStop = false;
            // 
            // cbBeforeDelete
            // 
            resources.ApplyResources(cbBeforeDelete, "cbBeforeDelete");
            cbBeforeDelete.Name = "cbBeforeDelete";
            cbBeforeDelete.TabStop = false;
            // 
            // gbAfter
            // 
            gbAfter.Controls.Add(cbAfterUpdate);
            gbAfter.Controls.Add(cbAfterInsert);
            gbAfter.Controls.Add(cbAfterDelete);
            gbAfter.FlatStyle = FlatStyle.System;
            resources.ApplyResources(gbAfter, "gbAfter");
            gbAfter.Name = "gbAfter";
            gbAfter.TabStop = false;
            // 
            // cbAfterUpdate
            // 
            resources.ApplyResources(cbAfterUpdate, "cbAfterUpdate");
            cbAfterUpdate.Name = "cbAfterUpdate";
            cbAfterUpdate.TabStop = false;
            // 
            // cbAfterInsert
            // 
            resources.ApplyResources(cbAfterInsert, "cbAfterInsert");
            cbAfterInsert.Name = "cbAfterInsert";
            // 
            // cbAfterDelete
            // 
            resources.ApplyResources(cbAfterDelete, "cbAfterDelete");
            cbAfterDelete.Name = "cbAfterDelete";
            cbAfterDelete.TabStop = false;
            // 
            // gbDefaults
            // 
            resources.ApplyResources(gbDefaults, "gbDefaults");
            gbDefaults.Controls.Add(lblParamTitle);
            gbDefaults.Controls.Add(parameterList);
            gbDefaults.Controls.Add(gbAfter);
            gbDefaults.Controls.Add(gbBefore);
            gbDefaults.Name = "gbDefaults";
            gbDefaults.TabStop = false;
            // 
            // lblParamTitle
            // 
            resources.ApplyResources(lblParamTitle, "lblParamTitle");
            lblParamTitle.Name = "lblParamTitle";
            // 
            // parameterList
            // 
            resources.ApplyResources(parameterList, "parameterList");
            parameterList.Name = "parameterList";
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Name = "btnHelp";
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += btnHelp_Click;
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // pnlTrigger
            // 
            pnlTrigger.Controls.Add(rbRowTrigger);
            pnlTrigger.Controls.Add(rbStatementTrigger);
            resources.ApplyResources(pnlTrigger, "pnlTrigger");
            pnlTrigger.Name = "pnlTrigger";
            // 
            // rbRowTrigger
            // 
            resources.ApplyResources(rbRowTrigger, "rbRowTrigger");
            rbRowTrigger.Name = "rbRowTrigger";
            rbRowTrigger.UseVisualStyleBackColor = true;
            // 
            // rbStatementTrigger
            // 
            resources.ApplyResources(rbStatementTrigger, "rbStatementTrigger");
            rbStatementTrigger.Checked = true;
            rbStatementTrigger.Name = "rbStatementTrigger";
            rbStatementTrigger.TabStop = true;
            rbStatementTrigger.UseVisualStyleBackColor = true;
            // 
            // EditRuleDefForm
            // 
            resources.ApplyResources(this, "$this");
            CancelButton = btnCancel;
            Controls.Add(pnlTrigger);
            Controls.Add(btnHelp);
            Controls.Add(gbDefaults);
            Controls.Add(lblDefaultPriority);
            Controls.Add(tbDefaultPriority);
            Controls.Add(tbDescription);
            Controls.Add(tbExecColumn);
            Controls.Add(tbTriggerText);
            Controls.Add(tbName);
            Controls.Add(tbId);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(lblExecColumn);
            Controls.Add(lblDescription);
            Controls.Add(lblTriggerText);
            Controls.Add(lblName);
            Controls.Add(lblID);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "EditRuleDefForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += EditRuleBaseDefForm_Load;
            gbBefore.ResumeLayout(false);
            gbAfter.ResumeLayout(false);
            gbDefaults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
            pnlTrigger.ResumeLayout(false);
            pnlTrigger.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
