/*
 * Binds the first scale range of an assigned layer to a minimum-scale text box and a maximum-scale
 * combo box, and flags bad ranges with an error icon. Assigning Layer unhooks any previous range,
 * subscribes to the new range's ModelChanged, and registers the text box with a command handler.
 * That registration turns edits into MinScale property commands, parsed by ParseDouble.
 * ModelChanged then validates the range and rewrites both controls, and Dispose repeats the
 * unhook.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
	/// <summary>
	/// Control for editing the scale range and rebuild threshold
	/// of raster layers.
	/// </summary>
	public class RasterStyleEditor : System.Windows.Forms.UserControl
	{
		private GroupBox rasterScaleRangeBox;
		private TextBox rasterFromTextBox;
		private TextBox rebuildTextBox;
		private Label rasterToLabel;
		private Label rasterFromLabel;
		private Label rebuildLabel;
        private GroupBox bitonalGroupBox;
        private Forms.ColorComboBox backgroundComboBox;
        private Forms.ColorComboBox foregroundComboBox;
        private Label bitonalBackgroundLabel;
        private Label bitonalForegroundLabel;
		private ErrorProvider errorProvider;
		private HelpProvider helpProvider;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// When layer is non-null, scaleRange holds its first range and is subscribed to
		/// ModelChanged; both the setter and Dispose test layer before unhooking scaleRange.
		/// </summary>
		private Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition layer;
		private Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange scaleRange;
		private Forms.InfinityComboBox rasterToComboBox;
        private Autodesk.MisaLor.Studio.UI.Command.CommandHandler commandHandler;
		/// <summary>
		/// Property names handed to SetPropertyCommand to say which scale-range property an edit
		/// writes.
		/// </summary>
		private const string PROP_MINSCALE="MinScale";
		private const string PROP_MAXSCALE="MaxScale";
		private const string PROP_FOREGROUND="ForegroundColor";
		private const string PROP_BACKGROUND="BackgroundColor";
		private const string PROP_REBUILD="RebuildFactor";
		private string currentFeatureClass="";
		private string currentGeometry="";
		public RasterStyleEditor()
		{
			InitializeComponent();
			// Runs after InitializeComponent, because errorProvider is created there.
			Autodesk.Gis.Map.HiPPI.HiDpi.LoadErrorIconDPIAware(errorProvider);
		}
        #region Layer
        public Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition Layer
		{
			set
			{
                if (commandHandler == null)
                {
                    // Looked up from this control on the first Layer assignment and then kept for
                    // later assignments.
                    commandHandler = Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this);
                }
				if(layer!=null)
				{	
					// Without this the old range would keep refreshing this panel, and the text
					// box would stay registered with the old range's command.
					scaleRange.ModelChanged-=new EventHandler(ModelChanged);
                    commandHandler.DeregisterControl(rasterFromTextBox);
				}
				layer=value;
				// A null layer leaves the panel bound to nothing; the old range was unhooked above.
				if(layer!=null)
				{
					currentFeatureClass=layer.FeatureName;
					currentGeometry=layer.Geometry;
					scaleRange=layer.VectorScaleRanges[0];
					scaleRange.ModelChanged+=new EventHandler(ModelChanged);
                    commandHandler.RegisterTextBoxControl(rasterFromTextBox,
                            new Autodesk.MisaLor.Studio.UI.Command.SetPropertyCommand(scaleRange, PROP_MINSCALE, LocalizedStrings.GetString("RasterStyleEditor.MinScaleRangeChange")),
                            new Autodesk.MisaLor.Studio.UI.Command.CommandHandler.TextBoxConverter(ParseDouble));
					// Called directly with null arguments so the controls show the new range at
					// once instead of waiting for a model event.
					ModelChanged(this,null);
                }
			}
        }
        #endregion

        #region preferred size/width delegater 
        public int PreferredHeight
        {
            // Both sizes scale with the font; a font height of 13 gives 390 by 650 pixels.
            get { return this.Font.Height * 30; }
        }

        public int PreferredWidth
        {
            get { return this.Font.Height * 50; }
        }
        #endregion
        private void ModelChanged(object source, EventArgs e)
		{
			// The backwards check runs first, so min 0 and max -5 reports backwards rather than
			// negative, and equal bounds such as 5 and 5 also count as backwards.
			if(scaleRange.MinScale>=scaleRange.MaxScale)
			{
				errorProvider.SetError(rasterFromTextBox,LocalizedStringsS.GetString("RasterStyleEditor.ScaleRangeBackwardsError"));
			}
            else if (scaleRange.MinScale < 0.0 || scaleRange.MaxScale < 0.0)
            {
				errorProvider.SetError(rasterFromTextBox,LocalizedStringsS.GetString("RasterStyleEditor.ScaleRangeNegativeError"));
            }
			else
			{
				errorProvider.SetError(rasterFromTextBox,null);
			}
			// Formatted with the current culture, the same culture ParseDouble reads it back with.
			rasterFromTextBox.Text=scaleRange.MinScale.ToString(NumberFormatInfo.CurrentInfo);
			rasterToComboBox.Value=scaleRange.MaxScale;
		}
        private object ParseDouble(String text)
        {
            // Null, empty or unparsable text yields 0.0, since TryParse leaves result at zero on
            // failure; under en-US "1e3" gives 1000, but "1,000" gives 0 because Float allows no
            // group separators.
            Double result = 0.0;
            if (text != null && text.Length > 0)
                Double.TryParse(text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out result);
            return result;
        }
        private object ParseRebuildValue(String text)
        {
            // Accepts 0 to 100 inclusive and returns 0 for empty text; "150" or a failed
            // conversion shows a warning box and then rethrows to the caller.
            int result = 0;
            try
            {
                if (text != null && text.Length > 0)
                {
                    result = Conversion.LocaleSpecificStringToInteger(text);
                    if (result<0 || result>100)
                    {
                        throw new Exception();
                    }
                }
            }
            catch(Exception e)
            {
                String message = String.Format(LocalizedStrings.GetString("TextBox.InvalidNumberMessage"), text);
                MessageBox.Show(this, message, LocalizedStrings.GetString("TextBox.InvalidNumberTitle"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                throw e;
            }
            return result;
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if( components != null )
				{
					components.Dispose();
				}
				// Same unhook as the Layer setter, so the range and command handler release this
				// control when it is disposed.
				if(layer!=null)
				{	
					scaleRange.ModelChanged-=new EventHandler(ModelChanged);
                    commandHandler.DeregisterControl(rasterFromTextBox);
				}
			}
			base.Dispose( disposing );
        }
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RasterStyleEditor));
			this.rasterScaleRangeBox = new System.Windows.Forms.GroupBox();
			this.rasterToComboBox = new Forms.InfinityComboBox();
			this.rasterFromTextBox = new System.Windows.Forms.TextBox();
			this.rasterToLabel = new System.Windows.Forms.Label();
			this.rasterFromLabel = new System.Windows.Forms.Label();
			this.rebuildTextBox = new System.Windows.Forms.TextBox();
			this.rebuildLabel = new System.Windows.Forms.Label();
			this.bitonalGroupBox = new System.Windows.Forms.GroupBox();
            this.backgroundComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
			this.foregroundComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
			this.bitonalBackgroundLabel = new System.Windows.Forms.Label();
			this.bitonalForegroundLabel = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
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
			// rasterToComboBox
			// 
			resources.ApplyResources(this.rasterToComboBox, "rasterToComboBox");
			this.rasterToComboBox.Name = "rasterToComboBox";
			this.helpProvider.SetShowHelp(this.rasterToComboBox, ((bool)(resources.GetObject("rasterToComboBox.ShowHelp"))));
			this.rasterToComboBox.Tooltip = "";
			this.rasterToComboBox.Value = 0;
			// 
			// backgroundComboBox
			// 
			this.backgroundComboBox.Color = System.Drawing.Color.Empty;
			this.backgroundComboBox.ColorIndex = -3;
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
			this.foregroundComboBox.ColorIndex = -3;
			resources.ApplyResources(this.foregroundComboBox, "foregroundComboBox");
			this.foregroundComboBox.Name = "foregroundComboBox";
			this.foregroundComboBox.ShowDefault = true;
			this.helpProvider.SetShowHelp(this.foregroundComboBox, ((bool)(resources.GetObject("foregroundComboBox.ShowHelp"))));
			this.foregroundComboBox.ShowTransparent = true;
			this.foregroundComboBox.Tooltip = "";
			this.foregroundComboBox.SelectedIndexChanged += new System.EventHandler(this.foregroundComboBox_IndexChanged);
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
			this.Resize += new System.EventHandler(this.RasterStyleEditor_Resize);
			this.rasterScaleRangeBox.ResumeLayout(false);
			this.rasterScaleRangeBox.PerformLayout();
			this.bitonalGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion

		private void foregroundComboBox_IndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void backgroundComboBox_IndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void RasterStyleEditor_Resize(object sender, System.EventArgs e)
		{
		
		}
	}
}
