using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary />
    public class SelectFeatureClassEditor : GenericStructureNodeEditor<FeatureClassNode>
    {
        protected override SelectionMode SelectionMode
        {
            get
            {
                return SelectionMode.One;
            }
        }

        /// <summary>
        /// If the user entered a string with asterix wildcards, only return the feature classes that match it
        /// </summary>
        [NotNull]
        protected override List<FeatureClassNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
        {
            // A non-string editing value filters as null, which matches every class.
            return FilterFeatureClasses(editingValue as string , versionNode.GetAllFeatureClassNodes());
        }

        /// <summary>
        /// If the user entered a string with asterix wildcards, only return the feature classes that match it
        /// </summary>
        [NotNull]
        protected virtual List<FeatureClassNode> FilterFeatureClasses(
            [CanBeNull] string inputFcName,
            [NotNull] List<FeatureClassNode> featureClasses)
        {
            // The input is used as a regex pattern, so characters other than * keep their regex
            // meaning, and the match is not anchored.
            string regexPattern = inputFcName ?? string.Empty;
            // An exact name match returns the full list, so the current value does not hide the
            // other choices.
            bool found = featureClasses.Exists(fcNode => string.Equals(inputFcName, fcNode.Name, System.StringComparison.CurrentCultureIgnoreCase));
            if (found)
            {
                return featureClasses;
            }
            // "WA*" becomes "WA.*", which matches any name containing "WA".
            regexPattern = regexPattern.Replace("*", ".*");
            Regex filter = new Regex(regexPattern, RegexOptions.IgnoreCase);
            List<FeatureClassNode> filtered = featureClasses.FindAll(fcNode => fcNode.Name != null && filter.IsMatch(fcNode.Name));
            // If nothing matches, all classes are offered instead of an empty list.
            if (filtered.Count == 0)
            {
                return featureClasses;
            }
            return filtered;
        }

        /// <summary>
        /// Returns the name of the selected feature class
        /// </summary>
        [NotNull]
        protected override object TransformSelectedItemToReturnValue([NotNull] FeatureClassNode selectedNode)
        {
            return selectedNode.Name ?? string.Empty;
        }
    }

    /// <summary />
    public class SelectLineFeatureClassEditor : SelectFeatureClassEditor
    {
        /// <summary>
        /// If the user entered a string with asterix wildcards, only return the polyline feature classes that match it
        /// </summary>
        [NotNull]
        protected override List<FeatureClassNode> FilterFeatureClasses(
            string inputFcName,
            [NotNull] List<FeatureClassNode> featureClasses)
        {
            // The name filter runs first, so its fallback to all classes happens before the type
            // filter and the result can still be empty.
            featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);
            return featureClasses.FindAll(node => node.Type == FeatureClassType.LineString);
        }
    }

    /// <summary />
    public class SelectPointFeatureClassEditor : SelectFeatureClassEditor
    {
        /// <summary>
        /// If the user entered a string with asterix wildcards, only return the point feature classes that match it
        /// </summary>
        [NotNull]
        protected override List<FeatureClassNode> FilterFeatureClasses(
            string inputFcName,
            [NotNull] List<FeatureClassNode> featureClasses)
        {
            featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);
            return featureClasses.FindAll(node => node.Type == FeatureClassType.Point);
        }
    }

    /// <summary />
    public class SelectCentroidFeatureClassEditor : SelectFeatureClassEditor
    {
        /// <summary>
        /// If the user entered a string with asterix wildcards, only return the centroid feature classes that match it
        /// </summary>
        [NotNull]
        protected override List<FeatureClassNode> FilterFeatureClasses(
            string inputFcName,
            [NotNull] List<FeatureClassNode> featureClasses)
        {
            featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);
            return featureClasses.FindAll(node => node.Type == FeatureClassType.Centroid);
        }
    }

    /// <summary />
    public class ModelFeatureClassEditor : SelectFeatureClassEditor
    {
        /// <summary>
        /// If the user entered a string with asterix wildcards, only return the feature classes that match it
        /// </summary>
        [NotNull]
        protected override List<FeatureClassNode> FilterFeatureClasses(
            [CanBeNull] string inputFcName,
            [NotNull] List<FeatureClassNode> featureClasses)
        {
            featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);
            return featureClasses.FindAll(node => node.Type == FeatureClassType.Model);
        }
    }

    /// <summary />
    public class LrsSegmentFeatureClassEditor:SelectFeatureClassEditor
    {
        /// <summary>
        /// Returns all the LW_POLYLINEs that are NOT LRS feature classes
        /// </summary>
        [NotNull]
        protected override List<FeatureClassNode> FilterFeatureClasses([CanBeNull] string inputFcName, [NotNull] List<FeatureClassNode> featureClasses)
        {
            featureClasses = base.FilterFeatureClasses(inputFcName, featureClasses);
            // Keeps polylines whose owner does not start with "LRS" in any case, and excludes
            // subclasses of FeatureClassNode.
            return featureClasses
                .Where(fc => fc.Type == FeatureClassType.LineString)
                .Where(fc => string.IsNullOrEmpty(fc.Owner) || !fc.Owner.StartsWith("LRS", true, null))
                .Where(fc => fc.GetType().Equals(typeof (FeatureClassNode)))
                .ToList();
        }

        /// <summary>
        /// Wraps the selected feature class into a new collection of LRS segment feature class nodes
        /// </summary>
        [NotNull]
        protected override object TransformSelectedItemToReturnValue([NotNull] FeatureClassNode selectedNode)
        {
            // The editor returns a one-item collection rather than a name, because the property
            // being edited holds segment nodes.
            var node = new LrsSegmentFeatureClassNode {FeatureClassName = selectedNode.Name};
            return new System.Collections.ObjectModel.ObservableCollection<LrsSegmentFeatureClassNode> {node};
        }
    }

    /// <summary />
    public class LrsFeatureClassNameEditor : SelectFeatureClassEditor
    {
        /// <summary>
        /// If the user entered a string with asterix wildcards, only return the feature classes that match it
        /// </summary>
        [NotNull]
        protected override List<FeatureClassNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
        {
            var rx = editingValue as string;
            IEnumerable<FeatureClassNode> filtered = base.FilterFeatureClasses(rx, versionNode.GetAllFeatureClassNodes());
            // Asset nodes allow lines and points, while segment nodes allow only lines. Any other
            // editing node throws.
            if (editingNode is LrsAssetFeatureClassNode)
            {
                filtered = filtered
                    .Where(fc => fc.Type == FeatureClassType.LineString || fc.Type == FeatureClassType.Point)
                    .Where(fc => string.IsNullOrEmpty(fc.Owner) || !fc.Owner.StartsWith("LRS"));
            }
            else if (editingNode is LrsSegmentFeatureClassNode)
            {
                filtered = filtered.Where(fc => fc.Type == FeatureClassType.LineString)
                .Where(fc => string.IsNullOrEmpty(fc.Owner) || !fc.Owner.StartsWith("LRS"));
            }
            else
            {
                throw new System.InvalidOperationException(string.Format("{0} is not supported", editingNode.GetType()));
            }
            // Applied to both branches: excludes owners starting with "LRS" in any case, and
            // subclass node types.
            return filtered
                .Where(fc => string.IsNullOrEmpty(fc.Owner) || !fc.Owner.StartsWith("LRS", true, null))
                .Where(fc => fc.GetType().Equals(typeof (FeatureClassNode)))
                .ToList();
        }

        /// <summary>
        /// Returns the name of the selected feature class
        /// </summary>
        [NotNull]
        protected override object TransformSelectedItemToReturnValue([NotNull] FeatureClassNode selectedNode)
        {
            return selectedNode.Name;
        }
    }

    /// <summary />
    public class SelectTableNodeEditor : GenericStructureNodeEditor<StructureNode>
    {
        protected override IComparer<StructureNode> Comparer
        {
            get
            {
                return AllTableNodeComparer.Instance;
            }
        }

        /// <summary>
        /// If the user entered a string with asterix wildcards, only return the feature classes and tables that match it
        /// </summary>
        [NotNull]
        protected override List<StructureNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
        {
            Regex filter = null;
            string rx;
            // Create a filter if we have a string with asterisks
            var inputFcName = editingValue as string;
            if (inputFcName != null)
            {
                rx = inputFcName;
                // Only input containing * builds a filter. Plain text, or a non-string value,
                // lists every named node.
                if (rx.Contains("*"))
                {
                    rx = rx.Replace("*", ".*");
                    filter = new Regex(rx, RegexOptions.IgnoreCase);
                }
            }
            // Now filter everything
            var allValidTableNodes = new List<StructureNode>();
            foreach (var node in versionNode.GetAllFeatureClassNodes())
            {
                // Nameless nodes are skipped in all three sources, so the result never holds a
                // null name.
                if (string.IsNullOrEmpty(node.Name))
                {
                    continue;
                }
                if (filter == null || filter.IsMatch(node.Name))
                {
                    allValidTableNodes.Add(node);
                }
            }
            foreach (var node in versionNode.DomainTables)
            {
                if (string.IsNullOrEmpty(node.Name))
                {
                    continue;
                }
                if (filter == null || filter.IsMatch(node.Name))
                {
                    allValidTableNodes.Add(node);
                }
            }
            foreach (var node in versionNode.Tables)
            {
                if (string.IsNullOrEmpty(node.Name))
                {
                    continue;
                }
                if (filter == null || filter.IsMatch(node.Name))
                {
                    allValidTableNodes.Add(node);
                }
            }
            return allValidTableNodes;
        }

        /// <summary>
        /// Returns the name of the selected feature class, domain table or table
        /// </summary>
        [NotNull]
        protected override object TransformSelectedItemToReturnValue([NotNull] StructureNode selectedNode)
        {
            string result;
            if (selectedNode is FeatureClassNode)
            {
                result = ((FeatureClassNode)selectedNode).Name;
            }
            else if (selectedNode is DomainTableNode)
            {
                result = ((DomainTableNode)selectedNode).Name;
            }
            else if (selectedNode is TableNode)
            {
                result = ((TableNode)selectedNode).Name;
            }
            else
            {
                // Only feature classes, domain tables and tables can be selected; any other node
                // type throws.
                throw new System.InvalidOperationException();
            }
            return result;
        }

        /// <summary>
        /// Sorts by node type (TableNodes, DomainTableNodes, LabelFeatureClassNodes, FeatureClassNodes, in descending order of that list), nodes of the same type by their own comparison
        /// </summary>
        private class AllTableNodeComparer : IComparer<StructureNode>
        {
            private static readonly AllTableNodeComparer instance;

            private AllTableNodeComparer()
            {
            }

            [NotNull]
            public static AllTableNodeComparer Instance
            {
                get
                {
                    return instance; 
                }
            }

            public int Compare([CanBeNull] StructureNode x, [CanBeNull] StructureNode y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return 1;
                }
                if (y == null)
                {
                    return -1;
                }
                if (x.GetType() == y.GetType())
                {
                    return x.CompareTo(y);
                }
                // A higher index sorts first, so feature classes come before label classes, then
                // domain tables, then tables.
                var order = new[]
                {
                    typeof (TableNode),
                    typeof (DomainTableNode),
                    typeof (LabelFeatureClassNode),
                    typeof (FeatureClassNode),
                };
                // A type not in this list gets -1 and sorts after every listed type.
                var xIdx = System.Array.IndexOf(order, x.GetType());
                var yIdx = System.Array.IndexOf(order, y.GetType());
                // The subtraction cannot overflow because both indexes are in the range -1 to 3.
                return yIdx - xIdx;
            }

            static AllTableNodeComparer()
            {
                instance = new AllTableNodeComparer();
            }
        }
    }

}
