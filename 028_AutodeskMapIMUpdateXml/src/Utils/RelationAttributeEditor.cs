/*
 * Offers the attributes a relation can use from its parent table, found by case-insensitive name
 * match first among feature classes, then domain tables, then tables. A feature class yields its
 * named, filter-matching attributes sorted, with a built FID attribute placed first. A domain
 * table yields only a built ID attribute, and a table yields its matching attributes sorted with
 * the primary key moved to the front.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Update.Xml.Utils;

public class RelationAttributeEditor : AttributeEditor
{
    protected override List<TableAttributeNode> GetTableAttributes(StructureNode editingNode, UpdateVersionNode versionNode, Regex filter)
    {
        RelationNode relationNode = editingNode as RelationNode;
        if (relationNode == null)
        {
            return new List<TableAttributeNode>(0);
        }
        String parentTableName = relationNode.ParentTable;
        // A relation without a parent table name has nothing to offer.
        if (String.IsNullOrEmpty(parentTableName))
        {
            return new List<TableAttributeNode>(0);
        }
        foreach (FeatureClassNode fc in versionNode.GetAllFeatureClassNodes())
        {
            if (String.Equals(parentTableName, fc.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                List<TableAttributeNode> resultNodes = new List<TableAttributeNode>();
                foreach (TableAttributeNode node in fc.Attributes)
                {
                    if (node.Name != null)
                    {
                        if (filter == null || filter.IsMatch(node.Name))
                        {
                            resultNodes.Add(node);
                        }
                    }
                }
                resultNodes.Sort();
                // FID is inserted after sorting so it stays first. The filter is not applied to
                // it, so it appears even when no real attribute matches.
                resultNodes.Insert(0, new TableAttributeNode { Name = "FID", Type = DataType.Number, Precision = 10 });
                return resultNodes;
            }
        }
        foreach (DomainTableNode domainTable in versionNode.DomainTables)
        {
            if (String.Equals(parentTableName, domainTable.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                // For a domain table the filter is ignored; only the ID attribute is ever offered.
                return new List<TableAttributeNode> { new TableAttributeNode { Name = "ID", Type = DataType.Number, Precision = 10 } };
            }
        }
        foreach (TableNode fc in versionNode.Tables)
        {
            if (String.Equals(parentTableName, fc.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                List<TableAttributeNode> resultNodes = new List<TableAttributeNode>();
                TableAttributeNode primaryKeyNode = null;
                foreach (TableAttributeNode node in fc.Attributes)
                {
                    if (node.Name != null)
                    {
                        if (filter == null || filter.IsMatch(node.Name))
                        {
                            // The primary key must pass the filter to be kept. If several
                            // attributes are marked as primary key, only the last one seen is kept
                            // and the earlier ones are dropped.
                            if (node.IsPrimaryKey)
                            {
                                primaryKeyNode = node;
                            }
                            else
                            {
                                resultNodes.Add(node);
                            }
                        }
                    }
                }
                resultNodes.Sort();
                if (primaryKeyNode != null)
                {
                    resultNodes.Insert(0, primaryKeyNode);
                }
                return resultNodes;
            }
        }
        // A parent name matching no feature class, domain table or table gives an empty list.
        return new List<TableAttributeNode>(0);
    }

    /// <summary>
    /// Returns false; GetTableAttributes already orders the list with the key attribute first.
    /// </summary>
    protected override Boolean ShowSorted
    {
        get { return false; }
    }
}
