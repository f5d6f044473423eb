/*
 * A Windows Forms control that edits the styling of a grid layer: a scale-range list sits in the
 * top panel, and the lower panel shows either a surface style editor for one scale range or a band
 * detail editor. The list is built in InitializeComponent, while the two lower editors are created
 * the first time SetContents runs, which also wires their events and loads the first scale range.
 * Picking a scale range in the list switches the lower panel back to the surface editor and
 * reloads it with that range. Combobox drop-down events and transparent-color requests from the
 * child editors are passed out through this control's own events.
 */
using Autodesk.Gis;
using Autodesk.Gis.Map;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// Summary description for GridFeatureStyleEditor.
    /// </summary>
	public class GridFeatureStyleEditor : System.Windows.Forms.UserControl
	{
        #region Private Data Members
        private GridScaleRangeCollectionEditor scaleRangeCollectionEditor;
        /// <summary>
        /// Null until the first SetContents call, as is surfaceBandsEditor below.
        /// </summary>
        private GridBandDetailEditor bandDetailEditor;
        private GridFeatureTypeStyleEditor surfaceBandsEditor;

        /// <summary>
        /// SetContents writes this field directly, so the children get the grid through their own
        /// SetContents calls, not through the GisGrid setter.
        /// </summary>
        private MgdGisGrid gisGrid = null;
        private GridLayerDefinition layer;
        private System.Windows.Forms.Panel editorPanel;
        private System.Windows.Forms.Panel scalePanel;
        private System.Windows.Forms.Panel featureStyleTypePanel;
        private System.Windows.Forms.HelpProvider helpProvider;


        #endregion

        /// <summary>
        /// Raised when the surface editor asks for a transparent color; the subscriber's return
        /// value is passed back to it.
        /// </summary>
        public event GetTransparentColorFromGisGrid GetTransColor;
		public event EventHandler ComboboxDropDown;
		public event EventHandler ComboboxDropDownClose;

        /// <summary>
        /// Returns the scale-range editor's default rule info list, or null when that editor is
        /// absent.
        /// </summary>
        public List<DefaultRuleInfo> DefaultRuleInfoDict
        {
            get
            {
                if (scaleRangeCollectionEditor != null)
                {
                    return scaleRangeCollectionEditor.DefaultInfoDictionary;
                }    
                return null;
            }
        }
        #region Constructors and Finalizer
		public GridFeatureStyleEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Subscribed after InitializeComponent because that is where the scale-range editor
			// instance is created.
			scaleRangeCollectionEditor.ScaleRangeSelected+=new EventHandler(OnScaleRangeSelected);
		}


		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridFeatureStyleEditor));
            this.scaleRangeCollectionEditor = new GridScaleRangeCollectionEditor();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.editorPanel = new System.Windows.Forms.Panel();
            this.scalePanel = new System.Windows.Forms.Panel();
            this.featureStyleTypePanel = new System.Windows.Forms.Panel();
            this.scalePanel.SuspendLayout();
            this.featureStyleTypePanel.SuspendLayout();
            this.editorPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // scaleRangeCollectionEditor
            // 
            resources.ApplyResources(this.scaleRangeCollectionEditor, "scaleRangeCollectionEditor");
            this.scaleRangeCollectionEditor.GisGrid = null;
            this.scaleRangeCollectionEditor.Name = "scaleRangeCollectionEditor";
            this.helpProvider.SetShowHelp(this.scaleRangeCollectionEditor, ((bool)(resources.GetObject("scaleRangeCollectionEditor.ShowHelp"))));
            this.scaleRangeCollectionEditor.ComboboxDropDownClose += new System.EventHandler(this.ComboboxDropDownCloseHandler);
            this.scaleRangeCollectionEditor.ComboboxDropDown += new System.EventHandler(this.ComboboxDropDownHandler);
            // 
            // editorPanel
            // 
            resources.ApplyResources(this.editorPanel, "editorPanel");
            this.editorPanel.Name = "editorPanel";
            this.editorPanel.Controls.Add(this.scalePanel);
            this.editorPanel.Controls.Add(this.featureStyleTypePanel);
            // 
            // scalePanel
            // 
            resources.ApplyResources(this.scalePanel, "scalePanel");
            this.scalePanel.Name = "scalePanel";
            this.scalePanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.scalePanel.Controls.Add(this.scaleRangeCollectionEditor);
            // 
            // featureStyleTypePanel
            // 
            resources.ApplyResources(this.featureStyleTypePanel, "featureStyleTypePanel");
            this.featureStyleTypePanel.Name = "featureStyleTypePanel";
            this.featureStyleTypePanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
            // 
            // GridFeatureStyleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.editorPanel);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "GridFeatureStyleEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.featureStyleTypePanel.ResumeLayout(false);
            this.scalePanel.ResumeLayout(false);
            this.editorPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion Component Designer


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		public void SetContents(GridLayerDefinition newLayer, MgdGisGrid newGisGrid)
		{
		    // A reference comparison, so passing the same layer object again counts as no change
		    // even if its contents were edited.
		    bool layerChange = (layer != newLayer);
			layer = newLayer;
			gisGrid = newGisGrid;

			// The detail editor starts hidden and fills the lower panel, and its section-change
			// events use the same handler as the surface editor's.
			if (bandDetailEditor == null)
			{
				bandDetailEditor = new GridBandDetailEditor();
				bandDetailEditor.Location = new Point(0, 0);
				bandDetailEditor.Dock = DockStyle.Fill;
                bandDetailEditor.Visible = false;
				featureStyleTypePanel.Controls.Add(bandDetailEditor);
				bandDetailEditor.DetailSectionChange += new GridLayerDetailSectionChangedEventHandler(OnDetailEditorChange);
				bandDetailEditor.ComboboxDropDown+=new EventHandler(ComboboxDropDownHandler);
				bandDetailEditor.ComboboxDropDownClose+=new EventHandler(ComboboxDropDownCloseHandler);
			}
			if (surfaceBandsEditor == null)
			{
				surfaceBandsEditor = new GridFeatureTypeStyleEditor();
				surfaceBandsEditor.Location = new Point(0,0);
				surfaceBandsEditor.Dock = DockStyle.Fill;
				// gisGrid is assigned above, so GisGrid already returns the new grid here.
				// Indexing [0] needs a non-null layer with at least one scale range.
				surfaceBandsEditor.SetContents(layer, layer.GridScaleRanges[0], GisGrid);
                surfaceBandsEditor.DetailEditor = bandDetailEditor;
				surfaceBandsEditor.GetTransColor+=new GetTransparentColorFromGisGrid(OnGetTransColor);
				featureStyleTypePanel.Controls.Add(surfaceBandsEditor);
				surfaceBandsEditor.DetailSectionChange += new GridLayerDetailSectionChangedEventHandler(OnDetailEditorChange);
				surfaceBandsEditor.ComboboxDropDown+=new EventHandler(ComboboxDropDownHandler);
				surfaceBandsEditor.ComboboxDropDownClose+=new EventHandler(ComboboxDropDownCloseHandler);
            }
            else
            {
                surfaceBandsEditor.SetContents(layer, layer.GridScaleRanges[0], GisGrid);

                // Check if we have any single band data source
                bool singleBandDataSource = (gisGrid.BandCount > 0 &&
                                             (gisGrid.GetBand(0).DataType == MgdGisBand.MdfBandDataType.MetaBandDataTypeDouble ||
                                              gisGrid.GetBand(0).DataType == MgdGisBand.MdfBandDataType.MetaBandDataTypeFloat));
                
                if (layerChange)
                {
                    // On a new layer, an open detail view is either rebuilt through the surface
                    // editor's band-detail button or, without single-band data, replaced by the
                    // surface view.
                    if (bandDetailEditor.Visible)
                    {
                        if (singleBandDataSource)
                        {
                            surfaceBandsEditor.ClickBandDetailToolStripButton();
                        }
                        else
                        {
                            surfaceBandsEditor.Visible = true;
                            surfaceBandsEditor.Focus();
                            bandDetailEditor.Visible = false;
                        }
                    }
                }
                else if (bandDetailEditor != null && singleBandDataSource)
                {
                    // The band name and type are read before SetContents overwrites them, so the
                    // detail view keeps its current selection when the same layer is reloaded.
                    string oldBandName = bandDetailEditor.BandNameString;
                    string oldTypeString = bandDetailEditor.TypeString;
                    bandDetailEditor.SetContents(layer, layer.GridScaleRanges[0], surfaceBandsEditor.CurrentColorStyle,
                                                oldBandName, oldTypeString);
                }
            }
			// The scale-range list is reloaded only while it is visible.
			if (scaleRangeCollectionEditor != null && scaleRangeCollectionEditor.Visible)
			{
				scaleRangeCollectionEditor.SetContents(layer, GisGrid);
			}
            if (scaleRangeCollectionEditor != null && surfaceBandsEditor != null)
            {
                // Removing before adding keeps repeated SetContents calls from stacking duplicate
                // handlers. Removing a handler that was never added does nothing.
                surfaceBandsEditor.DefaultInfoChanged -= new DefaultRuleInfoChanged(scaleRangeCollectionEditor.OnDetailRuleInfoChanged);
                surfaceBandsEditor.DefaultInfoChanged += new DefaultRuleInfoChanged(scaleRangeCollectionEditor.OnDetailRuleInfoChanged);
                surfaceBandsEditor.FetchDefaultRuleInfo -= new GetDefaultRuleInfo(scaleRangeCollectionEditor.FetchDefaultRuleInfo);
                surfaceBandsEditor.FetchDefaultRuleInfo += new GetDefaultRuleInfo(scaleRangeCollectionEditor.FetchDefaultRuleInfo);
            }
        }

        public MgdGisGrid GisGrid
		{
			get
			{
				return gisGrid;
			}
			set
			{
				gisGrid = value;
				// Only editors that already exist get the new grid; the lower editors are null
				// before the first SetContents.
				if (scaleRangeCollectionEditor != null)
				{
					scaleRangeCollectionEditor.GisGrid = gisGrid;
				}
				if (surfaceBandsEditor != null)
				{
					surfaceBandsEditor.GisGrid = gisGrid;
				}
			}
        }

        public GridFeatureTypeStyleEditor FeatureTypeStyleEditor
        {
            get
            {
                return surfaceBandsEditor;
            }
        }

        public int PreferredHeight
		{
			get
			{
				// The scale list height is added to the detail editor's height, and the surface
				// editor counts only when no detail editor exists. With a font height of 13, the
				// result is never below 390.
				int height = 0;
				if (scaleRangeCollectionEditor != null)
				{
					height += scaleRangeCollectionEditor.PreferredHeight;										
				}
				if (bandDetailEditor != null)
				{
					height += bandDetailEditor.PreferredHeight;
				}
				else if (surfaceBandsEditor != null)
				{
					height += surfaceBandsEditor.PreferredHeight;
				}
				if (height < (this.Font.Height * 30))
				{
					height = this.Font.Height * 30;
				}
				return height;	
			}
		}

		public int PreferredWidth
		{
			get
			{
                // Uses the first editor that exists, in this order. With no editors and a font
                // height of 13, the width is 650.
                if(scaleRangeCollectionEditor != null)
				{
					return scaleRangeCollectionEditor.PreferredWidth;					
				}
                if (bandDetailEditor != null)
                {
                    return bandDetailEditor.PreferredWidth;
                }
                if (surfaceBandsEditor != null)
                {
                    return surfaceBandsEditor.PreferredWidth;
                }
				return this.Font.Height * 50;
			}
		}

		private void OnScaleRangeSelected(object sender, EventArgs  e)
		{
			GridScaleRange selectedScaleRange = scaleRangeCollectionEditor.SelectedScaleRange;
			// A null selection is ignored. Otherwise the view switches to the surface editor
			// before that editor loads the chosen range.
			if (selectedScaleRange != null)
			{
				OnDetailEditorChange(this, DetailSectionChangeEventArgs.ShowSurfaceEditor);	
				surfaceBandsEditor.SetContents(layer, selectedScaleRange, GisGrid);
			}
		}

		private void OnDetailEditorChange(object sender, DetailSectionChangeEventArgs arg)
		{
            // Only these two values change which editor shows; any other value leaves both editors
            // as they are.
            switch (arg)
            {
                case DetailSectionChangeEventArgs.ShowSurfaceEditor:
                    surfaceBandsEditor.Visible = true;
                    surfaceBandsEditor.Focus();
                    bandDetailEditor.Visible = false;
                    break;
                case DetailSectionChangeEventArgs.ShowThemeEditor:
                    bandDetailEditor.Visible = true;
                    bandDetailEditor.Focus();
                    surfaceBandsEditor.Visible = false;
                    break;
            }
        }

		private string OnGetTransColor(string oldColor)
		{
			// With no subscriber, null goes back to the surface editor.
			if (GetTransColor != null)
			{
				return GetTransColor(oldColor);
			}
			return null;
		}

		private void ComboboxDropDownHandler(object sender, EventArgs e)
		{
			if(ComboboxDropDown != null)
			{
				// The child's sender is passed on unchanged, so subscribers see which combobox
				// raised the event.
				ComboboxDropDown(sender, e);
			}
		}
		private void ComboboxDropDownCloseHandler(object sender, EventArgs e)
		{
			if(ComboboxDropDownClose != null)
			{
				ComboboxDropDownClose(sender, e);
			}
		}
		public void SetFocusAfterApply()
		{
			// Each editor that exists is called in turn: list, surface, then detail.
			if(scaleRangeCollectionEditor != null)
			{
				scaleRangeCollectionEditor.SetFocusAfterApply();
			}
			if(surfaceBandsEditor != null)
			{
				surfaceBandsEditor.SetFocusAfterApply();
			}
			if(bandDetailEditor != null)
			{
				bandDetailEditor.SetFocusAfterApply();
			}
		}

		public bool RulesOfCurrentRowHasConflict()
		{
			// False when the scale-range editor is absent; otherwise it reports whether the rules
			// of the row it has selected conflict.
			return (scaleRangeCollectionEditor != null && scaleRangeCollectionEditor.RulesOfCurrentRowHasConflict());
		}
    }
}
