/*
 * A user control that edits the first and last font symbols of a theme range as a pair. The bold,
 * italic and underline flags are kept identical on both symbols, while each symbol gets its own
 * foreground color from its own combo box. SetSymbols must run before any toolbar click or color
 * change, because those handlers dereference both symbol fields. The Flag overloads convert
 * between text flags and toolbar state, and Conversion maps between colors and strings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    [ToolboxItem(false)]
    public class ThemeFontSymbolEditor : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList20x12;
        private System.Windows.Forms.ToolBar toolBarFormat;
        private System.Windows.Forms.ToolBarButton buttonBold;
        private System.Windows.Forms.ToolBarButton buttonItalic;
        private System.Windows.Forms.ToolBarButton buttonUnderlined;
        private System.Windows.Forms.Label labelFormat;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.GroupBox horizontalLine1;
        /// <summary>
        /// Stays null until SetSymbols runs, and every handler below dereferences it.
        /// </summary>
        private FontSymbol firstSymbol = null;
        private System.Windows.Forms.Label labelForegroundColorArrow;
        private ColorComboBox comboBoxForegroundColor;
        private System.Windows.Forms.Label labelTo;
        private System.Windows.Forms.Label labelFrom;
        private ColorComboBox comboBoxLastForegroundColor;
        private System.Windows.Forms.Label labelForegroundColor;
        private FontSymbol lastSymbol = null;

		public ThemeFontSymbolEditor()
		{
			//
			// Required for the Windows Form Designer support
			//
			InitializeComponent();
			//
			// Override size of all the buttons
			//
			this.toolBarFormat.ButtonSize = Size.Empty;
		}

		/// <summary>
		/// Copies the first symbol's style flags onto the last symbol, then shows the first
		/// symbol's flags on the toolbar and each symbol's own color in its combo box.
		/// </summary>
		public void SetSymbols(FontSymbol firstSymbol, FontSymbol lastSymbol)
		{
			this.firstSymbol = firstSymbol;
			this.lastSymbol = lastSymbol;
			// Any bold, italic or underline value the last symbol had on arrival is overwritten,
			// so the pair starts in sync.
			this.lastSymbol.Bold = this.firstSymbol.Bold;
			this.lastSymbol.Italic = this.firstSymbol.Italic;
			this.lastSymbol.Underlined = this.firstSymbol.Underlined;
			this.buttonBold.Pushed = Flag(this.firstSymbol.Bold);
			this.buttonItalic.Pushed = Flag(this.firstSymbol.Italic);
			this.buttonUnderlined.Pushed = Flag(this.firstSymbol.Underlined);
            this.comboBoxForegroundColor.Color = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(this.firstSymbol.ForegroundColor);
            this.comboBoxLastForegroundColor.Color = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(this.lastSymbol.ForegroundColor);
        }

		#region Windows Form Designer generated code

		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeFontSymbolEditor));
            this.imageList20x12 = new System.Windows.Forms.ImageList(this.components);
            this.toolBarFormat = new System.Windows.Forms.ToolBar();
            this.buttonBold = new System.Windows.Forms.ToolBarButton();
            this.buttonItalic = new System.Windows.Forms.ToolBarButton();
            this.buttonUnderlined = new System.Windows.Forms.ToolBarButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.labelFormat = new System.Windows.Forms.Label();
            this.labelWarning = new System.Windows.Forms.Label();
            this.horizontalLine1 = new System.Windows.Forms.GroupBox();
            this.labelForegroundColorArrow = new System.Windows.Forms.Label();
            this.comboBoxForegroundColor = new ColorComboBox();
            this.labelTo = new System.Windows.Forms.Label();
            this.labelFrom = new System.Windows.Forms.Label();
            this.comboBoxLastForegroundColor = new ColorComboBox();
            this.labelForegroundColor = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // imageList20x12
            // 
            this.imageList20x12.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20x12.ImageStream")));
            this.imageList20x12.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList20x12.Images.SetKeyName(0, "arrowrTheme.gif");
            // 
            // toolBarFormat
            // 
            resources.ApplyResources(this.toolBarFormat, "toolBarFormat");
            this.toolBarFormat.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.buttonBold,
            this.buttonItalic,
            this.buttonUnderlined});
            this.toolBarFormat.Divider = false;
            this.toolBarFormat.ImageList = this.imageList;
            this.toolBarFormat.Name = "toolBarFormat";
            this.toolBarFormat.TabStop = true;
            this.toolBarFormat.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.formatToolBar_ButtonClick);
            // 
            // buttonBold
            // 
            resources.ApplyResources(this.buttonBold, "buttonBold");
            // 
            // buttonItalic
            // 
            resources.ApplyResources(this.buttonItalic, "buttonItalic");
            // 
            // buttonUnderlined
            // 
            resources.ApplyResources(this.buttonUnderlined, "buttonUnderlined");
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "bold.gif");
            this.imageList.Images.SetKeyName(1, "italic.gif");
            this.imageList.Images.SetKeyName(2, "underline.gif");
            this.imageList.Images.SetKeyName(3, "bold-disabled.gif");
            this.imageList.Images.SetKeyName(4, "italic-disabled.gif");
            this.imageList.Images.SetKeyName(5, "underline-disabled.gif");
            // 
            // labelFormat
            // 
            resources.ApplyResources(this.labelFormat, "labelFormat");
            this.labelFormat.Name = "labelFormat";
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // horizontalLine1
            // 
            resources.ApplyResources(this.horizontalLine1, "horizontalLine1");
            this.horizontalLine1.Name = "horizontalLine1";
            this.horizontalLine1.TabStop = false;
            // 
            // labelForegroundColorArrow
            // 
            resources.ApplyResources(this.labelForegroundColorArrow, "labelForegroundColorArrow");
            this.labelForegroundColorArrow.ImageList = this.imageList20x12;
            this.labelForegroundColorArrow.Name = "labelForegroundColorArrow";
            // 
            // comboBoxForegroundColor
            // 
            resources.ApplyResources(this.comboBoxForegroundColor, "comboBoxForegroundColor");
            this.comboBoxForegroundColor.Color = System.Drawing.Color.Empty;
            this.comboBoxForegroundColor.Name = "comboBoxForegroundColor";
            this.comboBoxForegroundColor.ShowDefault = false;
            this.comboBoxForegroundColor.ShowTransparent = true;
            this.comboBoxForegroundColor.Tooltip = "";
            this.comboBoxForegroundColor.SelectedIndexChanged += new System.EventHandler(this.ForegroundColorColorComboBox_ColorChanged);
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
            // comboBoxLastForegroundColor
            // 
            resources.ApplyResources(this.comboBoxLastForegroundColor, "comboBoxLastForegroundColor");
            this.comboBoxLastForegroundColor.Color = System.Drawing.Color.Empty;
            this.comboBoxLastForegroundColor.Name = "comboBoxLastForegroundColor";
            this.comboBoxLastForegroundColor.ShowDefault = false;
            this.comboBoxLastForegroundColor.ShowTransparent = true;
            this.comboBoxLastForegroundColor.Tooltip = "";
            this.comboBoxLastForegroundColor.SelectedIndexChanged += new System.EventHandler(this.LastForegroundColorComboBox_ColorChanged);
            // 
            // labelForegroundColor
            // 
            resources.ApplyResources(this.labelForegroundColor, "labelForegroundColor");
            this.labelForegroundColor.Name = "labelForegroundColor";
            // 
            // ThemeFontSymbolEditor
            // 
            this.Controls.Add(this.labelForegroundColorArrow);
            this.Controls.Add(this.comboBoxForegroundColor);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.comboBoxLastForegroundColor);
            this.Controls.Add(this.labelForegroundColor);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.horizontalLine1);
            this.Controls.Add(this.toolBarFormat);
            this.Controls.Add(this.labelFormat);
            this.Name = "ThemeFontSymbolEditor";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        private void ForegroundColorColorComboBox_ColorChanged(object sender, System.EventArgs e)
        {
            this.firstSymbol.ForegroundColor = Autodesk.MisaLor.Studio.UI.Conversion.ColorToString(this.comboBoxForegroundColor.Color);
        }

        private void LastForegroundColorComboBox_ColorChanged(object sender, System.EventArgs e)
        {
            this.lastSymbol.ForegroundColor = Autodesk.MisaLor.Studio.UI.Conversion.ColorToString(this.comboBoxLastForegroundColor.Color);
        }

		/// <summary>
		/// Toggles one flag on the first symbol only, then mirrors all three flags onto the last
		/// symbol. For example, Bold "TRUE" reads as true, is negated, and is stored as "false".
		/// Text such as "yes" reads as false, so a click stores "true".
		/// </summary>
		private void formatToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == this.buttonBold)
			{
				this.firstSymbol.Bold = Flag(!Flag(this.firstSymbol.Bold));
			}
			else if (e.Button == this.buttonItalic)
			{
				this.firstSymbol.Italic = Flag(!Flag(this.firstSymbol.Italic));
			}
			else if (e.Button == this.buttonUnderlined)
			{
				this.firstSymbol.Underlined = Flag(!Flag(this.firstSymbol.Underlined));
			}
			// All three flags are copied, not just the toggled one, so the last symbol is resynced
			// even when the clicked button matches none of the three.
			this.lastSymbol.Bold = this.firstSymbol.Bold;
			this.lastSymbol.Italic = this.firstSymbol.Italic;
			this.lastSymbol.Underlined = this.firstSymbol.Underlined;
		}
	
		// The layer definition keeps the font flags as text ("true"/"false").
		private static bool Flag(string value)
		{
			// Null, empty or any text other than "true" in any letter case gives false.
			return string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
		}

		private static string Flag(bool value)
		{
			return value ? "true" : "false";
		}
	}
}
