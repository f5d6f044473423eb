/*
 * Previews the layer open in a LayerEditor by saving it to a temporary session resource and
 * showing a one-layer map built around that resource. Setting LayerEditor moves the ModelChanged
 * subscription to the new layer and marks the preview for rebuilding. Each model change sets
 * layerModified, which IsPreviewAvailable requires and SaveTempLayer clears after saving.
 * ReloadPreview defers work while hidden, and otherwise saves the temporary layer before building
 * the map, because the map refers to that resource by id. A session change drops the temporary
 * resource so that a new one is made in the new session.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
    public class LayerPreview : MapEditor.MapPreview
    {
        public LayerPreview()
        {
            InitializeComponent();
            isClosing = false;
            showLegend = false;
            // The background colour comes from the stored preference string, and the
            // BackgroundColor setter writes changes back to it.
            backgroundColor = Conversion.StringToColor(Preference.LayerEditor.LayerPreview.BackgroundColor.Value);
        }

        protected override void SiteConnection_SessionChanged(object sender, EventArgs e)
        {
            // A resource from the old session can no longer be reached. Clearing it makes
            // SaveTempLayer allocate a new one, and layerModified makes it save the layer there
            // again.
            temporaryLayerResource = null;
            layerModified = true;
            
            base.SiteConnection_SessionChanged(sender, e);
        }

        protected override void ViewerInitialized()
        {
            base.ViewerInitialized();
        }

        public event LayerReloadedEventHandler LayerReloaded;

        [System.ComponentModel.Browsable(false)]
        public LayerEditor LayerEditor
        {
            get
            {
                return this.layerEditor;
            }
            set
            {
                // Unsubscribe from the previous layer first, so that edits to a layer no longer
                // attached cannot mark this preview modified.
                if (this.layerEditor != null && this.layerEditor.Layer != null)
                {
                    ((LayerDefinitionObject)this.layerEditor.Layer).ModelChanged -= new EventHandler(this.layer_ModelChanged);
                }

                this.layerEditor = value;
                if (this.layerEditor != null && this.layerEditor.Layer != null)
                {
                    ((LayerDefinitionObject)this.layerEditor.Layer).ModelChanged += new EventHandler(this.layer_ModelChanged);
                }
                
                // With Map null, the next visible ReloadPreview builds a fresh map from
                // GetPreviewMap around the new editor's layer.
                this.Map = null;
                this.layerModified = true;
                this.reloadRequired = true;

                this.UpdateControlAvailability();
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }
            set
            {
                // Only a real change updates the preference and the current map, which takes the
                // colour as a string.
                if (this.backgroundColor != value)
                {
                    this.backgroundColor = value;
                    string pref = Conversion.ColorToString(this.backgroundColor);
                    Preference.LayerEditor.LayerPreview.BackgroundColor.Value = pref;
                    if (this.Map != null)
                    {
                        this.Map.BackgroundColor = pref;
                    }
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LayerPreview
            // 
            this.Name = "LayerPreview";
            this.ResumeLayout(false);

        }
        
        public override void ReloadPreview()
        {
            if (!this.Visible)
            {
                //Reload this control next time we become visible.
                this.reloadRequired = true;
                return;
            }

            // Order matters here. SaveTempLayer may set Map to null when the old temporary
            // resource is unreadable, so the null check below must run after it.
            this.SaveTempLayer();

            if (this.Map == null)
            {
                this.Map = this.GetPreviewMap();
            }                

 	        base.ReloadPreview();
        }

        private void SaveTempLayer()
        {
            // This checks Layer for null, as IsPreviewAvailable does.
            if (this.layerEditor == null ||
                this.layerEditor.Layer == null ||
                this.layerEditor.Layer.BaseLayerDefinition.ResourceId == null ||
                this.layerEditor.Layer.BaseLayerDefinition.ResourceId.Length <= 0)
            {
                //We don't have a loaded layer definition in our editor,
                //so we can clear the tmp layer.
                this.temporaryLayerResource = null;
                return;
            }

            // Set when a temporary resource is created below, so a new resource always gets the
            // layer saved into it even if nothing was edited.
            bool isNewResource = false;
            if (this.temporaryLayerResource != null)
            {
                //If the temporary resource is in an invalid session,
                //create a new one.
                try
                {
                    // The resource is probed by opening it into a scratch stream. Any exception is
                    // taken to mean it is unusable, and the map is dropped too, because it points
                    // at that resource's id.
                    MemoryStream tmp = new MemoryStream();
                    this.temporaryLayerResource.Open(tmp);
                }
                catch (Exception)
                {
                    this.Map = null;
                    this.temporaryLayerResource = null;
                }
            }

            if (this.temporaryLayerResource == null)
            {
                // Uses "as", so if the new session resource is not a LayerInfo, the field stays
                // null.
                this.temporaryLayerResource = MisaLorStudio.GetInstance().SiteConnection.NewSessionResourceInfo(ResourceType.LayerDefinition) as LayerInfo;
                isNewResource = true;
            }

            // EndEditing runs before SaveLayer so that pending edits are part of what is saved.
            // Listeners are told after the save, and the flag is cleared last, so
            // IsPreviewAvailable turns false until the next model change.
            if (this.layerModified || isNewResource)
            {
                this.layerEditor.EndEditing();
                this.layerEditor.SaveLayer(this.temporaryLayerResource);
                if (this.LayerReloaded != null)
                {
                    this.LayerReloaded();
                }
                this.layerModified = false;
            }
        }

        /// <summary>
        /// Returns null when there is no temporary resource, for example when the editor has no
        /// saved layer id.
        /// </summary>
        private MdfMapDefinition GetPreviewMap()
        {
            MdfMapDefinition map = null;
            if (this.temporaryLayerResource != null)
            {
                map = new MdfMapDefinition("Map", "");
                map.BackgroundColor = Conversion.ColorToString(this.backgroundColor);

                MdfMapLayer layer = new MdfMapLayer(this.temporaryLayerResource.Name, this.temporaryLayerResource.ToString());
                map.Layers.Add(layer);

                //Initialize map extents using the layer.
                MdfBox2D extents;
                string cs;
                // Extents and coordinate system come from the layer's data source. If that lookup
                // fails, the map falls back to the full longitude and latitude range, -180..180 by
                // -90..90, with an empty coordinate system.
                if (LayerEditor.GetLayerExtents(this.LayerEditor.DataSourceHelper, this.temporaryLayerResource.ToString(), out extents, out cs))
                {
                    map.Extents = extents;
                    map.CoordinateSystem = cs;
                }
                else
                {
                    map.Extents = new MdfBox2D(-180, -90, 180, 90);
                    map.CoordinateSystem = "";
                }
            }

            return map;
        }

        private void layer_ModelChanged(object pSource, EventArgs pArgs)
        {
            this.layerModified = true;
            this.mapModified = true;
            this.UpdateControlAvailability();
        }
        /// <summary>
        /// These are the same resource-id checks as SaveTempLayer, plus layerModified. A preview is
        /// therefore offered only when changes have not yet been pushed to the temporary resource.
        /// </summary>
        protected override bool IsPreviewAvailable()
        {
            return this.layerEditor != null &&
                this.layerEditor.Layer != null &&
                this.layerEditor.Layer.BaseLayerDefinition.ResourceId != null &&
                this.layerEditor.Layer.BaseLayerDefinition.ResourceId.Length > 0 &&
                this.layerModified;
        }

        private bool layerModified = false;

        #region private vars
        private System.ComponentModel.IContainer components;
        private LayerInfo temporaryLayerResource = null;
        private LayerEditor layerEditor = null;
        private Color backgroundColor;

        #endregion private vars
    } // LayerPreview
}
