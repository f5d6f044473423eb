/*
 * Offers the attributes of the feature class or table that owns the edited index, with several
 * selections allowed. Only the table branch applies the wildcard filter and skips unnamed
 * attributes. A feature-class parent returns all its attributes unfiltered, and any other editing
 * node or parent gives an empty list.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public class IndexAttributeEditor : AttributeEditor
    {
        protected override List<TableAttributeNode> GetTableAttributes(StructureNode editingNode, UpdateVersionNode versionNode, Regex filter)
        {
            IndexNode indexNode = editingNode as IndexNode;
            if (indexNode == null)
            {
                return new List<TableAttributeNode>(0);
            }

            FeatureClassNode fcNode = indexNode.Parent as FeatureClassNode;
            if (fcNode != null)
            {
                return new List<TableAttributeNode>(fcNode.Attributes);
            }

            TableNode tableNode = indexNode.Parent as TableNode;
            if (tableNode != null)
            {
                // Keeps only named attributes, and when a filter exists, only those whose name
                // matches it somewhere.
                return new List<TableAttributeNode>(tableNode.Attributes.Where(node => node.Name != null && (filter == null || filter.IsMatch(node.Name))));
            }

            return new List<TableAttributeNode>(0);
        }

        protected override SelectionMode SelectionMode
        {
            get { return SelectionMode.MultiExtended; }
        }
    }
}
