/*
 * Lets a user edit the fill and border of two mark symbols side by side, one editor column per
 * symbol. The two symbols share one fill pattern and one border line style, but each keeps its own
 * colours and border thickness. SetSymbols must be called before any control changes, because
 * every change handler writes straight into the Fill and Stroke objects that SetSymbols stores.
 * The two caption bar check boxes attach or detach those stored objects on both symbols at once.
 * Because the objects are kept while detached, unchecking and then rechecking a section brings
 * back its earlier settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Autodesk.Gis.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    /// <summary>
    /// Hidden from the designer toolbox, so it is only created in code by the style editor that
    /// hosts it.
    /// </summary>
    [ToolboxItem(false)]
    public class ThemeMarkSymbolEditor : UserControl
    {
        /// <summary>
        /// The value of the SOLID theme.
        /// </summary>
        private const string SOLID = "Solid";

        /// <summary>
        /// Constructs a new ThemeMarkSymbolEditor.
        /// </summary>
        public ThemeMarkSymbolEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both symbols must be non-null. Their own Fill and Edge objects are kept by reference and
        /// edited in place, so the caller's symbols change as soon as the user edits a control.
        /// When a symbol has no fill or edge, a fresh default object is kept so the section can be
        /// switched on later.
        /// </summary>
        public void SetSymbols(MarkSymbol firstSymbol, MarkSymbol lastSymbol)
        {
            // Store the items.
            this.firstSymbol = firstSymbol;
            // The working objects are stored before any control is filled in. Any change event
            // raised while the controls are being set writes into these objects.
            this.firstFill = (this.firstSymbol.Fill != null) ? this.firstSymbol.Fill : new Fill();
            this.firstEdge = (this.firstSymbol.Edge != null) ? this.firstSymbol.Edge : new Stroke();

            this.lastSymbol = lastSymbol;
            this.lastFill = (this.lastSymbol.Fill != null) ? this.lastSymbol.Fill : new Fill();
            this.lastEdge = (this.lastSymbol.Edge != null) ? this.lastSymbol.Edge : new Stroke();

            // Set the last item's pattern to the first one (they have to be in sync).
            this.lastFill.FillPattern = this.firstFill.FillPattern;
            this.lastEdge.LineStyle = this.firstEdge.LineStyle;

            // Display symbol item settings on first CaptionBar.
            this.captionBarFill.Checked = (this.firstSymbol.Fill == null) ? false : true;

            // Display fill settings.
            this.comboBoxFillPattern.Pattern = this.firstFill.FillPattern;
            this.comboBoxForegroundFillColor.Color = Conversion.StringToColor(this.firstFill.ForegroundColor);
            this.comboBoxLastFillForegroundColor.Color = Conversion.StringToColor(this.lastFill.ForegroundColor);
            // Background colours are only editable for patterns other than "Solid". The test is an
            // exact, case-sensitive comparison with that string.
            this.labelFillBackground.Enabled = (this.firstFill.FillPattern != SOLID);
            this.comboBoxFillBackgroundColor.Enabled = (this.firstFill.FillPattern != SOLID);
            this.comboBoxLastFillBackgroundColor.Enabled = (this.firstFill.FillPattern != SOLID);
            this.comboBoxFillBackgroundColor.Color = Conversion.StringToColor(this.firstFill.BackgroundColor);
            this.comboBoxLastFillBackgroundColor.Color = Conversion.StringToColor(this.lastFill.BackgroundColor);

            // Display CaptionBar border settings
            this.captionBarBorder.Checked = (this.firstSymbol.Edge == null) ? false : true;
            this.comboBoxBorderColor.Color = Conversion.StringToColor(this.firstEdge.Color);
            this.comboBoxLastBorderColor.Color = Conversion.StringToColor(this.lastEdge.Color);

            // Set the line weights.
            double weight;

            // Thickness is stored as text and parsed with invariant culture, so "0.5" reads the
            // same under any UI language. If parsing fails, the combo keeps its current value,
            // which is 1 from the designer on the first call.
            if (Double.TryParse(this.firstEdge.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out weight))
            {
                this.comboBoxBorderThickness.LineWeight = weight;
            }

            if (Double.TryParse(this.lastEdge.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out weight))
            {
                this.comboBoxLastBorderThickness.LineWeight = weight;
            }

            this.comboBoxBorderPattern.Style = this.firstEdge.LineStyle;
        }

        /// <summary>
        /// Each event handler is attached after that control's initial value is set. This keeps the
        /// handlers from running while firstFill and the other working fields are still null.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(ThemeMarkSymbolEditor));
            this.imageList20x12 = new System.Windows.Forms.ImageList(this.components);
            this.captionBarFill = new CaptionBar();
            this.panelFill = new System.Windows.Forms.Panel();
            this.labelForegroundColorArrow = new System.Windows.Forms.Label();
            this.comboBoxForegroundFillColor = new ColorComboBox();
            this.comboBoxFillPattern = new FillPatternComboBox();
            this.panelBackground = new System.Windows.Forms.Panel();
            this.labelbackgroundColorArrow = new System.Windows.Forms.Label();
            this.comboBoxLastFillBackgroundColor = new ColorComboBox();
            this.comboBoxFillBackgroundColor = new ColorComboBox();
            this.labelFillBackground = new System.Windows.Forms.Label();
            this.labelFillPattern = new System.Windows.Forms.Label();
            this.labelFillTo = new System.Windows.Forms.Label();
            this.labelFillFrom = new System.Windows.Forms.Label();
            this.comboBoxLastFillForegroundColor = new ColorComboBox();
            this.labelFillForeground = new System.Windows.Forms.Label();
            this.panelBorder = new System.Windows.Forms.Panel();
            this.labelBorderTo = new System.Windows.Forms.Label();
            this.labelBorderFrom = new System.Windows.Forms.Label();
            this.comboBoxBorderThickness = new LineWeightComboBox();
            this.comboBoxLastBorderThickness = new LineWeightComboBox();
            this.comboBoxBorderColor = new ColorComboBox();
            this.comboBoxLastBorderColor = new ColorComboBox();
            this.labelThicknessArrow = new System.Windows.Forms.Label();
            this.labelBorderColorArrow = new System.Windows.Forms.Label();
            this.labelBorderThickness = new System.Windows.Forms.Label();
            this.comboBoxBorderPattern = new LineStyleComboBox();
            this.labelBorderColor = new System.Windows.Forms.Label();
            this.labelBorderPattern = new System.Windows.Forms.Label();
            this.captionBarBorder = new StudioCaptionBar();
            this.panelFill.SuspendLayout();
            this.panelBackground.SuspendLayout();
            this.panelBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList20x12
            // 
            this.imageList20x12.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20x12.ImageStream")));
            this.imageList20x12.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList20x12.Images.SetKeyName(0, "arrowrTheme.gif");
            // 
            // captionBarFill
            // 
            resources.ApplyResources(this.captionBarFill, "captionBarFill");
            this.captionBarFill.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarFill.CheckBoxVisible = true;
            this.captionBarFill.Checked = true;
            this.captionBarFill.HelpNamespace = null;
            this.captionBarFill.Name = "captionBarFill";
            this.captionBarFill.CheckedChanged += new System.EventHandler(this.captionBarFill_CheckedChanged);
            // 
            // panelFill
            // 
            resources.ApplyResources(this.panelFill, "panelFill");
            this.panelFill.Controls.Add(this.labelForegroundColorArrow);
            this.panelFill.Controls.Add(this.comboBoxForegroundFillColor);
            this.panelFill.Controls.Add(this.comboBoxFillPattern);
            this.panelFill.Controls.Add(this.panelBackground);
            this.panelFill.Controls.Add(this.labelFillPattern);
            this.panelFill.Controls.Add(this.labelFillTo);
            this.panelFill.Controls.Add(this.labelFillFrom);
            this.panelFill.Controls.Add(this.comboBoxLastFillForegroundColor);
            this.panelFill.Controls.Add(this.labelFillForeground);
            this.panelFill.Name = "panelFill";
            // 
            // labelForegroundColorArrow
            // 
            resources.ApplyResources(this.labelForegroundColorArrow, "labelForegroundColorArrow");
            this.labelForegroundColorArrow.ImageList = this.imageList20x12;
            this.labelForegroundColorArrow.Name = "labelForegroundColorArrow";
            // 
            // comboBoxForegroundFillColor
            // 
            resources.ApplyResources(this.comboBoxForegroundFillColor, "comboBoxForegroundFillColor");
            this.comboBoxForegroundFillColor.Color = System.Drawing.Color.Empty;
            this.comboBoxForegroundFillColor.Name = "comboBoxForegroundFillColor";
            this.comboBoxForegroundFillColor.ShowDefault = false;
            this.comboBoxForegroundFillColor.ShowTransparent = true;
            this.comboBoxForegroundFillColor.Tooltip = "";
            this.comboBoxForegroundFillColor.ColorChanged += new System.EventHandler(this.fillForegroundColorComboBox_ColorChanged);
            // 
            // comboBoxFillPattern
            // 
            resources.ApplyResources(this.comboBoxFillPattern, "comboBoxFillPattern");
            this.comboBoxFillPattern.Name = "comboBoxFillPattern";
            this.comboBoxFillPattern.Pattern = "";
            this.comboBoxFillPattern.SelectedIndexChanged += new System.EventHandler(this.fillPatternComboBox_SelectedIndexChanged);
            // 
            // panelBackground
            // 
            resources.ApplyResources(this.panelBackground, "panelBackground");
            this.panelBackground.Controls.Add(this.labelbackgroundColorArrow);
            this.panelBackground.Controls.Add(this.comboBoxLastFillBackgroundColor);
            this.panelBackground.Controls.Add(this.comboBoxFillBackgroundColor);
            this.panelBackground.Controls.Add(this.labelFillBackground);
            this.panelBackground.Name = "panelBackground";
            // 
            // labelbackgroundColorArrow
            // 
            resources.ApplyResources(this.labelbackgroundColorArrow, "labelbackgroundColorArrow");
            this.labelbackgroundColorArrow.ImageList = this.imageList20x12;
            this.labelbackgroundColorArrow.Name = "labelbackgroundColorArrow";
            // 
            // comboBoxLastFillBackgroundColor
            // 
            resources.ApplyResources(this.comboBoxLastFillBackgroundColor, "comboBoxLastFillBackgroundColor");
            this.comboBoxLastFillBackgroundColor.Color = System.Drawing.Color.Empty;
            this.comboBoxLastFillBackgroundColor.Name = "comboBoxLastFillBackgroundColor";
            this.comboBoxLastFillBackgroundColor.ShowDefault = false;
            this.comboBoxLastFillBackgroundColor.ShowTransparent = true;
            this.comboBoxLastFillBackgroundColor.Tooltip = "";
            this.comboBoxLastFillBackgroundColor.ColorChanged += new System.EventHandler(this.lastFillBackgroundColorComboBox_ColorChanged);
            // 
            // comboBoxFillBackgroundColor
            // 
            resources.ApplyResources(this.comboBoxFillBackgroundColor, "comboBoxFillBackgroundColor");
            this.comboBoxFillBackgroundColor.Color = System.Drawing.Color.Empty;
            this.comboBoxFillBackgroundColor.Name = "comboBoxFillBackgroundColor";
            this.comboBoxFillBackgroundColor.ShowDefault = false;
            this.comboBoxFillBackgroundColor.ShowTransparent = true;
            this.comboBoxFillBackgroundColor.Tooltip = "";
            this.comboBoxFillBackgroundColor.ColorChanged += new System.EventHandler(this.fillBackgroundColorComboBox_ColorChanged);
            // 
            // labelFillBackground
            // 
            resources.ApplyResources(this.labelFillBackground, "labelFillBackground");
            this.labelFillBackground.Name = "labelFillBackground";
            // 
            // labelFillPattern
            // 
            resources.ApplyResources(this.labelFillPattern, "labelFillPattern");
            this.labelFillPattern.Name = "labelFillPattern";
            // 
            // labelFillTo
            // 
            resources.ApplyResources(this.labelFillTo, "labelFillTo");
            this.labelFillTo.Name = "labelFillTo";
            // 
            // labelFillFrom
            // 
            resources.ApplyResources(this.labelFillFrom, "labelFillFrom");
            this.labelFillFrom.Name = "labelFillFrom";
            // 
            // comboBoxLastFillForegroundColor
            // 
            resources.ApplyResources(this.comboBoxLastFillForegroundColor, "comboBoxLastFillForegroundColor");
            this.comboBoxLastFillForegroundColor.Color = System.Drawing.Color.Empty;
            this.comboBoxLastFillForegroundColor.Name = "comboBoxLastFillForegroundColor";
            this.comboBoxLastFillForegroundColor.ShowDefault = false;
            this.comboBoxLastFillForegroundColor.ShowTransparent = true;
            this.comboBoxLastFillForegroundColor.Tooltip = "";
            this.comboBoxLastFillForegroundColor.ColorChanged += new System.EventHandler(this.lastFillForegroundColorComboBox_ColorChanged);
            // 
            // labelFillForeground
            // 
            resources.ApplyResources(this.labelFillForeground, "labelFillForeground");
            this.labelFillForeground.Name = "labelFillForeground";
            // 
            // panelBorder
            // 
            resources.ApplyResources(this.panelBorder, "panelBorder");
            this.panelBorder.Controls.Add(this.labelBorderTo);
            this.panelBorder.Controls.Add(this.labelBorderFrom);
            this.panelBorder.Controls.Add(this.comboBoxBorderThickness);
            this.panelBorder.Controls.Add(this.comboBoxLastBorderThickness);
            this.panelBorder.Controls.Add(this.comboBoxBorderColor);
            this.panelBorder.Controls.Add(this.comboBoxLastBorderColor);
            this.panelBorder.Controls.Add(this.labelThicknessArrow);
            this.panelBorder.Controls.Add(this.labelBorderColorArrow);
            this.panelBorder.Controls.Add(this.labelBorderThickness);
            this.panelBorder.Controls.Add(this.comboBoxBorderPattern);
            this.panelBorder.Controls.Add(this.labelBorderColor);
            this.panelBorder.Controls.Add(this.labelBorderPattern);
            this.panelBorder.Name = "panelBorder";
            // 
            // labelBorderTo
            // 
            resources.ApplyResources(this.labelBorderTo, "labelBorderTo");
            this.labelBorderTo.Name = "labelBorderTo";
            // 
            // labelBorderFrom
            // 
            resources.ApplyResources(this.labelBorderFrom, "labelBorderFrom");
            this.labelBorderFrom.Name = "labelBorderFrom";
            // 
            // comboBoxBorderThickness
            // 
            resources.ApplyResources(this.comboBoxBorderThickness, "comboBoxBorderThickness");
            this.comboBoxBorderThickness.LineWeight = 1;
            this.comboBoxBorderThickness.Name = "comboBoxBorderThickness";
            this.comboBoxBorderThickness.Tooltip = "";
            this.comboBoxBorderThickness.Unit = LengthUnit.Points;
            this.comboBoxBorderThickness.SelectedIndexChanged += new System.EventHandler(this.borderThicknessComboBox_SelectedIndexChanged);
            // 
            // comboBoxLastBorderThickness
            // 
            resources.ApplyResources(this.comboBoxLastBorderThickness, "comboBoxLastBorderThickness");
            this.comboBoxLastBorderThickness.LineWeight = 1;
            this.comboBoxLastBorderThickness.Name = "comboBoxLastBorderThickness";
            this.comboBoxLastBorderThickness.Tooltip = "";
            this.comboBoxLastBorderThickness.Unit = LengthUnit.Points;
            this.comboBoxLastBorderThickness.SelectedIndexChanged += new System.EventHandler(this.lastBorderThicknessComboBox_SelectedIndexChanged);
            // 
            // comboBoxBorderColor
            // 
            resources.ApplyResources(this.comboBoxBorderColor, "comboBoxBorderColor");
            this.comboBoxBorderColor.Color = System.Drawing.Color.Empty;
            this.comboBoxBorderColor.Name = "comboBoxBorderColor";
            this.comboBoxBorderColor.ShowDefault = false;
            this.comboBoxBorderColor.ShowTransparent = false;
            this.comboBoxBorderColor.Tooltip = "";
            this.comboBoxBorderColor.ColorChanged += new System.EventHandler(this.borderColorComboBox_ColorChanged);
            // 
            // comboBoxLastBorderColor
            // 
            resources.ApplyResources(this.comboBoxLastBorderColor, "comboBoxLastBorderColor");
            this.comboBoxLastBorderColor.Color = System.Drawing.Color.Empty;
            this.comboBoxLastBorderColor.Name = "comboBoxLastBorderColor";
            this.comboBoxLastBorderColor.ShowDefault = false;
            this.comboBoxLastBorderColor.ShowTransparent = false;
            this.comboBoxLastBorderColor.Tooltip = "";
            this.comboBoxLastBorderColor.ColorChanged += new System.EventHandler(this.lastBorderColorComboBox_ColorChanged);
            // 
            // labelThicknessArrow
            // 
            resources.ApplyResources(this.labelThicknessArrow, "labelThicknessArrow");
            this.labelThicknessArrow.ImageList = this.imageList20x12;
            this.labelThicknessArrow.Name = "labelThicknessArrow";
            // 
            // labelBorderColorArrow
            // 
            resources.ApplyResources(this.labelBorderColorArrow, "labelBorderColorArrow");
            this.labelBorderColorArrow.ImageList = this.imageList20x12;
            this.labelBorderColorArrow.Name = "labelBorderColorArrow";
            // 
            // labelBorderThickness
            // 
            resources.ApplyResources(this.labelBorderThickness, "labelBorderThickness");
            this.labelBorderThickness.Name = "labelBorderThickness";
            // 
            // comboBoxBorderPattern
            // 
            resources.ApplyResources(this.comboBoxBorderPattern, "comboBoxBorderPattern");
            this.comboBoxBorderPattern.Name = "comboBoxBorderPattern";
            this.comboBoxBorderPattern.Style = "";
            this.comboBoxBorderPattern.SelectedIndexChanged += new System.EventHandler(this.borderPatternComboBox_SelectedIndexChanged);
            // 
            // labelBorderColor
            // 
            resources.ApplyResources(this.labelBorderColor, "labelBorderColor");
            this.labelBorderColor.Name = "labelBorderColor";
            // 
            // labelBorderPattern
            // 
            resources.ApplyResources(this.labelBorderPattern, "labelBorderPattern");
            this.labelBorderPattern.Name = "labelBorderPattern";
            // 
            // captionBarBorder
            // 
            resources.ApplyResources(this.captionBarBorder, "captionBarBorder");
            this.captionBarBorder.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarBorder.CheckBoxVisible = true;
            this.captionBarBorder.Checked = true;
            this.captionBarBorder.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBarBorder.Name = "captionBarBorder";
            this.captionBarBorder.CheckedChanged += new System.EventHandler(this.captionBarBorder_CheckedChanged);
            // 
            // ThemeMarkSymbolEditor
            // 
            this.Controls.Add(this.captionBarBorder);
            this.Controls.Add(this.captionBarFill);
            this.Controls.Add(this.panelBorder);
            this.Controls.Add(this.panelFill);
            this.Name = "ThemeMarkSymbolEditor";
            resources.ApplyResources(this, "$this");
            this.panelFill.ResumeLayout(false);
            this.panelBackground.ResumeLayout(false);
            this.panelBorder.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The same toggle applies to both symbols, so they always both have a fill or both have
        /// none. Rechecking puts back the same Fill objects held in the fields.
        /// </summary>
        private void captionBarFill_CheckedChanged(object sender, EventArgs e)
        {
            this.panelFill.Enabled = this.captionBarFill.Checked;

            if (this.captionBarFill.Checked)
            {
                this.firstSymbol.Fill = this.firstFill;
                this.lastSymbol.Fill = this.lastFill;
            }
            else
            {
                this.firstSymbol.Fill = null;
                this.lastSymbol.Fill = null;
            }
        }

        /// <summary>
        /// Works like the fill toggle, but for the Stroke objects and the border panel.
        /// </summary>
        private void captionBarBorder_CheckedChanged(object sender, EventArgs e)
        {
            this.panelBorder.Enabled = this.captionBarBorder.Checked;

            if (this.captionBarBorder.Checked)
            {
                this.firstSymbol.Edge = this.firstEdge;
                this.lastSymbol.Edge = this.lastEdge;
            }
            else
            {
                this.firstSymbol.Edge = null;
                this.lastSymbol.Edge = null;
            }
        }

        /// <summary>
        /// The chosen pattern is copied to both fills to keep them in sync. Background colour
        /// controls are enabled again only when the pattern is not "Solid".
        /// </summary>
        private void fillPatternComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.firstFill.FillPattern = this.comboBoxFillPattern.Pattern;
            this.lastFill.FillPattern = this.comboBoxFillPattern.Pattern;
            this.labelFillBackground.Enabled = (this.firstFill.FillPattern != SOLID);
            this.comboBoxFillBackgroundColor.Enabled = (this.firstFill.FillPattern != SOLID);
            this.comboBoxLastFillBackgroundColor.Enabled = (this.firstFill.FillPattern != SOLID);
        }

        /// <summary>
        /// The colour is converted to the model's string form. Only the first fill changes, because
        /// each symbol has its own foreground colour.
        /// </summary>
        private void fillForegroundColorComboBox_ColorChanged(object sender, EventArgs e)
        {
            this.firstFill.ForegroundColor = Conversion.ColorToString(this.comboBoxForegroundFillColor.Color);
        }

        private void lastFillForegroundColorComboBox_ColorChanged(object sender, EventArgs e)
        {
            this.lastFill.ForegroundColor = Conversion.ColorToString(this.comboBoxLastFillForegroundColor.Color);
        }

        private void fillBackgroundColorComboBox_ColorChanged(object sender, EventArgs e)
        {
            this.firstFill.BackgroundColor = Conversion.ColorToString(this.comboBoxFillBackgroundColor.Color);
        }

        private void lastFillBackgroundColorComboBox_ColorChanged(object sender, EventArgs e)
        {
            this.lastFill.BackgroundColor = Conversion.ColorToString(this.comboBoxLastFillBackgroundColor.Color);
        }

        /// <summary>
        /// The line style is shared, so one combo writes the same style to both edges.
        /// </summary>
        private void borderPatternComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.firstEdge.LineStyle = this.comboBoxBorderPattern.Style; 
            this.lastEdge.LineStyle = this.comboBoxBorderPattern.Style; 
        }

        private void borderThicknessComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Formatted with invariant culture so that the invariant parse in SetSymbols reads the
            // value back unchanged.
            this.firstEdge.Thickness = this.comboBoxBorderThickness.LineWeight.ToString(NumberFormatInfo.InvariantInfo);
        }

        private void lastBorderThicknessComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.lastEdge.Thickness = this.comboBoxLastBorderThickness.LineWeight.ToString(NumberFormatInfo.InvariantInfo); 
        }

        private void borderColorComboBox_ColorChanged(object sender, EventArgs e)
        {
            this.firstEdge.Color = Conversion.ColorToString(this.comboBoxBorderColor.Color);
        }

        private void lastBorderColorComboBox_ColorChanged(object sender, EventArgs e)
        {
            this.lastEdge.Color = Conversion.ColorToString(this.comboBoxLastBorderColor.Color);
        }

        #region Private Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList20x12;
        private CaptionBar captionBarFill;
        private System.Windows.Forms.Panel panelFill;
        private System.Windows.Forms.Panel panelBackground;
        private ColorComboBox comboBoxLastFillBackgroundColor;
        private ColorComboBox comboBoxFillBackgroundColor;
        private System.Windows.Forms.Label labelFillBackground;
        private System.Windows.Forms.Label labelFillPattern;
        private FillPatternComboBox comboBoxFillPattern;
        private System.Windows.Forms.Label labelFillTo;
        private System.Windows.Forms.Label labelFillFrom;
        private ColorComboBox comboBoxLastFillForegroundColor;
        private System.Windows.Forms.Label labelForegroundColorArrow;
        private System.Windows.Forms.Label labelFillForeground;
        private ColorComboBox comboBoxForegroundFillColor;
        private System.Windows.Forms.Panel panelBorder;
        private System.Windows.Forms.Label labelBorderTo;
        private System.Windows.Forms.Label labelBorderFrom;
        private LineWeightComboBox comboBoxBorderThickness;
        private LineWeightComboBox comboBoxLastBorderThickness;
        private ColorComboBox comboBoxBorderColor;
        private ColorComboBox comboBoxLastBorderColor;
        private System.Windows.Forms.Label labelThicknessArrow;
        private System.Windows.Forms.Label labelBorderColorArrow;
        private System.Windows.Forms.Label labelBorderThickness;
        private LineStyleComboBox comboBoxBorderPattern;
        private System.Windows.Forms.Label labelBorderColor;
        private System.Windows.Forms.Label labelBorderPattern;
        private StudioCaptionBar captionBarBorder;
        private System.Windows.Forms.Label labelbackgroundColorArrow;

        /// <summary>
        /// References to the symbols passed to SetSymbols. They stay null until that call.
        /// </summary>
        private MarkSymbol firstSymbol;
        private MarkSymbol lastSymbol;

        /// <summary>
        /// These persist while a section is unchecked, so their settings survive a toggle off and
        /// back on.
        /// </summary>
        private Fill firstFill;
        private Fill lastFill;

        private Stroke firstEdge;
        private Stroke lastEdge;

        #endregion
    }
}
