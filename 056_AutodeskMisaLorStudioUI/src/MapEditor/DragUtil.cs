/*
 * Static checks on drag-and-drop data that decide what is being dragged. Site explorer resources
 * travel as TransferData under a custom format name, while map layers, groups, base layers and
 * base groups are stored under the plain names "Layer", "Group", "BaseLayer" and "BaseGroup". Each
 * IsDragged method passes e.Data to the matching Contains method. Every lookup calls
 * GetDataPresent with autoConvert false, so only data stored under that exact format name counts.
 */
using System;
using Autodesk.MisaLor.Studio.Site;
using static Autodesk.MisaLor.Studio.Site.UI.SiteExplorer;
using Autodesk.MisaLor.Studio.MdfModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    public class DragUtil
    {
        /// <summary>
        /// This key is used both to test for and to read the transfer data, so dragged resources
        /// are recognised only when stored under this exact string.
        /// </summary>
        private const string TransferDataFormat = "Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData";

        public DragUtil()
        { }

        public static bool IsDraggedLayerResource(DragEventArgs e)
        {
            bool val = false;
            val = ContainsLayerResource(e.Data);
            return val;
        }
        public static bool IsDraggedLayer(DragEventArgs e)
        {
            bool val;
            val = ContainsLayer(e.Data);
            return val;
        }
        public static bool IsDraggedGroup(DragEventArgs e)
        {
            bool val;
            val = ContainsGroup(e.Data);
            return val;
        }
        public static bool IsDraggedBaseLayer(DragEventArgs e)
        {
            bool val;
            val = ContainsBaseLayer(e.Data);
            return val;
        }
        public static bool IsDraggedBaseGroup(DragEventArgs e)
        {
            bool val;
            val = ContainsBaseGroup(e.Data);
            return val;
        }

        #region IDataObject helpers

        /// <summary>
        /// True only for a single layer definition. For example, two resources, or one resource
        /// plus any folder, give false, and so does one resource of another type.
        /// </summary>
        public static bool ContainsLayerResource(IDataObject data)
        {
            bool val = false;
            if (data.GetDataPresent(TransferDataFormat, false))
            {
                TransferData transferData = (TransferData)data.GetData(TransferDataFormat);
                if (transferData.transferResources.Count != 1 ||
                    transferData.transferFolders.Count > 0)
                {
                    val = false;
                }
                else
                {
                    val = ((ResourceInfo)transferData.transferResources[0]).ResourceType.Equals(ResourceType.LayerDefinition);
                }
            }
            
            return val;            
        }
        /// <summary>
        /// The result starts at true and is ANDed with each resource's type, so one non-layer
        /// resource makes it false. An empty resource list or any folder also gives false.
        /// </summary>
        public static bool ContainsLayerResources(IDataObject data)
        {
            bool val = false;
            if (data.GetDataPresent(TransferDataFormat, false))
            {
                TransferData transferData = (TransferData)data.GetData(TransferDataFormat);
                val = true;
                if (transferData.transferResources.Count < 1 ||
                    transferData.transferFolders.Count > 0)
                {
                    val = false;
                }
                else
                {
                    foreach (ResourceInfo res in transferData.transferResources)
                    {
                        val = val && res.ResourceType.Equals(ResourceType.LayerDefinition);
                    }
                }
            }

            return val;
        }
        /// <summary>
        /// Applies the same single-resource, no-folder rule as ContainsLayerResource. It returns
        /// the resource's string form, which is its id, or null when the rule fails or the resource
        /// is not a layer definition.
        /// </summary>
        public static string GetLayerResourceID(IDataObject data)
        {
            string val = null;
            if (data.GetDataPresent(TransferDataFormat, false))
            {
                TransferData transferData = (TransferData)data.GetData(TransferDataFormat);
                if (transferData.transferResources.Count == 1 &&
                    transferData.transferFolders.Count <= 0)
                {
                    ResourceInfo transferResource = (ResourceInfo)transferData.transferResources[0];
                    if (transferResource != null &&
                        transferResource.ResourceType.Equals(ResourceType.LayerDefinition))
                    {
                        val = transferResource.ToString();
                    }
                }
            }
            return val;
        }
        public static bool ContainsLayer(IDataObject data)
        {
            bool val = false;
            if (data.GetDataPresent("Layer", false))
            {
                // The cast throws if "Layer" holds another type, so the null test only covers a
                // stored null.
                object tempvar = (MdfMapLayer)data.GetData("Layer");
                MdfMapLayer layer = tempvar as MdfMapLayer;
                if (layer != null)
                {
                    val = true;
                }
            }
            return val;
        }
        public static bool ContainsGroup(IDataObject data)
        {
            bool val = false;
            if (data.GetDataPresent("Group", false))
            {
                // True only when the "Group" entry exists and is not null. The cast throws if the
                // entry holds another type.
                MdfMapLayerGroup layerGroup = (MdfMapLayerGroup)data.GetData("Group");
                if (layerGroup != null)
                {
                    val = true;
                }
            }
            return val;
        }
        public static bool ContainsBaseLayer(IDataObject data)
        {
            bool val = false;
            if (data.GetDataPresent("BaseLayer", false))
            {
                // Same pattern as ContainsLayer, applied to the "BaseLayer" entry.
                object tempvar = (MdfBaseMapLayer)data.GetData("BaseLayer");
                MdfBaseMapLayer baseLayer = tempvar as MdfBaseMapLayer;
                if (baseLayer != null)
                {
                    val = true;
                }
            }

            return val;
        }
        public static bool ContainsBaseGroup(IDataObject data)
        {
            bool val = false;
            if (data.GetDataPresent("BaseGroup", false))
            {
                // Same pattern as ContainsGroup, applied to the "BaseGroup" entry.
                MdfBaseMapLayerGroup baseGroup = (MdfBaseMapLayerGroup)data.GetData("BaseGroup");
                if (baseGroup != null)
                {
                    val = true;
                }
            }
            return val;
        }

        #endregion // IDataObject helpers

    }
}
