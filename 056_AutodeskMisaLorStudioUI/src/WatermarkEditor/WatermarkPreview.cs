/*
 * Shows a live preview of the watermark being edited by rendering a generated map definition that
 * holds only that watermark. Property changes on the editor's watermark mark the preview dirty.
 * ReloadPreview saves the current watermark to a session resource, builds a map referencing it if
 * none exists, and then hands off to the base preview. The temporary resource, the Map and the
 * modified flag are shared state, and they are reset whenever the editor or the site session
 * changes, so the next reload recreates them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Autodesk.MisaLor.Studio.UI.MapEditor;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using System.IO;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    public class WatermarkPreview : MapPreview
    {
        bool watermarkModified;
        /// <summary>
        /// Handlers subscribed through WatermarkReloaded; invoked after each save of the temporary
        /// watermark.
        /// </summary>
        WatermarkReloadedEventHandler eg;
        private IContainer components;
        /// <summary>
        /// Session resource holding the last saved copy of the edited watermark; the preview map
        /// refers to it by its string form.
        /// </summary>
        private WatermarkInfo temporaryWatermarkResource;
        WatermarkEditor watermarkEditor;
        private System.Drawing.Color backgroundColor;

        public event WatermarkReloadedEventHandler WatermarkReloaded
        {
            // The add and remove accessors lock the instance, so concurrent subscriptions cannot
            // lose updates to the delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                eg += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                eg -= value;
            }
        }

        public WatermarkPreview()
        {
            InitializeComponent();

            this.isClosing = false;
            this.showLegend = false;
            // The initial colour comes from the stored preference, which the BackgroundColor
            // setter writes back.
            this.backgroundColor = Autodesk.MisaLor.Studio.UI.Conversion.StringToColor(Preference.WatermarkEditor.WatermarkPreview.BackgroundColor.Value); ;
        }

        protected override void SiteConnection_SessionChanged(object sender, EventArgs e)
        {
            // The old resource belongs to the previous session, so clearing it and Map forces
            // SaveTempWatermark to create a new one and GetPreviewMap to rebuild on the next
            // reload.
            this.temporaryWatermarkResource = null;
            this.Map = null;
            this.watermarkModified = true;
            base.SiteConnection_SessionChanged(sender, e);
        }

        [Browsable(false)]
        public WatermarkEditor WatermarkEditor
        {
            get { return watermarkEditor; }
            set
            {
                // Unhook from the old watermark before replacing the editor so that its later
                // changes no longer mark this preview dirty.
                if (this.watermarkEditor != null && this.watermarkEditor.Watermark != null)
                    this.watermarkEditor.Watermark.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(watermark_ModelChanged);
                this.watermarkEditor = value;
                if (this.watermarkEditor != null && this.watermarkEditor.Watermark != null)
                    this.watermarkEditor.Watermark.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(watermark_ModelChanged);
                // Dropping the map and raising both flags makes the next visible reload save the
                // new editor's watermark and rebuild the map.
                this.Map = null;
                this.watermarkModified = true;
                this.reloadRequired = true;
                UpdateControlAvailability();
            }
        }

        //Properties

        public Color BackgroundColor
        {
            get { return this.backgroundColor; }
            set
            {
                if (this.backgroundColor != value)
                {
                    this.backgroundColor = value;
                    string s = Autodesk.MisaLor.Studio.UI.Conversion.ColorToString(this.backgroundColor);
                    Preference.WatermarkEditor.WatermarkPreview.BackgroundColor.Value = s;

                    // An existing map takes the new colour directly; a map built later picks it up
                    // in GetPreviewMap.
                    if (this.Map != null)
                        this.Map.BackgroundColor = s;
                }
            }
        }

        //Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WatermarkPreview));
            this.SuspendLayout();
            // 
            // viewer1
            // 
            resources.ApplyResources(this.viewer1, "viewer1");
            // 
            // WatermarkPreview
            // 
            this.Name = "WatermarkPreview";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        public override void ReloadPreview()
        {
            // While the control is hidden, only remember that a reload is pending instead of
            // saving and rendering.
            if (!this.Visible)
            {
                this.reloadRequired = true;
                return;
            }

            // Saving must come first, because GetPreviewMap returns null unless a temporary
            // resource exists.
            this.SaveTempWatermark();

            if (this.Map == null)
                this.Map = GetPreviewMap();

            base.ReloadPreview();
        }

        void SaveTempWatermark()
        {
            if (watermarkEditor == null)
            {
                this.temporaryWatermarkResource = null;
                return;
            }

            bool createNew = false;

            if (this.temporaryWatermarkResource != null)
            {
                // Opening the resource probes whether it is still usable; any exception discards
                // it and the map that referenced it, so a new one is created below.
                try
                {
                    MemoryStream stream = new MemoryStream();
                     this.temporaryWatermarkResource.Open(stream);
                }
                catch (Exception)
                {
                    this.Map = null;
                    this.temporaryWatermarkResource = null;
                }
            }

            if (this.temporaryWatermarkResource == null)
            {
                this.temporaryWatermarkResource = MisaLorStudio.GetInstance().SiteConnection.NewSessionResourceInfo(ResourceType.WatermarkDefinition) as WatermarkInfo;
                createNew = true;
            }

            // For example, an unchanged watermark with a usable resource skips saving, while a
            // freshly created resource is filled even when nothing was modified.
            if (!this.watermarkModified && !createNew)
                return;

            // End any pending edit so that the saved copy includes it.
            watermarkEditor.EndEditing();

            watermarkEditor.SaveWatermark(temporaryWatermarkResource);

            // Subscribers are notified only after the resource has been written.
            if (eg != null)
                eg();

            // Clearing the flag also makes IsPreviewAvailable false until the watermark changes
            // again.
            this.watermarkModified = false;
        }

        MdfMapDefinition GetPreviewMap()
        {
            MdfMapDefinition mapDefinition = null;

            // Without a saved resource the result is null, which leaves Map unset.
            if (this.temporaryWatermarkResource != null)
            {
                mapDefinition = new MdfMapDefinition("Map", "");
                mapDefinition.BackgroundColor = Autodesk.MisaLor.Studio.UI.Conversion.ColorToString(this.backgroundColor);
                // The extents span the full longitude and latitude range, -180 to 180 and -90 to
                // 90, with no coordinate system set.
                mapDefinition.Extents = new MdfBox2D(-180d, -90d, 180d, 90d);
                mapDefinition.CoordinateSystem = string.Empty;

                MdfWatermarkInstance watermarkInstance = new MdfWatermarkInstance();
                watermarkInstance.Name = this.temporaryWatermarkResource.Name;
                watermarkInstance.ResourceId = this.temporaryWatermarkResource.ToString();
                mapDefinition.Watermarks.Add(watermarkInstance);
            }

            return mapDefinition;
        }

        void watermark_ModelChanged(object pSource, PropertyChangedEventArgs pArgs)
        {
            // Any property change marks both the watermark and the map dirty, then refreshes the
            // control state.
            this.watermarkModified = true;
            this.mapModified = true;
            UpdateControlAvailability();
        }

        protected override bool IsPreviewAvailable()
        {
            // A preview needs an editor with a watermark that has unsaved changes and either text
            // content or an image.
            return (this.watermarkEditor != null && 
                    this.watermarkEditor.Watermark != null && this.watermarkModified && 
                    (this.watermarkEditor.Watermark.IsTextContent ||
                     this.watermarkEditor.Watermark.ImageContent != null));
        }
    }
}
