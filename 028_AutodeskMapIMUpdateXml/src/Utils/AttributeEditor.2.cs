/*
 * Supplies attribute nodes to the generic drop-down editor and returns the picked attribute's
 * name. A string value containing '*' becomes a case-insensitive regular expression that is
 * passed, with the editing and version nodes, to the subclass's GetTableAttributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Update.Xml.Utils {
    public abstract partial class AttributeEditor : GenericStructureNodeEditor<TableAttributeNode> {
        protected override string DisplayMember {
            get {
                return "Name";
            }
        }

        protected override List<TableAttributeNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, UpdateVersionNode versionNode) {
        	Regex filter = null;
            if (editingValue is string) {
                string filterText = (string) editingValue;
                if (filterText.Contains("*")) {
                    // Only '*' is translated and the pattern is unanchored, so 'ab*' becomes
                    // 'ab.*' and matches any name containing 'ab'.
                    filterText = filterText.Replace("*", ".*");
                    filter = new Regex(filterText, RegexOptions.IgnoreCase);
                }
            }

            return GetTableAttributes(editingNode, versionNode, filter);
        }

        protected override object TransformSelectedItemToReturnValue(TableAttributeNode selectedNode) {
            // A null Name yields an empty string, so the value written back is never null.
            return selectedNode.Name ?? String.Empty;
        }

    }
}
