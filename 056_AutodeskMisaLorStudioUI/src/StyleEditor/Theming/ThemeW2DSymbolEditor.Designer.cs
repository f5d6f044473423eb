using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Map;


namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
	[ToolboxItem(false)]
	public class ThemeW2DSymbolEditor : System.Windows.Forms.UserControl
	{
        private ColorComboBox comboBoxFillColor;
		private System.Windows.Forms.Label labelFill;
        private ColorComboBox comboBoxLineColor;
		private System.Windows.Forms.Label labelLine;
        private ColorComboBox comboBoxTextColor;
		private System.Windows.Forms.Label labelText;
		private System.ComponentModel.IContainer components;
        private ImageList imageList20x12;
        private Label labelTo;
        private Label labelFrom;
        private ColorComboBox comboBoxLastTextColor;
        private ColorComboBox comboBoxLastFillColor;
        private ColorComboBox comboBoxLastLineColor;
        private Label labelTextColorArrow;
        private Label labelLineColorArrow;
        private Label labelFillColorArrow;
        private GroupBox groupBox1;
        private bool reactToChanges = true;

		public ThemeW2DSymbolEditor()
		{
			InitializeComponent();
		}
		#region Windows Form Designer generated code

        W2DSymbolX firstSymbol;
        W2DSymbolX lastSymbol;

        public void SetSymbols(W2DSymbolX firstSymbol, W2DSymbolX lastSymbol)
        {
            this.reactToChanges = false;

            this.firstSymbol = firstSymbol;
            this.lastSymbol = lastSymbol;

            this.comboBoxLineColor.Color = Conversion.StringToColor(this.firstSymbol.LineColor);
            this.comboBoxFillColor.Color = Conversion.StringToColor(this.firstSymbol.FillColor);
            this.comboBoxTextColor.Color = Conversion.StringToColor(this.firstSymbol.TextColor);

            this.comboBoxLastLineColor.Color = Conversion.StringToColor(this.lastSymbol.LineColor);
            this.comboBoxLastFillColor.Color = Conversion.StringToColor(this.lastSymbol.FillColor);
            this.comboBoxLastTextColor.Color = Conversion.StringToColor(this.lastSymbol.TextColor);

            this.reactToChanges = true;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeW2DSymbolEditor));
            this.labelFill = new System.Windows.Forms.Label();
            this.labelLine = new System.Windows.Forms.Label();
            this.labelText = new System.Windows.Forms.Label();
            this.labelTextColorArrow = new System.Windows.Forms.Label();
            this.imageList20x12 = new System.Windows.Forms.ImageList(this.components);
            this.labelLineColorArrow = new System.Windows.Forms.Label();
            this.labelFillColorArrow = new System.Windows.Forms.Label();
            this.labelTo = new System.Windows.Forms.Label();
            this.labelFrom = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxFillColor = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.comboBoxLineColor = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.comboBoxTextColor = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.comboBoxLastTextColor = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.comboBoxLastFillColor = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.comboBoxLastLineColor = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.SuspendLayout();
            // 
            // labelFill
            // 
            resources.ApplyResources(this.labelFill, "labelFill");
            this.labelFill.Name = "labelFill";
            // 
            // labelLine
            // 
            resources.ApplyResources(this.labelLine, "labelLine");
            this.labelLine.Name = "labelLine";
            // 
            // labelText
            // 
            resources.ApplyResources(this.labelText, "labelText");
            this.labelText.Name = "labelText";
            // 
            // labelTextColorArrow
            // 
            resources.ApplyResources(this.labelTextColorArrow, "labelTextColorArrow");
            this.labelTextColorArrow.ImageList = this.imageList20x12;
            this.labelTextColorArrow.Name = "labelTextColorArrow";
            // 
            // imageList20x12
            // 
            this.imageList20x12.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20x12.ImageStream")));
            this.imageList20x12.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList20x12.Images.SetKeyName(0, "arrowrTheme.gif");
            // 
            // labelLineColorArrow
            // 
            resources.ApplyResources(this.labelLineColorArrow, "labelLineColorArrow");
            this.labelLineColorArrow.ImageList = this.imageList20x12;
            this.labelLineColorArrow.Name = "labelLineColorArrow";
            // 
            // labelFillColorArrow
            // 
            resources.ApplyResources(this.labelFillColorArrow, "labelFillColorArrow");
            this.labelFillColorArrow.ImageList = this.imageList20x12;
            this.labelFillColorArrow.Name = "labelFillColorArrow";
            // 
            // labelTo
            // 
            resources.ApplyResources(this.labelTo, "labelTo");
            this.labelTo.Name = "labelTo";
            // 
            // labelFrom
            // 
            resources.ApplyResources(this.labelFrom, "labelFrom");
            this.labelFrom.Name = "labelFrom";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // comboBoxFillColor
            // 
            resources.ApplyResources(this.comboBoxFillColor, "comboBoxFillColor");
            this.comboBoxFillColor.Color = System.Drawing.Color.Empty;
            this.comboBoxFillColor.Name = "comboBoxFillColor";
            this.comboBoxFillColor.ShowDefault = true;
            this.comboBoxFillColor.ShowTransparent = false;
            this.comboBoxFillColor.Tooltip = "";
            this.comboBoxFillColor.SelectedIndexChanged += new System.EventHandler(this.fillColorComboBox_SelectedIndexChanged);
            // 
            // comboBoxLineColor
            // 
            resources.ApplyResources(this.comboBoxLineColor, "comboBoxLineColor");
            this.comboBoxLineColor.Color = System.Drawing.Color.Empty;
            this.comboBoxLineColor.Name = "comboBoxLineColor";
            this.comboBoxLineColor.ShowDefault = true;
            this.comboBoxLineColor.ShowTransparent = false;
            this.comboBoxLineColor.Tooltip = "";
            this.comboBoxLineColor.SelectedIndexChanged += new System.EventHandler(this.lineColorComboBox_SelectedIndexChanged);
            // 
            // comboBoxTextColor
            // 
            resources.ApplyResources(this.comboBoxTextColor, "comboBoxTextColor");
            this.comboBoxTextColor.Color = System.Drawing.Color.Empty;
            this.comboBoxTextColor.Name = "comboBoxTextColor";
            this.comboBoxTextColor.ShowDefault = true;
            this.comboBoxTextColor.ShowTransparent = false;
            this.comboBoxTextColor.Tooltip = "";
            this.comboBoxTextColor.SelectedIndexChanged += new System.EventHandler(this.textColorComboBox_SelectedIndexChanged);
            // 
            // comboBoxLastTextColor
            // 
            resources.ApplyResources(this.comboBoxLastTextColor, "comboBoxLastTextColor");
            this.comboBoxLastTextColor.Color = System.Drawing.Color.Empty;
            this.comboBoxLastTextColor.Name = "comboBoxLastTextColor";
            this.comboBoxLastTextColor.ShowDefault = true;
            this.comboBoxLastTextColor.ShowTransparent = false;
            this.comboBoxLastTextColor.Tooltip = "";
            this.comboBoxLastTextColor.SelectedIndexChanged += new System.EventHandler(this.lastTextColorComboBox_SelectedIndexChanged);
            // 
            // comboBoxLastFillColor
            // 
            resources.ApplyResources(this.comboBoxLastFillColor, "comboBoxLastFillColor");
            this.comboBoxLastFillColor.Color = System.Drawing.Color.Empty;
            this.comboBoxLastFillColor.Name = "comboBoxLastFillColor";
            this.comboBoxLastFillColor.ShowDefault = true;
            this.comboBoxLastFillColor.ShowTransparent = false;
            this.comboBoxLastFillColor.Tooltip = "";
            this.comboBoxLastFillColor.SelectedIndexChanged += new System.EventHandler(this.lastFillColorComboBox_SelectedIndexChanged);
            // 
            // comboBoxLastLineColor
            // 
            resources.ApplyResources(this.comboBoxLastLineColor, "comboBoxLastLineColor");
            this.comboBoxLastLineColor.Color = System.Drawing.Color.Empty;
            this.comboBoxLastLineColor.Name = "comboBoxLastLineColor";
            this.comboBoxLastLineColor.ShowDefault = true;
            this.comboBoxLastLineColor.ShowTransparent = false;
            this.comboBoxLastLineColor.Tooltip = "";
            this.comboBoxLastLineColor.SelectedIndexChanged += new System.EventHandler(this.lastLineColorComboBox_SelectedIndexChanged);
            // 
            // ThemeW2DSymbolEditor
            // 
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.labelFillColorArrow);
            this.Controls.Add(this.labelLineColorArrow);
            this.Controls.Add(this.labelTextColorArrow);
            this.Controls.Add(this.comboBoxLastTextColor);
            this.Controls.Add(this.comboBoxLastFillColor);
            this.Controls.Add(this.comboBoxLastLineColor);
            this.Controls.Add(this.comboBoxTextColor);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.comboBoxFillColor);
            this.Controls.Add(this.labelFill);
            this.Controls.Add(this.comboBoxLineColor);
            this.Controls.Add(this.labelLine);
            this.Name = "ThemeW2DSymbolEditor";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
		#endregion

        private void lineColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.reactToChanges)
            {
                string newLineColor = Conversion.ColorToString(this.comboBoxLineColor.Color);
                this.firstSymbol.LineColor = newLineColor;
                if ((newLineColor == "" && lastSymbol.LineColor != "") ||
                    (newLineColor != "" && lastSymbol.LineColor == ""))
                {
                    this.comboBoxLastLineColor.Color = this.comboBoxLineColor.Color;
                }
            }
        }

        private void lastLineColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.reactToChanges)
            {
                string newLastLineColor = Conversion.ColorToString(this.comboBoxLastLineColor.Color);
                this.lastSymbol.LineColor = newLastLineColor;
                if ((newLastLineColor == "" && firstSymbol.LineColor != "") ||
                    (newLastLineColor != "" && firstSymbol.LineColor == ""))
                {
                    this.comboBoxLineColor.Color = this.comboBoxLastLineColor.Color;
                }
            }
        }

        private void fillColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.reactToChanges)
            {
                string newFillColor = Conversion.ColorToString(this.comboBoxFillColor.Color);
                this.firstSymbol.FillColor = newFillColor;
                if ((newFillColor == "" && lastSymbol.FillColor != "") ||
                    (newFillColor != "" && lastSymbol.FillColor == ""))
                {
                    this.comboBoxLastFillColor.Color = this.comboBoxFillColor.Color;
                }
            }
        }

        private void lastFillColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.reactToChanges)
            {
                string newLastFillColor = Conversion.ColorToString(this.comboBoxLastFillColor.Color);
                this.lastSymbol.FillColor = newLastFillColor;
                if ((newLastFillColor == "" && firstSymbol.FillColor != "") ||
                    (newLastFillColor != "" && firstSymbol.FillColor == ""))
                {
                    this.comboBoxFillColor.Color = this.comboBoxLastFillColor.Color;
                }
            }
        }

        private void textColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.reactToChanges)
            {
                string newTextColor = Conversion.ColorToString(this.comboBoxTextColor.Color);
                this.firstSymbol.TextColor = newTextColor;
                if ((newTextColor == "" && lastSymbol.TextColor != "") ||
                    (newTextColor != "" && lastSymbol.TextColor == ""))
                {
                    this.comboBoxLastTextColor.Color = this.comboBoxTextColor.Color;
                }
            }
        }

        private void lastTextColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.reactToChanges)
            {
                string newLastTextColor = Conversion.ColorToString(this.comboBoxLastTextColor.Color);
                this.lastSymbol.TextColor = newLastTextColor;
                if ((newLastTextColor == "" && firstSymbol.TextColor != "") ||
                    (newLastTextColor != "" && firstSymbol.TextColor == ""))
                {
                    this.comboBoxTextColor.Color = this.comboBoxLastTextColor.Color;
                }
            }
        }
    }
}
