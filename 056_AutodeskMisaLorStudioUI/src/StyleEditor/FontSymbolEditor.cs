/*
 * Edits the bold, italic and underline flags and the foreground color of a FontSymbol, and writes
 * each change straight into the symbol assigned through Symbol. The Symbol setter copies the
 * symbol's values into the toolbar buttons and the color combo. The two event handlers then write
 * the user's changes back. The Flag pair converts between the symbol's text flags and booleans.
 * Symbol has to be assigned before the user clicks a button or picks a color, because both
 * handlers read currentSymbol.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor {
	[ToolboxItem( false )]
	public class FontSymbolEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label  labelFormat;
		private ColorComboBox comboBoxTextColor;
        private System.Windows.Forms.Label  labelText;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox horizontalLine1;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.Label labelWarning;
		private System.Windows.Forms.ToolBar formatToolBar;
		private System.Windows.Forms.ToolBarButton boldButton;
		private System.Windows.Forms.ToolBarButton italicButton;
		private System.Windows.Forms.ToolBarButton underlinedButton;
		private System.Windows.Forms.ImageList imageList;

		private Autodesk.Gis.ObjectModels.LayerDefinition.FontSymbol currentSymbol;
		/// <summary>
		/// Cleared while the Symbol setter loads the controls, so the color combo's change handler
		/// does not write the color it just read back into the symbol.
		/// </summary>
		private bool reactToChanges = true;

		public FontSymbolEditor()
		{
			InitializeComponent();
			formatToolBar.ButtonSize = Size.Empty;
		}

		public Autodesk.Gis.ObjectModels.LayerDefinition.FontSymbol Symbol
		{
			set
			{
				this.currentSymbol = value;

				this.reactToChanges = false;
				// Pushed reflects the stored text, so a flag stored as "TRUE" shows as pushed,
				// while null or any other text shows as not pushed.
				this.boldButton.Pushed = Flag(this.currentSymbol.Bold);
				this.italicButton.Pushed = Flag(this.currentSymbol.Italic);
				this.underlinedButton.Pushed = Flag(this.currentSymbol.Underlined);
				this.comboBoxTextColor.Color = Conversion.StringToColor(this.currentSymbol.ForegroundColor);
				this.reactToChanges = true;
			}
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FontSymbolEditor));
			this.labelFormat = new System.Windows.Forms.Label();
			this.comboBoxTextColor = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
			this.labelText = new System.Windows.Forms.Label();
			this.horizontalLine1 = new System.Windows.Forms.GroupBox();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.labelWarning = new System.Windows.Forms.Label();
			this.formatToolBar = new System.Windows.Forms.ToolBar();
			this.boldButton = new System.Windows.Forms.ToolBarButton();
			this.italicButton = new System.Windows.Forms.ToolBarButton();
			this.underlinedButton = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			resources.ApplyResources(this.labelFormat, "labelFormat");
			this.labelFormat.Name = "labelFormat";
			this.helpProvider.SetShowHelp(this.labelFormat, ((bool)(resources.GetObject("labelFormat.ShowHelp"))));
			resources.ApplyResources(this.comboBoxTextColor, "comboBoxTextColor");
			this.comboBoxTextColor.Color = System.Drawing.Color.Empty;
			this.comboBoxTextColor.Name = "comboBoxTextColor";
			this.comboBoxTextColor.ShowDefault = true;
			this.helpProvider.SetShowHelp(this.comboBoxTextColor, ((bool)(resources.GetObject("comboBoxTextColor.ShowHelp"))));
			this.comboBoxTextColor.ShowTransparent = false;
			this.comboBoxTextColor.Tooltip = "";
			this.comboBoxTextColor.SelectedIndexChanged += new System.EventHandler(this.textColorComboBox_SelectedIndexChanged);
			resources.ApplyResources(this.labelText, "labelText");
			this.labelText.Name = "labelText";
			this.helpProvider.SetShowHelp(this.labelText, ((bool)(resources.GetObject("labelText.ShowHelp"))));
			resources.ApplyResources(this.horizontalLine1, "horizontalLine1");
			this.horizontalLine1.Name = "horizontalLine1";
			this.helpProvider.SetShowHelp(this.horizontalLine1, ((bool)(resources.GetObject("horizontalLine1.ShowHelp"))));
			this.horizontalLine1.TabStop = false;
			resources.ApplyResources(this.labelWarning, "labelWarning");
			this.labelWarning.Name = "labelWarning";
			this.helpProvider.SetShowHelp(this.labelWarning, ((bool)(resources.GetObject("labelWarning.ShowHelp"))));
			resources.ApplyResources(this.formatToolBar, "formatToolBar");
			this.formatToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.boldButton,
            this.italicButton,
            this.underlinedButton});
			this.formatToolBar.Divider = false;
			this.formatToolBar.ImageList = this.imageList;
			this.formatToolBar.Name = "formatToolBar";
			this.formatToolBar.TabStop = true;
			this.formatToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.formatToolBar_ButtonClick);
			resources.ApplyResources(this.boldButton, "boldButton");
			resources.ApplyResources(this.italicButton, "italicButton");
			resources.ApplyResources(this.underlinedButton, "underlinedButton");
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "Font.png");
			this.imageList.Images.SetKeyName(5, "");
			this.Controls.Add(this.formatToolBar);
			this.Controls.Add(this.labelWarning);
			this.Controls.Add(this.horizontalLine1);
			this.Controls.Add(this.comboBoxTextColor);
			this.Controls.Add(this.labelText);
			this.Controls.Add(this.labelFormat);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.Name = "FontSymbolEditor";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

        private void textColorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			if( this.reactToChanges )
			{
				// The combo's Color is converted back to the symbol's string form before it is
				// stored, which is the reverse of the StringToColor call in the Symbol setter.
				string newValue = Conversion.ColorToString(this.comboBoxTextColor.Color);
				this.currentSymbol.ForegroundColor = newValue;
			}
		}

		private string ToggleBooleanString(string text)
		{
			if( text.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "true" )
			{
				return "false";
			}
			return "true";
		}

		private void formatToolBar_ButtonClick( object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e )
		{
			if( e.Button == this.boldButton )
			{
				// Any text other than a case-insensitive "true", including null, reads as false.
				// So the first click on a symbol whose Bold is "1" writes "true".
				this.currentSymbol.Bold = Flag(!Flag(this.currentSymbol.Bold));
			}
			else if( e.Button == this.italicButton )
			{
				this.currentSymbol.Italic = Flag(!Flag(this.currentSymbol.Italic));
			}
			else if( e.Button == this.underlinedButton )
			{
				this.currentSymbol.Underlined = Flag(!Flag(this.currentSymbol.Underlined));
			}
		}
	
		// The layer definition keeps the font flags as text ("true"/"false").
		private static bool Flag(string value)
		{
			// string.Equals returns false for a null value rather than throwing, so a missing flag
			// counts as false.
			return string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
		}

		private static string Flag(bool value)
		{
			return value ? "true" : "false";
		}
	}
}
