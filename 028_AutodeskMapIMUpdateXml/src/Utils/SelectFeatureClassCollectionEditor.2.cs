using System.Collections.Generic;
using System.Windows.Forms;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Editor to select multiple <see cref="FeatureClassNode"/> from a dropdown
    /// </summary>
    public class SelectFeatureClassCollectionEditor : GenericStructureNodeEditor<FeatureClassNode>
    {
        /// <summary>
        /// Gets the selection mode for the selection dialog
        /// </summary>
        protected override SelectionMode SelectionMode
        {
            get
            {
                return SelectionMode.MultiExtended;
            }
        }

        /// <summary>
        /// Gets all <see cref="FeatureClassNode"/>s from <paramref name="versionNode"/>.
        /// Calls <see cref="FilterFeatureClasses"/> to get all wanted <see cref="FeatureClassNode"/>s.
        /// </summary>
        /// <param name="editingValue">
        /// The value of the property the select is for. Maybe only used implicit by <paramref name="editingNode"/>
        /// </param>
        /// <param name="editingNode">The node the value is stored</param>
        /// <param name="versionNode">The version node of this structure node. Allows access to all other nodes</param>
        /// <returns>A list with all <see cref="FeatureClassNode"/>s found</returns>
        protected override List<FeatureClassNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
        {
            // Every feature class node of the version is offered; subclasses narrow the list by
            // overriding FilterFeatureClasses.
            return FilterFeatureClasses(versionNode.GetAllFeatureClassNodes());
        }

        /// <summary>
        /// Filters the given <paramref name="featureClasses"/>. Returns all of them unless overridden in sub classes
        /// </summary>
        /// <param name="featureClasses">The found feature classes</param>
        /// <returns>The filtered list of <paramref name="featureClasses"/></returns>
        [NotNull]
        protected virtual List<FeatureClassNode> FilterFeatureClasses([NotNull] System.Collections.Generic.List<FeatureClassNode> featureClasses)
        {
            return featureClasses;
        }

        /// <summary>
        /// Transforms the <paramref name="selectedNode"/> into a string
        /// </summary>
        /// <param name="selectedNode">The selected node. Be never <c>null</c></param>
        /// <returns>
        /// Gets the Name of the <paramref name="selectedNode"/>, or an empty string if it has none
        /// </returns>
        protected override object TransformSelectedItemToReturnValue(FeatureClassNode selectedNode)
        {
            // A node without a name gives an empty string, so the property never gets null from a
            // selection.
            return selectedNode.Name ?? string.Empty;
        }
    }
}
