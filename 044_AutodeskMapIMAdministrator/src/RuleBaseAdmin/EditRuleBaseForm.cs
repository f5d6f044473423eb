/*
 * Edits a rule base's active flag, priority, trigger events and parameters, and shows the rule
 * definition read-only, with a separate edit dialog available for server rule definitions. The
 * constructor binds the priority text box to a validation wrapper around RuleBaseValidator. The
 * Load handler copies the rule base into the controls and stores each starting value in the
 * control's Tag. Only after that does it subscribe the handlers that tint edited fields. On OK,
 * the wrapper must report valid before SaveRuleBase writes the controls back to the RuleBase and
 * the parameter list saves its own changes. RuleBaseDefValidator and RuleBaseValidator declare
 * attribute-based rules tied to RuleDef and RuleBase columns and expose the connection through
 * IExposeConnection.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Util.Help;
using CheckBox = System.Windows.Forms.CheckBox;
using Control = System.Windows.Forms.Control;
using TextBox = System.Windows.Forms.TextBox;

namespace Autodesk.Map.IM.Administrator.RuleBaseAdmin
{
    /// <summary>
    /// Mirrors the editable RuleDef columns as plain properties, each tagged with a rule that ties
    /// it to the matching RuleDef column, and exposes the connection through IExposeConnection.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    internal class RuleBaseDefValidator : IExposeConnection
    {
        private readonly TBConnection connection;

        public RuleBaseDefValidator(TBConnection connection)
        {
            this.connection = connection;
        }

        [UnderlyingLayerValidationRule(typeof(RuleDef), "Name")]
        public string Name { get; set; }

        [UnderlyingLayerValidationRule(typeof(RuleDef), "ExecuteColumn")]
        public string ExecuteColumn { get; set; }

        [UnderlyingLayerValidationRule(typeof(RuleDef), "DefaultPriority")]
        public int DefaultPriority { get; set; }

        [UnderlyingLayerValidationRule(typeof(RuleDef), "Description")]
        public string Description { get; set; }

        [UnderlyingLayerValidationRule(typeof(RuleDef), "TriggerText")]
        public string TriggerText { get; set; }

        public Connection Connection { get { return connection; } }
    }

    internal class EditRuleBaseForm : Form
    {
        /// <summary>
        /// The rule base being edited; the form changes this object in place, and only in
        /// SaveRuleBase.
        /// </summary>
        private RuleBase mRuleBase;
        private TBConnection mTBConnection;

        /// <summary>
        /// Wraps a RuleBaseValidator: tbPriority is bound to its Priority, errorProvider1 reads
        /// errors from it, and btnOk_Click checks IsValid before saving.
        /// </summary>
        private DynamicValidationBaseNotifyWrapper<RuleBaseValidator> mRuleBaseValidatorWrapper;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox tbId;
        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.Label lblFeatureClass;
        private System.Windows.Forms.Label lblRuleBaseDef;
        private System.Windows.Forms.CheckBox cbActive;
        private System.Windows.Forms.TextBox tbPriority;
        private System.Windows.Forms.Label lblPriority;
        private System.Windows.Forms.TextBox tbFeatureClass;
        private System.Windows.Forms.GroupBox gbBefore;
        private System.Windows.Forms.GroupBox gbAfter;
        private System.Windows.Forms.CheckBox cbBeforeInsert;
        private System.Windows.Forms.CheckBox cbBeforeUpdate;
        private System.Windows.Forms.CheckBox cbBeforeDelete;
        private System.Windows.Forms.CheckBox cbAfterInsert;
        private System.Windows.Forms.CheckBox cbAfterDelete;
        private System.Windows.Forms.CheckBox cbAfterUpdate;
        private System.Windows.Forms.Button btnEditRuleBaseDef;
        private System.Windows.Forms.TextBox tbRuleBaseDef;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label label1;
        private ParameterList parameterList;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.ComponentModel.IContainer components;

        public EditRuleBaseForm(RuleBase ruleBase, TBConnection tbConnection)
        {
            InitializeComponent();
			ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);

            mRuleBase = ruleBase;
            mTBConnection = tbConnection;

            // Both values are set here, before the form loads, so the parameter list already holds
            // the connection and the rule base when SaveRuleBase asks it to save.
            parameterList.TBConnection = mTBConnection;
            parameterList.RuleBase = mRuleBase;
			mRuleBaseValidatorWrapper = new DynamicValidationBaseNotifyWrapper<RuleBaseValidator>(new RuleBaseValidator(tbConnection));
            // Binding Text to Priority pushes the typed text into the validator, so IsValid and
            // the error provider reflect the range rule on RuleBaseValidator.Priority.
            tbPriority.DataBindings.Add(new Binding("Text", mRuleBaseValidatorWrapper, "Priority"));

            errorProvider1.DataSource = mRuleBaseValidatorWrapper;
        }

        private void EditRuleBaseForm_Load(object sender, EventArgs e)
        {
            // The designer-only constructor leaves mRuleBase null, so loading stops here at design
            // time.
            if (DesignMode)
            {
                return;
            }
            cbActive.Checked = mRuleBase.Active;
            tbId.Text = mRuleBase.ID.ToString();
            tbPriority.Text = mRuleBase.Priority.ToString();
            tbRuleBaseDef.Text = mRuleBase.RuleDef.Name;
            tbFeatureClass.Text = mRuleBase.FeatureClass.Caption;
            btnEditRuleBaseDef.Enabled = mRuleBase.RuleDef.IsServerRuleDef;

            // Each box is checked when its flag is set in the bitmask; for example, events
            // BeforeInsert | AfterDelete check only cbBeforeInsert and cbAfterDelete.
            RuleTriggerEvent triggerEvent = mRuleBase.TriggerEvents;
            cbBeforeInsert.Checked = (triggerEvent & (RuleTriggerEvent.BeforeInsert)) == (RuleTriggerEvent.BeforeInsert);
            cbBeforeUpdate.Checked = (triggerEvent & (RuleTriggerEvent.BeforeUpdate)) == (RuleTriggerEvent.BeforeUpdate);
            cbBeforeDelete.Checked = (triggerEvent & (RuleTriggerEvent.BeforeDelete)) == (RuleTriggerEvent.BeforeDelete);
            cbAfterInsert.Checked = (triggerEvent & (RuleTriggerEvent.AfterInsert)) == (RuleTriggerEvent.AfterInsert);
            cbAfterUpdate.Checked = (triggerEvent & (RuleTriggerEvent.AfterUpdate)) == (RuleTriggerEvent.AfterUpdate);
            cbAfterDelete.Checked = (triggerEvent & (RuleTriggerEvent.AfterDelete)) == (RuleTriggerEvent.AfterDelete);

            // The Tags hold the loaded values so DataBaseControl_DataChanged can tell whether a
            // control differs from its starting state. The read-only text boxes get no Tag and are
            // compared against an empty string.
            cbActive.Tag = cbActive.Checked;
            tbPriority.Tag = tbPriority.Text;
            cbBeforeInsert.Tag = cbBeforeInsert.Checked;
            cbBeforeUpdate.Tag = cbBeforeUpdate.Checked;
            cbBeforeDelete.Tag = cbBeforeDelete.Checked;
            cbAfterInsert.Tag = cbAfterInsert.Checked;
            cbAfterUpdate.Tag = cbAfterUpdate.Checked;
            cbAfterDelete.Tag = cbAfterDelete.Checked;

            // Handlers are attached only after the controls are filled, so loading does not tint
            // every field as edited. DataBaseControl_DataChanged is added to tbPriority before
            // tbPriority_TextChanged, so the Salmon colour for an invalid priority overrides the
            // edited tint.
            cbActive.CheckedChanged += DataBaseControl_DataChanged;
            tbId.TextChanged += DataBaseControl_DataChanged;
            tbPriority.TextChanged += DataBaseControl_DataChanged;
            tbRuleBaseDef.TextChanged += DataBaseControl_DataChanged;
            tbFeatureClass.TextChanged += DataBaseControl_DataChanged;
            cbBeforeInsert.CheckedChanged += DataBaseControl_DataChanged;
            cbBeforeUpdate.CheckedChanged += DataBaseControl_DataChanged;
            cbBeforeDelete.CheckedChanged += DataBaseControl_DataChanged;
            cbAfterInsert.CheckedChanged += DataBaseControl_DataChanged;
            cbAfterUpdate.CheckedChanged += DataBaseControl_DataChanged;
            cbAfterDelete.CheckedChanged += DataBaseControl_DataChanged;
            tbPriority.TextChanged += tbPriority_TextChanged;

            DisableTriggerEventCheckBoxes();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // When the wrapper is invalid, NotifyInvalidProperties is asked to report the problem
            // first; a task dialog with the wrapper's Error text and the rule definition id
            // appears only if it returns false.
            if (!mRuleBaseValidatorWrapper.IsValid)
            {
                if (!mRuleBaseValidatorWrapper.NotifyInvalidProperties())
                {
                    TaskDialog.Show(this, string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.ErrorCouldNotEditRuleBase,
                                                        mRuleBase.RuleDefId),
                                    ProductInfo.CurrentProductName,
                                    TaskDialogButtons.OK,
                                    TaskDialogIcons.Error,
                                    mRuleBaseValidatorWrapper.Error);
                }
            }
            else
            {
                // Saving runs before Close, so an exception from SaveRuleBase propagates while the
                // dialog is still open.
                SaveRuleBase();
                Close();
                DialogResult = DialogResult.OK;
            }
        }

        private void btnEditRuleBaseDef_Click(object sender, EventArgs e)
        {
            // The edit dialog gets the RuleDef instance held by mRuleBase. After an OK result, the
            // name is read again from that instance and the rule base is assigned to the parameter
            // list again.
            RuleDef ruleDef = mRuleBase.RuleDef;
            EditRuleDefForm form = new EditRuleDefForm(ruleDef, mTBConnection);
            if (DialogResult.OK == form.ShowDialog())
            {
                // Changing this read-only box fires DataBaseControl_DataChanged; because it has no
                // Tag, any non-empty name tints it as edited.
                tbRuleBaseDef.Text = ruleDef.Name;
                parameterList.RuleBase = mRuleBase;
            }
        }

        /// <summary>
        /// Show the help
        /// </summary>
        /// <param name="sender">The button</param>
        /// <param name="e">The mouse click event</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Autodesk.Map.IM.Administrator.Properties.Resources.help_EditRuleBaseForm);
        }

        /// <summary>
        /// Writes the controls back into mRuleBase; a priority that does not parse as an int leaves
        /// the previous Priority in place.
        /// </summary>
        private void SaveRuleBase()
        {
            mRuleBase.Active = cbActive.Checked;

            int priority;
            if (int.TryParse(tbPriority.Text, out priority))
            {
                mRuleBase.Priority = priority;
            }

            // Starts from no events and ORs in the flag of each checked box; for example, only
            // cbBeforeUpdate and cbAfterInsert checked gives BeforeUpdate | AfterInsert. Unchecked
            // boxes add nothing.
            RuleTriggerEvent triggerEvents = 0;

            triggerEvents |= (cbBeforeInsert.Checked) == true ? ((RuleTriggerEvent.BeforeInsert)) : 0;
            triggerEvents |= (cbBeforeUpdate.Checked) == true ? ((RuleTriggerEvent.BeforeUpdate)) : 0;
            triggerEvents |= (cbBeforeDelete.Checked) == true ? ((RuleTriggerEvent.BeforeDelete)) : 0;
            triggerEvents |= (cbAfterInsert.Checked) == true ? ((RuleTriggerEvent.AfterInsert)) : 0;
            triggerEvents |= (cbAfterUpdate.Checked) == true ? ((RuleTriggerEvent.AfterUpdate)) : 0;
            triggerEvents |= (cbAfterDelete.Checked) == true ? ((RuleTriggerEvent.AfterDelete)) : 0;

            mRuleBase.TriggerEvents = triggerEvents;

            // The parameter list persists its own edits as the last step of saving.
            parameterList.SaveChanges();
        }

        /// <summary>
        /// Lets the user toggle only the events whose flag is true on the rule definition. A
        /// disabled box keeps the checked state loaded from the rule base, and that state is still
        /// saved.
        /// </summary>
        private void DisableTriggerEventCheckBoxes()
        {
            cbBeforeInsert.Enabled = mRuleBase.RuleDef.BeforeInsert;
            cbBeforeUpdate.Enabled = mRuleBase.RuleDef.BeforeUpdate;
            cbAfterInsert.Enabled = mRuleBase.RuleDef.AfterInsert;
            cbAfterUpdate.Enabled = mRuleBase.RuleDef.AfterUpdate;
            cbBeforeDelete.Enabled = mRuleBase.RuleDef.BeforeDelete;
            cbAfterDelete.Enabled = mRuleBase.RuleDef.AfterDelete;
        }

        /// <summary>
        /// Tints a control with MainForm.EditedFieldBackColor when its value differs from the value
        /// stored in its Tag, and restores the default background when it matches again.
        /// </summary>
        private void DataBaseControl_DataChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox)
            {
                CheckBox cb = sender as CheckBox;
                // object.Equals compares the boxed bools by value, so toggling a box twice returns
                // it to the normal colour.
                if (object.Equals(cb.Checked, cb.Tag))
                {
                    cb.BackColor = System.Drawing.SystemColors.Control;
                }
                else
                {
                    cb.BackColor = MainForm.EditedFieldBackColor;
                }
            }
            else if (sender is TextBox)
            {
                TextBox tb = sender as TextBox;
                // Convert.ToString turns a missing Tag into an empty string, and the ordinal
                // comparison is exact, so "5" and " 5" count as different.
                if (string.Compare(tb.Text, Convert.ToString(tb.Tag), StringComparison.Ordinal) == 0)
                {
                    tb.BackColor = System.Drawing.SystemColors.Window;
                }
                else
                {
                    tb.BackColor = MainForm.EditedFieldBackColor;
                }
            }
            else
            {
                (sender as Control).BackColor = MainForm.EditedFieldBackColor;
            }
        }

        /// <summary>
        /// Only a whole number of zero or more keeps OK enabled; "-1", "abc" or an empty box turn
        /// the field Salmon and disable OK. The valid branch leaves the colour to
        /// DataBaseControl_DataChanged, which runs first.
        /// </summary>
        private void tbPriority_TextChanged(object sender, EventArgs e)
        {
            int res;
            if (int.TryParse(tbPriority.Text, out res) && res >= 0)
            {
                btnOk.Enabled = true;
            }
            else
            {
                tbPriority.BackColor = Color.Salmon;
                btnOk.Enabled = false;
            }
        }

        #region needed for designer to work
        /// <summary>
        /// Marked obsolete with error set to true, so code cannot call this constructor. It leaves
        /// mRuleBase null, which is why the Load handler returns early in DesignMode.
        /// </summary>
        [System.Obsolete("Only for the designer", true)]
        public EditRuleBaseForm()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Disposes the component container, which owns errorProvider1, before the base form
        /// disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies their layout and text from the form's resources, and hooks
        /// the click and Load handlers; the change handlers are added later in the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditRuleBaseForm));
            btnOk = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            tbId = new System.Windows.Forms.TextBox();
            lblId = new System.Windows.Forms.Label();
            lblFeatureClass = new System.Windows.Forms.Label();
            lblRuleBaseDef = new System.Windows.Forms.Label();
            cbActive = new System.Windows.Forms.CheckBox();
            tbPriority = new System.Windows.Forms.TextBox();
            lblPriority = new System.Windows.Forms.Label();
            tbFeatureClass = new System.Windows.Forms.TextBox();
            cbBeforeInsert = new System.Windows.Forms.CheckBox();
            cbBeforeUpdate = new System.Windows.Forms.CheckBox();
            cbBeforeDelete = new System.Windows.Forms.CheckBox();
            cbAfterInsert = new System.Windows.Forms.CheckBox();
            cbAfterDelete = new System.Windows.Forms.CheckBox();
            cbAfterUpdate = new System.Windows.Forms.CheckBox();
            gbBefore = new System.Windows.Forms.GroupBox();
            gbAfter = new System.Windows.Forms.GroupBox();
            btnEditRuleBaseDef = new System.Windows.Forms.Button();
            tbRuleBaseDef = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            parameterList = new ParameterList();
            btnHelp = new System.Windows.Forms.Button();
            errorProvider1 = new System.Windows.Forms.ErrorProvider(components);
            gbBefore.SuspendLayout();
            gbAfter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.Name = "btnOk";
            btnOk.Click += new System.EventHandler(btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            // 
            // tbId
            // 
            resources.ApplyResources(tbId, "tbId");
            tbId.Name = "tbId";
            tbId.ReadOnly = true;
            tbId.TabStop = false;
            // 
            // lblId
            // 
            resources.ApplyResources(lblId, "lblId");
            lblId.Name = "lblId";
            // 
            // lblFeatureClass
            // 
            resources.ApplyResources(lblFeatureClass, "lblFeatureClass");
            lblFeatureClass.Name = "lblFeatureClass";
            // 
            // lblRuleBaseDef
            // 
            resources.ApplyResources(lblRuleBaseDef, "lblRuleBaseDef");
            lblRuleBaseDef.Name = "lblRuleBaseDef";
            // 
            // cbActive
            // 
            resources.ApplyResources(cbActive, "cbActive");
            cbActive.Name = "cbActive";
            // 
            // tbPriority
            // 
            resources.ApplyResources(tbPriority, "tbPriority");
            tbPriority.Name = "tbPriority";
            // 
            // lblPriority
            // 
            resources.ApplyResources(lblPriority, "lblPriority");
            lblPriority.Name = "lblPriority";
            // 
            // tbFeatureClass
            // 
            resources.ApplyResources(tbFeatureClass, "tbFeatureClass");
            tbFeatureClass.Name = "tbFeatureClass";
            tbFeatureClass.ReadOnly = true;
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
            // cbAfterUpdate
            // 
            resources.ApplyResources(cbAfterUpdate, "cbAfterUpdate");
            cbAfterUpdate.Name = "cbAfterUpdate";
            cbAfterUpdate.TabStop = false;
            // 
            // gbBefore
            // 
            resources.ApplyResources(gbBefore, "gbBefore");
            gbBefore.Controls.Add(cbBeforeInsert);
            gbBefore.Controls.Add(cbBeforeUpdate);
            gbBefore.Controls.Add(cbBeforeDelete);
            gbBefore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            gbBefore.Name = "gbBefore";
            gbBefore.TabStop = false;
            // 
            // gbAfter
            // 
            resources.ApplyResources(gbAfter, "gbAfter");
            gbAfter.Controls.Add(cbAfterUpdate);
            gbAfter.Controls.Add(cbAfterInsert);
            gbAfter.Controls.Add(cbAfterDelete);
            gbAfter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            gbAfter.Name = "gbAfter";
            gbAfter.TabStop = false;
            // 
            // btnEditRuleBaseDef
            // 
            resources.ApplyResources(btnEditRuleBaseDef, "btnEditRuleBaseDef");
            btnEditRuleBaseDef.Name = "btnEditRuleBaseDef";
            btnEditRuleBaseDef.Click += new System.EventHandler(btnEditRuleBaseDef_Click);
            // 
            // tbRuleBaseDef
            // 
            resources.ApplyResources(tbRuleBaseDef, "tbRuleBaseDef");
            tbRuleBaseDef.Name = "tbRuleBaseDef";
            tbRuleBaseDef.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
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
            btnHelp.Click += new System.EventHandler(btnHelp_Click);
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // EditRuleBaseForm
            // 
            resources.ApplyResources(this, "$this");
            CancelButton = btnCancel;
            Controls.Add(btnHelp);
            Controls.Add(parameterList);
            Controls.Add(label1);
            Controls.Add(tbRuleBaseDef);
            Controls.Add(tbFeatureClass);
            Controls.Add(tbPriority);
            Controls.Add(tbId);
            Controls.Add(btnEditRuleBaseDef);
            Controls.Add(gbBefore);
            Controls.Add(lblPriority);
            Controls.Add(cbActive);
            Controls.Add(lblRuleBaseDef);
            Controls.Add(lblFeatureClass);
            Controls.Add(lblId);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(gbAfter);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "EditRuleBaseForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += new System.EventHandler(EditRuleBaseForm_Load);
            gbBefore.ResumeLayout(false);
            gbAfter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Holds the priority as it is typed. It must satisfy the RuleBase Priority column rule and lie
    /// between 0 and int.MaxValue, with the range message taken from the named resource key. The
    /// connection is exposed through IExposeConnection.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    internal class RuleBaseValidator : IExposeConnection
    {
        private readonly TBConnection connection;

        public RuleBaseValidator(TBConnection connection)
        {
            this.connection = connection;
        }

        [UnderlyingLayerValidationRule(typeof(RuleBase), "Priority")]
        [RangeIntValidationRule(0, int.MaxValue, ErrorMessageKey = "ValidationMessagePriorityHasToBeInARangeBetween")]
        public int Priority { get; set; }

        public Connection Connection { get { return connection; } }
    }
}
