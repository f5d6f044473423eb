using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;

using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    /// <summary>
    /// Handles the GUI for editing styles of various layers. Its mostly just a wrapper around RasterStyleEditor/FeatureStyleEditor
    /// </summary>
    [ToolboxItem(false)]
    public class StyleEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Only changes to these two layer properties trigger a rebuild of the child editor.
        /// </summary>
        private const string GEOMETRY_STRING = "Geometry";
        private const string FEATURE_CLASS_STRING = "FeatureName";

        // Constant value relating to meter value.
        public const double MAX_STROKE_THICKNESS_IN_METERS = .01;

        private RasterStyleEditor rasterStyleEditor;
        private FeatureStyleEditor featureStyleEditor;
        private LayerDefinition layer;
        /// <summary>
        /// A dirty flag. Editors are rebuilt on the next Application.Idle, not inside the setter or
        /// the change handler.
        /// </summary>
        private bool layerHasChanged;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public StyleEditor()
        {
            InitializeComponent();

            // Application.Idle is static and holds a reference to this control until Dispose
            // removes the handler.
            Application.Idle += new EventHandler(Application_Idle);
        }

        /// <summary>
        /// Before editing style or layer, need to call this.
        /// </summary>
        public void EndEditing()
        {
            // At most one child editor exists at a time, so returning after the raster editor
            // skips nothing.
            if (this.rasterStyleEditor != null)
            {
                this.rasterStyleEditor.EndEditing();
                return;
            }

            if (this.featureStyleEditor != null)
                this.featureStyleEditor.EndEditing();
        }

        /// <summary>
        /// Checks if this is in the process of editing.
        /// </summary>
        /// <returns></returns>
        public bool IsEditing()
        {
            bool ret = false;

            if (this.rasterStyleEditor != null)
                ret = this.rasterStyleEditor.IsEditingItem;

            if (this.featureStyleEditor != null)
            {
                // The feature editor is asked only when the raster editor is absent or not
                // editing.
                if (ret == false)
                    ret = this.featureStyleEditor.IsEditing();
            }

            return ret;
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StyleEditor));

            //
            // StyleEditor
            //
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "StyleEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
        }

        /// <summary>
        /// Dispose stuff when this is disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.layer != null)
                    this.layer.ModelChanged -= new EventHandler(this.LayerChanged);

                // Without this the static Idle event would keep the control referenced and keep
                // calling Application_Idle after disposal.
                Application.Idle -= new EventHandler(Application_Idle);

                if (this.featureStyleEditor != null)
                    this.featureStyleEditor.HeightChanged -= new System.EventHandler(this.EditorHeightChanged);

                this.featureStyleEditor = null;
                this.rasterStyleEditor = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the layer represented by this Editor.
        /// </summary>
        public LayerDefinition Layer
        {
            set
            {
                if (this.layer != null)
                    this.layer.ModelChanged -= new EventHandler(this.LayerChanged);

                this.layer = value;
                // Any assignment, including null, forces a rebuild on the next idle.
                this.layerHasChanged = true;

                if (this.layer != null)
                    this.layer.ModelChanged += new EventHandler(this.LayerChanged);
            }
        }

        /// <summary>
        /// Handles to the event where the model changes its state. Only cares if its geometry or featureClass has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LayerChanged(object sender, EventArgs e)
        {
            System.ComponentModel.PropertyChangedEventArgs ce = (e as System.ComponentModel.PropertyChangedEventArgs);
            if (ce != null)
            {
                if (ce.PropertyName == GEOMETRY_STRING || ce.PropertyName == FEATURE_CLASS_STRING)
                    this.layerHasChanged = true;
            }
        }

        /// <summary>
        /// Initializes this as the case where only LayerDefinition file is loaded. i.e. not linked with any resources.
        /// </summary>
        private void InitEmptyLayerEditor()
        {
            // Only one child editor can exist, so at most one of these branches applies.
            if (this.rasterStyleEditor != null)
            {
                this.Controls.Remove(this.rasterStyleEditor);
                this.rasterStyleEditor = null;
            }
            else if (this.featureStyleEditor != null)
            {
                this.Controls.Remove(this.featureStyleEditor);
                // Detached so the removed editor can no longer resize this control.
                this.featureStyleEditor.HeightChanged -= new System.EventHandler(this.EditorHeightChanged);
                this.featureStyleEditor = null;
            }

            // A height of zero collapses the control when there is nothing to edit.
            this.Height = 0;
        }

        /// <summary>
        /// Initialize the UI for raster layer.
        /// </summary>
        private void InitRasterLayerEditor()
        {
            try
            {
                if (this.featureStyleEditor != null)
                {
                    this.Controls.Remove(this.featureStyleEditor);
                    this.featureStyleEditor.HeightChanged -= new System.EventHandler(this.EditorHeightChanged);
                    this.featureStyleEditor = null;
                }

                if (this.rasterStyleEditor == null)
                {
                    this.rasterStyleEditor = new RasterStyleEditor();
                    this.rasterStyleEditor.Width = this.Width;
                    this.rasterStyleEditor.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                    this.Controls.Add(this.rasterStyleEditor);
                }

                // Application_Idle checks the type before calling this, so the cast yields a
                // GridLayerDefinition here.
                this.rasterStyleEditor.Layer = this.layer.BaseLayerDefinition as GridLayerDefinition;
                // This control's height follows the child editor's height.
                this.Height = this.rasterStyleEditor.Height;
            }
            catch (Exception e)
            {
                // On failure the error is reported and no raster editor is left. Because
                // Application_Idle then clears the flag, there is no retry until the layer changes
                // again.
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, e);
                this.Controls.Remove(this.rasterStyleEditor);
                this.rasterStyleEditor = null;
            }
        }

        /// <summary>
        /// Initialize the UI for vector layer.
        /// </summary>
        private void InitVectorLayerEditor()
        {
            try
            {
                if (this.rasterStyleEditor != null)
                {
                    this.Controls.Remove(this.rasterStyleEditor);
                    this.rasterStyleEditor = null;
                }

                if (this.featureStyleEditor == null)
                {
                    this.featureStyleEditor = new FeatureStyleEditor();
                    this.featureStyleEditor.Width = this.Width;
                    this.featureStyleEditor.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                    this.featureStyleEditor.HeightChanged += new System.EventHandler(this.EditorHeightChanged);
                    this.Controls.Add(this.featureStyleEditor);
                }

                this.featureStyleEditor.Layer = this.layer.BaseLayerDefinition as VectorLayerDefinition;
                this.Height = this.featureStyleEditor.Height;
            }
            catch (Exception e)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, e);
                this.Controls.Remove(this.featureStyleEditor);
                this.featureStyleEditor = null;
            }
        }

        /// <summary>
        /// Called when an editor's height is changed. Resizes its height based on that editor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditorHeightChanged(object sender, EventArgs e)
        {
            // The height follows the feature editor only while it is visible.
            if (this.featureStyleEditor.Visible)
                this.Height = this.featureStyleEditor.Height;
        }

        /// <summary>
        /// Called when application is idle. This determines whether the layer has changed, which is a change in 
        /// geometry and/or feature class. If layer has changed then it needs to reinitialize the different editors.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Idle(object sender, EventArgs e)
        {
            // Idle fires repeatedly; checking the flag keeps each call cheap when nothing has
            // changed.
            if (this.layerHasChanged)
            {
                // A layer that is neither grid nor vector leaves the current child editor as it
                // is.
                if (this.layer == null) // No Layer Information.
                    this.InitEmptyLayerEditor();
                else if (this.layer.BaseLayerDefinition is GridLayerDefinition) // Raster Layer
                    this.InitRasterLayerEditor();
                else if (this.layer.BaseLayerDefinition is VectorLayerDefinition) // Vector Layer
                {
                    VectorLayerDefinition vectorLayer = this.layer.BaseLayerDefinition as VectorLayerDefinition;

                    // Only the first scale range is checked. With no ranges, or no feature type
                    // styles in the first range, the empty editor is shown instead.
                    if (vectorLayer.VectorScaleRanges.Count > 0 && vectorLayer.VectorScaleRanges[0].FeatureTypeStyles.Count > 0)
                        this.InitVectorLayerEditor();
                    else
                        this.InitEmptyLayerEditor();
                }

                // Cleared even when initialization failed, so a failing layer is not retried on
                // every idle.
                this.layerHasChanged = false;
            }
        }
    }
}
