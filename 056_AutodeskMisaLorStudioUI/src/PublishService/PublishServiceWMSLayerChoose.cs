/*
 * A wizard page that lets the user pick which map layers a WMS service publishes, shown as a
 * checkbox tree with one root node for the map and one child per layer. On load it builds the tree
 * from the owner dialog's WMSServiceProperties, checking each child from its IsPublished flag and
 * the root only when every child is checked. Mouse clicks then write IsPublished back into those
 * properties and show or hide the matching layers in the dialog's shared bounds viewer. After load
 * and after every check change, the dialog's IsLayerPublish flag is recomputed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.PublishService;


namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    public partial class PublishServiceWMSLayerChoose : UserControl, IPublishServiceWMSContent
    {
        /// <summary>
        /// The owning dialog, which holds all layer state this page reads and writes, keyed by
        /// layer id.
        /// </summary>
        PublishServiceWMSDialog wizard;

        public PublishServiceWMSLayerChoose(PublishServiceWMSDialog owner)
        {
            InitializeComponent();
            this.wizard = owner;
        }

        #region TreeViewLayer
        private void PublishServiceWMSLayerChoose_Load(object sender, EventArgs e)
        {
            treeViewLayer.Nodes.Clear();
            treeViewLayer.Nodes.Add(wizard.MapDisplayName);

            var properties = wizard.WMSServiceProperties;
            var layers = new string[properties.Keys.Count];
            properties.Keys.CopyTo(layers, 0);

            // Children are sorted by display name, while each node's Tag keeps the full key so the
            // handlers can look up its properties.
            var orderLayers = from layerId in layers
                              orderby ResourcePath.GetBaseNameWithoutExtension(layerId)
                              select layerId;

            foreach (var layer in orderLayers)
            {
                string layerName = ResourcePath.GetBaseNameWithoutExtension(layer);
                TreeNode node = treeViewLayer.Nodes[0].Nodes.Add(layerName);
                node.Tag = layer;

                var prop = wizard.WMSServiceProperties[layer] as ServiceProperties;
                // An entry that is missing or not a ServiceProperties counts as unpublished.
                if (prop != null && prop.IsPublished)
                {
                    node.Checked = true;
                }
                else
                {
                    node.Checked = false;
                }
            }

            // The root is checked only if all children are; with no layers the loop never runs and
            // the root stays checked.
            bool blayerChecked = true;
            // set node
            foreach (TreeNode node in treeViewLayer.Nodes[0].Nodes)
            {
                if (!node.Checked)
                {
                    blayerChecked = false;
                    break;
                }
            }
            treeViewLayer.Nodes[0].Checked = blayerChecked;

            // Expansion is permanent, because BeforeCollapse cancels every collapse.
            treeViewLayer.ExpandAll();

            // after set the Checked property, then add the AfterCheck event
            treeViewLayer.AfterCheck += new TreeViewEventHandler(treeViewLayer_AfterCheck);
            wizard.IsLayerPublish = IsLayerPublish();
        }


        #endregion

        #region TreeViewEvent

        void treeViewLayer_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Only mouse clicks are handled. The Checked assignments inside this handler raise
            // AfterCheck again with a non-mouse action, so they skip this block instead of
            // cascading, but still refresh IsLayerPublish below.
            if (e.Action == TreeViewAction.ByMouse)
            {
                if (e.Node == treeViewLayer.Nodes[0])
                {
                    // For a root click, each child whose state differs is set to match it. Viewer
                    // ids are joined with commas, e.g. "12,15", so one MakeLayerVisible call
                    // covers every changed layer.
                    string ids = string.Empty;

                    foreach (TreeNode node in treeViewLayer.Nodes[0].Nodes)
                    {
                        if (node.Checked != treeViewLayer.Nodes[0].Checked)
                        {
                            node.Checked = treeViewLayer.Nodes[0].Checked;
                            var prop = wizard.WMSServiceProperties[node.Tag] as ServiceProperties;
                            prop.IsPublished = node.Checked;
                            string id = wizard.SelectBoundsViewerCtrl.GetObjectId(node.Tag.ToString());
                            if (!string.IsNullOrEmpty(id))
                            {
                                if (string.IsNullOrEmpty(ids))
                                {
                                    ids += id;
                                }
                                else
                                {
                                    ids = ids + "," + id;
                                }
                            }
                        }
                    }

                    // An empty list means no child changed or none has a viewer object, so the
                    // viewer is left alone.
                    if (!string.IsNullOrEmpty(ids))
                    {
                        wizard.SelectBoundsViewerCtrl.MakeLayerVisible(ids, e.Node.Checked);
                    }
                }
                else
                {
                    // set node
                    bool blayerChecked = true;
                    // For a child click, the root state is recomputed the same way as on load.
                    // Setting it here does not push the state back down to the children.
                    foreach (TreeNode node in treeViewLayer.Nodes[0].Nodes)
                    {
                        if (!node.Checked)
                        {
                            blayerChecked = false;
                            break;
                        }
                    }
                    treeViewLayer.Nodes[0].Checked = blayerChecked;

                    // set visible or not
                    var prop = wizard.WMSServiceProperties[e.Node.Tag] as ServiceProperties;
                    prop.IsPublished = e.Node.Checked;

                    // set the visible
                    string linxId = wizard.SelectBoundsViewerCtrl.GetObjectId(e.Node.Tag.ToString());
                    // A layer with no viewer object only has its IsPublished flag changed.
                    if (!string.IsNullOrEmpty(linxId))
                    {
                        wizard.SelectBoundsViewerCtrl.MakeLayerVisible(linxId, e.Node.Checked);
                    }
                }
            }

            // This runs for every AfterCheck, nested programmatic ones included.
            wizard.IsLayerPublish = IsLayerPublish();
        }


        /// <summary>
        /// Returns true as soon as any entry is a ServiceProperties with IsPublished set. An empty
        /// map returns false.
        /// </summary>
        private bool IsLayerPublish()
        {
            bool isLayerPublish = false;
            var layers = new string[wizard.WMSServiceProperties.Keys.Count];
            wizard.WMSServiceProperties.Keys.CopyTo(layers, 0);
            for (int i = 0; i < layers.Length; i++)
            {
                ServiceProperties prop = wizard.WMSServiceProperties[layers[i]] as ServiceProperties;
                if (prop != null && prop.IsPublished)
                {
                    isLayerPublish = true;
                    break;
                }
            }

            return isLayerPublish;
        }

        void treeViewLayer_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            e.Cancel = true;
        }

        #endregion

        /// <summary>
        /// Moves the dialog's shared navigation and viewer controls into this page's panels, since
        /// a control can have only one parent, and sets the navigation's CurrentIndex to 0.
        /// </summary>
        public void NavigateToCurrent()
        {
            panelNavigation.Controls.Add(wizard.WizardNavigationCtrl);
            wizard.WizardNavigationCtrl.CurrentIndex = 0;
            panelPreview.Controls.Add(wizard.SelectBoundsViewerCtrl);
        }
    }
}
