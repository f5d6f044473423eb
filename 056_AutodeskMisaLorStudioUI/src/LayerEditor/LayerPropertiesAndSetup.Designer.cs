namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Autodesk.Gis.ObjectModels.LayerDefinition;
    using Autodesk.MisaLor.Studio.Site;

    [ToolboxItem(false)]
    public class LayerPropertiesAndSetup : UserControl
    {
        public LayerPropertiesAndSetup()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerPropertiesAndSetup));
            this.layerPropertiesEditor1 = new LayerPropertiesEditor();
            this.featureDataSetupEditor1 = new FeatureDataSetupEditor();
            this.drawingDataSetupEditor1 = new DrawingDataSetupEditor();
            this.SuspendLayout();
            //
            // layerPropertiesEditor1
            //
            resources.ApplyResources(this.layerPropertiesEditor1, "layerPropertiesEditor1");
            this.layerPropertiesEditor1.Name = "layerPropertiesEditor1";
            this.layerPropertiesEditor1.LayerLoadEvent += new LayerLoadEventHandler(this.layerPropertiesEditor1_LayerLoadEvent);
            //
            // featureDataSetupEditor1
            //
            resources.ApplyResources(this.featureDataSetupEditor1, "featureDataSetupEditor1");
            this.featureDataSetupEditor1.Name = "featureDataSetupEditor1";
            this.featureDataSetupEditor1.FeatureGeometryChanged += new FeatureDataSetupEditor.FeatureGeometryChangedEventHandler(this.featureDataSetupEditor1_FeatureGeometryChanged);
            //
            // drawingDataSetupEditor1
            //
            resources.ApplyResources(this.drawingDataSetupEditor1, "drawingDataSetupEditor1");
            this.drawingDataSetupEditor1.Name = "drawingDataSetupEditor1";
            //
            // LayerPropertiesAndSetup
            //
            this.Controls.Add(this.drawingDataSetupEditor1);
            this.Controls.Add(this.featureDataSetupEditor1);
            this.Controls.Add(this.layerPropertiesEditor1);
            this.Name = "LayerPropertiesAndSetup";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        public void ShowDataSetup(ResourceType resourceType)
        {
            int heightPlus = this.layerPropertiesEditor1.Size.Height;
            // Drawing
            if (resourceType == ResourceType.DrawingSource && Layer.BaseLayerDefinition is DrawingLayerDefinition)
            {
                featureDataSetupEditor1.Visible = false;
                drawingDataSetupEditor1.Visible = true;
                drawingDataSetupEditor1.DrawingLayer = Layer.BaseLayerDefinition as DrawingLayerDefinition;
                heightPlus += drawingDataSetupEditor1.Size.Height;
            }
            else if (resourceType == ResourceType.FeatureSource && Layer.BaseLayerDefinition is VectorLayerDefinition)
            {
                featureDataSetupEditor1.Visible = true;
                drawingDataSetupEditor1.Visible = false;
                featureDataSetupEditor1.VectorLayer = Layer.BaseLayerDefinition as VectorLayerDefinition;
                featureDataSetupEditor1.GridLayer = null;
                heightPlus += featureDataSetupEditor1.Size.Height;
            }
            else if (resourceType == ResourceType.FeatureSource && Layer.BaseLayerDefinition is GridLayerDefinition)
            {
                featureDataSetupEditor1.Visible = true;
                drawingDataSetupEditor1.Visible = false;
                featureDataSetupEditor1.VectorLayer = null;
                featureDataSetupEditor1.GridLayer = Layer.BaseLayerDefinition as GridLayerDefinition;
                heightPlus += featureDataSetupEditor1.Size.Height;
            }
            else
            {
                featureDataSetupEditor1.Visible = false;
                drawingDataSetupEditor1.Visible = false;
            }
            this.Size = new Size(this.Width, heightPlus);
        }

        public void EndEditing()
        {
            if (drawingDataSetupEditor1 != null)
                drawingDataSetupEditor1.EndEditing();

            if (featureDataSetupEditor1 != null)
                featureDataSetupEditor1.EndEditing();
        }

        public bool IsEditing()
        {
            bool result = false;
            if (featureDataSetupEditor1 != null)
            {
                result = featureDataSetupEditor1.IsEditingItem;
            }
            if (drawingDataSetupEditor1 != null && !result)
            {
                result = drawingDataSetupEditor1.IsEditingItem;
            }
            return result;
        }

        #endregion

        #region Events

        [System.ComponentModel.Description("Occurs when the layer is loaded.")]
        public event LayerLoadEventHandler LayerLoadEvent;

        /// <summary>Raises the <see cref="LayerLoadEvent"/> event.</summary>
        /// <param name="e">An <see cref="LayerLoadEventArgs"/> that contains the event data.</param>
        private void layerPropertiesEditor1_LayerLoadEvent(object sender, LayerLoadEventArgs e)
        {
            if (LayerLoadEvent != null)
            {
                this.LayerLoadEvent(this, e);
            }
        }

        [System.ComponentModel.Description("Occurs when the feature geometry changes.")]
        public event FeatureDataSetupEditor.FeatureGeometryChangedEventHandler FeatureGeometryChanged;
        private void featureDataSetupEditor1_FeatureGeometryChanged(object sender, FeatureDataSetupEditor.FeatureGeometryChangedEventArgs e)
        {
            ResetHeight();
            // Pass the geometry change on to the listeners of this control
            if (this.FeatureGeometryChanged != null)
            {
                FeatureGeometryChanged(this, e);
            }
        }

        public void ResetHeight()
        {
            if (Layer.BaseLayerDefinition is VectorLayerDefinition)
            {
                Size size = new Size(this.Size.Width, 488);
                this.Size = size;
            }
            else if (Layer.BaseLayerDefinition is GridLayerDefinition)
            {
                Size size = new Size(this.Size.Width, 150);
                this.Size = size;
            }
        }        

        #endregion

        #region Properties

        [Browsable(false), DefaultValue(null)]
        public Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition Layer
        {
            get { return layerPropertiesEditor1.Layer as Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition; }
            set { layerPropertiesEditor1.Layer = value; }
        }

        [Browsable(false), DefaultValue(null)]
        public LayerPropertiesEditor LayerPropertiesEditor
        {
            get { return layerPropertiesEditor1; }
        }

        [Browsable(false), DefaultValue(null)]
        public FeatureDataSetupEditor FeatureDataSetupEditor
        {
            get { return featureDataSetupEditor1; }
        }

        [Browsable(false), DefaultValue(null)]
        public DrawingDataSetupEditor DrawingDataSetupEditor
        {
            get { return drawingDataSetupEditor1; }
        }

        #endregion

        private LayerPropertiesEditor layerPropertiesEditor1;
        private FeatureDataSetupEditor featureDataSetupEditor1;
        private DrawingDataSetupEditor drawingDataSetupEditor1;
        private System.ComponentModel.Container components;
    }
}
