/*
 * Lists the table attributes a user can pick while editing a structure node, leaving subclasses to
 * decide which ones qualify through GetTableAttributes. A string editing value containing "*"
 * becomes a case-insensitive wildcard filter. The chosen attribute is returned by name, with a
 * null name returned as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils;

public abstract partial class AttributeEditor : GenericStructureNodeEditor<TableAttributeNode>
{
    protected override List<TableAttributeNode> GetAllStructureNodes(Object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
    {
        Regex regex = null;
        if (editingValue is String)
        {
            String pattern = (String)editingValue;
            if (pattern.Contains("*"))
            {
                // "ID*" becomes the pattern "ID.*". The pattern is not anchored, so IsMatch also
                // accepts "FID_X". Strings without "*" leave the filter null, which means no
                // filtering.
                pattern = pattern.Replace("*", ".*");
                regex = new Regex(pattern, RegexOptions.IgnoreCase);
            }
        }
        return GetTableAttributes(editingNode, versionNode, regex);
    }

    /// <summary>
    /// Gets the attributes the user can choose for <paramref name="editingNode"/>, matching <paramref name="filter"/> when one is given.
    /// </summary>
    protected abstract List<TableAttributeNode> GetTableAttributes(StructureNode editingNode, UpdateVersionNode versionNode, Regex filter);

    protected override Object TransformSelectedItemToReturnValue([NotNull] TableAttributeNode selectedNode)
    {
        return selectedNode.Name ?? String.Empty;
    }

    protected override String DisplayMember
    {
        get { return "Name"; }
    }
}
