/*
 * Edits the first grid scale range of a raster layer: minimum and maximum scale, rebuild factor,
 * and two explicit colors kept in color rules 0 and 1. Changes go to the model only as
 * SetPropertyCommand objects through the CommandHandler. The two text boxes are registered with
 * the handler together with parsing converters, while the combo boxes add commands from their own
 * change handlers. The Layer setter must run before the user edits anything, because it looks up
 * the handler, fills in missing model parts and subscribes to ModelChanged. ModelChanged then
 * pushes model values back into the controls through UpdateUI.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

using Autodesk.Gis.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    [System.ComponentModel.ToolboxItem(false)]
    public class RasterStyleEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Property names on GridScaleRange and GridColor that the commands set; they match the
        /// properties UpdateUI reads.
        /// </summary>
        const string PROP_MINSCALE = "MinScale";
        const string PROP_MAXSCALE = "MaxScale";
        const string PROP_EXPLICIT = "ExplicitColor";
        const string PROP_REBUILD = "RebuildFactor";

        private System.Windows.Forms.GroupBox rasterScaleRangeBox;
        private System.Windows.Forms.TextBox rasterFromTextBox;
        private System.Windows.Forms.TextBox rebuildTextBox;
        private System.Windows.Forms.Label rasterToLabel;
        private System.Windows.Forms.Label rasterFromLabel;
        private System.Windows.Forms.Label rebuildLabel;
        private System.Windows.Forms.GroupBox bitonalGroupBox;
        private ColorComboBox backgroundComboBox;
        private ColorComboBox foregroundComboBox;
        private System.Windows.Forms.Label bitonalBackgroundLabel;
        private System.Windows.Forms.Label bitonalForegroundLabel;
        private InfinityComboBox rasterToComboBox;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.ComponentModel.IContainer components;

        GridLayerDefinition layer = null;
        string currentFeatureClass = "";
        /// <summary>
        /// Always the first entry of layer.GridScaleRanges; any other ranges are not edited here.
        /// </summary>
        GridScaleRange scaleRange = null;
        /// <summary>
        /// Color of rule 0, shown as the foreground; explicitColor1 is rule 1, shown as the
        /// background.
        /// </summary>
        GridColor explicitColor0 = null;
        GridColor explicitColor1 = null;
        CommandHandler commandHandler = null;
        /// <summary>
        /// Cleared while the Layer setter fills the controls, so the programmatic changes do not
        /// add commands.
        /// </summary>
        bool reactToChanges = true;

        public RasterStyleEditor()
        {
            this.InitializeComponent();
            this.rasterToComboBox.Infinity = 1000000000000;
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        public GridLayerDefinition Layer
        {
            set
            {
                if (commandHandler == null)
                    commandHandler = Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this);

                // Removes the previous range's subscription and text box registrations before
                // switching, so edits do not keep going to the old layer.
                if (layer != null)
                {
                    scaleRange.ModelChanged -= new System.EventHandler(this.ModelChanged);
                    commandHandler.DeregisterControl(this.rasterFromTextBox);
                    commandHandler.DeregisterControl(this.rebuildTextBox);
                }
                layer = value;
                currentFeatureClass = layer.FeatureName;

                // Creates any missing parts so later code can index without checks: at least one
                // scale range, a color style, and two rules that each have a color.
                if (layer.GridScaleRanges.Count == 0)
                    layer.GridScaleRanges.Add(new GridScaleRange());
                scaleRange = layer.GridScaleRanges[0];

                if (scaleRange.ColorStyle == null)
                    scaleRange.ColorStyle = new GridColorStylization();
                // A rule is added only when the count equals i. With 0 rules, both passes add one.
                // With 1 rule, only the second pass adds. With 2 or more rules, nothing is added.
                for (int i = 0; i < 2; ++i)
                {
                    if (scaleRange.ColorStyle.ColorRules.Count == i)
                        scaleRange.ColorStyle.ColorRules.Add(new GridColorRule());
                    GridColorRule rule = scaleRange.ColorStyle.ColorRules[i];
                    if (rule.Color == null)
                        rule.Color = new GridColor();
                }
                explicitColor0 = scaleRange.ColorStyle.ColorRules[0].Color;
                explicitColor1 = scaleRange.ColorStyle.ColorRules[1].Color;

                if (layer != null)
                {
                    scaleRange.ModelChanged += new System.EventHandler(this.ModelChanged);
                    commandHandler.RegisterTextBoxControl(this.rasterFromTextBox, new SetPropertyCommand(scaleRange, PROP_MINSCALE, LocalizedStrings.GetString("RasterStyleEditor.MinScaleRangeChange")),
                        new CommandHandler.TextBoxConverter(this.ParseDouble));
                    commandHandler.RegisterTextBoxControl(this.rebuildTextBox, new SetPropertyCommand(scaleRange, PROP_REBUILD, LocalizedStrings.GetString("RasterStyleEditor.RebuildFactorChange")),
                        new CommandHandler.TextBoxConverter(this.ParseRebuildValue));
                }

                // Writing model values into the combos raises their change handlers; the flag
                // stops those handlers from adding commands that would only echo the loaded
                // values.
                reactToChanges = false;
                UpdateUI();
                reactToChanges = true;
            }
        }

        //End editing any items that may be in edit mode
        public void EndEditing()
        {
            this.rasterToComboBox.EndEditing();
        }

        /// <summary>
        /// True while the "to" combo has focus, set by its Enter and Leave handlers.
        /// </summary>
        public bool IsEditingItem
        {
            get
            {
                return editingRasterTo;
            }
        }

        bool editingRasterTo = false;

        /// <summary>
        /// Unlike the Layer setter, this path leaves reactToChanges set, so during a refresh the
        /// combo handlers are guarded only by commandHandler.Executing.
        /// </summary>
        private void ModelChanged(object source, EventArgs e)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            rasterFromTextBox.Text = scaleRange.MinScale.ToString(NumberFormatInfo.CurrentInfo);
            rasterToComboBox.Value = scaleRange.MaxScale;
            rebuildTextBox.Text = scaleRange.RebuildFactor.ToString(NumberFormatInfo.CurrentInfo);
            foregroundComboBox.Color = Conversion.StringToColor(explicitColor0.ExplicitColor);
            backgroundComboBox.Color = Conversion.StringToColor(explicitColor1.ExplicitColor);

            // Checks run in order and the first match wins, and every message is attached to the
            // "from" box. A minimum of -1 reports the from error whatever the maximum is. A
            // maximum of 0 reports the to error. A minimum of 5000 with a maximum of 1000 reports
            // the backwards error.
            if (scaleRange.MinScale < 0.0)
                this.errorProvider.SetError(rasterFromTextBox, LocalizedStrings.GetString("RasterStyleEditor.ScaleRangeFromError"));
            else if (scaleRange.MaxScale <= 0.0)
                this.errorProvider.SetError(rasterFromTextBox, LocalizedStrings.GetString("RasterStyleEditor.ScaleRangeToError"));
            else if (scaleRange.MinScale >= scaleRange.MaxScale)
                this.errorProvider.SetError(rasterFromTextBox, LocalizedStrings.GetString("RasterStyleEditor.ScaleRangeBackwardsError"));
            else
                this.errorProvider.SetError(rasterFromTextBox, null);
        }

        /// <summary>
        /// Converter for the minimum scale. Null or empty text yields 0.0, and text that is not a
        /// number in the current culture throws, which rejects the input.
        /// </summary>
        private object ParseDouble(string text)
        {
            double val = 0.0;
            if (text != null && text.Length > 0 && !double.TryParse(text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out val))
                throw new System.Exception();
            return val;
        }

        /// <summary>
        /// Converter for the rebuild factor, which must be an integer from 0 to 100 inclusive. For
        /// example, "150" parses to 150, fails the range test, shows the warning and rethrows.
        /// Empty text yields 0 with no message.
        /// </summary>
        private object ParseRebuildValue(string text)
        {
            int val = 0;
            if (text != null && text.Length > 0)
            {
                try
                {
                    val = Conversion.LocaleSpecificStringToInteger(text);
                    if (val < 0 || val > 100)
                        throw new System.Exception();
                }
                catch (System.Exception e)
                {
                    String msg = String.Format(LocalizedStrings.GetString("TextBox.InvalidNumberMessage"), text);
                    MessageBox.Show(this, msg, LocalizedStrings.GetString("TextBox.InvalidNumberTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    throw e;
                }
            }
            return val;
        }

        /// <summary>
        /// Undoes the model subscription made in the Layer setter so the disposed control no longer
        /// receives model updates.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                if (layer != null)
                {
                    scaleRange.ModelChanged -= new System.EventHandler(this.ModelChanged);
                    commandHandler.DeregisterControl(this.rasterFromTextBox);
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RasterStyleEditor));
            this.rasterScaleRangeBox = new System.Windows.Forms.GroupBox();
            this.rasterToComboBox = new InfinityComboBox();
            this.rasterFromTextBox = new System.Windows.Forms.TextBox();
            this.rasterToLabel = new System.Windows.Forms.Label();
            this.rasterFromLabel = new System.Windows.Forms.Label();
            this.rebuildLabel = new System.Windows.Forms.Label();
            this.bitonalGroupBox = new System.Windows.Forms.GroupBox();
            this.backgroundComboBox = new ColorComboBox();
            this.foregroundComboBox = new ColorComboBox();
            this.bitonalBackgroundLabel = new System.Windows.Forms.Label();
            this.bitonalForegroundLabel = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.rebuildTextBox = new System.Windows.Forms.TextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.rasterScaleRangeBox.SuspendLayout();
            this.bitonalGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // rasterScaleRangeBox
            // 
            resources.ApplyResources(this.rasterScaleRangeBox, "rasterScaleRangeBox");
            this.rasterScaleRangeBox.Controls.Add(this.rasterToComboBox);
            this.rasterScaleRangeBox.Controls.Add(this.rasterFromTextBox);
            this.rasterScaleRangeBox.Controls.Add(this.rasterToLabel);
            this.rasterScaleRangeBox.Controls.Add(this.rasterFromLabel);
            this.rasterScaleRangeBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rasterScaleRangeBox.Name = "rasterScaleRangeBox";
            this.helpProvider.SetShowHelp(this.rasterScaleRangeBox, ((bool)(resources.GetObject("rasterScaleRangeBox.ShowHelp"))));
            this.rasterScaleRangeBox.TabStop = false;
            // 
            // rasterToComboBox
            // 
            resources.ApplyResources(this.rasterToComboBox, "rasterToComboBox");
            this.rasterToComboBox.Name = "rasterToComboBox";
            this.helpProvider.SetShowHelp(this.rasterToComboBox, ((bool)(resources.GetObject("rasterToComboBox.ShowHelp"))));
            this.rasterToComboBox.Leave += new System.EventHandler(this.rasterToComboBox_Leave);
            this.rasterToComboBox.Enter += new System.EventHandler(this.rasterToComboBox_Enter);
            this.rasterToComboBox.ValueChanged += new System.EventHandler(this.rasterToComboBox_ValueChanged);
            // 
            // rasterFromTextBox
            // 
            resources.ApplyResources(this.rasterFromTextBox, "rasterFromTextBox");
            this.rasterFromTextBox.Name = "rasterFromTextBox";
            this.helpProvider.SetShowHelp(this.rasterFromTextBox, ((bool)(resources.GetObject("rasterFromTextBox.ShowHelp"))));
            // 
            // rasterToLabel
            // 
            resources.ApplyResources(this.rasterToLabel, "rasterToLabel");
            this.rasterToLabel.Name = "rasterToLabel";
            this.helpProvider.SetShowHelp(this.rasterToLabel, ((bool)(resources.GetObject("rasterToLabel.ShowHelp"))));
            // 
            // rasterFromLabel
            // 
            resources.ApplyResources(this.rasterFromLabel, "rasterFromLabel");
            this.rasterFromLabel.Name = "rasterFromLabel";
            this.helpProvider.SetShowHelp(this.rasterFromLabel, ((bool)(resources.GetObject("rasterFromLabel.ShowHelp"))));
            // 
            // rebuildLabel
            // 
            resources.ApplyResources(this.rebuildLabel, "rebuildLabel");
            this.rebuildLabel.Name = "rebuildLabel";
            this.helpProvider.SetShowHelp(this.rebuildLabel, ((bool)(resources.GetObject("rebuildLabel.ShowHelp"))));
            // 
            // bitonalGroupBox
            // 
            resources.ApplyResources(this.bitonalGroupBox, "bitonalGroupBox");
            this.bitonalGroupBox.Controls.Add(this.backgroundComboBox);
            this.bitonalGroupBox.Controls.Add(this.foregroundComboBox);
            this.bitonalGroupBox.Controls.Add(this.bitonalBackgroundLabel);
            this.bitonalGroupBox.Controls.Add(this.bitonalForegroundLabel);
            this.bitonalGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.bitonalGroupBox.Name = "bitonalGroupBox";
            this.helpProvider.SetShowHelp(this.bitonalGroupBox, ((bool)(resources.GetObject("bitonalGroupBox.ShowHelp"))));
            this.bitonalGroupBox.TabStop = false;
            // 
            // backgroundComboBox
            // 
            this.backgroundComboBox.Color = System.Drawing.Color.Empty;
            resources.ApplyResources(this.backgroundComboBox, "backgroundComboBox");
            this.backgroundComboBox.Name = "backgroundComboBox";
            this.backgroundComboBox.ShowDefault = true;
            this.helpProvider.SetShowHelp(this.backgroundComboBox, ((bool)(resources.GetObject("backgroundComboBox.ShowHelp"))));
            this.backgroundComboBox.ShowTransparent = true;
            this.backgroundComboBox.Tooltip = "";
            this.backgroundComboBox.SelectedIndexChanged += new System.EventHandler(this.backgroundComboBox_IndexChanged);
            // 
            // foregroundComboBox
            // 
            this.foregroundComboBox.Color = System.Drawing.Color.Empty;
            resources.ApplyResources(this.foregroundComboBox, "foregroundComboBox");
            this.foregroundComboBox.Name = "foregroundComboBox";
            this.foregroundComboBox.ShowDefault = true;
            this.helpProvider.SetShowHelp(this.foregroundComboBox, ((bool)(resources.GetObject("foregroundComboBox.ShowHelp"))));
            this.foregroundComboBox.ShowTransparent = true;
            this.foregroundComboBox.Tooltip = "";
            this.foregroundComboBox.SelectedIndexChanged += new System.EventHandler(this.foregroundComboBox_IndexChanged);
            // 
            // bitonalBackgroundLabel
            // 
            resources.ApplyResources(this.bitonalBackgroundLabel, "bitonalBackgroundLabel");
            this.bitonalBackgroundLabel.Name = "bitonalBackgroundLabel";
            this.helpProvider.SetShowHelp(this.bitonalBackgroundLabel, ((bool)(resources.GetObject("bitonalBackgroundLabel.ShowHelp"))));
            // 
            // bitonalForegroundLabel
            // 
            resources.ApplyResources(this.bitonalForegroundLabel, "bitonalForegroundLabel");
            this.bitonalForegroundLabel.Name = "bitonalForegroundLabel";
            this.helpProvider.SetShowHelp(this.bitonalForegroundLabel, ((bool)(resources.GetObject("bitonalForegroundLabel.ShowHelp"))));
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // rebuildTextBox
            // 
            resources.ApplyResources(this.rebuildTextBox, "rebuildTextBox");
            this.rebuildTextBox.Name = "rebuildTextBox";
            this.helpProvider.SetShowHelp(this.rebuildTextBox, ((bool)(resources.GetObject("rebuildTextBox.ShowHelp"))));
            // 
            // RasterStyleEditor
            // 
            this.Controls.Add(this.rebuildTextBox);
            this.Controls.Add(this.rasterScaleRangeBox);
            this.Controls.Add(this.rebuildLabel);
            this.Controls.Add(this.bitonalGroupBox);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "RasterStyleEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.rasterScaleRangeBox.ResumeLayout(false);
            this.rasterScaleRangeBox.PerformLayout();
            this.bitonalGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Writes the foreground color into rule 0 as a string. No command is added while a command
        /// is executing or while the Layer setter loads values.
        /// </summary>
        private void foregroundComboBox_IndexChanged(object sender, EventArgs e)
        {
            if (!commandHandler.Executing && reactToChanges)
                commandHandler.AddCommand(new SetPropertyCommand(explicitColor0, PROP_EXPLICIT, Conversion.ColorToString(foregroundComboBox.Color), LocalizedStrings.GetString("RasterStyleEditor.ForegroundColorChange")));
        }

        /// <summary>
        /// Same as the foreground handler, but writes rule 1.
        /// </summary>
        private void backgroundComboBox_IndexChanged(object sender, EventArgs e)
        {
            if (!commandHandler.Executing && reactToChanges)
                commandHandler.AddCommand(new SetPropertyCommand(explicitColor1, PROP_EXPLICIT, Conversion.ColorToString(backgroundComboBox.Color), LocalizedStrings.GetString("RasterStyleEditor.BackgroundColorChange")));
        }

        /// <summary>
        /// The maximum scale is set from the combo's numeric Value with the same guards as the
        /// color handlers.
        /// </summary>
        private void rasterToComboBox_ValueChanged(object sender, EventArgs e)
        {
            if (!commandHandler.Executing && reactToChanges)
                commandHandler.AddCommand(new SetPropertyCommand(scaleRange, PROP_MAXSCALE, rasterToComboBox.Value, LocalizedStrings.GetString("RasterStyleEditor.MaxScaleRangeChange")));
        }

        private void rasterToComboBox_Enter(object sender, EventArgs e)
        {
            editingRasterTo = true;
        }

        private void rasterToComboBox_Leave(object sender, EventArgs e)
        {
            editingRasterTo = false;
        }
    }
}
