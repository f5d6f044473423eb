/*
 * Builds the candidate list for choosing a feature class by name for an LRS node. The version
 * node's feature classes are narrowed by the inherited name filter, then by the kind of node being
 * edited, and the pick is returned as its plain name string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public class LrsFeatureClassNameEditor : SelectFeatureClassEditor
    {
        protected override List<FeatureClassNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
        {
            var inputFcName = editingValue as string;

            // determine all feature classes, that could be possible on the given update navigation node
            IEnumerable<FeatureClassNode> possibleFeatureClasses = FilterFeatureClasses(inputFcName, versionNode.GetAllFeatureClassNodes());
            // Asset nodes accept line strings or simple files, while segment nodes accept only
            // line strings. Both drop owners beginning with "LRS", compared case-sensitively here.
            // Any other node type raises InvalidOperationException.
            if (editingNode is LrsAssetFeatureClassNode)
            {
                possibleFeatureClasses = possibleFeatureClasses
                    .Where(fc => fc.Type == FeatureClassType.LineString || fc.Type == FeatureClassType.SimpleFile)
                    .Where(fc => !fc.Owner.StartsWith("LRS", StringComparison.Ordinal));
            }
            else if (editingNode is LrsSegmentFeatureClassNode)
            {
                possibleFeatureClasses = possibleFeatureClasses
                    .Where(fc => fc.Type == FeatureClassType.LineString)
                    .Where(fc => !fc.Owner.StartsWith("LRS", StringComparison.Ordinal));
            }
            else
            {
                throw new InvalidOperationException($"{editingNode.GetType()} is not supported");
            }

            // Applies to both kinds. Owners beginning with "LRS" in any letter case are removed,
            // and the exact type check excludes every subclass of FeatureClassNode.
            possibleFeatureClasses = possibleFeatureClasses
                                // for non solutions: no LRS in the name
                                .Where(fc => string.IsNullOrEmpty(fc.Owner) || !fc.Owner.StartsWith("LRS", true, null))
                                // no derived DCSharpFeatureClass or the like
                                .Where(fc => fc.GetType().Equals(typeof (FeatureClassNode)));
            
            return possibleFeatureClasses.ToList();
        }

        protected override object TransformSelectedItemToReturnValue(FeatureClassNode selectedNode)
        {
            // The edited value receives only the feature class name, not the node.
            return selectedNode.Name;
        }
    }
}
