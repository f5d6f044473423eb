using System;
using System.Drawing;
using System.Resources;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.Map.Constants;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using DataType = Autodesk.Gis.Map.Constants.DataType;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using AcMapThemeUtilMgd;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    // The main style editor user control, in which sub style editors are embedded.
    public partial class StyleEditor : UserControl, ICommandHandlerSource, IdleInterface
    {
        // BUG# 174103
        [DllImport("user32.dll")]
        private static extern bool SetFocus(IntPtr hWnd);

        public event EventHandler ApplyButtonPressed;

        public event EventHandler CancelButtonPressed;
        public event ScaleChangeEventHandler ScaleModified;

        #region Private fields
        private RasterStyleEditor rasterStyleEditor;
        private FeatureStyleEditor featureStyleEditor;
        private Autodesk.AutoCAD.Windows.PaletteSet parent;

        private LayerDefinition layer;
        private bool layerHasChanged; // a flag: experimental work around the probloem of un-initialized editots
        private bool modelHasChanged;
        private bool m_bIdleRequested;
        private bool m_idleRegistered;

        private const string GEOMETRY_STRING = "Geometry";
        private const string FEATURE_CLASS_STRING = "FeatureClass";

        private CommandHandler commandHandler;
        private int m_iPriority;

        private Panel outerEditorPanel;
        private LinkLabel linkLabelHelp;
        private Panel panelApplyButton;
        private Panel panelHelpLink;
        private Button buttonApply;
        private Panel editorPanel;
        private Panel bottomPanel;

        #endregion // Private fields

        #region Idle Interface

        bool IdleInterface.IdleRequested
        {
            set { m_bIdleRequested = value; }
            get { return m_bIdleRequested; }
        }

        int IdleInterface.Priority
        {
            set { m_iPriority = value; }
            get { return m_iPriority; }
        }
        #endregion

        public StyleEditor()
        {
            // The UI culture is set from the product language before InitializeComponent, so the
            // resource manager loads strings and layout for that language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(
                                Autodesk.AutoCAD.Runtime.SystemObjects.DynamicLinker.ProductLcid, true);
            IdleManager.Instance().AddIdle(this, 2);
            InitializeComponent();
            m_idleRegistered = false;
            commandHandler = new CommandHandler();
            DockPadding.All = 8;
            modelHasChanged = false;
            Dock = DockStyle.Fill;

            Paint += OnPaint;
        }

        public CommandHandler GetCommandHandler()
        {
            return commandHandler;
        }

        #region Component Designer generated code

        /// <summary>
        /// The help link area skips leading spaces, e.g. "  Help" has length 6 and trimmed length
        /// 4, giving LinkArea(2, 4).
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StyleEditor));
            outerEditorPanel = new Panel();
            panelApplyButton = new Panel();
            panelHelpLink = new Panel();
            bottomPanel = new Panel();
            buttonApply = new Button();
            editorPanel = new Panel();
            linkLabelHelp = new LinkLabel();
            outerEditorPanel.SuspendLayout();
            panelApplyButton.SuspendLayout();
            panelHelpLink.SuspendLayout();
            bottomPanel.SuspendLayout();
            SuspendLayout();
            // 
            // outerEditorPanel
            // 
            resources.ApplyResources(outerEditorPanel, "outerEditorPanel");
            outerEditorPanel.Controls.Add(editorPanel);
            outerEditorPanel.Name = "outerEditorPanel";
            // 
            // panelHelpLink
            // 
            resources.ApplyResources(panelHelpLink, "panelHelpLink");
            panelHelpLink.Name = "panelHelpLink";
            panelHelpLink.Controls.Add(linkLabelHelp);
            // 
            // panelApplyButton
            // 
            panelApplyButton.Controls.Add(buttonApply);
            resources.ApplyResources(panelApplyButton, "panelApplyButton");
            panelApplyButton.Name = "panelApplyButton";
            panelApplyButton.Visible = false;
            // 
            // bottomPanel
            // 
            resources.ApplyResources(bottomPanel, "bottomPanel");
            bottomPanel.Name = "bottomPanel";
            bottomPanel.Controls.Add(panelHelpLink);
            bottomPanel.Controls.Add(panelApplyButton);
            // 
            // buttonApply
            // 
            resources.ApplyResources(buttonApply, "buttonApply");
            buttonApply.Name = "buttonApply";
            buttonApply.UseVisualStyleBackColor = true;
            buttonApply.Click += buttonApply_Click;
            // 
            // editorPanel
            // 
            resources.ApplyResources(editorPanel, "editorPanel");
            editorPanel.Name = "editorPanel";
            // 
            // linkLabelHelp
            // 
            resources.ApplyResources(linkLabelHelp, "linkLabelHelp");
            linkLabelHelp.Image = AcMapTifImage.LoadFromResourceThemeAware(resources, "uilayerhelp", null, false);
            linkLabelHelp.CausesValidation = false;
            linkLabelHelp.Name = "linkLabelHelp";
            linkLabelHelp.TabStop = true;
            linkLabelHelp.UseCompatibleTextRendering = true;
            linkLabelHelp.UseMnemonic = false;
            linkLabelHelp.LinkColor = AcMapLightTheme.HelpLinkerTextColor;
            linkLabelHelp.VisitedLinkColor = Color.Blue;
            linkLabelHelp.LinkClicked += linkLabelHelp_LinkClicked;
            linkLabelHelp.Left = panelHelpLink.Left;
            // only the trimmed text is a link
            int leadingSpaces = linkLabelHelp.Text.Length - linkLabelHelp.Text.Trim().Length;
            linkLabelHelp.LinkArea = new LinkArea(leadingSpaces, linkLabelHelp.Text.Length - leadingSpaces);
            // 
            // StyleEditor
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            BackColor = Color.White;
            Controls.Add(outerEditorPanel);
            Controls.Add(bottomPanel);
            MinimumSize = new Size(700, 462);
            Name = "StyleEditor";
            bottomPanel.ResumeLayout(false);
            panelHelpLink.ResumeLayout(false);
            outerEditorPanel.ResumeLayout(false);
            panelApplyButton.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooking the layer, palette and paint handlers stops those sources from holding
                // references to this control after disposal.
                IdleManager.Instance().RemoveIdle(this);

                if (layer != null)
                {
                    layer.ModelChanged -= LayerChanged;
                }

                Paint -= OnPaint;

                if (null != parent)
                {
                    parent.Help -= parent_Help;
                }

                featureStyleEditor = null;
                rasterStyleEditor = null;
            }

            base.Dispose(disposing);
        }

        #endregion // Dispose

        #region Properties

        public Autodesk.AutoCAD.Windows.PaletteSet PalleteSet
        {
            set
            {
                parent = value;
                parent.Help += parent_Help;
            }
            get { return parent; }
        }

        // Press F1 (Help key)
        private void parent_Help(object sender, Autodesk.AutoCAD.Windows.PaletteSetHelpEventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "style_editor_vector");
        }

        public LayerDefinition Layer
        {
            set
            {
                //unsubscribe from model changed of old layer
                if (layer != null)
                    layer.ModelChanged -= LayerChanged;

                //Subscribe to modelChanged of new layer
                layer = value;
                // A new layer forces the sub-editor to be rebuilt on the next idle and drops any
                // pending unapplied edit.
                layerHasChanged = true;
                modelHasChanged = false;
                if (layer != null)
                    layer.ModelChanged += LayerChanged;

                IdleManager.Instance().ForceCall(this);

                //Just a hack to re-create the tab page.  This needs to be
                //called, because of the way the theme layer editor is integrated
                //with the other layer theming styles.
                if (!StyleRibbonInfoAccessor.IsChangeFromRibbon)
                {
                    // Growing and then shrinking by one pixel forces a layout pass while leaving
                    // the final size unchanged. This is skipped for changes made from the ribbon.
                    Size = new Size(Size.Width + 1, Size.Height + 1);
                    Size = new Size(Size.Width - 1, Size.Height - 1);
                }
            }
            get
            {
                return layer;
            }
        }

        public int PreferredHeight
        {
            get
            {
                if (rasterStyleEditor != null)
                    return rasterStyleEditor.PreferredHeight;
                if (featureStyleEditor != null)
                    return featureStyleEditor.PreferredHeight;
                // The fallback is 32 font heights, e.g. a 13 pixel font gives 416. Width uses 50,
                // giving 650.
                return this.Font.Height * 32;
            }
        }

        public int PreferredWidth
        {
            get
            {
                if (rasterStyleEditor != null)
                    return rasterStyleEditor.PreferredWidth;
                if (featureStyleEditor != null)
                    return featureStyleEditor.PreferredWidth;
                return this.Font.Height * 50;
            }
        }


        #endregion // Properties

        #region Methods

        public void ApplyStyle()
        {
            ApplyButtonPressed(this, new EventArgs());
        }

        #endregion // Methods

        #region Event Handlers
		
        private void LayerChanged(object sender, EventArgs e)
        {
            // Only Geometry and FeatureClass changes rebuild the editor. Every other property
            // counts as a user edit waiting to be applied.
            var pcea = e as PropertyChangedEventArgs;
            if (pcea != null &&
                (pcea.PropertyName == GEOMETRY_STRING ||
                 pcea.PropertyName == FEATURE_CLASS_STRING))
			{
				// HOTFIX BUG# 89743
				// The editor for the geometric and raster layer are loaded
				// asynchronously by the DisplayManager as it needs to wait for
				// the filters and attributes to be initialized.
				// The geometric geometry property shall not trigger a new load of the editors.
				// Only the feature class shall trigger the update as Geometry and
				// FeastureClass should be changed with the same transaction, but the geometry
				// will trigger the update!
				// At the same time the geometry length is cached.
				// However when FDO loads a new feature class, the geometry length still refers
				// to the old geometry, therefore is shall be forced to reloaded when the
				// feature class is changed.
				// force to reload the editor based on the real geometry
				//  as it might have changed
                layerHasChanged = true;
			}
            else
            {
                Debug.WriteLine("Model changed happened");
                modelHasChanged = true; // a flag that will check the apply button enbaled/disbaled 
            }

            //force call
            m_bIdleRequested = true;
        }


        private void InitEmptyLayerEditor()
        {
            if (rasterStyleEditor != null)
            {
                editorPanel.Controls.Remove(rasterStyleEditor);
                rasterStyleEditor = null;
            }
            else if (featureStyleEditor != null)
            {
                editorPanel.Controls.Remove(featureStyleEditor);
                featureStyleEditor = null;
            }
            PerformLayout();
        }

        private void InitRasterLayerEditor()
        {
            if (featureStyleEditor != null)
            {
                editorPanel.Controls.Remove(featureStyleEditor);
                featureStyleEditor = null;
            }
            if (rasterStyleEditor == null)
            {
                rasterStyleEditor = new RasterStyleEditor();
                rasterStyleEditor.Width = Width;
                rasterStyleEditor.Dock = DockStyle.Fill;
                editorPanel.Controls.Add(rasterStyleEditor);
            }

            //layerobject inside misalor rasterlayer is cloned!!!
            // that's why the original object is not updated, but the from the clone one
            // so to set the layer object, which is show the FW ui, need to be cloned and set its
            //layer object as the object of misalor rasterlayer.
            //after changing the layer object of the left UI, it seems the layer object of
            //misalor layer will not be updated.
            rasterStyleEditor.Layer = layer.BaseLayerDefinition as VectorLayerDefinition;
            PerformLayout();
        }

        private void InitGeometricLayerEditor()
        {
            if (rasterStyleEditor != null)
            {
                editorPanel.Controls.Remove(rasterStyleEditor);
                rasterStyleEditor = null;
            }
            if (featureStyleEditor == null)
            {
                featureStyleEditor = new FeatureStyleEditor();
                featureStyleEditor.Width = Width;
                featureStyleEditor.Dock = DockStyle.Fill; // This line is calling Layer double time: Initial Height shall not be recalculated second time.
                editorPanel.Controls.Add(featureStyleEditor);
            }

            featureStyleEditor.Layer = layer.BaseLayerDefinition as VectorLayerDefinition;
            PerformLayout();
        }

        protected void OnPaint(object o, PaintEventArgs e)
        {
            // Idle registration happens once, on the first paint, so idle work starts only after
            // the control is drawn.
            if (!m_idleRegistered)
            {
                IdleManager.Instance().RegisterIdle();
                m_idleRegistered = true;
            }
        }

        void IdleInterface.Application_Idle(object sender, EventArgs e)
        {
            if (layerHasChanged)
            {
                VectorLayerDefinition l = layer != null ? layer.BaseLayerDefinition as VectorLayerDefinition : null;

                // A null layer, a base definition that is not a VectorLayerDefinition, or one with
                // no scale ranges leaves the panel with no sub-editor.
                if (layer == null || l == null || l.VectorScaleRanges.Count == 0)
                {
                    InitEmptyLayerEditor();
                }
                else
                {
                    InitGeometricLayerEditor();
                }
                layerHasChanged = false;
			}

            // panelApplyButton starts hidden, so buttonApply.Visible is false and each edit is
            // applied on the next idle. The flag is cleared first so one change applies once.
            if (modelHasChanged && !buttonApply.Visible) //now there seems to be a bug when the dialog pop out for the fisrt time, i need click two times to select required style in the list.
            {
                modelHasChanged = false;
                ApplyButtonPressed(this, new EventArgs());   //Forced apply button click event.
            }

            // Apply is enabled only while an edit waits to be applied.
            buttonApply.Enabled = modelHasChanged;
        }

        /// <summary>
        /// dSource is passed on as the old scale.
        /// </summary>
        public void ModifyingScales(double dScale, double dSource)
        {
            ScaleModified(this, new ScaleChangedEventArgs(dScale, dSource));
        }
		#endregion  // Event Handlers
		#region User Control Events
        private void linkLabelLearnAbout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string helpFile = AcMapUtil.GetContextHelpFile();
            int index = helpFile.LastIndexOf('\\');
            helpFile = helpFile.Remove(index);
            helpFile += @"\acad_NFW.chm";
            //Open help file in AAP and at the right book-mark
            Help.ShowHelp(this, helpFile, HelpNavigator.Topic, "go.html#mID=STYLE_INTERFACE");
        }
        
        private void linkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp("", "style_editor_vector");
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // The flag is cleared before raising the event, so the next idle neither applies again
            // nor keeps Apply enabled.
            modelHasChanged = false;
            ApplyButtonPressed(this, new EventArgs());
            var oDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (oDoc != null)
            {
                // Uses the Win32 SetFocus to return keyboard focus to the drawing window after
                // applying.
                SetFocus(oDoc.Window.Handle);
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Escape means cancel only in Apply-button mode. Otherwise it passes to the base
            // handling.
            if (buttonApply.Visible)
            {
                if (keyData.Equals(Keys.Escape))
                {
                    if (CancelButtonPressed != null)
                        CancelButtonPressed(this, EventArgs.Empty);
                    return true;
                }
            }
            // F1 opens the same help topic as the help link and the palette's Help event.
            if (keyData.Equals(Keys.F1))
            {
                Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp("", "style_editor_vector");
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
        #endregion // User Control Events
    }
}
