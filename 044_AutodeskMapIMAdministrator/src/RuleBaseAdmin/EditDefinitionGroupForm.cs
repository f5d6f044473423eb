/*
 * Dialog for creating or editing a rule group. It lists the rule definitions that may belong to
 * the group, lets the user tick or untick them, and on save writes the group name and each changed
 * membership back through the connection. The name box is bound to a DefinitionGroupValidator
 * inside a validation wrapper, so the error provider and the save check both read the same state.
 * Callers may set RuleGroup before the form loads; if they leave it null, Load creates a new
 * group. Load records each listed definition's original check state, and save compares against
 * those states to fill AddedRuleDefs and RemovedRuleDefs for the caller to read afterwards.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Reflection;

using Autodesk.Map.IM;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using TextBox = System.Windows.Forms.TextBox;

namespace Autodesk.Map.IM.Administrator.RuleBaseAdmin
{
    /// <summary>
    /// Holds the group name being edited so the validation wrapper can check it. The attribute on
    /// Name points its validation at the Name attribute of RuleDef, and the connection is handed
    /// out through IExposeConnection.
    /// </summary>
    [Obfuscation(Exclude= true)]
    class DefinitionGroupValidator : IExposeConnection
    {
        private readonly Autodesk.Map.IM.Data.TBConnection connection;

        public DefinitionGroupValidator(Autodesk.Map.IM.Data.TBConnection connection)
        {
            this.connection = connection;
        }

        [Autodesk.Map.IM.Tools.DataValidation.UnderlyingLayerValidationRule(typeof(Autodesk.Map.IM.Data.RuleDef), "Name")]
        public string Name { get; set; }

        public Autodesk.Map.IM.Data.Provider.Connection Connection
        {
            get {return connection; }
        }
    }

    internal class EditDefinitionGroupForm : Form
    {        
        private TBConnection mTBConnection;
        private RuleGroup mRuleGroup;
        /// <summary>
        /// Maps each listed RuleDef to its check state at load time. The save and coloring logic
        /// compare current states against these entries.
        /// </summary>
        private Hashtable mOriginalStates = new Hashtable();
        /// <summary>
        /// Filled by save with definitions that were unticked at load and ticked at save. Exposed
        /// read-only through AddedRuleDefs.
        /// </summary>
        private ArrayList mAddedRuleDefs = new ArrayList();
        /// <summary>
        /// Filled by save with definitions that were ticked at load and unticked at save. Exposed
        /// read-only through RemovedRuleDefs.
        /// </summary>
        private ArrayList mRemovedRuleDefs = new ArrayList();
        /// <summary>
        /// Definitions in this list are left out of the checked list even when they otherwise
        /// qualify.
        /// </summary>
        private RuleBaseList mUsedRuleBases;
        /// <summary>
        /// Only definitions whose server-side flag equals this value are listed.
        /// </summary>
        private bool mIsServerSide;
        private DynamicValidationBaseNotifyWrapper<DefinitionGroupValidator> mRuleDefValidatorWrapper;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.TextBox tbID;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox tbGroupName;
        private System.Windows.Forms.Label lblDefs;
        private System.Windows.Forms.CheckedListBox clbRuleDefs;
        private System.Windows.Forms.Button btnEditRuleDef;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider errorProvider1;

        /// <summary>
        /// Construction
        /// </summary>               
        /// <param name="aConnection">Current database connection</param>
        /// <param name="usedRuleBases">List of all Definitions already assigned to a Definition Group</param>
        /// <param name="isServerSide">An indication if the RulDef is a client or server rule.</param>
        public EditDefinitionGroupForm(TBConnection aConnection, RuleBaseList usedRuleBases, bool isServerSide)
        {
            InitializeComponent();
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);
            this.mTBConnection = aConnection;
            this.mUsedRuleBases = usedRuleBases;
            this.mIsServerSide = isServerSide;

            this.mRuleDefValidatorWrapper = new DynamicValidationBaseNotifyWrapper<DefinitionGroupValidator>(new DefinitionGroupValidator(mTBConnection));

            // Binds the name box two-way to the validator's Name and pushes every keystroke, so
            // validation and the error icon follow the typing.
            this.tbGroupName.DataBindings.Add("Text", mRuleDefValidatorWrapper, "Name", false, DataSourceUpdateMode.OnPropertyChanged);

            this.errorProvider1.DataSource = mRuleDefValidatorWrapper;

            string propertyName = ReflectionUtilities.GetPropertyName<RuleGroup, string>(group => group.Name);
            // Caps typing at the maximum length of the RuleGroup Name attribute. If no length is
            // defined, GetValueOrDefault gives 0, which a TextBox treats as no explicit limit.
            tbGroupName.MaxLength = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(this.mTBConnection, typeof(RuleGroup), propertyName).GetMaxLength().GetValueOrDefault();
        }

        /// <summary>
        /// For designer only.
        /// </summary>
        [Obsolete("Only for the designer", true)]
        public EditDefinitionGroupForm()
        {
            InitializeComponent();
        }

        private void EditDefinitionGroupForm_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            // With no group supplied, the form is in create mode: it makes a new group with an
            // empty name, marks the box, and disables save until a name is typed.
            if (mRuleGroup == null)
            {
                mRuleGroup = new RuleGroup(mTBConnection, String.Empty, true, false);
                this.tbGroupName.BackColor = Color.Salmon;
                this.btnSave.Enabled = false;
            }
            this.tbID.Text = this.mRuleGroup.ID.ToString();
            // Seeds the bound validator with the stored name. Tag keeps that original text so
            // TextBoxColor_Handler can tell when it has been changed.
            this.mRuleDefValidatorWrapper.WrappedObject.Name = this.mRuleGroup.Name;            
            this.tbGroupName.Tag = this.mRuleDefValidatorWrapper.WrappedObject.Name;
            // A definition is listed only if its system and server-side flags match this group and
            // dialog, it belongs to this group or to no group, and it is not in mUsedRuleBases.
            // For example, an ungrouped definition matching both flags is listed unchecked, while
            // one in another group is skipped.
            foreach (RuleDef ruleBase in mTBConnection.RuleDefs)
            {
                if (ruleBase.IsSystemRule == mRuleGroup.IsSystemGroup && ruleBase.IsServerRuleDef == mIsServerSide)
                {
                    if (ruleBase.GroupID == this.mRuleGroup.ID || !ruleBase.HasGroup)
                    {
                        if (!this.mUsedRuleBases.Contains(ruleBase))
                        {
                            this.clbRuleDefs.Items.Add(ruleBase);
                            // The index is looked up after Add because the list is sorted, so the
                            // new item is not necessarily last.
                            int index = this.clbRuleDefs.Items.IndexOf(ruleBase);
                            // Any grouped definition that reaches this point belongs to this
                            // group, so it starts checked.
                            if (ruleBase.HasGroup)
                            {
                                this.clbRuleDefs.SetItemChecked(index, true);
                                mOriginalStates[ruleBase] = CheckState.Checked;
                            }
                            else
                            {
                                mOriginalStates[ruleBase] = CheckState.Unchecked;
                            }
                        }
                    }
                }
            }            
            // System groups are read-only here. Save is disabled, the name is locked, and an extra
            // ItemCheck handler reverts every check change.
            if (mRuleGroup.IsSystemGroup)
            {
                this.btnSave.Enabled = false;
                this.tbGroupName.ReadOnly = true;
                this.clbRuleDefs.ItemCheck += new ItemCheckEventHandler(clbRuleDefs_ItemCheck);
                this.clbRuleDefs.BackColor = System.Drawing.SystemColors.Control;
            }
            // These handlers are attached only after the list has been filled, so the initial
            // SetItemChecked calls above do not fire them.
            clbRuleDefs.ItemCheck += new ItemCheckEventHandler(SetEditColor_Handler);
            tbGroupName.TextChanged += new EventHandler(TextBoxColor_Handler);
            tbGroupName.TextChanged += new EventHandler(tbGroupName_TextChanged);
        }

        /// <summary>
        /// Clicking ok button
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            //Handle hard errors
            if (!mRuleDefValidatorWrapper.IsValid)
            {
                // A dialog with the wrapper's Error text is shown only when
                // NotifyInvalidProperties returns false; in either case save stops.
                if (!mRuleDefValidatorWrapper.NotifyInvalidProperties())
                {
                    TaskDialog.Show(
                        this,
                        string.Format(Resources.ErrorCouldNotEditDefinitionGroup),
                        ProductInfo.CurrentProductName,
                        TaskDialogButtons.OK,
                        TaskDialogIcons.Error,
                        mRuleDefValidatorWrapper.Error);
                }
				return;
            }
            //Handle soft errors
            if (mRuleGroup.IsSystemGroup)
            {
                // System groups are never written, even if this handler is reached.
                return;
            }           
            if (this.mRuleDefValidatorWrapper.WrappedObject.Name == String.Empty)
            {
                MessageBox.Show(this, Resources.FillInNameForTheGroup, Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The name is copied onto the group before it is persisted. A group already in
            // RuleGroups is updated; otherwise it is added to the collection.
            this.mRuleGroup.Name = this.mRuleDefValidatorWrapper.WrappedObject.Name;    
            try
            {
                if (mTBConnection.RuleGroups.Contains(mRuleGroup))
                {
                    mRuleGroup.Update();
                }
                else
                {
                    mTBConnection.RuleGroups.Add(mRuleGroup);
                }
            }
            catch (IndustryModelException error)
            {
                // On a model exception the membership loop is skipped and the dialog stays open.
                MessageBox.Show(this, error.Message, Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }            
            // Only definitions whose check state differs from load time are touched, so a box
            // ticked and then unticked again changes nothing. Originally checked but now unchecked
            // means removal; the reverse means addition. Each changed definition is then written
            // through RuleDefs.Update.
            foreach (DictionaryEntry de in mOriginalStates)
            {
                RuleDef rd = de.Key as RuleDef;
                if (this.clbRuleDefs.GetItemCheckState(this.clbRuleDefs.Items.IndexOf(rd)) != (CheckState)de.Value)
                {
                    if ((CheckState)de.Value == CheckState.Checked) //Value is the original checkstate.
                    {
                        mRuleGroup.RemoveRuleDef(rd);
                        mRemovedRuleDefs.Add(rd);
                    }
                    else
                    {
                        mRuleGroup.AddRuleDef(rd);
                        mAddedRuleDefs.Add(rd);
                    }
                    mTBConnection.RuleDefs.Update(rd);                                        
                }
            }
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        private void btnEditRuleDef_Click(object sender, System.EventArgs e)
        {
            RuleDef ruleDef = this.clbRuleDefs.SelectedItem as RuleDef;
            if (ruleDef == null)
            {
                MessageBox.Show(this, Resources.SelectOneRuleOfTheList, Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            EditRuleDefForm ed = new EditRuleDefForm(ruleDef, this.mTBConnection);
            try
            {
                // After a successful edit the list is redrawn. Toggling Sorted off and on forces a
                // re-sort, so the edited item's text and position are brought up to date.
                if (DialogResult.OK == ed.ShowDialog())
                {
                    clbRuleDefs.Refresh();
                    clbRuleDefs.Sorted = false;
                    clbRuleDefs.Sorted = true;
                }
            }
            catch (ArgumentException)
            {
                //can't hurt.
            }
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Resources.help_EditDefinitionGroupForm);
        }

        /// <summary>
        /// Takes care of coloring boxes that have been modified
        /// Based on the fact that Tag property is holding the original value. (Set in load)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxColor_Handler(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            // Compares the current text ordinally with the original text held in Tag. A null Tag
            // compares as null, so any text then counts as edited. Matching text restores the
            // normal background.
            if (string.Compare(tb.Text, tb.Tag == null ? null : tb.Tag.ToString(), StringComparison.Ordinal) == 0)
            {
                tb.BackColor = SystemColors.Window;
            }
            else
            {
                tb.BackColor = MainForm.EditedFieldBackColor;
            }
        }

        private void tbGroupName_TextChanged(object sender, EventArgs e)
        {
            // An empty name paints the box salmon and disables save, and a non-empty name enables
            // save again. This handler runs after TextBoxColor_Handler because it was attached
            // later, so the salmon color wins when the box is emptied.
            if (tbGroupName.Text.Length == 0)
            {
                tbGroupName.BackColor = Color.Salmon;
                btnSave.Enabled = false;
            }
            else
            {
                btnSave.Enabled = true;
            }
        }

        private void clbRuleDefs_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Assigning CurrentValue to NewValue cancels the toggle, so memberships of a system
            // group cannot be changed.
            e.NewValue = e.CurrentValue;
            MessageBox.Show(this, Resources.EditingNotAllowedOfSystemRuleGroup, Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Takes care of checkboxes etc that have been modified.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetEditColor_Handler(object sender, ItemCheckEventArgs e)
        {
            if (this.mRuleGroup.IsSystemGroup)
            {
                return;
            }
            // ItemCheck fires before the item's state changes. For the toggled item the new value
            // therefore comes from e.NewValue, while every other item uses its current state. As
            // soon as any item differs from its load-time state, the list is colored as edited and
            // the loop returns. Example: if A was originally checked, unticking A makes the first
            // comparison differ, and the list turns edited.
            for (int i = 0, length = this.clbRuleDefs.Items.Count; i < length; i++)
            {
                RuleDef rd = this.clbRuleDefs.Items[i] as RuleDef;
                CheckState originalstate = (CheckState)mOriginalStates[rd];
                CheckState curstate = this.clbRuleDefs.GetItemCheckState(i);
                if ((e.Index == i && (CheckState)mOriginalStates[rd] != e.NewValue) || (e.Index != i && (CheckState)mOriginalStates[rd] != this.clbRuleDefs.GetItemCheckState(i)))
                {
                    this.clbRuleDefs.BackColor = MainForm.EditedFieldBackColor;
                    return;
                }
                else
                {
                    this.clbRuleDefs.BackColor = SystemColors.Window;
                }
            }
        }

        /// <summary>
        /// Get or sets the RuleGroup
        /// </summary>
        internal RuleGroup RuleGroup
        {
            get { return this.mRuleGroup; }
            set
            {
                this.mRuleGroup = value;
            }
        }

        /// <summary>
        /// Gets the added Definitions
        /// </summary>
        internal ArrayList AddedRuleDefs
        {
            // Returns a read-only wrapper, so callers cannot change the list this form fills on
            // save.
            get { return ArrayList.ReadOnly(mAddedRuleDefs); }
        }

        /// <summary>
        /// Gets the removed Definitions
        /// </summary>
        internal ArrayList RemovedRuleDefs
        {
            get { return ArrayList.ReadOnly(mRemovedRuleDefs); }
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
        /// Designer layout: texts and positions come from the form's resources, and the list box is
        /// sorted and toggles on a single click. Enter maps to save and Escape maps to cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditDefinitionGroupForm));
            this.lblId = new System.Windows.Forms.Label();
            this.tbID = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.tbGroupName = new System.Windows.Forms.TextBox();
            this.lblDefs = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.clbRuleDefs = new System.Windows.Forms.CheckedListBox();
            this.btnEditRuleDef = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblId
            // 
            resources.ApplyResources(this.lblId, "lblId");
            this.lblId.Name = "lblId";
            // 
            // tbID
            // 
            resources.ApplyResources(this.tbID, "tbID");
            this.tbID.Name = "tbID";
            this.tbID.ReadOnly = true;
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // tbGroupName
            // 
            resources.ApplyResources(this.tbGroupName, "tbGroupName");
            this.tbGroupName.Name = "tbGroupName";
            // 
            // lblDefs
            // 
            resources.ApplyResources(this.lblDefs, "lblDefs");
            this.lblDefs.Name = "lblDefs";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // clbRuleDefs
            // 
            resources.ApplyResources(this.clbRuleDefs, "clbRuleDefs");
            this.clbRuleDefs.CheckOnClick = true;
            this.clbRuleDefs.Name = "clbRuleDefs";
            this.clbRuleDefs.Sorted = true;
            // 
            // btnEditRuleDef
            // 
            resources.ApplyResources(this.btnEditRuleDef, "btnEditRuleDef");
            this.btnEditRuleDef.Name = "btnEditRuleDef";
            this.toolTip1.SetToolTip(this.btnEditRuleDef, resources.GetString("btnEditRuleDef.ToolTip"));
            this.btnEditRuleDef.Click += new System.EventHandler(this.btnEditRuleDef_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // EditDefinitionGroupForm
            // 
            this.AcceptButton = this.btnSave;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnEditRuleDef);
            this.Controls.Add(this.clbRuleDefs);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblDefs);
            this.Controls.Add(this.tbGroupName);
            this.Controls.Add(this.tbID);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblId);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EditDefinitionGroupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EditDefinitionGroupForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
