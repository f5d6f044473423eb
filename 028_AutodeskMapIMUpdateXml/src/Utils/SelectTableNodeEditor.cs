/*
 * Lets the user pick a table, domain table or feature class by name. GetAllStructureNodes gathers
 * every named node from the version node, filtered by a wildcard pattern when the current value
 * has one. The nested comparer orders the mixed node kinds, and the chosen node is returned as its
 * name string.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public class SelectTableNodeEditor : GenericStructureNodeEditor<StructureNode>
    {
        private class AllTableNodeComparer : IComparer<StructureNode>
        {
            /// <summary>
            /// Single shared instance, created by the static constructor; the private constructor
            /// prevents any others.
            /// </summary>
            [NotNull]
            private static readonly AllTableNodeComparer instance;

            [NotNull]
            public static AllTableNodeComparer Instance { get { return instance; } }
            static AllTableNodeComparer() { instance = new AllTableNodeComparer(); }
            private AllTableNodeComparer() { }

            /// <summary>
            /// Nulls sort last, and nodes of the same type use their own CompareTo. Mixed types are
            /// ordered by their position in typeOrder.
            /// </summary>
            public int Compare([CanBeNull] StructureNode x, [CanBeNull] StructureNode y)
            {
                // both null
                if (x == null && y == null) return 0;
                // x is null
                if (x == null) return 1;
                // y is null
                if (y == null) return -1;

                // the same type, just compare them
                if (x.GetType() == y.GetType())
                    return x.CompareTo(y);

                // alef reuires a very specific order of tables/leature classes/domain tables as references
                Type[] typeOrder = new[]
                                       {
                                           typeof(TableNode),
                                           typeof(DomainTableNode),
                                           typeof(LabelFeatureClassNode),
                                           typeof(FeatureClassNode)
                                       };
                // Higher positions come first: feature classes, then label feature classes, domain
                // tables and tables. For example, x TableNode (0) and y FeatureClassNode (3) give
                // 3, so x sorts after y. Any type not in the list, including a subclass, gets -1
                // and sorts after tables.
                int xTypeIndex = Array.IndexOf(typeOrder, x.GetType());
                int yTypeIndex = Array.IndexOf(typeOrder, y.GetType());

                return yTypeIndex - xTypeIndex;
            }
        }
        
        protected override IComparer<StructureNode> Comparer
        {
            get { return AllTableNodeComparer.Instance; }
        }

        [NotNull]
        protected override List<StructureNode> GetAllStructureNodes(object editingValue, StructureNode editingNode, UpdateVersionNode versionNode)
        {
            Regex possibleTableNameRegex = null;
            // A filter is built only when the current value is a string containing "*". Otherwise
            // every named node is offered.
            if (editingValue is string)
            {
                // wildcards?
                var pattern = (string)editingValue;
                // Each "*" becomes ".*" and matching ignores case. The pattern is not anchored and
                // other characters keep their regex meaning, so "WA*" also matches "SEWAGE".
                if (pattern.Contains("*"))
                {
                    // * is not allowed as a Regex pattern
                    pattern = pattern.Replace("*", ".*");
                    // # is already allowed in regex patterns, so no need to handle this
                    possibleTableNameRegex = new Regex(pattern, RegexOptions.IgnoreCase);
                }
            }

            // add tables, domain tables and feature classes
            List<StructureNode> possibleNodes = new List<StructureNode>();
            // Nodes are collected in this order: feature classes, then domain tables, then tables.
            // A node with an empty name is never offered.
            foreach (FeatureClassNode fc in versionNode.GetAllFeatureClassNodes())
            {
                // only components with a name
                if (string.IsNullOrEmpty(fc.Name))
                    continue;
                // filter only possible names
                if (possibleTableNameRegex != null && !possibleTableNameRegex.IsMatch(fc.Name))
                    continue;
                possibleNodes.Add(fc);
            }
            foreach (var dt in versionNode.DomainTables)
            {
                // only components with a name
                if (string.IsNullOrEmpty(dt.Name))
                    continue;
                // filter only possible names
                if (possibleTableNameRegex != null && !possibleTableNameRegex.IsMatch(dt.Name))
                    continue;
                possibleNodes.Add(dt);
            }
            foreach (var table in versionNode.Tables)
            {
                // only components with a name
                if (string.IsNullOrEmpty(table.Name))
                    continue;
                // filter only possible names
                if (possibleTableNameRegex != null && !possibleTableNameRegex.IsMatch(table.Name))
                    continue;
                possibleNodes.Add(table);
            }

            return possibleNodes;
        }

        [NotNull]
        protected override object TransformSelectedItemToReturnValue([NotNull] StructureNode selectedNode)
        {
            string tableName;
            // Each supported node kind yields its Name, and any other node type throws
            // InvalidOperationException.
            if (selectedNode is FeatureClassNode)
                tableName = ((FeatureClassNode)selectedNode).Name;
            else if (selectedNode is DomainTableNode)
                tableName = ((DomainTableNode)selectedNode).Name;
            else if (selectedNode is TableNode)
                tableName = ((TableNode)selectedNode).Name;
            else
                throw new InvalidOperationException();
            return tableName;
        }
    }
}
