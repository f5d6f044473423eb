/*
 * Lists the attributes of the table that a relation's ParentTable names, matching
 * case-insensitively. Feature classes are searched first, then domain tables, then plain tables.
 * Each branch puts a key column first and sorts the rest, so the list is shown in the order built
 * here.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Update.Xml.Utils {
    public class RelationAttributeEditor : AttributeEditor {
        /// <summary>
        /// Display sorting is off so the key column inserted at index zero stays on top.
        /// </summary>
        protected override bool ShowSorted {
            get {
                return false;
            }
        }

        protected override List<TableAttributeNode> GetTableAttributes(StructureNode editingNode, UpdateVersionNode versionNode, Regex filter) {
            RelationNode relation = editingNode as RelationNode;
            if (relation == null) {
                return new List<TableAttributeNode>(0);
            }

            string parentTable = relation.ParentTable;
            if (string.IsNullOrEmpty(parentTable)) {
                return new List<TableAttributeNode>(0);
            }

            // The first feature class whose name matches wins, and the lookup ends there.
            foreach (FeatureClassNode currentFeatureClassNode in versionNode.GetAllFeatureClassNodes()) {
                if (string.Equals(parentTable, currentFeatureClassNode.Name, System.StringComparison.InvariantCultureIgnoreCase)) {
                    List<TableAttributeNode> attributes = new List<TableAttributeNode>();
                    foreach (TableAttributeNode attribute in currentFeatureClassNode.Attributes) {
                        if (attribute.Name == null) {
                            continue;
                        }
                        if (filter != null && !filter.IsMatch(attribute.Name)) {
                            continue;
                        }
                        attributes.Add(attribute);
                    }
                    // List.Sort uses TableAttributeNode's default comparison, which runs before
                    // the synthetic key is added.
                    attributes.Sort();
                    // A synthetic integer FID attribute with precision 10 is prepended. It is not
                    // subject to the filter, so with filter 'NA*' the list is FID followed by
                    // matching names.
                    attributes.Insert(0, new TableAttributeNode {
                        Name = "FID",
                        Type = DataType.Integer,
                        Precision = 10
                    });
                    return attributes;
                }
            }

            foreach (DomainTableNode domainTable in versionNode.DomainTables) {
                if (string.Equals(parentTable, domainTable.Name, System.StringComparison.InvariantCultureIgnoreCase)) {
                    // A domain table offers only a synthetic integer ID column, whatever the
                    // filter.
                    return new List<TableAttributeNode> {
                        new TableAttributeNode {
                            Name = "ID",
                            Type = DataType.Integer,
                            Precision = 10
                        }
                    };
                }
            }
        
            foreach (TableNode table in versionNode.Tables) {
                if (string.Equals(parentTable, table.Name, System.StringComparison.InvariantCultureIgnoreCase)) {
                    List<TableAttributeNode> attributes = new List<TableAttributeNode>();
                    TableAttributeNode idAttributeNode = null;
                    foreach (TableAttributeNode attribute in table.Attributes) {
                        if (attribute.Name == null) {
                            continue;
                        }
                        if (filter != null && !filter.IsMatch(attribute.Name)) {
                            continue;
                        }
                        // The primary key is held back and placed first after sorting. If several
                        // are flagged, the last one seen is kept, and one removed by the filter
                        // leaves no key column.
                        if (attribute.IsPrimaryKey) {
                            idAttributeNode = attribute;
                        } else {
                            attributes.Add(attribute);
                        }
                    }
                    attributes.Sort();
                    if (idAttributeNode != null) {
                        attributes.Insert(0, idAttributeNode);
                    }
                    return attributes;
                }
            }

            // No feature class, domain table or table matches the name, so there is nothing to
            // offer.
            return new List<TableAttributeNode>(0);
        }

    }
}
