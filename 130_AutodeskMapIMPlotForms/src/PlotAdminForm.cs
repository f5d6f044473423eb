/*
 * Admin page that edits the plot settings of the current document's connection: default scale,
 * insertion point, two buffers, and a set of feature classes checked in a tree. On load it asks
 * the factory for a plot connection; if there is none, Save and Reset are disabled and settings
 * are never read. InitializePlotSettingValues fills the boxes while isUIInitialized is false, so
 * the change handlers stay idle, and then validates every box to decide whether Save is enabled.
 * Each text box maps to a validator that stores its verdict in the box's Tag, and Save is enabled
 * only when every Tag is true. Save parses all boxes again before writing, then stores the values
 * and this document's checked feature classes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Plot.Data;

using JetBrains.Annotations;
using TextBox = System.Windows.Forms.TextBox;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Autodesk.Map.IM.Plot.Forms
{
    public class PlotAdminForm : DocumentAdminPage
    {
        #region Private Members

        /// <summary>
        /// Stays null when the factory returns no connection; in that case settings is never
        /// assigned.
        /// </summary>
        private IPlotConnection activePlotConnection;
        /// <summary>
        /// Guards the TextChanged and AfterCheck handlers: it is false while
        /// InitializePlotSettingValues writes the boxes and the tree, so those programmatic changes
        /// neither validate nor toggle Save.
        /// </summary>
        private bool isUIInitialized = false;

        /// <summary>
        /// Assigned once on load from the plot connection; initialization reads it and Save writes
        /// it.
        /// </summary>
        private IPlotSettings settings;

        /// <summary>
        /// Keyed by text box so DoubleValueTextBoxChanged can find the sender's validator; both
        /// insertion point boxes map to ValidateInsertionPoint because X and Y are judged together.
        /// </summary>
        private IDictionary<TextBox, TextBoxValidationDelegate> validationDelegates;

        #endregion

        #region Designer Members

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxInsertionPointY;
        private System.Windows.Forms.TextBox textBoxInsertionPointX;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxDefaultScale;
        private Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView sqlTreeView;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labelBufferUnit2;
        private System.Windows.Forms.Label labelBufferUnit1;
        private System.Windows.Forms.TextBox textBoxBuffer2;
        private System.Windows.Forms.TextBox textBoxBuffer1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonReset;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelPointYUnit;
        private System.Windows.Forms.Label labelPointXUnit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox Plot;
        private System.Windows.Forms.Label lblIslandFeatureClasses;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button ButtonHelp;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ErrorProvider defaultErrorProvider;

        #endregion

        #region Ctr

        public PlotAdminForm()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because the text box fields are null until it runs.
            this.validationDelegates = new Dictionary<TextBox, TextBoxValidationDelegate>()
                                           {
                                               { textBoxDefaultScale, ValidateScale },
                                               { textBoxInsertionPointX, ValidateInsertionPoint },
                                               { textBoxInsertionPointY, ValidateInsertionPoint },
                                               { textBoxBuffer1, ValidateFirstBuffer },
                                               { textBoxBuffer2, ValidateSecondBuffer }
                                           };
        }

        #endregion

        // initialize the plot connection and populate the user interface
        private void PlotAdminFormLoad(object sender, EventArgs e)
        {
            // In the designer there is no document or application to read, so loading stops here.
            if (DesignMode)
                return;
                
            Text = Properties.Resources.AdminPageTitle;
            MenuItemText = Properties.Resources.AdminPageTitleMenuItem;

            PlotConnectionFactory factory = PlotConnectionFactory.Instance;
            // Without a plot connection, settings stays null and the page is left unpopulated;
            // Save and Reset are disabled so no handler reads settings.
            activePlotConnection = factory.CreateConnection(Application, Document.Connection);
            if (activePlotConnection == null)
            {
                buttonSave.Enabled = false;
                buttonReset.Enabled = false;
                return;
            }

            settings = activePlotConnection.Settings;
            // Subscribed only after a connection exists, so the handler never runs on an
            // unpopulated page.
            this.sqlTreeView.AfterCheck += sqlTreeViewAfterCheck;

            InitializePlotSettingValues();
        }

        // initialize plot settings UI and load user settings
        private void InitializePlotSettingValues()
        {
            // reset the initialization flag
            isUIInitialized = false;

            // Save stays off until the full validation at the end of this method decides.
            buttonSave.Enabled = false;
            double tmpDefaultScale = settings.PlotInitialSettings.GetScale();
            double tmpInsertPointX = settings.PlotInitialSettings.GetOriginX();
            double tmpInsertPointY = settings.PlotInitialSettings.GetOriginY();

            // Scale is shown only if it is finite and positive. For example, a stored NaN, which
            // Save writes for an empty box, comes back as an empty box.
            if (!IsValidDoubleValue(tmpDefaultScale) || tmpDefaultScale <= 0.0)
            {
                textBoxDefaultScale.Text = string.Empty;
            }
            else
            {
                // ToString uses the current culture, which matches the CurrentCulture parsing in
                // ReadTextBoxNumberValue.
                textBoxDefaultScale.Text = tmpDefaultScale.ToString();
            }

            // The origin has no sign limit; only NaN or infinity leave the box empty.
            if (!IsValidDoubleValue(tmpInsertPointX))
            {
                textBoxInsertionPointX.Text = string.Empty;
            }
            else
            {
                textBoxInsertionPointX.Text = tmpInsertPointX.ToString();
            }

            if (!IsValidDoubleValue(tmpInsertPointY))
            {
                textBoxInsertionPointY.Text = string.Empty;
            }
            else
            {
                textBoxInsertionPointY.Text = tmpInsertPointY.ToString();
            }

            double tempbuffer1 = settings.IslandMapSettings.GetBuffer(1);
            // A negative or non-finite buffer is shown as "0", whereas scale and origin are shown
            // empty.
            if (!IsValidDoubleValue(tempbuffer1) || tempbuffer1 < 0.0)
            {
                textBoxBuffer1.Text = "0";
            }
            else
            {
                textBoxBuffer1.Text = tempbuffer1.ToString();
            }

            double buffer2 = settings.IslandMapSettings.GetBuffer(2);
            if (!IsValidDoubleValue(buffer2) || buffer2 < 0.0)
            {
                textBoxBuffer2.Text = "0";
            }
            else
            {
                textBoxBuffer2.Text = buffer2.ToString();
            }

            /* Apply unit settings. */
            
            // First buffer unit
            MeasuringUnit uofDistance = Document.Connection.GetUnit(MeasuringUnitType.Length);
            // All four unit labels use the connection's length unit symbol, so buffers and
            // insertion point share one distance unit.
            UnitDefinition unitDefDistance = UnitDefinitions.UnitDef(uofDistance);
            // The caption resource is a format pattern that receives the length unit's default
            // symbol.
            string lblUnitdefText = String.Format(Properties.Resources.Text_UnitCaption, unitDefDistance.DefaultSymbol);
            labelBufferUnit1.Text = lblUnitdefText;
            // Second buffer unit
            labelBufferUnit2.Text = lblUnitdefText;

            // Insert point X unit
            labelPointXUnit.Text = lblUnitdefText;
            // Insert point Y unit
            labelPointYUnit.Text = lblUnitdefText;

            this.sqlTreeView.Document = Document;

            // The definition stored under key 901L is added only if the tree does not already hold
            // it, so repeated resets do not add it twice.
            TreeDefinition definition = Document.Connection.TreeExplorer.Definitions[901L];
            if (definition != null && !this.sqlTreeView.Definitions.Contains(definition))
                this.sqlTreeView.Definitions.Add(definition);

            // Refresh source tree
            this.sqlTreeView.RefreshTree();

            // The map is indexed by document; a null or empty collection leaves every node as the
            // refreshed tree set it.
            ICollection<FeatureClass> featureClasses = settings.IslandMapSettings.FeatureClasses[Document];
            if (featureClasses != null && featureClasses.Count > 0)
            {
                SetCheckedTreeNodes(sqlTreeView.RootNode, featureClasses);
            }

            // initialization is complete
            isUIInitialized = true;
            // Runs every validator so each box's Tag and error icon reflect the loaded values.
            // Without this, AllControlsValidated would read stale or null Tags and keep Save off
            // after the user edits a box.
            buttonSave.Enabled = ValidateUiControls();
        }

        // Set checked featureClass and its ascendant tree nodes
        private void SetCheckedTreeNodes(TreeNode parent, ICollection<FeatureClass> featureclasses)
        {
            // A null parent means the walk starts at the tree's top-level nodes.
            TreeNodeCollection nodes = parent == null ? sqlTreeView.Nodes : parent.Nodes;
            foreach (TreeNode node in nodes)
            {
                TreeItem item = sqlTreeView.GetTreeItem(node);
                FeatureClass fc = item.FeatureClass;

                if (fc != null && featureclasses.Contains(fc))
                {
                    node.Checked = true;
                    // check its all ascendant tree nodes
                    TreeNode temp = node.Parent;
                    // The climb stops at the first ancestor that is already checked.
                    while (temp != null && !temp.Checked)
                    {
                        temp.Checked = true;
                        temp = temp.Parent;
                    }
                }

                // Recurses into every node, checked or not, so matching classes are found at any
                // depth.
                SetCheckedTreeNodes(node, featureclasses);
            }
        }

        /// <summary>
        /// Depth-first walk that adds the feature class of each checked node. Checked nodes without
        /// a feature class add nothing, but their children are still visited.
        /// </summary>
        private void GetCheckedTreeNodes(TreeNode parent, ref List<FeatureClass> checkedFeatureClasses)
        {
            TreeNodeCollection nodes = parent == null ? this.sqlTreeView.Nodes : parent.Nodes;

            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                {
                    TreeItem item = this.sqlTreeView.GetTreeItem(node);
                    FeatureClass fc = item.FeatureClass;
                    if (fc != null)
                    {
                        checkedFeatureClasses.Add(fc);
                    }
                }

                GetCheckedTreeNodes(node, ref checkedFeatureClasses);
            }
        }

        /// <summary>
        /// Returns one of three results: null for empty text, NaN for text that does not parse,
        /// otherwise the number. NumberStyles.Number accepts a sign and group separators, so
        /// "1,000" parses to 1000 under a culture that uses a comma as the group separator. Callers
        /// treat null as not set and NaN as invalid.
        /// </summary>
        private double? ReadTextBoxNumberValue([NotNull] TextBox textBox)
        {
            if (textBox == null) 
                throw new ArgumentNullException("textBox");
            string text = textBox.Text;

            if (!string.IsNullOrEmpty(text))
            {
                double result;
                if (double.TryParse(text, NumberStyles.Number, 
                    CultureInfo.CurrentCulture, out result))
                {
                    return result;    
                }
                return double.NaN;
            }
            return null;
        }

        /// <summary>
        /// Repeats the validators' rules without touching error icons or Tags, and returns false at
        /// the first violation. Empty boxes pass. If either origin box is filled, both must be
        /// finite: X "5" with Y empty gives insertY null, IsValidDoubleValue(null) is false, and
        /// the check is rejected.
        /// </summary>
        private bool GetUiValues(out double? scale, out double? insertX, out double? insertY, out double? firstBuffer, out double? secondBuffer)
        {
            scale = ReadTextBoxNumberValue(textBoxDefaultScale);
            insertX = ReadTextBoxNumberValue(textBoxInsertionPointX);
            insertY = ReadTextBoxNumberValue(textBoxInsertionPointY);
            firstBuffer = ReadTextBoxNumberValue(textBoxBuffer1);
            secondBuffer = ReadTextBoxNumberValue(textBoxBuffer2);

            // The nullable comparison is lifted; HasValue was already checked, so scale <= 0.0
            // compares the real value.
            if (scale.HasValue && (!IsValidDoubleValue(scale) || scale <= 0.0))
                return false;

            if ((insertX.HasValue || insertY.HasValue) && !(IsValidDoubleValue(insertX) && IsValidDoubleValue(insertY)))
                return false;

            if (firstBuffer.HasValue && (!IsValidDoubleValue(firstBuffer) || firstBuffer < 0.0))                
                return false;

            if (secondBuffer.HasValue && (!IsValidDoubleValue(secondBuffer) || secondBuffer < 0.0))
                return false;

            return true;
        }

        // Validate user input values and show the error message using ErrorProvider
        private bool ValidateUiControls()
        {
            // Uses &= rather than && so every validator runs and every box gets its Tag and error
            // icon, even after a failure. ValidateInsertionPoint runs twice because two keys map
            // to it.
            bool isValid = true;
            foreach (TextBoxValidationDelegate demoDelegate in this.validationDelegates.Values)
            {
                isValid &= demoDelegate.Invoke();
            }

            return isValid;
        }

        // validates insertion point
        private bool ValidateInsertionPoint()
        {
            double? x = ReadTextBoxNumberValue(textBoxInsertionPointX);
            double? y = ReadTextBoxNumberValue(textBoxInsertionPointY);

            bool xIsEmpty = !x.HasValue;
            bool yIsEmpty = !y.HasValue;

            bool valid1 = xIsEmpty || IsValidDoubleValue(x.Value);
            bool valid2 = yIsEmpty || IsValidDoubleValue(y.Value);

            // True when both boxes are empty or both are filled; false when exactly one is filled.
            bool valid3 = !(xIsEmpty ^ yIsEmpty);

            // With exactly one box filled, both Tags become false but no error message is set, and
            // the result is false.
            if (!valid3)
            {
                // if not valid, set tag of both controls to false
                textBoxInsertionPointX.SetControlValidated(false);
                textBoxInsertionPointY.SetControlValidated(false);
                return false;
            }
            else
            {
                // x.Value and y.Value above are read only when the box is not empty, because the
                // || short-circuits. Here unparseable text yields NaN, which makes valid1 or
                // valid2 false, and both boxes get the message.
                string error = (valid1 && valid2 && valid3) ? (string.Empty) : (Properties.Resources.Msg_InvalidInsertPointValue);
                bool result = textBoxInsertionPointX.SetError(defaultErrorProvider, error);
                result &= textBoxInsertionPointY.SetError(defaultErrorProvider, error);
                return result;
            }
        }

        // validates default scale 
        private bool ValidateScale()
        {
            double? scale = ReadTextBoxNumberValue(textBoxDefaultScale);
            string error;
            // check default scale
            error = (!scale.HasValue || (IsValidDoubleValue(scale.Value) && scale > 0.0))
                ? (string.Empty)
                : (Properties.Resources.Msg_InvalidDefaultScale);
            // An empty box is accepted. Otherwise the scale must be finite and above zero, so "0"
            // or "-2" gets the message and a false Tag.
            return textBoxDefaultScale.SetError(defaultErrorProvider, error);
        }

        // validates buffer1
        private bool ValidateFirstBuffer()
        {
            double? firstBuffer = ReadTextBoxNumberValue(textBoxBuffer1);
            string error;

            // check buffer1
            error = (!firstBuffer.HasValue || (IsValidDoubleValue(firstBuffer.Value) && firstBuffer >= 0.0))
                ? (string.Empty)
                : (Properties.Resources.Msg_InvalidBuffer);
            // Unlike scale, a buffer of exactly 0 is accepted; only a negative or non-finite value
            // is rejected.
            return textBoxBuffer1.SetError(defaultErrorProvider, error);
        }

        // validates buffer 2
        private bool ValidateSecondBuffer()
        {
            double? secondBuffer = ReadTextBoxNumberValue(textBoxBuffer2);
            string error;

            // check buffer2
            error = (!secondBuffer.HasValue || (IsValidDoubleValue(secondBuffer.Value) && secondBuffer >= 0.0))
                ? (string.Empty)
                : (Properties.Resources.Msg_InvalidBuffer);
            // Same rule as the first buffer, applied to the second box.
            return textBoxBuffer2.SetError(defaultErrorProvider, error);
        }

        /// <summary>
        /// Treats null as invalid, so callers that allow an empty box test HasValue first.
        /// </summary>
        private bool IsValidDoubleValue(double? doubleValue)
        {
            return doubleValue.HasValue && IsValidDoubleValue(doubleValue.Value);
        }

        private bool IsValidDoubleValue(double doubleValue)
        {
            return !double.IsNaN(doubleValue) && !double.IsInfinity(doubleValue);
        }

        /// <summary>
        /// Reads only the stored Tags and runs no validator, so the result reflects each box's most
        /// recent validation.
        /// </summary>
        private bool AllControlsValidated()
        {
            return textBoxDefaultScale.IsControlValueValidated()
                   && textBoxInsertionPointX.IsControlValueValidated()
                   && textBoxInsertionPointY.IsControlValueValidated()
                   && textBoxBuffer1.IsControlValueValidated()
                   && textBoxBuffer2.IsControlValueValidated();
        }

        #region UI Event Handlers

        // This event handler is called by all double-valued textboxes
        private void DoubleValueTextBoxChanged(object sender, EventArgs e)
        {
            // disable save button while typing
            buttonSave.Enabled = false;
            
            // validate the textbox

            if (!isUIInitialized)
                return;

            TextBox textBox = sender as TextBox;

            TextBoxValidationDelegate validationDelegate;

            // A sender that is not one of the mapped boxes leaves Save disabled by the line above.
            if (textBox == null || !this.validationDelegates.TryGetValue(textBox, out validationDelegate))
                return;
            
            // Validates only the edited box, then requires every other box's Tag from its last
            // validation. For example, typing "-1" into buffer 1 sets its Tag false, and Save
            // stays off until the value is corrected.
            buttonSave.Enabled = validationDelegate.Invoke() && AllControlsValidated();
        }

        // resets all user input to the last used or default values.
        private void buttonResetClick(object sender, EventArgs e)
        {
            // Reloads every field from settings, which discards unsaved edits, and then
            // revalidates.
            this.InitializePlotSettingValues();
        }
        
        // saving user input to the plot settings
        private void buttonSaveClick(object sender, EventArgs e)
        {
            double? scale, insertX, insertY, firstBuffer, secondBuffer;
            // Parses the boxes again instead of trusting the Tags, so values reach settings only
            // if they pass here.
            bool valid = GetUiValues(out scale, out insertX, out insertY, out firstBuffer, out secondBuffer);

            buttonSave.Enabled = valid;
            if (!valid)
            {
                // Validation is run on failure only to show the error icons on the offending
                // boxes.
                ValidateUiControls();
                return;
            }

            // Scale
            this.settings.PlotInitialSettings.SetScale(scale.HasValue ? scale.Value : double.NaN);

            // insertion point
            this.settings.PlotInitialSettings.SetOriginX(insertX.HasValue ? insertX.Value : double.NaN);
            // An empty origin or scale is stored as NaN, which InitializePlotSettingValues turns
            // back into an empty box.
            this.settings.PlotInitialSettings.SetOriginY(insertY.HasValue ? insertY.Value : double.NaN);

            // buffers
            this.settings.IslandMapSettings.SetBuffer(1, firstBuffer.HasValue ? firstBuffer.Value : 0.0);
            // An empty buffer is stored as 0.0, which is displayed as "0" on the next load.
            this.settings.IslandMapSettings.SetBuffer(2, secondBuffer.HasValue ? secondBuffer.Value : 0.0);

            List<FeatureClass> checkedClasses = new List<FeatureClass>();
            // If RootNode is null, the walk starts at the tree's top-level nodes.
            GetCheckedTreeNodes(this.sqlTreeView.RootNode, ref checkedClasses);

            var featureClasses = new Dictionary<Document, ICollection<FeatureClass>>
                                     {
                                         { Document, checkedClasses } 
                                     };

            // Assigns a new map that holds a single entry, for this document only.
            this.settings.IslandMapSettings.FeatureClasses = featureClasses;
            // Save stays off until the next edit or tree check.
            buttonSave.Enabled = false;
        }

        // Determines whether any features are selected
        private void sqlTreeViewAfterCheck(object sender, TreeViewEventArgs e)
        {
            //Enable save button if there are selected features
            if (!isUIInitialized)
                return;

            // Once Save is enabled, this handler never disables it.
            if (buttonSave.Enabled)
                return;

            // Checking or unchecking any node that has a feature class enables Save without
            // running the text validators; buttonSaveClick checks the text values again before
            // writing.
            TreeItem item = sqlTreeView.GetTreeItem(e.Node);
            FeatureClass fc = item.FeatureClass;
            if (fc != null)
                buttonSave.Enabled = true;
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic named by the resource string for this page.
            this.Application.ShowHelp(Properties.Resources.help_PlotAdminPage);
        }


        #endregion

        /// <summary>
        /// Gets a value indicating whether the plugin is available or not.
        /// </summary>
        /// <value>
        /// True if the connection of the selected document runs in enterprise mode; else false.
        /// </value>
        public override bool IsPlugInAvailable
        {
            get
            {
                return Document.Connection.EnterpriseMode;
            }
        }

        /// <summary>
        /// Builds the layout. The five numeric boxes raise TextChanged into
        /// DoubleValueTextBoxChanged. The tree shows checkboxes with CheckParentsChildren on, and
        /// the error provider is bound to this page.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlotAdminForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelPointYUnit = new System.Windows.Forms.Label();
            this.labelPointXUnit = new System.Windows.Forms.Label();
            this.textBoxInsertionPointY = new System.Windows.Forms.TextBox();
            this.textBoxInsertionPointX = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxDefaultScale = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.sqlTreeView = new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblIslandFeatureClasses = new System.Windows.Forms.Label();
            this.labelBufferUnit2 = new System.Windows.Forms.Label();
            this.labelBufferUnit1 = new System.Windows.Forms.Label();
            this.textBoxBuffer2 = new System.Windows.Forms.TextBox();
            this.textBoxBuffer1 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.Plot = new System.Windows.Forms.GroupBox();
            this.ButtonHelp = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.defaultErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.Plot.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.defaultErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.labelPointYUnit);
            this.groupBox1.Controls.Add(this.labelPointXUnit);
            this.groupBox1.Controls.Add(this.textBoxInsertionPointY);
            this.groupBox1.Controls.Add(this.textBoxInsertionPointX);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textBoxDefaultScale);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // labelPointYUnit
            // 
            resources.ApplyResources(this.labelPointYUnit, "labelPointYUnit");
            this.labelPointYUnit.Name = "labelPointYUnit";
            // 
            // labelPointXUnit
            // 
            resources.ApplyResources(this.labelPointXUnit, "labelPointXUnit");
            this.labelPointXUnit.Name = "labelPointXUnit";
            // 
            // textBoxInsertionPointY
            // 
            resources.ApplyResources(this.textBoxInsertionPointY, "textBoxInsertionPointY");
            this.textBoxInsertionPointY.Name = "textBoxInsertionPointY";
            this.textBoxInsertionPointY.TextChanged += new System.EventHandler(this.DoubleValueTextBoxChanged);
            // 
            // textBoxInsertionPointX
            // 
            resources.ApplyResources(this.textBoxInsertionPointX, "textBoxInsertionPointX");
            this.textBoxInsertionPointX.Name = "textBoxInsertionPointX";
            this.textBoxInsertionPointX.TextChanged += new System.EventHandler(this.DoubleValueTextBoxChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxDefaultScale
            // 
            resources.ApplyResources(this.textBoxDefaultScale, "textBoxDefaultScale");
            this.textBoxDefaultScale.Name = "textBoxDefaultScale";
            this.textBoxDefaultScale.TextChanged += new System.EventHandler(this.DoubleValueTextBoxChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // sqlTreeView
            // 
            this.sqlTreeView.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.sqlTreeView, "sqlTreeView");
            this.sqlTreeView.Application = null;
            this.sqlTreeView.CheckBoxes = true;
            this.sqlTreeView.CheckParentsChildren = true;
            this.sqlTreeView.Connection = null;
            this.sqlTreeView.Document = null;
            this.sqlTreeView.MinimumSize = new System.Drawing.Size(100, 100);
            this.sqlTreeView.Name = "sqlTreeView";
            this.sqlTreeView.ReloadMetaTablesBeforeRefresh = false;
            this.sqlTreeView.SelectedGroup = null;
            this.sqlTreeView.SelectedTreeItem = null;
            this.sqlTreeView.ShowDefaultContextMenu = false;
            this.sqlTreeView.ShowDefaultSearchMenu = true;
            this.sqlTreeView.ShowWhereClauses = false;
            this.sqlTreeView.UserRelevant = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.lblIslandFeatureClasses);
            this.groupBox2.Controls.Add(this.labelBufferUnit2);
            this.groupBox2.Controls.Add(this.labelBufferUnit1);
            this.groupBox2.Controls.Add(this.textBoxBuffer2);
            this.groupBox2.Controls.Add(this.textBoxBuffer1);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.sqlTreeView);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lblIslandFeatureClasses
            // 
            resources.ApplyResources(this.lblIslandFeatureClasses, "lblIslandFeatureClasses");
            this.lblIslandFeatureClasses.Name = "lblIslandFeatureClasses";
            // 
            // labelBufferUnit2
            // 
            resources.ApplyResources(this.labelBufferUnit2, "labelBufferUnit2");
            this.labelBufferUnit2.Name = "labelBufferUnit2";
            // 
            // labelBufferUnit1
            // 
            resources.ApplyResources(this.labelBufferUnit1, "labelBufferUnit1");
            this.labelBufferUnit1.Name = "labelBufferUnit1";
            // 
            // textBoxBuffer2
            // 
            resources.ApplyResources(this.textBoxBuffer2, "textBoxBuffer2");
            this.textBoxBuffer2.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxBuffer2.Name = "textBoxBuffer2";
            this.textBoxBuffer2.TextChanged += new System.EventHandler(this.DoubleValueTextBoxChanged);
            // 
            // textBoxBuffer1
            // 
            resources.ApplyResources(this.textBoxBuffer1, "textBoxBuffer1");
            this.textBoxBuffer1.Name = "textBoxBuffer1";
            this.textBoxBuffer1.TextChanged += new System.EventHandler(this.DoubleValueTextBoxChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSaveClick);
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonResetClick);
            // 
            // Plot
            // 
            resources.ApplyResources(this.Plot, "Plot");
            this.Plot.Controls.Add(this.ButtonHelp);
            this.Plot.Controls.Add(this.label7);
            this.Plot.Controls.Add(this.groupBox2);
            this.Plot.Controls.Add(this.buttonReset);
            this.Plot.Controls.Add(this.groupBox1);
            this.Plot.Controls.Add(this.buttonSave);
            this.Plot.Name = "Plot";
            this.Plot.TabStop = false;
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            this.ButtonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.defaultErrorProvider.ContainerControl = this;
            // 
            // PlotAdminForm
            // 
            this.Controls.Add(this.Plot);
            this.MinimumSize = new System.Drawing.Size(515, 515);
            this.Name = "PlotAdminForm";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.PlotAdminFormLoad);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.Plot.ResumeLayout(false);
            this.Plot.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.defaultErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
