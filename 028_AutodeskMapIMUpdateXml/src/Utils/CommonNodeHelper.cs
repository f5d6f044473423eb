/*
 * Answers inheritance questions about common nodes by building, once per cache generation, a
 * directed graph over every non-deleted, named common class, common table, feature class and table
 * found in the full version of each registered data model info. Each edge runs from a node to a
 * common node it references, so a forward trace reaches what a node inherits from and a backward
 * trace reaches what inherits from it. Registering or unregistering an info replaces the lazily
 * created Data object, so the next query rebuilds the name maps, the graph and the tracing
 * algorithm from the current list. Attribute queries collect the common ancestors of a node's
 * references and merge their attributes. Implementation queries keep only the feature class and
 * table descendants.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Graph;
using Autodesk.Map.IM.Update.Xml.Properties;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// This class provides basic operations for the common node concept. The intention is to encapsulate the
    /// structure of the data model from its usage.
    /// </summary>
    /// <remarks>
    /// In general, the caller does not need to worry about changes in the below structure, because the common node
    /// helper returns only the information needed and apply some optimizations if possible. First of all, it does
    /// not return the complete structure, but only the common attributes. Additionally, it flattens the structure.
    /// </remarks>
    public class CommonNodeHelper
    {
        /// <summary>
        /// Created on first use and named after the declaring type. It is only written to when a
        /// reference cannot be resolved while the graph is built.
        /// </summary>
        private static readonly Lazy <ILog> logger =
            new Lazy <ILog> (() => LogManager.GetLogger (MethodBase.GetCurrentMethod().DeclaringType));

        /// <summary>
        /// Infos in registration order. Add does not check codes, so the same code can be present
        /// more than once until UnRegisterDataModelInfo removes every entry with that code.
        /// </summary>
        private readonly List <IDataModelInfo> dataModelInfos;

        /// <summary>
        /// Holds the derived maps and graph for the current set of infos. Replacing the Lazy drops
        /// them, and the next access to Value builds a fresh Data.
        /// </summary>
        private Lazy <Data> data;

        /// <summary>
        /// Stored in each graph node's payload next to the XML name, so traces can tell common
        /// nodes apart from concrete feature class and table nodes.
        /// </summary>
        private enum NodeCategory
        {
            CommonNode,
            FeatureClassNode,
            TableNode
        }

        /// <summary>
        /// Creates a new instance with no data model infos registered. By default the current version is loaded.
        /// </summary>
        public CommonNodeHelper ()
        {
            dataModelInfos = new List <IDataModelInfo>();

            // The lambda captures this, so Data reads dataModelInfos when it first builds, not
            // when it is constructed.
            data = new Lazy <Data> (() => new Data (this));
        }

        /// <summary>
        /// Clears all internal maps. After that call, the helper computes the information again.
        /// </summary>
        public void ClearCache ()
        {
            // Swaps in a new Lazy instead of clearing maps. Nothing is computed until a query
            // touches data.Value.
            data = new Lazy <Data> (() => new Data (this));
        }

        /// <summary>
        /// Registers a new data model info which serves as foundation for the operations.
        /// </summary>
        /// <seealso cref="VersionedDataModelInfo"/>
        public void RegisterDataModelInfo ([NotNull] IDataModelInfo dataModelInfo)
        {
            if (dataModelInfo == null)
                throw new ArgumentNullException ("dataModelInfo");

            // Invalidates the cache so the next query includes the new info.
            ClearCache();

            dataModelInfos.Add (dataModelInfo);
        }

        /// <summary>
        /// Unregisters all registered data model infos matching the specified one by comparing codes.
        /// </summary>
        public void UnRegisterDataModelInfo ([NotNull] IDataModelInfo dataModelInfo)
        {
            if (dataModelInfo == null)
                throw new ArgumentNullException ("dataModelInfo");

            ClearCache();

            // Matching is by DataModelCode, not by reference. A different instance with the same
            // code removes every registered info carrying that code.
            dataModelInfos.RemoveAll (info => info.DataModelCode == dataModelInfo.DataModelCode);
        }

        /// <summary>
        /// Fetches all effective common attributes of the given feature class, i.e. the common attributes of the
        /// parent common nodes.
        /// </summary>
        [NotNull, BlameCallerForException (typeof (ArgumentNullException))]
        public IEnumerable <TableAttributeNode> GetCommonAttributes ([NotNull] FeatureClassNode featureClassNode)
        {
            if (featureClassNode == null)
                throw new ArgumentNullException ("featureClassNode");

            // Example: the feature class references common class A, and A references common class
            // B. The forward trace from A reaches A and B, so the attributes of both are returned.
            return GetCommonAttributes (GetParentCommonNodeNames (featureClassNode.CommonClasses));
        }

        /// <summary>
        /// Fetches all effective common attributes of the given table, i.e. the common attributes of the
        /// parent common nodes.
        /// </summary>
        [NotNull, BlameCallerForException (typeof (ArgumentNullException))]
        public IEnumerable <TableAttributeNode> GetCommonAttributes ([NotNull] TableNode tableNode)
        {
            if (tableNode == null)
                throw new ArgumentNullException ("tableNode");

            // Works like the feature class overload, but follows the table's CommonTables
            // references instead of CommonClasses.
            return GetCommonAttributes (GetParentCommonNodeNames (tableNode.CommonTables));
        }

        /// <summary>
        /// Fetches all effective common attributes of common nodes with the given names.
        /// </summary>
        [NotNull]
        public IEnumerable <TableAttributeNode> GetCommonAttributes ([NotNull] IEnumerable <string> commonNodeNames)
        {
            if (commonNodeNames == null)
                throw new ArgumentNullException ("commonNodeNames");

            // Accessing Value here triggers the full build when it has not happened yet. With no
            // common attributes at all, an empty array is returned without running the query.
            if (data.Value.CommonNodeNameToAttributes.KeysCount == 0)
                return new TableAttributeNode [0];

            // Null or empty names are skipped. A name missing from the map contributes nothing
            // instead of throwing. The query is deferred, so the map lookups run only when the
            // caller enumerates the result.
            var result = from commonNodeName in commonNodeNames
                         where !string.IsNullOrEmpty (commonNodeName)
                         from attribute in data.Value.CommonNodeNameToAttributes.TryGetValue (
                             commonNodeName, out ICollection <TableAttributeNode> attributes) ? attributes : new TableAttributeNode [0]
                         select attribute;

            // Removes attributes that appear once per ancestor, for example when two referenced
            // common nodes share a base common node, or when the same name was collected from
            // several infos.
            return result.Distinct();
        }

        /// <summary>
        /// A shortcut for <see cref="GetCommonNodeImplementations (string)"/> which identifies the common node to be
        /// investigated by its unique XML name.
        /// </summary>
        /// <seealso cref="GetCommonNodeImplementations (string)"/>
        [NotNull]
        public IEnumerable <string> GetCommonNodeImplementations ([NotNull] CommonNode commonNode)
        {
            if (commonNode == null)
                throw new ArgumentNullException ("commonNode");

            // A nameless common node yields an empty result instead of reaching the string
            // overload's lookup.
            return string.IsNullOrEmpty (commonNode.Name) ? new string [0] : GetCommonNodeImplementations (commonNode.Name);
        }

        /// <summary>
        /// Fetches all effective implementations which inherit from the given common node. The semantics can be
        /// compared with the operator 'isA' of ordinary object inheritance.
        /// </summary>
        /// <seealso cref="GetCommonNodeImplementations (CommonNode)"/>
        [NotNull]
        public IEnumerable <string> GetCommonNodeImplementations ([NotNull] string commonNodeName)
        {
            if (commonNodeName == null)
                throw new ArgumentNullException ("commonNodeName");

            // An empty name can match nothing, so the graph is not consulted.
            if (commonNodeName.Length == 0)
                return new string [0];

            // The backward trace follows edges against their direction and reaches every node that
            // references this one directly or indirectly. Example: feature class F references
            // common class B, and B references the queried common class A. Then F is returned,
            // while B is dropped as a common node.
            return (from tuple in GetChildNodes (commonNodeName)
                    where tuple.Item2 != NodeCategory.CommonNode
                    select tuple.Item1).Distinct (StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Maps a node's direct references to the names of all common nodes they lead to, ignoring
        /// case.
        /// </summary>
        [NotNull]
        private IEnumerable <string> GetParentCommonNodeNames ([NotNull] IEnumerable <CommonNodeReference> commonNodeReferences)
        {
            if (commonNodeReferences == null)
                throw new ArgumentNullException ("commonNodeReferences");

            // Null or empty references are skipped, and names not in the graph yield nothing. The
            // category filter keeps only common nodes among the traced results.
            var result = (from reference in commonNodeReferences
                          where reference != null && !string.IsNullOrEmpty (reference.ReferencedNodeName)
                          from tuple in GetParentNodes (reference.ReferencedNodeName)
                          where tuple.Item2 == NodeCategory.CommonNode
                          select tuple.Item1).Distinct (StringComparer.InvariantCultureIgnoreCase);

            return result;
        }

        [NotNull]
        private IEnumerable <Tuple <string, NodeCategory>> GetParentNodes ([NotNull] string nodeName)
        {
            // Forward follows the referencing-to-referenced edges added during the build, so it
            // walks toward the inherited common nodes.
            return GetNodesWithFromTopoGraph (nodeName, Direction.Forward);
        }

        [NotNull]
        private IEnumerable <Tuple <string, NodeCategory>> GetChildNodes ([NotNull] string nodeName)
        {
            // Backward walks from a common node toward the nodes that reference it.
            return GetNodesWithFromTopoGraph (nodeName, Direction.Backward);
        }

        [NotNull]
        private IEnumerable <Tuple <string, NodeCategory>> GetNodesWithFromTopoGraph (
            [NotNull] string nodeName, Direction direction)
        {
            // Names that were never added to the graph, such as deleted, unnamed or unknown nodes,
            // give an empty result.
            if (!data.Value.XmlNodeNameToTopoNode.TryGetValue (
                    nodeName, out Node <Tuple <string, NodeCategory>> startingNode))
                return new Tuple <string, NodeCategory> [0];

            // If the trace reports failure, an empty sequence is returned, so callers see the same
            // result as for an unknown name.
            if (!data.Value.TracingAlgorithm.Trace (
                    new ITopologyItem[] {startingNode}, null, direction, true, out TracingResult result))
                return new Tuple <string, NodeCategory> [0];

            // Converts the traced graph nodes back to their payload tuples of name and category.
            return Graph <Tuple <string, NodeCategory>>.GetNodesFor (result).Select (node => node.Payload);
        }

        /// <summary>
        /// Everything derived from the helper's registered infos, computed in one pass on the first
        /// property access and then kept until the helper replaces this instance.
        /// </summary>
        private class Data
        {
            /// <summary>
            /// Serialises the build, so only one caller fills the fields of this instance.
            /// </summary>
            private readonly object objectLock;

            private readonly CommonNodeHelper commonNodeHelper;

            /// <summary>
            /// Common node name to its own declared attributes, keyed case-insensitively. Feature
            /// classes and tables are not entered here.
            /// </summary>
            private MultiHashMap <string, TableAttributeNode, List <TableAttributeNode>> commonNodeNameToAttributes;

            private Graph <Tuple <string, NodeCategory>> topoGraph;

            private TracingAlgorithm tracingAlgorithm;

            /// <summary>
            /// XML name to graph node, used as the starting point for every trace.
            /// </summary>
            private HashMap <string, Node <Tuple <string, NodeCategory>>> xmlNodeNameToTopoNode;

            internal Data ([NotNull] CommonNodeHelper commonNodeHelper)
            {
                objectLock = new object();

                if (commonNodeHelper == null)
                    throw new ArgumentNullException ("commonNodeHelper");
                this.commonNodeHelper = commonNodeHelper;
            }

            /// <summary>
            /// Each property calls FetchCommonInformation first, so whichever member is read first
            /// pays for the build.
            /// </summary>
            [NotNull]
            internal MultiHashMap <string, TableAttributeNode, List <TableAttributeNode>> CommonNodeNameToAttributes
            {
                get
                {
                    FetchCommonInformation();
                    return commonNodeNameToAttributes;
                }
            }

            [NotNull]
            internal Graph <Tuple <string, NodeCategory>> TopoGraph
            {
                get
                {
                    FetchCommonInformation();
                    return topoGraph;
                }
            }

            [NotNull]
            internal TracingAlgorithm TracingAlgorithm
            {
                get
                {
                    FetchCommonInformation();
                    return tracingAlgorithm;
                }
            }

            [NotNull]
            internal HashMap <string, Node <Tuple <string, NodeCategory>>> XmlNodeNameToTopoNode
            {
                get
                {
                    FetchCommonInformation();
                    return xmlNodeNameToTopoNode;
                }
            }

            private void FetchCommonInformation ()
            {
                // tracingAlgorithm is assigned as the last step of the build. A non-null value
                // therefore means every other field has already been filled.
                if (tracingAlgorithm != null)
                    return;

                lock (objectLock)
                {
                    // Checked again inside the lock because another caller may have completed the
                    // build while this one waited.
                    if (tracingAlgorithm != null)
                        return;

                    commonNodeNameToAttributes = new MultiHashMap <string, TableAttributeNode, List <TableAttributeNode>> (StringComparer.InvariantCultureIgnoreCase, ContainerManipulators.CollectingListManipulator <TableAttributeNode>.Instance);
                    // References are held in a hash set per name, so repeated references to the
                    // same common node collapse before edges are created.
                    var commonNodeFullReferences = new MultiHashMap <string, CommonNodeReference, Autodesk.Map.IM.Collections.Generic.HashSet <CommonNodeReference>> (StringComparer.InvariantCultureIgnoreCase, ContainerManipulators.HashSetManipulator <CommonNodeReference>.Instance, EqualityComparers.DefaultEqualityComparer <CommonNodeReference>.Instance);
                    // Uses the same case-insensitive comparer as the reference map, so names found
                    // in one map can be looked up in the other.
                    var allNodeNamesWithType = new HashMap <string, NodeCategory> (commonNodeFullReferences.KeysComparer);

                    // collect all nodes
                    foreach (var dataModelInfo in commonNodeHelper.dataModelInfos)
                    {
                        var versionGraph = dataModelInfo.GetVersionGraph();
                        // An info without a full version is skipped and contributes no nodes.
                        var version = versionGraph.GetFullVersion (false);
                        if (version == null)
                            continue;

                        // Deleted and unnamed structures are filtered out here, as in the three
                        // loops below, so they never become graph nodes.
                        foreach (var commonClass in version.CommonClasses.Where (n => n.Operation != StructureOperation.Delete && !string.IsNullOrEmpty (n.Name)))
                        {
                            string name = commonClass.Name;
                            commonNodeNameToAttributes.PutValues (name, commonClass.Attributes);
                            commonNodeFullReferences.PutValues (name, commonClass.CommonClasses);
                            allNodeNamesWithType.Put (name, NodeCategory.CommonNode);
                        }

                        foreach (var commonTable in version.CommonTables.Where (n => n.Operation != StructureOperation.Delete && !string.IsNullOrEmpty (n.Name)))
                        {
                            string name = commonTable.Name;
                            commonNodeNameToAttributes.PutValues (name, commonTable.Attributes);
                            commonNodeFullReferences.PutValues (name, commonTable.CommonTables);
                            allNodeNamesWithType.Put (name, NodeCategory.CommonNode);
                        }

                        foreach (var featureClassNode in version.GetAllFeatureClassNodes().Where (n => n.Operation != StructureOperation.Delete && !string.IsNullOrEmpty (n.Name)))
                        {
                            string name = featureClassNode.Name;
                            // Feature classes contribute only their references and no attributes,
                            // because effective attributes come solely from common nodes.
                            commonNodeFullReferences.PutValues (name, featureClassNode.CommonClasses);
                            allNodeNamesWithType.Put (name, NodeCategory.FeatureClassNode);
                        }

                        foreach (var tableNode in version.Tables.Where (n => n.Operation != StructureOperation.Delete && !string.IsNullOrEmpty (n.Name)))
                        {
                            string name = tableNode.Name;
                            // Tables reference common tables, mirroring how feature classes
                            // reference common classes.
                            commonNodeFullReferences.PutValues (name, tableNode.CommonTables);
                            allNodeNamesWithType.Put (name, NodeCategory.TableNode);
                        }
                    }

                    // build network
                    topoGraph = new Graph <Tuple <string, NodeCategory>>();
                    // The graph nodes are created only for names that are keys of the reference
                    // map.
                    xmlNodeNameToTopoNode = new HashMap <string, Node <Tuple <string, NodeCategory>>> (commonNodeFullReferences.KeysComparer);

                    // at first - create nodes
                    foreach (var pair in commonNodeFullReferences)
                    {
                        string nodeName = pair.Key;
                        // Every key of commonNodeFullReferences was also put into
                        // allNodeNamesWithType in the same loop iteration, so the indexer finds a
                        // category.
                        xmlNodeNameToTopoNode.Add (nodeName, topoGraph.AddNode (Tuple.Create (nodeName, allNodeNamesWithType [nodeName])));
                    }

                    // initial edges
                    foreach (var pair in xmlNodeNameToTopoNode)
                    {
                        string nodeName = pair.Key;
                        var node = pair.Value;

                        // Guards against a key that has no reference set, in which case the node
                        // simply gets no outgoing edges.
                        if (!commonNodeFullReferences.TryGetValue (nodeName, out var commonNodeReferences))
                            continue;

                        foreach (var commonNodeReference in commonNodeReferences)
                        {
                            // An empty reference cannot be resolved to a node, so it is logged and
                            // ignored rather than aborting the build.
                            if (commonNodeReference == null || string.IsNullOrEmpty (commonNodeReference.ReferencedNodeName))
                            {
                                // log and skip
                                logger.Value.WarnFormat ("The XML node named '{0}' contains an EMPTY reference to a common node. Skip reference.", nodeName);
                            }
                            else if (!xmlNodeNameToTopoNode.TryGetValue (commonNodeReference.ReferencedNodeName, out var referencedNode))
                            {
                                // log and skip
                                logger.Value.WarnFormat ("The common node reference in '{0}' to '{1}' cannot be found.", nodeName, commonNodeReference.ReferencedNodeName);
                            }
                            else
                            {
                                // The edge runs from the referencing node to the referenced common
                                // node, which defines the meaning of Forward and Backward in the
                                // trace methods.
                                topoGraph.AddEdge (node, referencedNode);
                            }
                        }
                    }

                    // finally construct tracing algorithm
                    var staticAlgorithms = new TracingAlgorithms();
                    // Only the advanced depth-first search is registered, and it is the algorithm
                    // every later trace uses.
                    staticAlgorithms.RegisterDefaultAlgorithm (TraceType.AdvancedDepthFirstSearch);
                    tracingAlgorithm = staticAlgorithms.GetAlgorithm (TraceType.AdvancedDepthFirstSearch);
                }
            }
        }
    }
}
