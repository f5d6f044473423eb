/*
 * Lists the attributes an index can cover and allows several to be picked. The index's parent
 * feature class or table supplies them, and any other editing node or parent yields an empty list.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Update.Xml.Utils {
    public class IndexAttributeEditor : AttributeEditor {

        protected override SelectionMode SelectionMode {
            get {
                return SelectionMode.MultiExtended;
            }
        }

        protected override List<TableAttributeNode> GetTableAttributes(StructureNode editingNode, UpdateVersionNode versionNode, Regex filter) {
            IndexNode index = editingNode as IndexNode;
            if (index == null) {
                return new List<TableAttributeNode>(0);
            }

            FeatureClassNode featureParent = index.Parent as FeatureClassNode;
            if (featureParent != null) {
                // Feature-class attributes are copied unfiltered. The wildcard filter and the
                // skipping of unnamed attributes apply only in the table branch below.
                return new List<TableAttributeNode>(featureParent.Attributes);
            }

            TableNode tableParent = index.Parent as TableNode;
            if (tableParent != null) {
                return new List<TableAttributeNode>(System.Linq.Enumerable.Where(tableParent.Attributes, node => node.Name != null && (filter == null || filter.IsMatch(node.Name))));
            }

            return new List<TableAttributeNode>(0);
        }

    }
}
