/*
 * Shows the image names listed in a feature source's configuration document as a read-only list,
 * next to a coordinate-system override panel. The constructor builds the controls, parses the
 * document once into the config field, and then fills the list from that configuration's Images.
 * If there is no document, or it fails to parse, config stays null and the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Fdo;
using System.IO;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class RasterEditor : CustomEditorBase
    {
        const string DATANAME = "config.xml";

        private System.Windows.Forms.Label labelImages;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.ListBox listBoxImages;
        private System.Windows.Forms.HelpProvider helpProvider;
        private CollapsiblePanel collapsiblePanelFeatureSource;
        private CollapsiblePanel collapsiblePanelCoordinateSystemOverride;
        private SpatialContextCoordSysControl spatialContextCoordSysControl1;

        /// <summary>
        /// The controls must exist before PopulateControls fills the list. The help namespace is
        /// set before the coordinate-system control receives this editor's help keyword.
        /// </summary>
        public RasterEditor(FeatureSourceEditor featureSourceEditor)
            : base(featureSourceEditor)
        {
            InitializeComponent();
            PopulateControls();
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
            spatialContextCoordSysControl1.SetContext(this, helpProvider.GetHelpKeyword(this));
        }
        /// <summary>
        /// Parsed configuration. It is null when the feature source has no configuration document
        /// or when parsing threw.
        /// </summary>
        RfpConfiguration config;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RasterEditor));
            this.labelImages = new System.Windows.Forms.Label();
            this.listBoxImages = new System.Windows.Forms.ListBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelFeatureSource = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.collapsiblePanelCoordinateSystemOverride = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.spatialContextCoordSysControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.SpatialContextCoordSysControl();
            this.collapsiblePanelFeatureSource.SuspendLayout();
            this.collapsiblePanelCoordinateSystemOverride.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelImages
            // 
            resources.ApplyResources(this.labelImages, "labelImages");
            this.labelImages.Name = "labelImages";
            this.helpProvider.SetShowHelp(this.labelImages, ((bool)(resources.GetObject("labelImages.ShowHelp"))));
            // 
            // listBoxImages
            // 
            resources.ApplyResources(this.listBoxImages, "listBoxImages");
            this.listBoxImages.Name = "listBoxImages";
            this.listBoxImages.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.helpProvider.SetShowHelp(this.listBoxImages, ((bool)(resources.GetObject("listBoxImages.ShowHelp"))));
            // 
            // collapsiblePanelFeatureSource
            // 
            this.collapsiblePanelFeatureSource.CollapsedSize = new System.Drawing.Size(654, 18);
            this.collapsiblePanelFeatureSource.Controls.Add(this.listBoxImages);
            this.collapsiblePanelFeatureSource.Controls.Add(this.labelImages);
            resources.ApplyResources(this.collapsiblePanelFeatureSource, "collapsiblePanelFeatureSource");
            this.collapsiblePanelFeatureSource.HelpKeyword = "HelpID_FeatureSourceEditors_RasterEditor.htm";
            this.collapsiblePanelFeatureSource.Name = "collapsiblePanelFeatureSource";
            this.collapsiblePanelFeatureSource.UncollapsedSize = new System.Drawing.Size(654, 169);
            // 
            // collapsiblePanelCoordinateSystemOverride
            // 
            this.collapsiblePanelCoordinateSystemOverride.CollapsedSize = new System.Drawing.Size(654, 18);
            this.collapsiblePanelCoordinateSystemOverride.Controls.Add(this.spatialContextCoordSysControl1);
            resources.ApplyResources(this.collapsiblePanelCoordinateSystemOverride, "collapsiblePanelCoordinateSystemOverride");
            this.collapsiblePanelCoordinateSystemOverride.HelpKeyword = "HelpID_FeatureSourceEditors_CoordinateSystemOverrides.htm";
            this.collapsiblePanelCoordinateSystemOverride.Name = "collapsiblePanelCoordinateSystemOverride";
            this.collapsiblePanelCoordinateSystemOverride.UncollapsedSize = new System.Drawing.Size(654, 170);
            // 
            // spatialContextCoordSysControl1
            // 
            resources.ApplyResources(this.spatialContextCoordSysControl1, "spatialContextCoordSysControl1");
            this.spatialContextCoordSysControl1.Name = "spatialContextCoordSysControl1";
            // 
            // RasterEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelCoordinateSystemOverride);
            this.Controls.Add(this.collapsiblePanelFeatureSource);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "RasterEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.collapsiblePanelFeatureSource.ResumeLayout(false);
            this.collapsiblePanelFeatureSource.PerformLayout();
            this.collapsiblePanelCoordinateSystemOverride.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private void PopulateControls()
        {
            ReadConfigurationFile();
            listBoxImages.Items.AddRange(GetAssociatedImages());
        }

        private void ReadConfigurationFile()
        {
            try
            {
                string document = FeatureSourceData.ConfigurationDocument;
                if (document != null)
                {
                    config = new RfpConfiguration();
                    // The document is held as a string, so it is encoded to UTF-8 bytes in memory
                    // for ReadConfig, which reads from a stream.
                    MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(document));
                    config.ReadConfig(stream);
                    stream.Close();
                }
            }
            catch (Exception)
            {
                // A parse failure throws away the partly read configuration, so other methods see
                // either a fully read configuration or null.
                config = null;
            }
        }

        private string GetCoordinateSystem()
        {
            // Starting from a default-constructed context means that with no configuration, or
            // zero spatial contexts, the description of that default is returned and index 0 is
            // never read.
            SpatialContextConfiguration spatialContext = new SpatialContextConfiguration();
            if (config != null && config.SpatialContextsConfiguration.SpatialContexts.Count > 0)
            {
                spatialContext = (SpatialContextConfiguration)config.SpatialContextsConfiguration.SpatialContexts[0];
            }
            return spatialContext.Description;
        }

        private string[] GetAssociatedImages()
        {
            // An empty array rather than null lets the AddRange call in PopulateControls run
            // unchanged.
            if (config == null)
                return new string[0];

            string[] images = new string[config.Images.Count];
            int index = 0;
            foreach (RasterImageConfig image in config.Images)
            {
                images[index] = image.Name;
                index++;
            }
            return images;
        }

        public override bool SupportsSpatialContextControl
        {
            get { return true; }
        }
    }
}
