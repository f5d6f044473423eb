/*
 * Provides a control for editing the fill and border of a MarkSymbol. Assigning Symbol loads the
 * symbol's values into the combo boxes. It also keeps a working Fill and Stroke even when the
 * symbol has none. The caption-bar check boxes attach these objects to the symbol or detach them,
 * while each combo box handler writes its value straight into them. Because the handlers
 * dereference fill, edge and currentSymbol, Symbol must be set before any of them run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    [ToolboxItem(false)]
    public class MarkSymbolEditor : UserControl
    {
        /// <summary>
        /// With this pattern, the background color is disabled, because only the foreground color
        /// is used.
        /// </summary>
        private const string SOLID = "Solid";

        private HelpProvider helpProvider;
        private StudioCaptionBar captionBarFill;
        private Panel panelFill;
        private Label labelBackground;
        private ColorComboBox fillBackgroundColorComboBox;
        private FillPatternComboBox fillPatternComboBox;
        private Label labelFill;
        private ColorComboBox fillForegroundColorComboBox;
        private Label labelForeground;
        private StudioCaptionBar captionBarBorder;
        private Panel panelBorder;
        private Label borderColorLabel;
        private LineWeightComboBox borderThicknessComboBox;
        private Label labelLinePattern;
        private ColorComboBox borderColorComboBox;
        private LineStyleComboBox borderPatternComboBox;
        private Label borderThicknessLabel;

        private MarkSymbol currentSymbol;
        /// <summary>
        /// Working copies that the controls edit. They are attached to currentSymbol only while the
        /// matching caption bar is checked.
        /// </summary>
        private Fill fill;
        private Stroke edge;

        public MarkSymbolEditor()
        {
            InitializeComponent();
        }

        #region properties
        public MarkSymbol Symbol
        {
            set
            {
                currentSymbol = value;

                // A missing Fill or Edge is replaced with a new object, so the controls always
                // have something to write into. Until its box is checked, that object is not
                // attached to the symbol.
                fill = (currentSymbol.Fill != null) ? currentSymbol.Fill : new Fill();
                edge = (currentSymbol.Edge != null) ? currentSymbol.Edge : new Stroke();

                captionBarFill.Checked = (currentSymbol.Fill != null);
                fillPatternComboBox.Pattern = fill.FillPattern;
                fillForegroundColorComboBox.Color = Conversion.StringToColor(fill.ForegroundColor);
                labelBackground.Enabled = (fill.FillPattern != SOLID);
                fillBackgroundColorComboBox.Enabled = (fill.FillPattern != SOLID);
                fillBackgroundColorComboBox.Color = Conversion.StringToColor(fill.BackgroundColor);


                captionBarBorder.Checked = (currentSymbol.Edge != null);
                borderColorComboBox.Color = Conversion.StringToColor(edge.Color);

                double dthickness;
                // The thickness is stored as an invariant-culture string. If it does not parse,
                // the combo box keeps its previous weight.
                if (double.TryParse(edge.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dthickness))
                    borderThicknessComboBox.LineWeight = dthickness;

                borderPatternComboBox.Style = edge.LineStyle;
            }
        }
        #endregion

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MarkSymbolEditor));
            this.helpProvider = new HelpProvider();
            this.panelFill = new Panel();
            this.fillPatternComboBox = new FillPatternComboBox();
            this.labelBackground = new Label();
            this.fillBackgroundColorComboBox = new ColorComboBox();
            this.labelFill = new Label();
            this.fillForegroundColorComboBox = new ColorComboBox();
            this.labelForeground = new Label();
            this.panelBorder = new Panel();
            this.borderPatternComboBox = new LineStyleComboBox();
            this.borderColorLabel = new Label();
            this.borderThicknessComboBox = new LineWeightComboBox();
            this.labelLinePattern = new Label();
            this.borderColorComboBox = new ColorComboBox();
            this.borderThicknessLabel = new Label();
            this.captionBarBorder = new StudioCaptionBar();
            this.captionBarFill = new StudioCaptionBar();
            this.panelFill.SuspendLayout();
            this.panelBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFill
            // 
            resources.ApplyResources(this.panelFill, "panelFill");
            this.panelFill.Controls.Add(this.fillPatternComboBox);
            this.panelFill.Controls.Add(this.labelBackground);
            this.panelFill.Controls.Add(this.fillBackgroundColorComboBox);
            this.panelFill.Controls.Add(this.labelFill);
            this.panelFill.Controls.Add(this.fillForegroundColorComboBox);
            this.panelFill.Controls.Add(this.labelForeground);
            this.panelFill.Name = "panelFill";
            this.helpProvider.SetShowHelp(this.panelFill, (bool)resources.GetObject("panelFill.ShowHelp"));
            // 
            // fillPatternComboBox
            // 
            resources.ApplyResources(this.fillPatternComboBox, "fillPatternComboBox");
            this.fillPatternComboBox.Name = "fillPatternComboBox";
            this.fillPatternComboBox.Pattern = "";
            this.helpProvider.SetShowHelp(this.fillPatternComboBox, (bool)resources.GetObject("fillPatternComboBox.ShowHelp"));
            this.fillPatternComboBox.SelectedIndexChanged += new EventHandler(this.fillPatternComboBox_SelectedIndexChanged);
            // 
            // labelBackground
            // 
            resources.ApplyResources(this.labelBackground, "labelBackground");
            this.labelBackground.Name = "labelBackground";
            this.helpProvider.SetShowHelp(this.labelBackground, (bool)resources.GetObject("labelBackground.ShowHelp"));
            // 
            // fillBackgroundColorComboBox
            // 
            resources.ApplyResources(this.fillBackgroundColorComboBox, "fillBackgroundColorComboBox");
            this.fillBackgroundColorComboBox.Color = Color.Empty;
            this.fillBackgroundColorComboBox.Name = "fillBackgroundColorComboBox";
            this.fillBackgroundColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.fillBackgroundColorComboBox, (bool)resources.GetObject("fillBackgroundColorComboBox.ShowHelp"));
            this.fillBackgroundColorComboBox.ShowTransparent = true;
            this.fillBackgroundColorComboBox.Tooltip = "";
            this.fillBackgroundColorComboBox.ColorChanged += new EventHandler(this.fillBackgroundColorComboBox_ColorChanged);
            // 
            // labelFill
            // 
            resources.ApplyResources(this.labelFill, "labelFill");
            this.labelFill.Name = "labelFill";
            this.helpProvider.SetShowHelp(this.labelFill, (bool)resources.GetObject("labelFill.ShowHelp"));
            // 
            // fillForegroundColorComboBox
            // 
            resources.ApplyResources(this.fillForegroundColorComboBox, "fillForegroundColorComboBox");
            this.fillForegroundColorComboBox.Color = Color.Empty;
            this.fillForegroundColorComboBox.Name = "fillForegroundColorComboBox";
            this.fillForegroundColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.fillForegroundColorComboBox, (bool)resources.GetObject("fillForegroundColorComboBox.ShowHelp"));
            this.fillForegroundColorComboBox.ShowTransparent = false;
            this.fillForegroundColorComboBox.Tooltip = "";
            this.fillForegroundColorComboBox.ColorChanged += new EventHandler(this.fillForegroundColorComboBox_ColorChanged);
            // 
            // labelForeground
            // 
            resources.ApplyResources(this.labelForeground, "labelForeground");
            this.labelForeground.Name = "labelForeground";
            this.helpProvider.SetShowHelp(this.labelForeground, (bool)resources.GetObject("labelForeground.ShowHelp"));
            // 
            // panelBorder
            // 
            resources.ApplyResources(this.panelBorder, "panelBorder");
            this.panelBorder.Controls.Add(this.borderPatternComboBox);
            this.panelBorder.Controls.Add(this.borderColorLabel);
            this.panelBorder.Controls.Add(this.borderThicknessComboBox);
            this.panelBorder.Controls.Add(this.labelLinePattern);
            this.panelBorder.Controls.Add(this.borderColorComboBox);
            this.panelBorder.Controls.Add(this.borderThicknessLabel);
            this.panelBorder.Name = "panelBorder";
            this.helpProvider.SetShowHelp(this.panelBorder, (bool)resources.GetObject("panelBorder.ShowHelp"));
            // 
            // borderPatternComboBox
            // 
            resources.ApplyResources(this.borderPatternComboBox, "borderPatternComboBox");
            this.borderPatternComboBox.Name = "borderPatternComboBox";
            this.helpProvider.SetShowHelp(this.borderPatternComboBox, (bool)resources.GetObject("borderPatternComboBox.ShowHelp"));
            this.borderPatternComboBox.Style = "";
            this.borderPatternComboBox.SelectedIndexChanged += new EventHandler(this.borderPatternComboBox_SelectedIndexChanged);
            // 
            // borderColorLabel
            // 
            resources.ApplyResources(this.borderColorLabel, "borderColorLabel");
            this.borderColorLabel.Name = "borderColorLabel";
            this.helpProvider.SetShowHelp(this.borderColorLabel, (bool)resources.GetObject("borderColorLabel.ShowHelp"));
            // 
            // borderThicknessComboBox
            // 
            resources.ApplyResources(this.borderThicknessComboBox, "borderThicknessComboBox");
            this.borderThicknessComboBox.LineWeight = 0D;
            this.borderThicknessComboBox.Name = "borderThicknessComboBox";
            this.helpProvider.SetShowHelp(this.borderThicknessComboBox, (bool)resources.GetObject("borderThicknessComboBox.ShowHelp"));
            this.borderThicknessComboBox.Tooltip = "";
            this.borderThicknessComboBox.Unit = LengthUnit.Points;
            this.borderThicknessComboBox.SelectedIndexChanged += new EventHandler(this.borderThicknessComboBox_SelectedIndexChanged);
            // 
            // labelLinePattern
            // 
            resources.ApplyResources(this.labelLinePattern, "labelLinePattern");
            this.labelLinePattern.Name = "labelLinePattern";
            this.helpProvider.SetShowHelp(this.labelLinePattern, (bool)resources.GetObject("labelLinePattern.ShowHelp"));
            // 
            // borderColorComboBox
            // 
            resources.ApplyResources(this.borderColorComboBox, "borderColorComboBox");
            this.borderColorComboBox.Color = Color.Empty;
            this.borderColorComboBox.Name = "borderColorComboBox";
            this.borderColorComboBox.ShowDefault = false;
            this.helpProvider.SetShowHelp(this.borderColorComboBox, (bool)resources.GetObject("borderColorComboBox.ShowHelp"));
            this.borderColorComboBox.ShowTransparent = false;
            this.borderColorComboBox.Tooltip = "";
            this.borderColorComboBox.SelectedIndexChanged += new EventHandler(this.borderColorComboBox_SelectedIndexChanged);
            // 
            // borderThicknessLabel
            // 
            resources.ApplyResources(this.borderThicknessLabel, "borderThicknessLabel");
            this.borderThicknessLabel.Name = "borderThicknessLabel";
            this.helpProvider.SetShowHelp(this.borderThicknessLabel, (bool)resources.GetObject("borderThicknessLabel.ShowHelp"));
            // 
            // captionBarBorder
            // 
            resources.ApplyResources(this.captionBarBorder, "captionBarBorder");
            this.captionBarBorder.BackColor = SystemColors.ActiveCaption;
            this.captionBarBorder.CheckBoxVisible = true;
            this.captionBarBorder.Checked = true;
            this.captionBarBorder.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBarBorder.Name = "captionBarBorder";
            this.helpProvider.SetShowHelp(this.captionBarBorder, (bool)resources.GetObject("captionBarBorder.ShowHelp"));
            this.captionBarBorder.CheckedChanged += new EventHandler(this.captionBarBorder_CheckedChanged);
            // 
            // captionBarFill
            // 
            resources.ApplyResources(this.captionBarFill, "captionBarFill");
            this.captionBarFill.BackColor = SystemColors.ActiveCaption;
            this.captionBarFill.CheckBoxVisible = true;
            this.captionBarFill.Checked = true;
            this.captionBarFill.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBarFill.Name = "captionBarFill";
            this.helpProvider.SetShowHelp(this.captionBarFill, (bool)resources.GetObject("captionBarFill.ShowHelp"));
            this.captionBarFill.CheckedChanged += new EventHandler(this.captionBarFill_CheckedChanged);
            // 
            // MarkSymbolEditor
            // 
            this.Controls.Add(this.panelBorder);
            this.Controls.Add(this.captionBarBorder);
            this.Controls.Add(this.panelFill);
            this.Controls.Add(this.captionBarFill);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
            this.Name = "MarkSymbolEditor";
            this.helpProvider.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            resources.ApplyResources(this, "$this");
            this.panelFill.ResumeLayout(false);
            this.panelBorder.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Detaching sets the symbol's Fill to null but keeps the working object, so checking the
        /// box again restores the earlier settings.
        /// </summary>
        private void captionBarFill_CheckedChanged(object sender, EventArgs e)
        {
            panelFill.Enabled = captionBarFill.Checked;
            if (captionBarFill.Checked)
                currentSymbol.Fill = fill;
            else
                currentSymbol.Fill = null;
        }

        /// <summary>
        /// Same attach and detach rule as the fill bar, here applied to the symbol's Edge.
        /// </summary>
        private void captionBarBorder_CheckedChanged(object sender, EventArgs e)
        {
            panelBorder.Enabled = captionBarBorder.Checked;
            if (captionBarBorder.Checked)
                currentSymbol.Edge = edge;
            else
                currentSymbol.Edge = null;
        }

        /// <summary>
        /// Mirrors the setter's rule: the background label and color are enabled only for patterns
        /// other than Solid.
        /// </summary>
        private void fillPatternComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            fill.FillPattern = fillPatternComboBox.Pattern;
            labelBackground.Enabled = (fill.FillPattern != SOLID);
            fillBackgroundColorComboBox.Enabled = (fill.FillPattern != SOLID);
        }

        private void fillForegroundColorComboBox_ColorChanged(object sender, EventArgs e)
        {
            fill.ForegroundColor = Conversion.ColorToString(fillForegroundColorComboBox.Color);
        }

        private void fillBackgroundColorComboBox_ColorChanged(object sender, EventArgs e)
        {
            fill.BackgroundColor = Conversion.ColorToString(fillBackgroundColorComboBox.Color);
        }

        private void borderPatternComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            edge.LineStyle = borderPatternComboBox.Style;
        }

        private void borderThicknessComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The invariant format matches the parse in the Symbol setter, so a weight of 0.5
            // round-trips as "0.5" in any culture.
            edge.Thickness = borderThicknessComboBox.LineWeight.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        private void borderColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The color is converted to the string form the symbol stores, the reverse of the
            // StringToColor call in the setter.
            edge.Color = Conversion.ColorToString(borderColorComboBox.Color);
        }
    }
}
