/*
 * Hosts a watermark definition editor: a properties pane and a preview pane split by a movable
 * splitter, each in a collapsible panel. The panel view mode, the splitter position and whether
 * the settings panel is expanded are read from and written to application preferences. Open builds
 * a proxy from the resource info and hands it over on the next Application.Idle, which first loads
 * the panel settings and then assigns the Watermark property. Saving serializes the watermark to
 * XML in a temporary file and streams that file into the destination resource info. Preference
 * writes are suppressed until panel settings have been loaded once.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Load;
using System.Xml.Schema;

#endregion Using Directives

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    public class WatermarkEditor : ResourceControl
    {
        #region Fields
        /// <summary>
        /// Fallback split position, used when reading the stored split position throws.
        /// </summary>
        const int DEFAULT_SPLIT_POSITION = 360;

        private System.Windows.Forms.HelpProvider helpProvider;

        /// <summary>
        /// Load panel settings when all controls are known to be done sizing
        /// with their current views.
        /// </summary>
		private bool panelSettingsLoaded;
		/// <summary>
		/// Written only by SetPanelViewMode, which compares against it to skip reapplying an
		/// unchanged layout.
		/// </summary>
		private PanelViewMode panelViewMode;		// Cache of Panel view mode
		private Splitter splitter1;
        private CollapsiblePanel watermarkEditor_collapsiblePanel;
        private Panel watermarkEditor_panel;
        private CollapsiblePanel settings_collapsiblePanel;
		private LinkLabel settings_linkLabel;
		private WatermarkPropertiesEditor watermarkPropertiesEditor;
        private CollapsiblePanel watermarkPreview_collapsiblePanel;
        private WatermarkEditorPreview watermarkEditorPreview;
        private System.ComponentModel.Container components;
		/// <summary>
		/// Holds the proxy created by Open until OpenOnIdle passes it to the Watermark property and
		/// clears it.
		/// </summary>
		private ProxyWatermarkDefinition watermarkOpened;
        #endregion

        #region Properties
		
        public override ResourceType ResourceType { get { return ResourceType.WatermarkDefinition; } }

		#endregion

		#region Constructors

		public WatermarkEditor() : base()
		{
			InitializeComponent();

			this.panelSettingsLoaded = false;

            // Set up this watermark editor instance to read/write/default this setting from/to/to the application preference store.
            try
            {
                // Any failure, whether the stored text is missing, does not parse, or is None
                // (which SetPanelViewMode rejects), ends in the Split fallback below. Because
                // panelSettingsLoaded is still false, nothing is written back to preferences here.
                string savedValue = Preference.WatermarkEditor.PanelViewMode.Value;
                this.SetPanelViewMode((PanelViewMode)Enum.Parse(typeof(PanelViewMode), savedValue), true);
            }
            catch (Exception)
            {
                this.SetPanelViewMode(PanelViewMode.Split, true);
            }

            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
		}

		#endregion

		#region Methods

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WatermarkEditor));
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.watermarkEditor_collapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.watermarkEditor_panel = new System.Windows.Forms.Panel();
            this.settings_collapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.watermarkPropertiesEditor = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkPropertiesEditor();
            this.settings_linkLabel = new System.Windows.Forms.LinkLabel();
            this.watermarkPreview_collapsiblePanel = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.watermarkEditorPreview = new Autodesk.MisaLor.Studio.UI.WatermarkEditor.WatermarkEditorPreview();
            this.watermarkEditor_collapsiblePanel.SuspendLayout();
            this.watermarkEditor_panel.SuspendLayout();
            this.settings_collapsiblePanel.SuspendLayout();
            this.watermarkPreview_collapsiblePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.helpProvider.SetShowHelp(this.splitter1, ((bool)(resources.GetObject("splitter1.ShowHelp"))));
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // watermarkEditor_collapsiblePanel
            // 
            this.watermarkEditor_collapsiblePanel.BackColor = System.Drawing.SystemColors.Control;
            this.watermarkEditor_collapsiblePanel.CollapsedSize = new System.Drawing.Size(876, 21);
            this.watermarkEditor_collapsiblePanel.Controls.Add(this.watermarkEditor_panel);
            this.watermarkEditor_collapsiblePanel.Controls.Add(this.settings_linkLabel);
            resources.ApplyResources(this.watermarkEditor_collapsiblePanel, "watermarkEditor_collapsiblePanel");
            this.watermarkEditor_collapsiblePanel.FancyCaptionBackground = false;
            this.watermarkEditor_collapsiblePanel.HeaderType = Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Edit;
            this.helpProvider.SetHelpKeyword(this.watermarkEditor_collapsiblePanel, resources.GetString("watermarkEditor_collapsiblePanel.HelpKeyword"));
            this.watermarkEditor_collapsiblePanel.HelpKeyword = "HelpID_watermark_editor.htm";
            this.watermarkEditor_collapsiblePanel.Name = "watermarkEditor_collapsiblePanel";
            this.helpProvider.SetShowHelp(this.watermarkEditor_collapsiblePanel, ((bool)(resources.GetObject("watermarkEditor_collapsiblePanel.ShowHelp"))));
            this.watermarkEditor_collapsiblePanel.UncollapsedSize = new System.Drawing.Size(876, 559);
            this.watermarkEditor_collapsiblePanel.VerticalRuleVisible = false;
            // 
            // watermarkEditor_panel
            // 
            resources.ApplyResources(this.watermarkEditor_panel, "watermarkEditor_panel");
            this.watermarkEditor_panel.Controls.Add(this.settings_collapsiblePanel);
            this.watermarkEditor_panel.Name = "watermarkEditor_panel";
            this.helpProvider.SetShowHelp(this.watermarkEditor_panel, ((bool)(resources.GetObject("watermarkEditor_panel.ShowHelp"))));
            // 
            // settings_collapsiblePanel
            // 
            this.settings_collapsiblePanel.CollapsedSize = new System.Drawing.Size(846, 21);
            this.settings_collapsiblePanel.Controls.Add(this.watermarkPropertiesEditor);
            resources.ApplyResources(this.settings_collapsiblePanel, "settings_collapsiblePanel");
            this.helpProvider.SetHelpKeyword(this.settings_collapsiblePanel, resources.GetString("settings_collapsiblePanel.HelpKeyword"));
            this.settings_collapsiblePanel.HelpKeyword = "HelpID_watermark_editor.htm";
            this.settings_collapsiblePanel.Name = "settings_collapsiblePanel";
            this.helpProvider.SetShowHelp(this.settings_collapsiblePanel, ((bool)(resources.GetObject("settings_collapsiblePanel.ShowHelp"))));
            this.settings_collapsiblePanel.UncollapsedSize = new System.Drawing.Size(846, 535);
            this.settings_collapsiblePanel.ExpandedChanged += new System.EventHandler(this.settings_collapsiblePanel_ExpandedChanged);
            // 
            // watermarkPropertiesEditor
            // 
            resources.ApplyResources(this.watermarkPropertiesEditor, "watermarkPropertiesEditor");
            this.helpProvider.SetHelpKeyword(this.watermarkPropertiesEditor, resources.GetString("watermarkPropertiesEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.watermarkPropertiesEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("watermarkPropertiesEditor.HelpNavigator"))));
            this.watermarkPropertiesEditor.Name = "watermarkPropertiesEditor";
            this.helpProvider.SetShowHelp(this.watermarkPropertiesEditor, ((bool)(resources.GetObject("watermarkPropertiesEditor.ShowHelp"))));
            this.watermarkPropertiesEditor.SizeChanged += new System.EventHandler(this.watermarkPropertiesEditor_SizeChanged);
            // 
            // settings_linkLabel
            // 
            this.settings_linkLabel.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            this.settings_linkLabel.BackColor = System.Drawing.Color.Transparent;
            this.settings_linkLabel.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.settings_linkLabel, "settings_linkLabel");
            this.settings_linkLabel.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.settings_linkLabel.Name = "settings_linkLabel";
            this.helpProvider.SetShowHelp(this.settings_linkLabel, ((bool)(resources.GetObject("settings_linkLabel.ShowHelp"))));
            this.settings_linkLabel.TabStop = true;
            this.settings_linkLabel.UseCompatibleTextRendering = true;
            this.settings_linkLabel.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.settings_linkLabel.Click += new System.EventHandler(this.settings_linkLabel_Click);
            // 
            // watermarkPreview_collapsiblePanel
            // 
            this.watermarkPreview_collapsiblePanel.BackColor = System.Drawing.Color.White;
            this.watermarkPreview_collapsiblePanel.CollapsedSize = new System.Drawing.Size(876, 18);
            this.watermarkPreview_collapsiblePanel.Controls.Add(this.watermarkEditorPreview);
            resources.ApplyResources(this.watermarkPreview_collapsiblePanel, "watermarkPreview_collapsiblePanel");
            this.watermarkPreview_collapsiblePanel.FancyCaptionBackground = false;
            this.watermarkPreview_collapsiblePanel.HeaderType = Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Preview;
            this.helpProvider.SetHelpKeyword(this.watermarkPreview_collapsiblePanel, resources.GetString("watermarkPreview_collapsiblePanel.HelpKeyword"));
            this.watermarkPreview_collapsiblePanel.HelpKeyword = "HelpID_watermark_editor.htm";
            this.watermarkPreview_collapsiblePanel.Name = "watermarkPreview_collapsiblePanel";
            this.helpProvider.SetShowHelp(this.watermarkPreview_collapsiblePanel, ((bool)(resources.GetObject("watermarkPreview_collapsiblePanel.ShowHelp"))));
            this.watermarkPreview_collapsiblePanel.UncollapsedSize = new System.Drawing.Size(876, 476);
            this.watermarkPreview_collapsiblePanel.VerticalRuleVisible = false;
            // 
            // watermarkEditorPreview
            // 
            resources.ApplyResources(this.watermarkEditorPreview, "watermarkEditorPreview");
            this.helpProvider.SetHelpKeyword(this.watermarkEditorPreview, resources.GetString("watermarkEditorPreview.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.watermarkEditorPreview, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("watermarkEditorPreview.HelpNavigator"))));
            this.watermarkEditorPreview.WatermarkEditor = null;
            this.watermarkEditorPreview.Name = "watermarkEditorPreview";
            this.helpProvider.SetShowHelp(this.watermarkEditorPreview, ((bool)(resources.GetObject("watermarkEditorPreview.ShowHelp"))));
            // 
            // WatermarkEditor
            // 
            this.Controls.Add(this.watermarkEditor_collapsiblePanel);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.watermarkPreview_collapsiblePanel);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "WatermarkEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.SizeChanged += new System.EventHandler(this.WatermarkEditor_SizeChanged);
            this.watermarkEditor_collapsiblePanel.ResumeLayout(false);
            this.watermarkEditor_panel.ResumeLayout(false);
            this.settings_collapsiblePanel.ResumeLayout(false);
            this.watermarkPreview_collapsiblePanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Unlike the constructor, the setter passes constructing as false, so switching to Split
		/// also restores the stored split position.
		/// </summary>
		public override PanelViewMode PanelViewMode
		{
			get
			{
				return this.panelViewMode;
			}

            set
			{
				this.SetPanelViewMode(value, false);
			}
		}

		/// <summary>
		/// Updates the current value of the layout view mode.
		/// </summary>
		/// <param name="viewMode">The new view mode to set.</param>
		/// <param name="constructing">true if called from the object constructor, false if called afterwards.</param>
		private void SetPanelViewMode(PanelViewMode viewMode, bool constructing)
		{
			if (viewMode == PanelViewMode.None)
			{
                // The constructor's catch block turns this exception into the Split default.
                throw new ArgumentException();
			}

			if (this.panelViewMode == viewMode)
			{
				return;
			}

			this.panelViewMode = viewMode;

			switch (this.panelViewMode)
			{
				case PanelViewMode.Split:
                    this.splitter1.Visible = true;
                    this.watermarkPreview_collapsiblePanel.Dock = DockStyle.Bottom;
					this.watermarkEditor_collapsiblePanel.Visible = true;
                    this.watermarkPreview_collapsiblePanel.Visible = true;
					// Clamps the splitter into range first. The stored position is restored only
					// after construction, since during construction LoadPanelSettings restores it
					// later from OpenOnIdle.
					this.EnforceSplitterPosition();
					if (!constructing)
					{
						this.LoadSplitterPosition();
					}
					break;
				case PanelViewMode.BottomOnly:
					this.splitter1.Visible = false;
                    this.watermarkPreview_collapsiblePanel.Dock = DockStyle.Fill;
					this.watermarkEditor_collapsiblePanel.Visible = false;
                    this.watermarkPreview_collapsiblePanel.Visible = true;
					break;
				case PanelViewMode.TopOnly:
					this.splitter1.Visible = false;
                    this.watermarkPreview_collapsiblePanel.Visible = false;
					this.watermarkEditor_collapsiblePanel.Visible = true;
					break;
			}

			// Has no effect until LoadPanelSettings has run.
			this.SavePanelSettings();
		}

		private void LoadSplitterPosition()
		{
            try
            {
                // Any exception while reading the preference falls back to DEFAULT_SPLIT_POSITION
                // (360).
                this.splitter1.SplitPosition = Preference.WatermarkEditor.SplitPosition.Value;
            }
            catch (Exception)
            {
                this.splitter1.SplitPosition = DEFAULT_SPLIT_POSITION;
            }
		}

		/// <summary>
		/// Runs from OpenOnIdle. The flag is set only after the values are applied, so any
		/// SavePanelSettings call raised while applying them returns early instead of writing back
		/// partly loaded state.
		/// </summary>
		private void LoadPanelSettings()
		{
            this.settings_collapsiblePanel.Expanded = Preference.WatermarkEditor.PropertiesExpanded.Value;
            LoadSplitterPosition();
			
			this.panelSettingsLoaded = true;
		}

		private void SavePanelSettings()
		{
			if (!this.panelSettingsLoaded)
			{
				return;
			}

            Preference.WatermarkEditor.PropertiesExpanded.Value = this.settings_collapsiblePanel.Expanded;

            // The split position is stored only in Split mode, because the splitter is hidden in
            // the other modes.
            if (this.PanelViewMode == PanelViewMode.Split)
			{
                Preference.WatermarkEditor.SplitPosition.Value = this.splitter1.SplitPosition;
			}
		}

		/// <summary>
		/// Keeps at least MinExtra pixels on both sides of the splitter. For example, with MinExtra
		/// 25, a height of 500 and the splitter at Y 490, the remaining 10 is under 25, so
		/// SplitPosition becomes 475. With the splitter at Y 10 instead, SplitPosition becomes 25.
		/// </summary>
		private void EnforceSplitterPosition()
		{
            System.Drawing.Size size = this.Size;
			if (size.Height - this.splitter1.Location.Y < this.splitter1.MinExtra)
			{
                this.splitter1.SplitPosition = this.Size.Height - this.splitter1.MinExtra;
			}
			else
			{
				if (this.splitter1.Location.Y  < this.splitter1.MinExtra)
				{
                    this.splitter1.SplitPosition = this.splitter1.MinExtra;
				}
			}
		}

		private void WatermarkEditor_SizeChanged(object sender, EventArgs e)
		{
			// Ignores resizes before settings load and zero-size resizes, such as those during
			// layout or minimizing.
			if (this.panelSettingsLoaded)
			{
                if (!this.Size.IsEmpty)
				{
					this.EnforceSplitterPosition();

					// Force a repaint on cached panel views
					this.watermarkEditor_collapsiblePanel.Width += 1;
					this.watermarkEditor_collapsiblePanel.Width -= 1;
				}
			}
		}

		private void settings_collapsiblePanel_ExpandedChanged(object sender, EventArgs e)
		{
			SavePanelSettings();
		}

		/// <summary>
		/// Expands the outer panel before the inner one so that the settings panel is visible
		/// before it is scrolled into view.
		/// </summary>
		private void settings_linkLabel_Click(object sender, EventArgs e)
		{
			this.watermarkEditor_collapsiblePanel.Expanded = true;
            this.settings_collapsiblePanel.Expanded = true;
            this.watermarkEditor_panel.ScrollControlIntoView(this.settings_collapsiblePanel);
		}

		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			this.SavePanelSettings();
		}

        public override void Open()
		{
			// A resource info that is not a WatermarkInfo yields an empty proxy instead of an
			// error.
			WatermarkInfo info = this.ResourceInfo as WatermarkInfo;
			this.watermarkOpened = (info != null) ? new ProxyWatermarkDefinition(info) : new ProxyWatermarkDefinition();
			this.NeedsSave = false;

			// Perform the operation delayed to give the control a chance
			// to create all its subcontrols' handles first.
			Application.Idle += this.OpenOnIdle;
		}

		private void OpenOnIdle(object sender, EventArgs e)
		{
			// Unsubscribes first so that the handler runs only once per Open.
			Application.Idle -= this.OpenOnIdle;

			this.LoadPanelSettings();
			this.Focus();
			this.Watermark = this.watermarkOpened;
			this.watermarkOpened = null;
		}

		public override void Close()
		{
			// Closes the preview before clearing Watermark; clearing it then disables the preview.
			this.watermarkEditorPreview.Close();
			this.Watermark = null;
			base.Close();
		}

        public override bool CanSave()
        {
            // Returns false and shows an error when there is no watermark, or when a non-text
            // watermark has no image.
            if (this.Watermark == null)
            {
                MessageBox.Show(LocalizedStrings.GetString("WatermarkEditor.NullWatermark"), LocalizedStrings.GetString("WatermarkEditor.InvalidWatermark"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!this.Watermark.IsTextContent && this.Watermark.ImageContent == null)
            {
                MessageBox.Show(LocalizedStrings.GetString("WatermarkEditor.NoImageInWatermark"), LocalizedStrings.GetString("WatermarkEditor.InvalidWatermark"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The value is stored only in the properties editor. A non-null value enables the preview
        /// and gives it a back-reference to this editor. Null only disables the preview and leaves
        /// that reference in place.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public ProxyWatermarkDefinition Watermark
        {
            get
            {
                return this.watermarkPropertiesEditor.Watermark;
            }
            set
            {
                if (this.Watermark == value)
                {
                    return;
                }
                this.watermarkPropertiesEditor.Watermark = value;

                if (value != null)
                {
                    this.watermarkEditorPreview.Enabled = true;
                    this.watermarkEditorPreview.WatermarkEditor = this;
                }
                else
                {
                    this.watermarkEditorPreview.Enabled = false;
                }
            }
        }

        private void watermarkPropertiesEditor_SizeChanged(object sender, EventArgs e)
        {
            // When the panel is collapsed, its remembered uncollapsed size is left alone.
            if (!this.settings_collapsiblePanel.Expanded)
            {
                return;
            }
            int width, height;
            width = this.settings_collapsiblePanel.UncollapsedSize.Width;
            // For example, a 400-pixel-high properties editor with 4 pixels of top and bottom dock
            // padding gives an uncollapsed height of 408. The width is kept unchanged.
            height = this.watermarkPropertiesEditor.Size.Height + this.settings_collapsiblePanel.DockPadding.Top + this.settings_collapsiblePanel.DockPadding.Bottom;

            this.settings_collapsiblePanel.UncollapsedSize = new Size(width, height);
        }

		public override void EndEditing()
		{
			Focus();
			base.EndEditing();
		}

        protected override void UploadChangesHook(ResourceInfo destination)
        {
            // The direct cast throws InvalidCastException if the destination is not a
            // WatermarkInfo.
            WatermarkInfo destinationProxy = (WatermarkInfo)destination;
            SaveWatermark(destinationProxy);
        }

        public void SaveWatermark(WatermarkInfo info)
        {
            // Returns silently when there is nothing to save or no destination.
            if (this.Watermark == null || info == null)
            {
                return;
            }

            try
            {
                string file = Path.GetTempFileName();
                WriteXmlToFile(file);
                using (Stream stream = File.OpenRead(file))
                {
                    info.Save(stream);
                }

                File.Delete(file);
            }
            catch (Exception e)
            {
                // Exceptions from writing, reading or saving are passed to the site explorer's
                // error handler instead of being thrown to the caller.
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(null, e);
            }
        }

        public override void WriteXmlToFile(string filePath)
        {
            // Reads Watermark without a null check, so callers must make sure it is set.
            // SaveWatermark checks this before calling.
            string watermarkXml = this.Watermark.GetInternalWatermark().Serialize(true);

            File.WriteAllText(filePath, watermarkXml, Encoding.UTF8);
        }

		#endregion
	}
}
