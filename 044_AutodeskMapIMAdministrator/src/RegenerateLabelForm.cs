/*
 * Edits the regenerate-label entries tied to one label definition, where each entry pairs a
 * feature class, a SQL select statement, a set of attribute names and an active flag. Entries are
 * read from the connection's RegenerateLabelList into in-memory RegenDef objects and edited
 * through the rule combo box and the controls below it. They are written back only when OK is
 * pressed, and Cancel discards them. The entry selected in cbxSelectedRule is the shared state:
 * each control handler reads it and writes its change straight into that object. On OK, every
 * query is test-run first, then removed entries are deleted, then new ones inserted and existing
 * ones updated, with the five rule bases attached to or detached from the affected feature
 * classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.SqlSheet;
using Autodesk.Map.IM.Util.Help;


namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// Summary description for RegenerateLabelForm.
    /// </summary>
    public class RegenerateLabelForm : Form
    {
        private GroupBox gbxRules;
        private Panel pnlBottom;
        private GroupBox gbxDefinition;
        private Button btnOk;
        private Button btnCancel;
        private Button btnCreate;
        private Button btnRemove;
        private Panel pnlSelectedTop;
        private Panel pnlSelectedBottom;
        private Panel pnlSelectedFill;
        private System.Windows.Forms.Label lblFeatureClass;
        private ComboBox cbxSelectedRule;
        private ComboBox cbxFeatureClass;
        private Panel pnlSelectedFillTop;
        private Panel pnlSelectedFillFill;
        private System.Windows.Forms.Label lblAttributes;
        private CheckedListBox clbAttributes;
        private System.Windows.Forms.Label lblSql;
        private Splitter spltSqlLeft;
        private Splitter spltSqlRight;
        private TextBox tbxSql;
        private CheckBox cbxActivate;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components;

        /// <summary>
        /// Connection taken from the label definition's label feature class; every lookup,
        /// validation and write goes through it.
        /// </summary>
        private TBConnection _connection;
        /// <summary>
        /// ID of the edited label definition; loaded entries are kept only when their LabelDefID
        /// matches it, and new rows are inserted under it.
        /// </summary>
        private long _labelDefId;
        /// <summary>
        /// RegenDef objects listed in cbxSelectedRule, both loaded ones (RegenLabelId from the
        /// database) and created ones (RegenLabelId -1).
        /// </summary>
        private ArrayList _regenDefs;
        /// <summary>
        /// Entries taken out by Remove; they are deleted from the database only in btnOk_Click, and
        /// PopulateSelectionComboBox checks this list so a removed entry is never reselected.
        /// </summary>
        private ArrayList _removedRegenDefs;
        private Button btnHelp;
        private Button buttonSqlAssistent;
        private Button btnValidate;
        /// <summary>
        /// The five rule definitions filled by LoadRuleDefs; btnOk_Click attaches all of them to a
        /// feature class on insert and detaches them when its last entry goes.
        /// </summary>
        private RuleDef[] _ruleDefs;

        /// <summary>
        /// Order matters: LoadRegenDefs creates both lists before PopulateSelectionComboBox reads
        /// them, and UpdateSelectedDefinition runs last so the panel matches whichever entry ended
        /// up selected. When a rule definition is missing the dialog still opens, but OK is
        /// disabled so nothing can be saved.
        /// </summary>
        public RegenerateLabelForm(LabelDef labelDefinition)
        {
            InitializeComponent();
            Icon = ImageResources.Desktop.Icons.GetWindowIcon(Resources.TopobaseAdminIconName);
            _connection = labelDefinition.Label.LabelFeatureClass.Connection;
            _labelDefId = labelDefinition.ID;
            if (!LoadRuleDefs())
            {
                MessageBox.Show(
                    string.Format(Resources.UnableToModifyRegenerateLabelEntries, Environment.NewLine),
                    Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                btnOk.Enabled = false;
            }
            LoadRegenDefs();
            PopulateSelectionComboBox();
            PopulateFeatureClassComboBox();
            UpdateSelectedDefinition();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RegenerateLabelForm));
            this.gbxRules = new GroupBox();
            this.btnCreate = new Button();
            this.cbxSelectedRule = new ComboBox();
            this.btnRemove = new Button();
            this.pnlBottom = new Panel();
            this.btnHelp = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.gbxDefinition = new GroupBox();
            this.pnlSelectedFill = new Panel();
            this.pnlSelectedFillFill = new Panel();
            this.tbxSql = new TextBox();
            this.spltSqlRight = new Splitter();
            this.spltSqlLeft = new Splitter();
            this.pnlSelectedFillTop = new Panel();
            this.clbAttributes = new CheckedListBox();
            this.lblAttributes = new System.Windows.Forms.Label();
            this.lblSql = new System.Windows.Forms.Label();
            this.pnlSelectedBottom = new Panel();
            this.buttonSqlAssistent = new Button();
            this.cbxActivate = new CheckBox();
            this.pnlSelectedTop = new Panel();
            this.cbxFeatureClass = new ComboBox();
            this.lblFeatureClass = new System.Windows.Forms.Label();
            this.btnValidate = new Button();
            this.gbxRules.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.gbxDefinition.SuspendLayout();
            this.pnlSelectedFill.SuspendLayout();
            this.pnlSelectedFillFill.SuspendLayout();
            this.pnlSelectedFillTop.SuspendLayout();
            this.pnlSelectedBottom.SuspendLayout();
            this.pnlSelectedTop.SuspendLayout();
            this.SuspendLayout();
            //
            // gbxRules
            //
            this.gbxRules.Controls.Add(this.btnCreate);
            this.gbxRules.Controls.Add(this.cbxSelectedRule);
            this.gbxRules.Controls.Add(this.btnRemove);
            resources.ApplyResources(this.gbxRules, "gbxRules");
            this.gbxRules.Name = "gbxRules";
            this.gbxRules.TabStop = false;
            //
            // btnCreate
            //
            resources.ApplyResources(this.btnCreate, "btnCreate");
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
            //
            // cbxSelectedRule
            //
            resources.ApplyResources(this.cbxSelectedRule, "cbxSelectedRule");
            this.cbxSelectedRule.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxSelectedRule.Name = "cbxSelectedRule";
            this.cbxSelectedRule.SelectedIndexChanged += new EventHandler(this.cbxSelectedRule_SelectedIndexChanged);
            //
            // btnRemove
            //
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            //
            // pnlBottom
            //
            this.pnlBottom.Controls.Add(this.btnHelp);
            this.pnlBottom.Controls.Add(this.btnOk);
            this.pnlBottom.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            //
            // btnHelp
            //
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            //
            // btnOk
            //
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            //
            // btnCancel
            //
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // gbxDefinition
            //
            this.gbxDefinition.Controls.Add(this.pnlSelectedFill);
            this.gbxDefinition.Controls.Add(this.pnlSelectedBottom);
            this.gbxDefinition.Controls.Add(this.pnlSelectedTop);
            resources.ApplyResources(this.gbxDefinition, "gbxDefinition");
            this.gbxDefinition.Name = "gbxDefinition";
            this.gbxDefinition.TabStop = false;
            //
            // pnlSelectedFill
            //
            this.pnlSelectedFill.Controls.Add(this.pnlSelectedFillFill);
            this.pnlSelectedFill.Controls.Add(this.pnlSelectedFillTop);
            resources.ApplyResources(this.pnlSelectedFill, "pnlSelectedFill");
            this.pnlSelectedFill.Name = "pnlSelectedFill";
            //
            // pnlSelectedFillFill
            //
            this.pnlSelectedFillFill.Controls.Add(this.tbxSql);
            this.pnlSelectedFillFill.Controls.Add(this.spltSqlRight);
            this.pnlSelectedFillFill.Controls.Add(this.spltSqlLeft);
            resources.ApplyResources(this.pnlSelectedFillFill, "pnlSelectedFillFill");
            this.pnlSelectedFillFill.Name = "pnlSelectedFillFill";
            //
            // tbxSql
            //
            resources.ApplyResources(this.tbxSql, "tbxSql");
            this.tbxSql.Name = "tbxSql";
            this.tbxSql.TextChanged += new EventHandler(this.tbxSql_TextChanged);
            //
            // spltSqlRight
            //
            resources.ApplyResources(this.spltSqlRight, "spltSqlRight");
            this.spltSqlRight.Name = "spltSqlRight";
            this.spltSqlRight.TabStop = false;
            //
            // spltSqlLeft
            //
            resources.ApplyResources(this.spltSqlLeft, "spltSqlLeft");
            this.spltSqlLeft.Name = "spltSqlLeft";
            this.spltSqlLeft.TabStop = false;
            //
            // pnlSelectedFillTop
            //
            this.pnlSelectedFillTop.Controls.Add(this.clbAttributes);
            this.pnlSelectedFillTop.Controls.Add(this.lblAttributes);
            this.pnlSelectedFillTop.Controls.Add(this.lblSql);
            resources.ApplyResources(this.pnlSelectedFillTop, "pnlSelectedFillTop");
            this.pnlSelectedFillTop.Name = "pnlSelectedFillTop";
            //
            // clbAttributes
            //
            resources.ApplyResources(this.clbAttributes, "clbAttributes");
            this.clbAttributes.CheckOnClick = true;
            this.clbAttributes.Name = "clbAttributes";
            this.clbAttributes.ItemCheck += new ItemCheckEventHandler(this.clbAttributes_ItemCheck);
            //
            // lblAttributes
            //
            resources.ApplyResources(this.lblAttributes, "lblAttributes");
            this.lblAttributes.Name = "lblAttributes";
            //
            // lblSql
            //
            resources.ApplyResources(this.lblSql, "lblSql");
            this.lblSql.Name = "lblSql";
            //
            // pnlSelectedBottom
            //
            this.pnlSelectedBottom.Controls.Add(this.btnValidate);
            this.pnlSelectedBottom.Controls.Add(this.buttonSqlAssistent);
            this.pnlSelectedBottom.Controls.Add(this.cbxActivate);
            resources.ApplyResources(this.pnlSelectedBottom, "pnlSelectedBottom");
            this.pnlSelectedBottom.Name = "pnlSelectedBottom";
            //
            // buttonSqlAssistent
            //
            resources.ApplyResources(this.buttonSqlAssistent, "buttonSqlAssistent");
            this.buttonSqlAssistent.Name = "buttonSqlAssistent";
            this.buttonSqlAssistent.UseVisualStyleBackColor = true;
            this.buttonSqlAssistent.Click += new EventHandler(this.buttonSqlAssistent_Click);
            //
            // cbxActivate
            //
            resources.ApplyResources(this.cbxActivate, "cbxActivate");
            this.cbxActivate.Name = "cbxActivate";
            this.cbxActivate.CheckedChanged += new EventHandler(this.cbxActivate_CheckedChanged);
            //
            // pnlSelectedTop
            //
            this.pnlSelectedTop.Controls.Add(this.cbxFeatureClass);
            this.pnlSelectedTop.Controls.Add(this.lblFeatureClass);
            resources.ApplyResources(this.pnlSelectedTop, "pnlSelectedTop");
            this.pnlSelectedTop.Name = "pnlSelectedTop";
            //
            // cbxFeatureClass
            //
            resources.ApplyResources(this.cbxFeatureClass, "cbxFeatureClass");
            this.cbxFeatureClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxFeatureClass.Name = "cbxFeatureClass";
            this.cbxFeatureClass.SelectedIndexChanged += new EventHandler(this.cbxFeatureClass_SelectedIndexChanged);
            //
            // lblFeatureClass
            //
            resources.ApplyResources(this.lblFeatureClass, "lblFeatureClass");
            this.lblFeatureClass.Name = "lblFeatureClass";
            //
            // btnValidate
            //
            resources.ApplyResources(this.btnValidate, "btnValidate");
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.UseVisualStyleBackColor = true;
            this.btnValidate.Click += new EventHandler(this.btnValidate_Click);
            //
            // RegenerateLabelForm
            //
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.gbxDefinition);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.gbxRules);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegenerateLabelForm";
            this.gbxRules.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.gbxDefinition.ResumeLayout(false);
            this.pnlSelectedFill.ResumeLayout(false);
            this.pnlSelectedFillFill.ResumeLayout(false);
            this.pnlSelectedFillFill.PerformLayout();
            this.pnlSelectedFillTop.ResumeLayout(false);
            this.pnlSelectedBottom.ResumeLayout(false);
            this.pnlSelectedTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region UI callbacks

        /// <summary>
        /// Refreshes the detail panel for the newly chosen entry; Remove is usable only while
        /// something is selected.
        /// </summary>
        private void cbxSelectedRule_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSelectedDefinition();
            RegenDef regenDef = (RegenDef) cbxSelectedRule.SelectedItem;
            btnRemove.Enabled = regenDef != null;
        }

        /// <summary>
        /// Also raised when UpdateSelectedDefinition selects the stored feature class; the id
        /// comparison below makes that case a no-op, so only a real change of class resets the
        /// entry.
        /// </summary>
        private void cbxFeatureClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            RegenDef regenDef = (RegenDef) cbxSelectedRule.SelectedItem;
            if (regenDef != null)
            {
                FeatureClassEntry fcEntry = cbxFeatureClass.SelectedItem as FeatureClassEntry;
                if (fcEntry == null)
                {
                    // An empty selection marks the entry as having no feature class (-1), which
                    // UpdateSelectedDefinition treats like any id of 0 or less, and drops
                    // attributes chosen for the old class.
                    regenDef.FeatureClassId = -1;
                    regenDef.CheckedAttributes.Clear();
                    return;
                }

                // A new feature class invalidates the old attribute choices and query. The caption
                // is rebuilt as feature class caption plus " - " plus label definition name, and
                // the rule list is rebuilt so sorting and duplicate suffixes follow it. The
                // default query is assigned after that rebuild, so it replaces whatever text a
                // refresh raised by the rebuild put into tbxSql; setting tbxSql.Text also passes
                // it through tbxSql_TextChanged.
                if (regenDef.FeatureClassId != fcEntry.FcId)
                {
                    regenDef.FeatureClassId = fcEntry.FcId;
                    string cbxLabel = fcEntry.Caption + " - " + _connection.LabelDefs[_labelDefId].Name;
                    regenDef.ComboBoxLabel = cbxLabel;
                    regenDef.CheckedAttributes.Clear();
                    PopulateSelectionComboBox();
                    regenDef.Query = CreateDefaultQuery(_connection.FeatureClasses[fcEntry.FcId]);
                    tbxSql.Text = regenDef.Query;
                }
            }
        }

        /// <summary>
        /// ItemCheck fires before the check state changes, so e.NewValue, not the list's current
        /// state, decides whether the name is added to or taken from the entry's set. Names are
        /// upper-case as listed in clbAttributes, matching what ParseAttributeList produces.
        /// </summary>
        private void clbAttributes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            RegenDef regenDef = (RegenDef) cbxSelectedRule.SelectedItem;
            if (regenDef != null)
            {
                string attributeName = (string) clbAttributes.Items[e.Index];
                if (e.NewValue == CheckState.Checked)
                {
                    regenDef.CheckedAttributes.Put(attributeName);
                }
                else
                {
                    // Guarded by Contains, so unchecking a name absent from the set leaves the set
                    // untouched.
                    if (regenDef.CheckedAttributes.Contains(attributeName))
                    {
                        regenDef.CheckedAttributes.Remove(attributeName);
                    }
                }
            }
        }

        /// <summary>
        /// Every change, typed or set in code, is copied into the selected entry's Query, keeping
        /// the entry and the text box equal; the SQL assistant and the feature-class handler update
        /// the stored query this way.
        /// </summary>
        private void tbxSql_TextChanged(object sender, EventArgs e)
        {
            RegenDef regenDef = (RegenDef) cbxSelectedRule.SelectedItem;
            if (regenDef != null)
            {
                regenDef.Query = tbxSql.Text;
            }
        }

        /// <summary>
        /// Stores the flag on the selected entry; btnOk_Click saves it as the row's Active value.
        /// </summary>
        private void cbxActivate_CheckedChanged(object sender, EventArgs e)
        {
            RegenDef regenDef = (RegenDef) cbxSelectedRule.SelectedItem;
            if (regenDef != null)
            {
                regenDef.Activated = cbxActivate.Checked;
            }            
        }

        /// <summary>
        /// Builds an unsaved entry (RegenLabelId -1, inactive, no attributes) preset to the class
        /// chosen by FindDefaultFeatureClass and a query from CreateDefaultQuery. With no candidate
        /// class the id is -1, the query is empty and the caption starts with " - ". The entry is
        /// selected explicitly after the rebuild so the panel shows it.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            FeatureClassEntry[] fcEntries = GetFeatureClassesArray();
            FeatureClass initialFeatureClass = FindDefaultFeatureClass();

            string query = CreateDefaultQuery(initialFeatureClass);
            RegenDef regenDef = new RegenDef(-1, initialFeatureClass != null ? initialFeatureClass.ID : -1, new HashSet(), query, false,
                (initialFeatureClass != null ? initialFeatureClass.Caption : "") + " - " + _connection.LabelDefs[_labelDefId].Name);
            _regenDefs.Add(regenDef);
            PopulateSelectionComboBox();
            cbxSelectedRule.SelectedItem = regenDef;
            UpdateSelectedDefinition();
        }

        /// <summary>
        /// The entry only moves to _removedRegenDefs; its database row stays until OK, and Cancel
        /// keeps it. Because it is now in that list, PopulateSelectionComboBox selects the first
        /// remaining entry instead.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            RegenDef regenDef = (RegenDef)cbxSelectedRule.SelectedItem;
            _regenDefs.Remove(regenDef);
            _removedRegenDefs.Add(regenDef);
            PopulateSelectionComboBox();
            UpdateSelectedDefinition();
        }

        /// <summary>
        /// Saves in three passes: validate every query, delete removed entries, then insert or
        /// update the rest. All queries are checked before any change is written, so one bad query
        /// stops the save with nothing stored.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Check syntax of query
            for (int i = 0; i < cbxSelectedRule.Items.Count; i++)
            {
                RegenDef regenDef = (RegenDef)cbxSelectedRule.Items[i];
                string error = ValidateSql(regenDef.Query);
                if (error != null)
                {
                    // The failing entry is selected first so the panel shows the query named in
                    // the warning.
                    cbxSelectedRule.SelectedIndex = i;
                    MessageBox.Show(error, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Delete entries
            foreach (RegenDef regenDef in _removedRegenDefs)
            {
                RegenerateLabel regenLabel = _connection.RegenerateLabelList[regenDef.RegenLabelId];
                // The null check skips any removed entry that has no row in the list.
                if (regenLabel != null)
                {
                    _connection.RegenerateLabelList.Delete(regenLabel);

                    FeatureClass fc = _connection.FeatureClasses[regenLabel.FClassID];
                    // When this was the feature class's last regenerate-label entry, the five rule
                    // bases are detached from that class too.
                    if (_connection.RegenerateLabelList.GetLabels(fc).Count == 0)
                    {
                        RemoveRules(fc, _ruleDefs);
                    }
                }
            }

            // Update regen label entries
            foreach (RegenDef regenDef in _regenDefs)
            {
                // A RegenLabelId of 0 or less marks an entry never saved, such as the -1 set by
                // btnCreate_Click; it is inserted and the rules are attached to its feature class.
                if (regenDef.RegenLabelId <= 0)
                {
                    _connection.RegenerateLabelList.Insert(regenDef.FeatureClassId, _labelDefId, regenDef.Query, BuildAttributeList(regenDef.CheckedAttributes), regenDef.Activated);
                    AddRules(_connection.FeatureClasses[regenDef.FeatureClassId], _ruleDefs);
                }
                else
                {
                    RegenerateLabel regenLabel = _connection.RegenerateLabelList[regenDef.RegenLabelId];
                    // A changed feature class is written as delete plus insert rather than an
                    // in-place update, with the same rule bookkeeping on the old class and the new
                    // one.
                    if (regenLabel.FClassID != regenDef.FeatureClassId)
                    {
                        _connection.RegenerateLabelList.Delete(regenLabel);
                        FeatureClass oldFc = _connection.FeatureClasses[regenLabel.FClassID];
                        if (_connection.RegenerateLabelList.GetLabels(oldFc).Count == 0)
                        {
                            RemoveRules(oldFc, _ruleDefs);
                        }
                        _connection.RegenerateLabelList.Insert(regenDef.FeatureClassId, _labelDefId, regenDef.Query, BuildAttributeList(regenDef.CheckedAttributes), regenDef.Activated);
                        AddRules(_connection.FeatureClasses[regenDef.FeatureClassId], _ruleDefs);
                    }
                    else
                    {
                        // Same feature class: only the query, attribute list and active flag are
                        // rewritten on the existing row.
                        regenLabel.SelectStatement = regenDef.Query;
                        regenLabel.Attributes = BuildAttributeList(regenDef.CheckedAttributes);
                        regenLabel.Active = regenDef.Activated;
                        regenLabel.Update();
                    }
                }
            }

            // DialogResult is set before Close so the caller sees OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing edited has been written yet, so closing here discards every change, removals
            // included.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_RegenerateLabelForm);
        }

        private void buttonSqlAssistent_Click(object sender, EventArgs e)
        {
            // Opens the SQL assistant on the current text with $id bound to 0, the same value
            // ValidateSql substitutes; the result replaces the text only when the assistant
            // returns OK, and the assistant is disposed after it closes.
            SqlAssistent assistent = new SqlAssistent(_connection);
            assistent.Parameters.Add("$id", "0");
            assistent.SqlStatement = tbxSql.Text;
            if (assistent.ShowDialog() == DialogResult.OK)
            {
                tbxSql.Text = assistent.SqlStatement;
            }
            assistent.Dispose();
        }

        private void btnValidate_Click(object sender, EventArgs e)
        {
            // Test-runs the selected entry's query and reports either the success message or the
            // database error text.
            RegenDef regenDef = (RegenDef) cbxSelectedRule.SelectedItem;
            if (regenDef != null)
            {
                string error = ValidateSql(regenDef.Query);
                if (error == null)
                {
                    MessageBox.Show(Resources.ValidConditionSQL, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(error, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        #endregion

        /// <summary>
        /// In-memory copy of one regenerate-label entry. RegenLabelId is the database id, or -1
        /// until saved; FeatureClassId is -1 when no class is chosen. ToString returns
        /// ComboBoxLabel, which cbxSelectedRule displays and PopulateSelectionComboBox sorts and
        /// de-duplicates.
        /// </summary>
        private class RegenDef
        {
            public long RegenLabelId;
            public long FeatureClassId;
            public HashSet CheckedAttributes;
            public string Query;
            public bool Activated;
            /// <summary>
            /// Display caption; PopulateSelectionComboBox may rewrite it with a " (n)" suffix to
            /// keep captions unique.
            /// </summary>
            public string ComboBoxLabel;

            public RegenDef(long regenLabelId, long fcId, HashSet checkedAttributes, string query, bool activated, string cbxLabel)
            {
                this.RegenLabelId = regenLabelId;
                this.FeatureClassId = fcId;
                this.CheckedAttributes = checkedAttributes;
                this.Query = query;
                this.Activated = activated;
                this.ComboBoxLabel = cbxLabel;
            }

            public override string ToString()
            {
                return ComboBoxLabel;
            }
        }

        /// <summary>
        /// Combo box item for one feature class. Equality is by FcId alone, so a freshly built
        /// entry assigned to cbxFeatureClass.SelectedItem matches the item already in the list, as
        /// UpdateSelectedDefinition and PopulateFeatureClassComboBox rely on.
        /// </summary>
        private class FeatureClassEntry
        {
            public long FcId;
            public string Caption;

            public FeatureClassEntry(long fcId, string caption)
            {
                this.FcId = fcId;
                this.Caption = caption;
            }

            public override string ToString()
            {
                return Caption;
            }

            public override bool Equals(object obj)
            {
                FeatureClassEntry entry = obj as FeatureClassEntry;
                return entry != null && FcId == entry.FcId;
            }

            public override int GetHashCode()
            {
                // Hash uses only FcId, keeping it consistent with Equals.
                return FcId.GetHashCode() ^ -857286713;
            }
        }

        /// <summary>
        /// Looks up the five rule definitions by name, assembly and class; returns false as soon as
        /// one is missing, which makes the constructor disable OK.
        /// </summary>
        private bool LoadRuleDefs()
        {
            _ruleDefs = new RuleDef[]
                {
                    _connection.RuleDefs["RegenerateLabel_AI", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules"],
                    _connection.RuleDefs["RegenerateLabel_BU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules"],
                    _connection.RuleDefs["RegenerateLabel_AU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules"],
                    _connection.RuleDefs["RegenerateLabel_BD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules"],
                    _connection.RuleDefs["RegenerateLabel_AD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules"]
                };
            for (int i = 0; i < _ruleDefs.Length; i++)
            {
                if (_ruleDefs[i] == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Recreates both lists and copies each RegenerateLabelList entry belonging to this label
        /// definition into a RegenDef, captioned from the feature class caption and the label
        /// definition name.
        /// </summary>
        private void LoadRegenDefs()
        {
            _regenDefs = new ArrayList();
            _removedRegenDefs = new ArrayList();
            for (int i = 0; i < _connection.RegenerateLabelList.Count; i++)
            {
                RegenerateLabel regenLabel = _connection.RegenerateLabelList[i];
                if (regenLabel.LabelDefID == _labelDefId)
                {
                    long fcId = regenLabel.FClassID;
                    string cbxLabel = _connection.FeatureClasses[fcId].Caption + " - " + _connection.LabelDefs[_labelDefId].Name;

                    // The stored attribute string becomes an upper-case set so it matches the
                    // upper-case names shown in clbAttributes.
                    HashSet checkedAttributes = ParseAttributeList(regenLabel.Attributes);
                    _regenDefs.Add(new RegenDef(regenLabel.ID, fcId, checkedAttributes, regenLabel.SelectStatement, regenLabel.Active, cbxLabel));
                }
            }
        }

        /// <summary>
        /// Splits on commas, trims each part, skips empty parts and upper-cases the rest. Example:
        /// " name, Street ,," gives {NAME, STREET}.
        /// </summary>
        private HashSet ParseAttributeList(string attrList)
        {
            HashSet set = new HashSet();
            string[] tokens = attrList.Split(',');
            foreach (string token in tokens)
            {
                string attributeName = token.Trim();
                if (attributeName.Length > 0)
                {
                    set.Put(attributeName.ToUpper());
                }
            }
            return set;
        }

        /// <summary>
        /// Inverse of ParseAttributeList: joins names with commas and drops the trailing comma by
        /// shortening the builder by one. Example: {A, B} gives "A,B" in the set's enumeration
        /// order. The empty case returns early, so the shortening never runs on an empty builder.
        /// </summary>
        private string BuildAttributeList(HashSet attributes)
        {
            if (attributes.Count == 0)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (string attr in attributes)
            {
                sb.Append(attr);
                sb.Append(",");
            }
            sb.Length--;
            return sb.ToString();
        }

        /// <summary>
        /// Rebuilds cbxSelectedRule from _regenDefs sorted by caption, keeping the current
        /// selection when it still belongs to the list.
        /// </summary>
        private void PopulateSelectionComboBox()
        {
            RegenDef[] regenDefs = new RegenDef[_regenDefs.Count];
            string[] cbxLabels = new string[regenDefs.Length];
            int i = 0;
            HashSet cbxLabelSet = new HashSet();
            foreach (RegenDef regenDef in _regenDefs)
            {
                regenDefs[i] = regenDef;

                string label = regenDef.ComboBoxLabel;
                int suffix = 2;
                // Put returns false for a caption already taken, so repeats get " (2)", " (3)" and
                // so on. Example: three entries captioned "Roads - Main" become "Roads - Main",
                // "Roads - Main (2)" and "Roads - Main (3)". The final caption is stored back on
                // the entry.
                while (!cbxLabelSet.Put(label))
                {
                    label = regenDef.ComboBoxLabel + " (" + suffix + ")";
                    suffix++;
                }
                regenDef.ComboBoxLabel = label;

                cbxLabels[i++] = label;
            }
            // Sorts the entries by the parallel caption array, giving an alphabetical list.
            Array.Sort(cbxLabels, regenDefs);

            // Save the currently selected rule
            RegenDef currentRegenDef = cbxSelectedRule.SelectedItem as RegenDef;
            // Clearing drops the selection, so it was read just before; a removed entry is not
            // reselected and the first item is chosen instead.
            cbxSelectedRule.Items.Clear();
            cbxSelectedRule.Items.AddRange(regenDefs);
            if (currentRegenDef != null && !_removedRegenDefs.Contains(currentRegenDef))
            {
                cbxSelectedRule.SelectedItem = currentRegenDef;
            }
            else if (cbxSelectedRule.Items.Count > 0)
            {
                cbxSelectedRule.SelectedIndex = 0;
            }

            currentRegenDef = cbxSelectedRule.SelectedItem as RegenDef;
            // With no entries left, the text is blanked and Remove disabled.
            if (currentRegenDef == null)
            {
                cbxSelectedRule.Text = "";
                btnRemove.Enabled = false;
            }
            else
            {
                btnRemove.Enabled = true;
            }
        }

        /// <summary>
        /// Pushes the selected entry into the detail controls, or clears and disables them when
        /// nothing is selected.
        /// </summary>
        private void UpdateSelectedDefinition()
        {
            RegenDef regenDef = cbxSelectedRule.SelectedItem as RegenDef;
            if (regenDef == null)
            {
                cbxFeatureClass.Items.Clear();
                cbxFeatureClass.Text = String.Empty;
                cbxFeatureClass.Enabled = false;
                clbAttributes.Items.Clear();
                clbAttributes.Enabled = false;
                tbxSql.Text = String.Empty;
                tbxSql.Enabled = false;
                cbxActivate.Checked = false;
                cbxActivate.Enabled = false;
            }
            else
            {
                // The feature class list was emptied when the panel was last disabled, so it is
                // refilled when an entry is shown again.
                if (!cbxFeatureClass.Enabled)
                {
                    PopulateFeatureClassComboBox();
                    cbxFeatureClass.Enabled = true;
                }
                // Selecting the stored class raises cbxFeatureClass_SelectedIndexChanged, but with
                // equal ids that handler changes nothing.
                if (regenDef.FeatureClassId > 0)
                {
                    FeatureClass fc = _connection.FeatureClasses[regenDef.FeatureClassId];
                    cbxFeatureClass.SelectedItem = new FeatureClassEntry(fc.ID, fc.Caption);
                    PopulateAttributesClb(fc, regenDef);
                }
                else
                {
                    cbxFeatureClass.Text = String.Empty;
                    cbxFeatureClass.SelectedItem = null;
                    clbAttributes.Items.Clear();
                }
                clbAttributes.Enabled = true;
                // Setting the text raises tbxSql_TextChanged, which writes the same query back
                // into the entry.
                tbxSql.Text = regenDef.Query;
                tbxSql.Enabled = true;
                cbxActivate.Checked = regenDef.Activated;
                cbxActivate.Enabled = true;
            }
        }

        /// <summary>
        /// Refills the feature class list; the previous selection survives because
        /// FeatureClassEntry compares by id.
        /// </summary>
        private void PopulateFeatureClassComboBox()
        {
            FeatureClassEntry crtFCEntry = cbxFeatureClass.SelectedItem as FeatureClassEntry;
            cbxFeatureClass.Items.Clear();
            cbxFeatureClass.Items.AddRange(GetFeatureClassesArray());
            if (crtFCEntry != null)
            {
                cbxFeatureClass.SelectedItem = crtFCEntry;
            }
            else
            {
                cbxFeatureClass.Text = String.Empty;
                cbxFeatureClass.SelectedItem = null;
            }
        }

        /// <summary>
        /// Candidate feature classes: those whose Type is a defined FeatureClassType value, except
        /// the parent feature class of the label this definition belongs to, sorted by caption.
        /// </summary>
        private FeatureClassEntry[] GetFeatureClassesArray()
        {
            long labelId = _connection.LabelDefs[_labelDefId].LabelID;
            long parentFcId = _connection.Labels[labelId].ParentFeatureClassID;

            ArrayList fcArrList = new ArrayList(_connection.FeatureClasses.Count - 1);
            foreach (FeatureClass fc in _connection.FeatureClasses)
            {
                if (Enum.IsDefined(typeof(FeatureClassType), fc.Type) &&
                    fc.ID != parentFcId)
                {
                    fcArrList.Add(new FeatureClassEntry(fc.ID, fc.Caption));
                }
            }
            FeatureClassEntry[] fcEntriesArr = (FeatureClassEntry[]) fcArrList.ToArray(typeof(FeatureClassEntry));

            string[] fcCaptions = new string[fcEntriesArr.Length];
            for (int i = 0; i < fcEntriesArr.Length; i++)
            {
                fcCaptions[i] = fcEntriesArr[i].Caption;
            }
            // Parallel sort: entries are reordered to follow their captions.
            Array.Sort(fcCaptions, fcEntriesArr);

            return fcEntriesArr;
        }

        /// <summary>
        /// Fills clbAttributes with the class's attribute names upper-cased and sorted, FID left
        /// out, checking those already in the entry's set.
        /// </summary>
        private void PopulateAttributesClb(FeatureClass fc, RegenDef regenDef)
        {
            ArrayList attrArrList = new System.Collections.ArrayList(fc.Attributes.Count - 1);
            for (int i = 0; i < fc.Attributes.Count; i++)
            {
                string attrName = fc.Attributes[i].Name.ToUpper();
                if (!attrName.Equals("FID"))
                {
                    attrArrList.Add(attrName);
                }
            }
            string[] attrArr = new string[attrArrList.Count];
            attrArrList.CopyTo(attrArr, 0);
            Array.Sort(attrArr);

            clbAttributes.Items.Clear();
            for (int i = 0; i < attrArr.Length; i++)
            {
                string attrName = attrArr[i];
                clbAttributes.Items.Add(attrName, regenDef.CheckedAttributes.Contains(attrName) ? CheckState.Checked : CheckState.Unchecked);
            }
        }

        /// <summary>
        /// Detaches each rule base built from the given rule definitions whose feature class is fc.
        /// </summary>
        private void RemoveRules(FeatureClass fc, RuleDef[] ruleDefs)
        {
            long fcId = fc.ID;        
            for (int i = 0; i < ruleDefs.Length; i++)
            {
                RuleDef ruleDef = ruleDefs[i];
                RuleBaseList ruleBases = _connection.RuleBases[ruleDef];
                for (int j = 0; j < ruleBases.Count; j++)
                {
                    RuleBase ruleBase = ruleBases[j];
                    if (ruleBase.FeatureClassId == fcId)
                    {
                        _connection.RuleBases.Remove(ruleBase);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches one rule base per rule definition to fc.
        /// </summary>
        private void AddRules(FeatureClass fc, RuleDef[] ruleDefs)
        {
            for (int i = 0; i < ruleDefs.Length; i++)
            {
                RuleDef ruleDef = ruleDefs[i];
                _connection.RuleBases.Add(ruleDef, fc);
            }
        }

        /// <summary>
        /// Picks the starting class for a new entry: a candidate that is the parent in a
        /// feature-class relation of the label's parent feature class, else one that is the child
        /// in such a relation, else the first candidate by caption, else null when there are no
        /// candidates.
        /// </summary>
        private FeatureClass FindDefaultFeatureClass()
        {
            FeatureClassEntry[] fcEntriesArr = GetFeatureClassesArray();
            HashSet fcIds = new HashSet(fcEntriesArr.Length);
            for (int i = 0; i < fcEntriesArr.Length; i++)
            {
                fcIds.Add(fcEntriesArr[i].FcId);
            }

            LabelDef labelDef = _connection.LabelDefs[_labelDefId];
            Autodesk.Map.IM.Data.Label label = _connection.Labels[labelDef.LabelID];
            FeatureClass labelFeatureClass = label.ParentFeatureClass;

            List<Relation> parentRelations = labelFeatureClass.ParentRelations;
            foreach (Relation relation in parentRelations)
            {
                if (relation.RelationBetweenFeatureClasses && fcIds.Contains(relation.ParentFeatureClass.ID))
                {
                    return relation.ParentFeatureClass;
                }
            }
            List<Relation> childRelations = labelFeatureClass.ChildRelations;
            foreach (Relation relation in childRelations)
            {
                if (relation.RelationBetweenFeatureClasses && fcIds.Contains(relation.ChildFeatureClass.ID))
                {
                    return relation.ChildFeatureClass;
                }
            }

            if (fcEntriesArr.Length > 0)
            {
                return _connection.FeatureClasses[fcEntriesArr[0].FcId];
            }

            return null;
        }

        /// <summary>
        /// Builds a starting query returning FIDs of the label's parent feature class rows linked
        /// to the fc row whose FID is $id. The first active relation in _connection.Relations
        /// joining the two classes in either direction is used; with none, a generic two-table
        /// statement is returned. A null fc gives an empty string.
        /// </summary>
        private string CreateDefaultQuery(FeatureClass fc)
        {
            if (fc == null)
            {
                return "";
            }

            LabelDef labelDef = _connection.LabelDefs[_labelDefId];
            Autodesk.Map.IM.Data.Label label = _connection.Labels[labelDef.LabelID];
            FeatureClass labelFeatureClass = label.ParentFeatureClass;
            // labelTable is the table of the label's parent feature class, whose rows the query
            // selects.
            ITable labelTable = _connection.GetSchemaInfo().GetTable(labelFeatureClass.Name);
            ITable fcTable = _connection.GetSchemaInfo().GetTable(fc.Name);
            ISqlBuilder sqlBuilder = Factory.GetInstance(_connection).CreateSqlBuilder(_connection);
            StringBuilder sb = new StringBuilder();

            foreach (Relation relation in _connection.Relations)
            {
                if (relation.Active && relation.ParentFeatureClass != null && relation.ChildFeatureClass != null)
                {
                    if (relation.ParentFeatureClass.ID == fc.ID && relation.ChildFeatureClass.ID == labelFeatureClass.ID)
                    {
                        // When the relation links on fc's FID, the label-side column compares with
                        // $id directly and no join is needed. Example, ignoring identifier
                        // quoting, with tables L and P and child column P_ID: "select distinct
                        // L.FID from L where L.P_ID = $id". Otherwise P is joined as PARENT and
                        // filtered by PARENT.FID = $id.
                        bool isParentFID = relation.ParentColumnName.Equals("FID");

                        sb.Append("select distinct ");
                        sqlBuilder.AppendTableName(sb, labelTable);
                        sb.Append(".");
                        sqlBuilder.AppendAttributeName(sb, labelTable.GetAttribute("FID"));
                        sb.Append(Environment.NewLine);
                        sb.Append("from ");
                        sqlBuilder.AppendTableName(sb, labelTable);
                        if (!isParentFID)
                        {
                            sb.Append(", ");
                            sqlBuilder.AppendTableName(sb, fcTable);
                            sb.Append(" PARENT");
                        }
                        sb.Append(Environment.NewLine);
                        sb.Append("where ");
                        sqlBuilder.AppendTableName(sb, labelTable);
                        sb.Append(".");
                        sqlBuilder.AppendAttributeName(sb, labelTable.GetAttribute(relation.ChildColumnName));
                        sb.Append(" = ");
                        if (isParentFID)
                        {
                            sb.Append("$id");
                        }
                        else
                        {
                            sb.Append("PARENT.");
                            sqlBuilder.AppendAttributeName(sb, fcTable.GetAttribute(relation.ParentColumnName));
                            sb.Append(Environment.NewLine);
                            sb.Append("  and PARENT.FID = $id");
                        }
                        return sb.ToString();
                    }
                    if (relation.ParentFeatureClass.ID == labelFeatureClass.ID && relation.ChildFeatureClass.ID == fc.ID)
                    {
                        // Mirror case: the label's parent feature class is the relation's parent,
                        // so the column roles swap and fc is joined as CHILD when its linking
                        // column is not FID.
                        bool isChildFID = relation.ChildColumnName.Equals("FID");

                        sb.Append("select distinct ");
                        sqlBuilder.AppendTableName(sb, labelTable);
                        sb.Append(".");
                        sqlBuilder.AppendAttributeName(sb, labelTable.GetAttribute("FID"));
                        sb.Append(Environment.NewLine);
                        sb.Append("from ");
                        sqlBuilder.AppendTableName(sb, labelTable);
                        if (!isChildFID)
                        {
                            sb.Append(", ");
                            sqlBuilder.AppendTableName(sb, fcTable);
                            sb.Append(" CHILD");
                        }
                        sb.Append(Environment.NewLine);
                        sb.Append("where ");
                        sqlBuilder.AppendTableName(sb, labelTable);
                        sb.Append(".");
                        sqlBuilder.AppendAttributeName(sb, labelTable.GetAttribute(relation.ParentColumnName));
                        sb.Append(" = ");
                        if (isChildFID)
                        {
                            sb.Append("$id");
                        }
                        else
                        {
                            sb.Append("CHILD.");
                            sqlBuilder.AppendAttributeName(sb, fcTable.GetAttribute(relation.ChildColumnName));
                            sb.Append(Environment.NewLine);
                            sb.Append("  and CHILD.FID = $id");
                        }
                        return sb.ToString();
                    }
                }
            }

            // No linking relation: both tables are listed, fc under alias FC, and the label-side
            // FID is compared with the literal text replace_me in place of a join condition.
            sb.Append("select distinct ");
            sqlBuilder.AppendTableName(sb, labelTable);
            sb.Append(".");
            sqlBuilder.AppendAttributeName(sb, labelTable.GetAttribute("FID"));
            sb.Append(Environment.NewLine);
            sb.Append("from ");
            sqlBuilder.AppendTableName(sb, labelTable);
            sb.Append(", ");
            sqlBuilder.AppendTableName(sb, fcTable);
            sb.Append(" FC ");
            sb.Append(Environment.NewLine);
            sb.Append("where ");
            sqlBuilder.AppendTableName(sb, labelTable);
            sb.Append(".");
            sqlBuilder.AppendAttributeName(sb, labelTable.GetAttribute("FID"));
            sb.Append(" = replace_me");
            sb.Append(Environment.NewLine);
            sb.Append(" and FC.FID = $id");

            return sb.ToString();
        }

        /// <summary>
        /// Returns null when the query runs, otherwise a message: a fixed one for a null or empty
        /// query, or the database error text wrapped in a resource string. The statement is
        /// executed against the connection, so it must be runnable SQL. Only DatabaseException is
        /// caught; any other exception reaches the caller.
        /// </summary>
        private string ValidateSql(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                return Resources.QueryIsEmpty;
            }

            string sql;
            if (query.IndexOf("$id", StringComparison.Ordinal) >= 0)
            {
                // Example: "where T.FID = $id" runs as "where T.FID = 0".
                sql = query.Replace("$id", "0");
            }
            else
            {
                sql = query;
            }

            try
            {
                using (Command command = new Command(sql, _connection))
                using (DataReader reader = command.ExecuteReader())
                {
                    // One Read is enough to run the statement; whether a row comes back does not
                    // matter.
                    reader.Read();
                }
                return null;
            }
            catch (Autodesk.Map.IM.Exception.DbException.DatabaseException e)
            {
                return string.Format(Resources.QueryNotValidDbErrorMessage, e.Message);
            }
        }
    }
}
