using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Xml.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// Provides an <see cref="T:System.Drawing.Design.UITypeEditor" /> for collections of <see cref="FeatureClassNode"/> enabling the user to select feature class names
    /// </summary>
    /// <remarks>This editor supports the notion of a <see cref="INodeFilterProvider"/> as implemented by the parently <see cref="IWin32Window"/> hosting
    /// the context in which this editor is used.</remarks>
    public class SelectFeatureClassCollectionEditor : GenericStructureNodeEditor<FeatureClassNode>
    {
        /// <summary>
        /// Gets a value indicating whether whether collections with multiple selected items are allowed or not.
        /// </summary>
        /// <value>
        /// The selection mode.
        /// </value>
        protected override SelectionMode SelectionMode => SelectionMode.MultiExtended;

        /// <summary>
        /// Specifically gets only the <see cref="FeatureClassNode"/> instances of a given <paramref name="versionNode"/>
        /// </summary>
        /// <param name="editingValue">The editing value of the <paramref name="editingNode"/></param>
        /// <param name="editingNode">The <see cref="StructureNode"/> that is going to be edited and provides the current value.</param>
        /// <param name="versionNode">The root node within the <paramref name="editingNode"/> lives in.</param>
        /// <returns></returns>
        protected override List<FeatureClassNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, [NotNull] UpdateVersionNode versionNode)
        {
            // The current value is ignored; all feature classes are offered, then narrowed by
            // FilterFeatureClasses.
            return FilterFeatureClasses(versionNode.GetAllFeatureClassNodes());
        }
        
        /// <summary>
        /// Filtering which allows for providing a specialized list view to select feature classes from
        /// </summary>
        /// <param name="featureClasses">The full list of feature class nodes</param>
        /// <returns>Subset of <paramref name="featureClasses"/> to be displayed in the selection dialog.</returns>
        [NotNull]
        protected virtual List<FeatureClassNode> FilterFeatureClasses([NotNull] List<FeatureClassNode> featureClasses)
        {
            // The base editor filters nothing; subclasses restrict the list by feature class type.
            return featureClasses;
        }

        /// <summary>
        /// Transforms the <see cref="selectedNode"/> to a <see cref="string"/> to be returned from the editor.
        /// </summary>
        /// <param name="selectedNode">The selected node.</param>
        /// <returns>The name of the selected node;
        /// otherwise, <see cref="String.Empty"/>.</returns>
        [NotNull]
        protected override object TransformSelectedItemToReturnValue(FeatureClassNode selectedNode)
        {
            // A class without a name is returned as an empty string, never null.
            return selectedNode.Name ?? String.Empty;
        }
    }

    /// <summary>
    /// Provides an <see cref="T:System.Drawing.Design.UITypeEditor" /> for collections of <see cref="FeatureClassNode"/> enabling the user to select feature class names being an attribute table.
    /// </summary>
    public class SelectAttributeFeatureClassCollectionEditor : SelectFeatureClassCollectionEditor
    {
        /// <summary>
        /// Filtering returning only feature classes of type <see cref="FeatureClassType.Attribute"/>
        /// </summary>
        /// <param name="featureClasses">The full list of feature class nodes</param>
        /// <returns>Subset of <paramref name="featureClasses"/> to be displayed in the selection dialog.</returns>
        protected override List<FeatureClassNode> FilterFeatureClasses(List<FeatureClassNode> featureClasses)
        {
            // Only non-spatial classes, i.e. attribute tables, are offered.
            return featureClasses.FindAll(node => node.Type == FeatureClassType.Attribute);
        }
    }

    /// <summary>
    /// Provides an <see cref="T:System.Drawing.Design.UITypeEditor" /> for collections of <see cref="FeatureClassNode"/> enabling the user to select feature class names being of type <see cref="FeatureClassType.Point"/>
    /// </summary>
    public class SelectPointFeatureClassCollectionEditor : SelectFeatureClassCollectionEditor
    {
        /// <summary>
        /// Filtering returning only feature classes of type <see cref="FeatureClassType.Point"/>
        /// </summary>
        /// <param name="featureClasses">The full list of feature class nodes</param>
        /// <returns>Subset of <paramref name="featureClasses"/> to be displayed in the selection dialog.</returns>
        protected override List<FeatureClassNode> FilterFeatureClasses(List<FeatureClassNode> featureClasses)
        {
            // Only point classes are offered.
            return featureClasses.FindAll(node => node.Type == FeatureClassType.Point);
        }
    }

    /// <summary>
    /// Provides an <see cref="T:System.Drawing.Design.UITypeEditor" /> for collections of <see cref="FeatureClassNode"/> enabling the user to select feature class names being of type <see cref="FeatureClassType.LineString"/>
    /// </summary>
    public class SelectLineStringFeatureClassCollectionEditor : SelectFeatureClassCollectionEditor
    {
        /// <summary>
        /// Filtering returning only feature classes of type <see cref="FeatureClassType.LineString"/>
        /// </summary>
        /// <param name="featureClasses">The full list of feature class nodes</param>
        /// <returns>Subset of <paramref name="featureClasses"/> to be displayed in the selection dialog.</returns>
        protected override List<FeatureClassNode> FilterFeatureClasses(List<FeatureClassNode> featureClasses)
        {
            // Only line string classes are offered.
            return featureClasses.FindAll(node => node.Type == FeatureClassType.LineString);
        }
    }
}
