/*
 * Provides the dialog for creating or editing a named calculated property: a name box above a
 * hosted ExpressionEditorPanel that holds the expression and the evaluator context. When an
 * existing property is edited, the constructor first takes its definition out of the first
 * extended class's property table and keeps it in oldPropertyDef. Later checks compare against
 * that saved definition, and the property's own entry no longer counts as an existing name. When
 * the panel raises Ok, the name text is checked first, then CheckForProblems runs its checks and
 * prompts. Only when both pass is propertyName updated and the dialog closed with DialogResult.OK.
 * Load and FormClosing restore and save the window bounds under the setup key "bounds_calc".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.UI.ExpressionEditor.Controls;
using System.Text;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The user interface for property values
    /// </summary>
    public class ComputedPropertyUI : System.Windows.Forms.Form
    {
        #region Fields

        /// <summary>
        /// Definition removed from the class when an existing property is edited; it stays null for
        /// a new calculation. CheckForProblems uses it as the cycle-node name and as the baseline
        /// type for the type-change warning.
        /// </summary>
        private PropertyDefinitionHolder oldPropertyDef = null;
        private System.ComponentModel.IContainer components;
        private ExpressionEditorPanel expressionEditor;
        private Panel pnlCreateComputed;
        private TextBox txtName;
        private Label lblName;
        private Label lblInfo;
        /// <summary>
        /// Static, so it is shared by every instance; each run of the new-calculation constructor
        /// uses it and then increments it, giving default names with suffix 1, then 2, and so on.
        /// </summary>
        private static int GenIndexName = 1;
        /// <summary>
        /// Stays empty for a new calculation, which skips RemoveCalculatedProperty and the rename
        /// check; after an accepted Ok it holds the name typed by the user.
        /// </summary>
        private string propertyName = "";

        #endregion

        #region Constructors

        public ComputedPropertyUI(EvaluatorContextBase evaluatorContext, string expressionValue, string propName)
        {
            #region Algorithm
            InitializeComponent();
            // Must be assigned before RemoveCalculatedProperty, because that method reads this
            // field and returns early when it is empty.
            propertyName = propName;
            RemoveCalculatedProperty(evaluatorContext);
            if (evaluatorContext != null)
            {
                evaluatorContext.HolderWindow = this;
                // Set on the context before it is passed to the panel, so the panel works with a
                // context that does not allow an empty expression result.
                evaluatorContext.AllowEmptyExpressionResult = false;
                expressionEditor.SetEvaluatorContext(evaluatorContext, expressionValue);
            }
            txtName.Text = propName;
            // Runs after SetEvaluatorContext, so a non-empty initial expression selects the modify
            // wording in UpdateControlsText.
            UpdateControlsText();
            #endregion
        }

        public ComputedPropertyUI(EvaluatorContextBase evaluatorContext)
        {
            #region Algorithm
            InitializeComponent();
            if (evaluatorContext != null)
            {
                evaluatorContext.HolderWindow = this;
                evaluatorContext.AllowEmptyExpressionResult = false;
                expressionEditor.SetEvaluatorContext(evaluatorContext);
            }
            txtName.Text = LocalizedStrings.GetString("CalculationGenName") + GenIndexName.ToString();
            GenIndexName++;
            UpdateControlsText();
            // Selecting the generated name and focusing the box lets the user overwrite the
            // default name by typing.
            txtName.SelectAll();
            ActiveControl = txtName;
            #endregion
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing without a context, an extended class or a name; otherwise it looks only at
        /// the first extended class. It keeps the matching PropertyDefinitionHolder in
        /// oldPropertyDef and removes it from the table, so the later duplicate-name check does not
        /// report the edited property as clashing with itself.
        /// </summary>
        private void RemoveCalculatedProperty(EvaluatorContextBase evaluatorContext)
        {
            #region Algorithm
            if (
                evaluatorContext == null || 
                evaluatorContext.ExtendedFdoClasses.Count == 0 || 
                propertyName == null || 
                propertyName.Length == 0)
            {
                return;
            }

            ExtendedFdoClass extFdoClass = evaluatorContext.ExtendedFdoClasses[0] as ExtendedFdoClass;

            if (extFdoClass != null)
            {
                // The as-cast gives null when the name is absent or maps to some other type, and
                // then nothing is removed.
                oldPropertyDef = extFdoClass.Properties[propertyName] as PropertyDefinitionHolder;

                if (oldPropertyDef != null)
                {
                    extFdoClass.Properties.Remove(propertyName);
                }
            }
            #endregion
        }

        private void UpdateControlsText()
        {
            #region Algorithm
            SuspendLayout();
            lblName.Text = LocalizedStrings.GetString("lblNameCcp");
            // The info text depends on the expression at the moment of the call, so this must run
            // after the panel has its expression.
            if (expressionEditor.ExpressionValue.Length == 0)
            {
                lblInfo.Text = LocalizedStrings.GetString("lblInfoCcp");
            }
            else
            {
                lblInfo.Text = LocalizedStrings.GetString("lblInfoCcpModify");
            }
            Text = LocalizedStrings.GetString("ComputedPropertyUICcp");
            ResumeLayout();
            #endregion
        }

        /// <summary>
        /// Unhooks the panel and Load handlers and disposes the child controls; Dispose calls it
        /// when disposing is true.
        /// </summary>
        public void EnforceReleaseResources()
        {
            #region Algorithm
            expressionEditor.ButtonClicked -= new ExpressionEditorPanel.ButtonClickedEventHandler(expressionEditor_ButtonClicked);
            Load -= new EventHandler(ComputedPropertyUI_Load);
            expressionEditor.ReleaseResources();
            expressionEditor.Dispose();
            pnlCreateComputed.Dispose();
            txtName.Dispose();
            lblName.Dispose();
            lblInfo.Dispose();
            #endregion
        }

        #endregion

        #region Properties

        public string PropertyName
        {
            get { return propertyName; }
            set
            {
                propertyName = value;
                // The setter only updates the field and the text box; it does not repeat
                // RemoveCalculatedProperty for the new name.
                txtName.Text = propertyName;
            }
        }

        public void ForceRebuildUserInterface()
        {
            #region Algorithm
            if (expressionEditor.EvaluatorContext != null)
            {
                expressionEditor.EvaluatorContext.RefreshUI();
            }
            #endregion
        }

        /// <summary>
        /// Property used to get the newest Evaluator Context Object
        /// </summary>
        public IEvaluatorContextBase EvaluatorContext
        {
            get
            {
                return expressionEditor.EvaluatorContext.Source;
            }
        }

        /// <summary>
        /// Property used to set the expression value
        /// </summary>
        public string ExpressionValue
        {
            get
            {
                return expressionEditor.ExpressionValue;
            }
            set
            {
                expressionEditor.ExpressionValue = value;
            }
        }
        #endregion

        #region Events Handlers

        /// <summary>
        /// Ok leaves the dialog open if any name rule or CheckForProblems fails. Cancel closes it
        /// with DialogResult.Cancel. Help shows the calculation help topic.
        /// </summary>
        private void expressionEditor_ButtonClicked(object sender, ButtonClickedEventArgs e)
        {
            switch (e.ButtonClickedType)
            {

                // The Create button of the expression editor control 
                case ButtonClickedType.Ok:

                    #region Check the name of the calculated property
                    string name = txtName.Text;

                    if (name.Length == 0)
                    {
                        MessageBox.Show(this, LocalizedStrings.GetString("EmptyCalculationName"), LocalizedStrings.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        txtName.Focus();
                        return;
                    }

                    // Names of 31 or more characters are rejected; exactly 30 is accepted.
                    if (name.Length > 30)
                    {
                        MessageBox.Show(this, LocalizedStrings.GetString("TooLongCalculationName"), LocalizedStrings.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        txtName.Focus();
                        return;
                    }

                    // A name containing a colon or a period is rejected, for example "a.b".
                    bool nameContainNotAssignableCharacter = name.Contains(":") || name.Contains(".");
                    if (nameContainNotAssignableCharacter)
                    {
                        MessageBox.Show(this, LocalizedStrings.GetString("InvalidCalculationName"), LocalizedStrings.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        txtName.Focus();
                        return;
                    }
                    #endregion

                    // CheckForProblems returns true when it found a problem or the user declined a
                    // prompt, so only false accepts the dialog.
                    if (!CheckForProblems(name))
                    {
                        propertyName = txtName.Text;
                        DialogResult = DialogResult.OK;
                        Close();
                        return;
                    }

                    // Reached after a problem was reported; the dialog stays open so the user can
                    // correct the input.
                    break;

                // The Cancel button of the expression editor control 
                case ButtonClickedType.Cancel:
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;

                // The Help button of the expression editor control 
                case ButtonClickedType.Help:
                    HelperFunctions.ShowHelp(this, EvaluatorContext, "eb_createcalculation_help");
                    break;
            }
        }

        /// <summary>
        /// Creates a localized string based on an ArrayList of items, categorized by sStyle, ex: BulletList
        /// </summary>
        public static string HumanReadableEnumeration(ArrayList saItems, string sStyle)
        {
            // Resource keys are built from "HumanList" plus the style, e.g.
            // "HumanListBulletListSeparator". Three items A, B, C give prefix, A, Separator, B,
            // SeparatorLast, C, suffix. Two items use only Separator2 between them. One item gets
            // no separator, and an empty list returns just the prefix and suffix.
            sStyle = "HumanList" + sStyle;
            string sPrefix = LocalizedStrings.GetString(sStyle + "Prefix");
            string sSuffix = LocalizedStrings.GetString(sStyle + "Suffix");
            string sSeparator = LocalizedStrings.GetString(sStyle + "Separator");
            string sSeparatorLast = LocalizedStrings.GetString(sStyle + "SeparatorLast");
            string sSeparatorSpecial = LocalizedStrings.GetString(sStyle + "Separator2");
            var sb = new StringBuilder(sPrefix);

            int iLength = saItems.Count;
            for (int iIndex = 0; iIndex < iLength; iIndex++)
            {
                sb.Append(saItems[iIndex].ToString());

                if (iIndex < iLength - 1)
                {
                    if (iLength == 2)
                    {
                        sb.Append(sSeparatorSpecial);
                    }
                    else
                    {
                        sb.Append((iIndex < iLength - 2) ? sSeparator : sSeparatorLast);
                    }
                }
            }

            sb.Append(sSuffix);

            return sb.ToString();
        }

        /// <summary>
        /// Returns true to block acceptance: when the name already exists, when there is no class
        /// or no properties, when a cycle is found, or when the user answers No to the rename or
        /// type-change prompt.
        /// </summary>
        private bool CheckForProblems(string propName)
        {
            bool bRet = false;

            Hashtable existedProps = null;
            EvaluatorContextHolder context = expressionEditor.EvaluatorContext;

            #region Check whether a property with this name exists
            ExtendedFdoClass extFdoClass = context.ExtendedFdoClasses[0] as ExtendedFdoClass;

            if (extFdoClass != null)
            {
                existedProps = extFdoClass.Properties;

                if (existedProps[propName] is PropertyDefinitionHolder)
                {
                    string message = LocalizedStrings.GetString("MS_PropExist");
                    MessageBox.Show(this,
                        string.Format(message, propName),
                        LocalizedStrings.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return true;
                }
            }

            // With no extended class or an empty property table, this returns true without a
            // message, so Ok leaves the dialog open silently.
            if (existedProps == null || existedProps.Count == 0)
            {
                return true;
            }
            #endregion

            #region Check for cycle dependecies
            // When editing, the node keeps the old name. References to the old name in other
            // calculations then connect to this node, so a cycle through it is still found after a
            // rename.
            string thePropertyName = "";
            if (oldPropertyDef != null)
            {
                thePropertyName = oldPropertyDef.Name;
            }
            else
            {
                thePropertyName = propName;
            }

            PropertyDefinitionHolder property = new PropertyDefinitionHolder(
                thePropertyName, expressionEditor.ExpressionValue, FeatureDataType.Unknown, extFdoClass);

            CycleDetector cycleDetector = new CycleDetector();
            // Only calculated properties become network nodes; references to plain properties find
            // no node and add no edge.
            foreach (PropertyDefinitionHolder prDef in existedProps.Values)
            {
                if (prDef.IsCalculation)
                {
                    cycleDetector.Network.Add(prDef.Name, new NetworkItem(prDef));
                }
            }
            cycleDetector.Network.Add(property.Name, new NetworkItem(property));

            ExpressionParser parser = new ExpressionParser();
            parser.SetProperties(context.Properties);
            parser.SetOperators(context.Operators.Values);
            parser.SetFunctions(context.Functions);
            parser.SetConstants(context.ConstantDefinitions);

            // The network always holds the edited property, so this check runs only when at least
            // one other calculation exists.
            if (cycleDetector.Network.Count > 1)
            {
                foreach (NetworkItem item in cycleDetector.Network.Values)
                {
                    try
                    {
                        string exp = item.Property.Expression;

                        foreach (ExpressionChunk chunk in parser.GetSplitExpression(exp))
                        {
                            if (chunk.Type == ExpressionItemType.Property)
                            {
                                // The property-name chunk text is looked up by name in the
                                // network; a name with no node adds no edge.
                                string depPropName = exp.Substring(chunk.StartPos, chunk.Length);
                                NetworkItem depItem = cycleDetector.Network[depPropName] as NetworkItem;
                                if (depItem != null)
                                {
                                    item.Connections.Add(depItem);
                                }
                            }
                        }
                    }
                    catch
                    {
                        // not big issue since we don't care
                        // if some exception will be thrown
                    }
                }

                if (cycleDetector.HasCycle())
                {
                    string message = LocalizedStrings.GetString("MS_CyclepDependency");
                    MessageBox.Show(this,
                        message,
                        LocalizedStrings.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return true;
                }
            }
            #endregion

            #region Check for changing name and asking about renaming usage in other calculations
            // Runs only when an existing property is being renamed. It collects every calculation
            // whose dependencies include the old name and asks whether to continue; any answer
            // other than Yes blocks acceptance.
            if (propertyName != null && propertyName.Length != 0 && propertyName != propName)
            {
                ArrayList aDependCalulations = new ArrayList();
                NetworkItem[] items = new NetworkItem[cycleDetector.Network.Count];
                // The network values are copied into an array before the loop.
                cycleDetector.Network.Values.CopyTo(items, 0);
                foreach (NetworkItem item in items)
                {
                    if (item.Property.Dependecies != null)
                    {
                        foreach (object objDependProp in item.Property.Dependecies)
                        {
                            if (((PropertyDefinitionHolder)objDependProp).Name == propertyName)
                            {
                                aDependCalulations.Add(item.Property.Name);
                            }
                        }
                    }
                }

                // Any dependent calculation triggers this prompt.
                if (aDependCalulations.Count > 0)
                {
                    string searchIn = String.Format(LocalizedStrings.GetString("MS_RenameCalculation"), HumanReadableEnumeration(aDependCalulations, "BulletList"));
                    string title = LocalizedStrings.GetString("MS_RenamePropertyTitle");

                    if (MessageBox.Show(this, searchIn, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return true;
                    }
                }
            }
            #endregion

            #region Check for changing type
            // Only for an edit: if the new expression's type is not yet known, it is evaluated
            // with the parser, and a failure counts as Unknown. The user is warned only when both
            // types are known and differ, e.g. from a numeric type to text.
            if (oldPropertyDef != null)
            {
                if (
                    property.EvaluatedType == EvaluatedType.Unknown ||
                    property.EvaluatedType == EvaluatedType.NotDefined)
                {
                    try
                    {
                        parser.ParseExpression(property.Expression);
                        property.UpdateEvaluatedType(parser.EvaluateResult());
                    }
                    catch
                    {
                        property.UpdateEvaluatedType(EvaluatedType.Unknown);
                    }
                }

                if (property.EvaluatedType != oldPropertyDef.EvaluatedType &&
                     property.EvaluatedType != EvaluatedType.Unknown &&
                     oldPropertyDef.EvaluatedType != EvaluatedType.Unknown)
                {
                    string message = String.Format(
                        LocalizedStrings.GetString("MS_ChangePropertyType"),
                        new object[] { oldPropertyDef.EvaluatedType.ToString(), property.EvaluatedType.ToString() });

                    if (MessageBox.Show(this, message, LocalizedStrings.GetString("Warrning"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return true;
                    }
                }
            }
            #endregion

            // Reached only when every check passed, so the value is false and the dialog is
            // accepted.
            return bRet;
        }

        /// <summary>
        /// Panel events are enabled only while the form is shown. The saved "bounds_calc" text from
        /// the context setup is turned back into a rectangle and applied.
        /// </summary>
        private void ComputedPropertyUI_Load(object sender, EventArgs e)
        {
            expressionEditor.EnableEvents = true;

            Rectangle bounds = FormsUtils.FormBondsFromText(EvaluatorContext.GetSetupKey("bounds_calc"));
            FormsUtils.RestoreBounds(this, bounds);
        }

        private void ComputedPropertyUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The same key as in Load, so the next instance reopens with this size and position.
            string bounds = FormsUtils.FormBondsToText(Bounds);
            EvaluatorContext.SetSetupKey("bounds_calc", bounds);

            expressionEditor.EnableEvents = false;
        }

        /// <summary>
        /// Escape reaches this handler even when a child control has focus, because KeyPreview is
        /// set in InitializeComponent; BeforeClose lets the panel react before the form closes.
        /// </summary>
        private void ComputedPropertyUI_KeyDown(object sender, KeyEventArgs e)
        {
            // The Close window key event handling
            if (e.KeyCode == Keys.Escape)
            {
                expressionEditor.BeforeClose();
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EnforceReleaseResources();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The name panel is docked at the top and the editor fills the rest. KeyPreview lets the
        /// form's KeyDown see Escape, and the Load, FormClosing and KeyDown handlers are wired
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.expressionEditor = new ExpressionEditorPanel();
            this.pnlCreateComputed = new Panel();
            this.txtName = new TextBox();
            this.lblName = new Label();
            this.lblInfo = new Label();
            this.pnlCreateComputed.SuspendLayout();
            this.SuspendLayout();
            // 
            // expressionEditor
            // 
            this.expressionEditor.BackColor = SystemColors.Control;
            this.expressionEditor.Dock = DockStyle.Fill;
            this.expressionEditor.Location = new Point(0, 62);
            this.expressionEditor.Name = "expressionEditor";
            this.expressionEditor.Size = new Size(710, 404);
            this.expressionEditor.TabIndex = 3;
            this.expressionEditor.Text = "ExpressionEditor";
            this.expressionEditor.ButtonClicked += new ExpressionEditorPanel.ButtonClickedEventHandler(this.expressionEditor_ButtonClicked);
            // 
            // pnlCreateComputed
            // 
            this.pnlCreateComputed.Controls.Add(this.txtName);
            this.pnlCreateComputed.Controls.Add(this.lblName);
            this.pnlCreateComputed.Controls.Add(this.lblInfo);
            this.pnlCreateComputed.Dock = DockStyle.Top;
            this.pnlCreateComputed.Location = new Point(0, 0);
            this.pnlCreateComputed.Name = "pnlCreateComputed";
            this.pnlCreateComputed.Size = new Size(710, 62);
            this.pnlCreateComputed.TabIndex = 4;
            // 
            // txtName
            // 
            this.txtName.Location = new Point(69, 36);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(172, 20);
            this.txtName.TabIndex = 2;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(10, 39);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(38, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "Name:";
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new Point(12, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(224, 13);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "";
            // 
            // ComputedPropertyUI
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(710, 466);
            this.Controls.Add(this.expressionEditor);
            this.Controls.Add(this.pnlCreateComputed);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(650, 500);
            this.Name = "ComputedPropertyUI";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Create a Calculation";
            this.FormClosing += new FormClosingEventHandler(this.ComputedPropertyUI_FormClosing);
            this.Load += new EventHandler(this.ComputedPropertyUI_Load);
            this.KeyDown += new KeyEventHandler(this.ComputedPropertyUI_KeyDown);
            this.pnlCreateComputed.ResumeLayout(false);
            this.pnlCreateComputed.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
