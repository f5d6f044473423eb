using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
    /// <summary>
    /// The data setup of a feature layer (vector or grid) in the layer editor: the feature class the
    /// layer draws and its geometry property (and, for a vector layer, the filter). A new geometry
    /// is written to the layer when its box is left or editing ends, and FeatureGeometryChanged is
    /// raised so the editor can reset its styles.
    /// </summary>
    [ToolboxItem(false)]
    public class FeatureDataSetupEditor : UserControl
    {
        public class FeatureGeometryChangedEventArgs : EventArgs
        {
            public FeatureGeometryChangedEventArgs(string oldGeometry, string newGeometry)
            {
                OldGeometry = oldGeometry;
                NewGeometry = newGeometry;
            }

            public string OldGeometry { get; private set; }
            public string NewGeometry { get; private set; }
        }

        public delegate void FeatureGeometryChangedEventHandler(object sender, FeatureGeometryChangedEventArgs e);

        [Description("Occurs when the feature geometry changes.")]
        public event FeatureGeometryChangedEventHandler FeatureGeometryChanged;

        private readonly TextBox featureClassTextBox = new TextBox();
        private readonly TextBox geometryTextBox = new TextBox();
        private readonly TextBox filterTextBox = new TextBox();
        private VectorLayerDefinition vectorLayer;
        private GridLayerDefinition gridLayer;
        private bool loading;

        public FeatureDataSetupEditor()
        {
            featureClassTextBox.ReadOnly = true;
            featureClassTextBox.Name = "featureClassTextBox";
            geometryTextBox.Name = "geometryTextBox";
            filterTextBox.Name = "filterTextBox";
            TextBox[] boxes = { featureClassTextBox, geometryTextBox, filterTextBox };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Location = new Point(4, 4 + i * 26);
                boxes[i].Width = 300;
                boxes[i].Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                Controls.Add(boxes[i]);
            }
            geometryTextBox.Leave += delegate { EndEditing(); };
            filterTextBox.Leave += delegate { EndEditing(); };
            Size = new Size(310, 4 + boxes.Length * 26);
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public VectorLayerDefinition VectorLayer
        {
            get { return vectorLayer; }
            set
            {
                vectorLayer = value;
                filterTextBox.Visible = value != null;
                LoadLayer();
            }
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public GridLayerDefinition GridLayer
        {
            get { return gridLayer; }
            set
            {
                gridLayer = value;
                LoadLayer();
            }
        }

        /// <summary>The styles can be edited once the layer names a feature class and a geometry.</summary>
        [Browsable(false)]
        public bool EnableStyleEditor
        {
            get { return !string.IsNullOrEmpty(FeatureName) && !string.IsNullOrEmpty(Geometry); }
        }

        /// <summary>True while a box holds text that is not yet written to the layer.</summary>
        [Browsable(false)]
        public bool IsEditingItem
        {
            get
            {
                return (vectorLayer != null || gridLayer != null) &&
                    (geometryTextBox.Text != (Geometry ?? "") ||
                     (vectorLayer != null && filterTextBox.Text != (vectorLayer.Filter ?? "")));
            }
        }

        /// <summary>Writes the boxes' text to the layer; a new geometry raises FeatureGeometryChanged.</summary>
        public void EndEditing()
        {
            if (loading || (vectorLayer == null && gridLayer == null))
                return;
            if (vectorLayer != null && filterTextBox.Text != (vectorLayer.Filter ?? ""))
                vectorLayer.Filter = filterTextBox.Text;
            string oldGeometry = Geometry ?? "";
            string newGeometry = geometryTextBox.Text.Trim();
            if (newGeometry == oldGeometry)
                return;
            if (vectorLayer != null)
                vectorLayer.Geometry = newGeometry;
            else
                gridLayer.Geometry = newGeometry;
            if (FeatureGeometryChanged != null)
                FeatureGeometryChanged(this, new FeatureGeometryChangedEventArgs(oldGeometry, newGeometry));
        }

        private string FeatureName
        {
            get { return vectorLayer != null ? vectorLayer.FeatureName : gridLayer != null ? gridLayer.FeatureName : null; }
        }

        private string Geometry
        {
            get { return vectorLayer != null ? vectorLayer.Geometry : gridLayer != null ? gridLayer.Geometry : null; }
        }

        private void LoadLayer()
        {
            loading = true;
            featureClassTextBox.Text = FeatureName ?? "";
            geometryTextBox.Text = Geometry ?? "";
            filterTextBox.Text = vectorLayer != null ? vectorLayer.Filter ?? "" : "";
            loading = false;
        }
    }
}
