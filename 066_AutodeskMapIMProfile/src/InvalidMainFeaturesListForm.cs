/*
 * Shows a tree of main features that have invalid points, one root per feature with its points as
 * children, and lets the user open, highlight or zoom to the feature behind the selected node. The
 * constructor stores the list; Launch builds the tree and shows the form without blocking. Each
 * root node's Tag holds the feature, and point nodes resolve to their parent's feature, so every
 * toolbar action works whichever level is selected. A zoom toggle, kept in a field, decides
 * whether highlighting also zooms the map.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using System.Collections.Generic;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.ImageResources.Desktop;
using static Autodesk.Map.IM.Map.MapLogic;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Autodesk.Map.IM.Profile
{
    partial class InvalidMainFeaturesListForm : System.Windows.Forms.Form
    {
        private ProfileDocumentPlugin plugin;
        private List<Autodesk.Map.IM.Profile.API.InvalidMainFeature> invalidMainFeatures;

        /// <summary>
        /// Starts off and is flipped only by the zoom-to toggle button; read at each highlight.
        /// </summary>
        private bool zoomOnHighlight;

        public InvalidMainFeaturesListForm(ProfileDocumentPlugin plugin, List<Autodesk.Map.IM.Profile.API.InvalidMainFeature> invalidMainFeatures)
        {
            this.plugin = plugin;
            this.invalidMainFeatures = invalidMainFeatures;
            this.zoomOnHighlight = false;
            this.InitializeComponent();
            this.AssignToolBarImage();
            this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetWindowIcon(Autodesk.Map.IM.ImageResources.Desktop.IconNames.InvalidForm);
        }

        /// <summary>
        /// Rebuilds the tree from the stored list on each call, then shows the form modelessly and
        /// brings it to the front.
        /// </summary>
        public void Launch()
        {
            InitTreeList();
            this.Show();
            this.Activate();
        }

        private void InitTreeList()
        {
            // Clearing first keeps repeated Launch calls from duplicating nodes.
            invalidMainFeaturesTreeView.Nodes.Clear();
            this.Cursor = Cursors.WaitCursor;
            // Suppresses repainting while many nodes are added; EndUpdate below must follow or the
            // tree stays frozen.
            invalidMainFeaturesTreeView.BeginUpdate();
            foreach (var invalidMainFeature in invalidMainFeatures)
            {
                Data.Feature feature = invalidMainFeature.MainFeature;
                string featureFIDString = feature.FID.ToString();
                
                System.Text.StringBuilder addStr = new System.Text.StringBuilder(feature.FeatureClass.Name);
                // For a feature of class Pipe with FID 42 and 3 invalid points the node text
                // becomes "Pipe[FID:42 (3)]", with no space before the bracket; the FID string is
                // also the node key.
                addStr.AppendFormat("[FID:{0} ({1})]", featureFIDString, invalidMainFeature.InvalidPoints.Count);
                
                TreeNode currentNode = invalidMainFeaturesTreeView.Nodes.Add(featureFIDString, addStr.ToString());
                // Only root nodes carry a Tag; GetSelectedFeature relies on that to tell roots
                // from point nodes.
                currentNode.Tag = feature;
                
                foreach (var invalidPoint in invalidMainFeature.InvalidPoints)
                {
                    System.Text.StringBuilder addStrPoint = new System.Text.StringBuilder();
                    addStrPoint.AppendFormat("X:{0},Y:{1}", invalidPoint.X, invalidPoint.Y);

                    // Point nodes get no Tag and no key; they are shown for information and map
                    // back to the parent feature.
                    currentNode.Nodes.Add(addStrPoint.ToString());
                }
            }
            invalidMainFeaturesTreeView.EndUpdate();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Only the four image buttons get icons; the zoom-to toggle is a text-only button.
        /// </summary>
        private void AssignToolBarImage()
        {
            openGenericFormToolStripButton.Image = IconAsImage.Attributes;
            highlightToolStripButton.Image = IconAsImage.HighlightFeature;
            unhighlightToolStripButton.Image = IconAsImage.Unhighlight;
            zoomToolStripButton.Image = IconAsImage.ZoomInSelected;
        }

        private void closeButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void openGenericFormToolStripButton_Click(object sender, System.EventArgs e)
        {
            var node = invalidMainFeaturesTreeView.SelectedNode;
            if (node != null)
            {
                var feature = GetSelectedFeature(node);
                // For FID 42 the filter is "FID in (42)", so the attribute dialog for the
                // feature's class shows only that feature.
                string filter = string.Format("FID in ({0})", feature.FID);
                Autodesk.Map.IM.Forms.Dialog dialog = plugin.Document.Dialogs.Item(feature.FeatureClass);
                dialog.Filter = filter;
                dialog.Show();
            }
        }

        /// <summary>
        /// A root node returns its own Tag; any other node is treated as a point node and returns
        /// its parent's Tag.
        /// </summary>
        private Data.Feature GetSelectedFeature(TreeNode selectedNode)
        {
            Feature feature = null;
            
            if (selectedNode.Tag is Feature)
            {
                feature = selectedNode.Tag as Feature;
            }
            else
            {
                feature = selectedNode.Parent.Tag as Feature;
            }

            return feature;
        }

        private void highlightToolStripButton_Click(object sender, System.EventArgs e)
        {
            var node = invalidMainFeaturesTreeView.SelectedNode;
            if (node != null)
            {
                var feature = GetSelectedFeature(node);
                // Highlights just this one feature; whether the map also zooms depends on the
                // current toggle state.
                plugin.Document.Map.HighlightFeatures((new FeatureList(feature)), HighlightModes.Highlight, zoomOnHighlight);
            }
        }

        private void zoomToToolStripButton_Click(object sender, System.EventArgs e)
        {
            // Toggles the flag and mirrors it in the button's checked state so the user can see
            // which mode is active.
            zoomOnHighlight = !zoomOnHighlight;
            zoomToToolStripButton.Checked = zoomOnHighlight;
        }

        private void unhighlightToolStripButton_Click(object sender, System.EventArgs e)
        {
            plugin.Document.Map.UnhighlightFeatures();
        }

        private void zoomToolStripButton_Click(object sender, System.EventArgs e)
        {
            var node = invalidMainFeaturesTreeView.SelectedNode;
            if (node != null)
            {
                var feature = GetSelectedFeature(node);
                // Zooms to the feature's bounding box, passing its lower-left and upper-right
                // corners.
                plugin.Document.Map.ZoomGoTo(new Point(feature.Geometry.Bounds.MinX, feature.Geometry.Bounds.MinY),
                    new Point(feature.Geometry.Bounds.MaxX, feature.Geometry.Bounds.MaxY));
            }
        }

        private void helpButton_Click(object sender, System.EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_InvalidMainFeaturesListForm);
        }
    }
}
