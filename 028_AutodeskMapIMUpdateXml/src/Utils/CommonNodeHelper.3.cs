/*
 * Builds a case-insensitive graph from every registered data model's full version. The graph links
 * common classes and common tables to the feature classes, tables and common nodes that refer to
 * them. Tracing it answers two questions: which common-node attributes a feature class or table
 * inherits, and which feature classes and tables implement a given common node. The graph, the
 * name-to-node map, the attribute map and the tracing algorithm live in a nested Data object,
 * which is built under a lock the first time one of its properties is read. Registering or
 * unregistering a data model discards that object, so the next query rebuilds everything from the
 * current list.
 */
namespace Autodesk.Map.IM.Update.Xml.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Tracing;
    using Autodesk.Map.IM.Tracing.Data;
    using Autodesk.Map.IM.Tracing.Graph;
    using Autodesk.Map.IM.Update.Xml.FeatureClass;
    using Autodesk.Map.IM.Update.Xml.Table;

    using log4net;

    using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

    public partial class CommonNodeHelper
    {
        /// <summary>
        /// Data models whose full versions feed the graph. Each rebuild reads the whole list, and
        /// adding a model does not filter out duplicates.
        /// </summary>
        [NotNull]
        private readonly List<IDataModelInfo> dataModelInfos = new List<IDataModelInfo>();

        /// <summary>
        /// To invalidate the cache this field is replaced, never mutated. Lazy&lt;T&gt; in its
        /// default mode creates one Data per instance even under concurrent first reads, and the
        /// expensive build happens later inside Data's own lock.
        /// </summary>
        [NotNull]
        private Lazy<Data> data;

        #region Constructors

        /// <summary>
        /// Only sets up the lazy cache; nothing is read from the data models until a query touches
        /// a Data property.
        /// </summary>
        public CommonNodeHelper()
        {
            this.data = new Lazy<Data>(() => new Data(this));
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Results from GetCommonAttributes are deferred queries that read this field while being
        /// enumerated, so an unenumerated result will see the rebuilt data.
        /// </summary>
        public void ClearCache()
        {
            this.data = new Lazy<Data>(() => new Data(this));
        }

        public void RegisterDataModelInfo([NotNull] IDataModelInfo dataModelInfo)
        {
            if (dataModelInfo == null)
            {
                throw new ArgumentNullException("dataModelInfo");
            }

            // The cache is cleared before the list changes so that no Data built from the old list
            // survives the change.
            this.ClearCache();
            this.dataModelInfos.Add(dataModelInfo);
        }

        public void UnRegisterDataModelInfo([NotNull] IDataModelInfo dataModelInfo)
        {
            if (dataModelInfo == null)
            {
                throw new ArgumentNullException("dataModelInfo");
            }

            this.ClearCache();
            // Removes every registered entry with the same DataModelCode, not only the given
            // instance, so one call undoes repeated registrations of that model.
            this.dataModelInfos.RemoveAll(info => info.DataModelCode == dataModelInfo.DataModelCode);
        }

        /// <summary>
        /// Resolves the common classes referenced by the feature class to the common nodes above
        /// them in the graph, then collects their attributes. Example: feature class F refers to B,
        /// and common class B refers to common class A. Tracing backward from B reaches A, so A's
        /// attributes are among the result.
        /// </summary>
        [NotNull]
        [BlameCallerForException(typeof(ArgumentNullException))]
        public IEnumerable<TableAttributeNode> GetCommonAttributes([NotNull] FeatureClassNode featureClassNode)
        {
            if (featureClassNode == null)
            {
                throw new ArgumentNullException("featureClassNode");
            }

            return this.GetCommonAttributes(this.GetParentCommonNodeNames(featureClassNode.CommonClasses));
        }

        /// <summary>
        /// Works like the feature class overload, but starts from the table's CommonTables
        /// references.
        /// </summary>
        [NotNull]
        [BlameCallerForException(typeof(ArgumentNullException))]
        public IEnumerable<TableAttributeNode> GetCommonAttributes([NotNull] TableNode tableNode)
        {
            if (tableNode == null)
            {
                throw new ArgumentNullException("tableNode");
            }

            return this.GetCommonAttributes(this.GetParentCommonNodeNames(tableNode.CommonTables));
        }

        /// <summary>
        /// Joins the attribute lists stored under each given name and removes repeats by
        /// TableAttributeNode's default equality. Null or empty names and names with no entry are
        /// skipped. The query is deferred: the names and the cache are read only when the caller
        /// enumerates it.
        /// </summary>
        [NotNull]
        public IEnumerable<TableAttributeNode> GetCommonAttributes([NotNull] IEnumerable<string> commonNodeNames)
        {
            if (commonNodeNames == null)
            {
                throw new ArgumentNullException("commonNodeNames");
            }

            // When no data model supplied any attributes, an empty array is returned at once. This
            // check runs eagerly and forces the graph to be built.
            if (this.data.Value.CommonNodeNameToAttributes.KeysCount == 0)
            {
                return new TableAttributeNode[0];
            }

            var result = commonNodeNames.Where(commonNodeName => !string.IsNullOrEmpty(commonNodeName)).SelectMany(
                commonNodeName =>
                    {
                        ICollection<TableAttributeNode> outResult;
                        return this.data.Value.CommonNodeNameToAttributes.TryGetValue(commonNodeName, out outResult)
                                   ? outResult
                                   : new TableAttributeNode[0];
                    }).Distinct();
            return result;
        }

        /// <summary>
        /// Returns the names of feature classes and tables that reach the given common node through
        /// reference chains. A node without a name yields an empty result.
        /// </summary>
        [NotNull]
        public IEnumerable<string> GetCommonNodeImplementations([NotNull] CommonNode commonNode)
        {
            if (commonNode == null)
            {
                throw new ArgumentNullException("commonNode");
            }

            if (string.IsNullOrEmpty(commonNode.Name))
            {
                return new string[0];
            }

            return this.GetCommonNodeImplementations(commonNode.Name);
        }

        /// <summary>
        /// Traces forward from the name, drops nodes of category CommonNode and removes
        /// case-insensitive duplicates. Example: common class B refers to common class A, and
        /// feature class F refers to B. The trace from A reaches B and F, and only F is returned.
        /// </summary>
        [NotNull]
        public IEnumerable<string> GetCommonNodeImplementations([NotNull] string commonNodeName)
        {
            if (commonNodeName == null)
            {
                throw new ArgumentNullException("commonNodeName");
            }

            if (commonNodeName.Length == 0)
            {
                return new string[0];
            }

            return
                this.GetChildNodes(commonNodeName).Where(t => t.Item2 != NodeCategory.CommonNode).Select(t => t.Item1).
                    Distinct(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Each non-null, named reference is expanded to the nodes reached by tracing backward from
        /// it, and only common nodes are kept, deduplicated case-insensitively. A reference to a
        /// name missing from the graph contributes nothing.
        /// </summary>
        [NotNull]
        private IEnumerable<string> GetParentCommonNodeNames(
            [NotNull] IEnumerable<CommonNodeReference> commonNodeReferences)
        {
            if (commonNodeReferences == null)
            {
                throw new ArgumentNullException("commonNodeReferences");
            }

            var result =
                commonNodeReferences.Where(
                    commonNodeReference =>
                    commonNodeReference != null && !string.IsNullOrEmpty(commonNodeReference.ReferencedNodeName)).Select(
                        reference => reference.ReferencedNodeName).SelectMany(this.GetParentNodes).Where(
                            t => t.Item2 == NodeCategory.CommonNode).Select(t => t.Item1).Distinct(
                                StringComparer.InvariantCultureIgnoreCase);
            return result;
        }

        #endregion Public Methods

        #region Methods

        /// <summary>
        /// Backward tracing moves from a referring node toward what it references, so it yields
        /// ancestors.
        /// </summary>
        [NotNull]
        private IEnumerable<Tuple<string, NodeCategory>> GetParentNodes([NotNull] string nodeName)
        {
            return this.GetNodesWithFromTopoGraph(nodeName, Direction.Backward);
        }

        /// <summary>
        /// Forward tracing yields the nodes that refer to the given one, directly or through other
        /// common nodes.
        /// </summary>
        [NotNull]
        private IEnumerable<Tuple<string, NodeCategory>> GetChildNodes([NotNull] string nodeName)
        {
            return this.GetNodesWithFromTopoGraph(nodeName, Direction.Forward);
        }

        /// <summary>
        /// Looks up the graph node for the name, case-insensitively, and traces from that node
        /// alone in the given direction. An unknown name or a failed trace yields an empty array.
        /// </summary>
        [NotNull]
        private IEnumerable<Tuple<string, NodeCategory>> GetNodesWithFromTopoGraph(
            [NotNull] string nodeName,
            Direction direction)
        {
            Node<Tuple<string, NodeCategory>> node;

            if (!this.data.Value.XmlNodeNameToTopoNode.TryGetValue(nodeName, out node))
            {
                // can be if no data model contains the node
                return new Tuple<string, NodeCategory>[0];
            }

            TracingResult tracingResult;
            if (!this.data.Value.TracingAlgorithm.Trace(
                new ITopologyItem[] { node }, null, direction, true, out tracingResult))
            {
                return new Tuple<string, NodeCategory>[0];
            }

            // Each Payload holds the name and category stored when its node was added, which is
            // why callers filter on Item2 and return Item1.
            return Graph<Tuple<string, NodeCategory>>.GetNodesFor(tracingResult).Select(node1 => node1.Payload);
        }

        #endregion Methods

        private partial class Data
        {
            #region Fields

            /// <summary>
            /// Owner whose dataModelInfos list is read during the build.
            /// </summary>
            private readonly CommonNodeHelper commonNodeHelper;

            /// <summary>
            /// Guards the one-time build. A Data instance is never rebuilt; the owner replaces it
            /// instead.
            /// </summary>
            private readonly object objectLock = new object();

            /// <summary>
            /// Holds one node per collected name. An edge runs from a referenced common node to
            /// each node that names it.
            /// </summary>
            private Graph<Tuple<string, NodeCategory>> topoGraph;

            /// <summary>
            /// Assigned last in the build, so a non-null value means every other field is complete.
            /// </summary>
            private TracingAlgorithm tracingAlgorithm;

            /// <summary>
            /// Case-insensitive map from node name to its graph node; every trace starts from an
            /// entry here.
            /// </summary>
            private HashMap<string, Node<Tuple<string, NodeCategory>>> xmlNodeNameToTopoNode;
            #endregion Fields

            #region Constructors

            /// <summary>
            /// Only stores the owner; building waits for the first property read.
            /// </summary>
            internal Data([NotNull] CommonNodeHelper commonNodeHelper)
            {
                if (commonNodeHelper == null)
                {
                    throw new ArgumentNullException("commonNodeHelper");
                }

                this.commonNodeHelper = commonNodeHelper;
            }

            #endregion Constructors

            #region Public Properties

            /// <summary>
            /// Each property runs the build before returning its field, so any read by the owner
            /// sees a fully built Data.
            /// </summary>
            [NotNull]
            internal MultiHashMap<string, TableAttributeNode, List<TableAttributeNode>> CommonNodeNameToAttributes
            {
                get
                {
                    this.FetchCommonInformation();
                    return this.commonNodeNameToAttributes;
                }
            }

            [NotNull]
            internal Graph<Tuple<string, NodeCategory>> TopoGraph
            {
                get
                {
                    this.FetchCommonInformation();
                    return this.topoGraph;
                }
            }

            [NotNull]
            internal TracingAlgorithm TracingAlgorithm
            {
                get
                {
                    this.FetchCommonInformation();
                    return this.tracingAlgorithm;
                }
            }

            [NotNull]
            internal HashMap<string, Node<Tuple<string, NodeCategory>>> XmlNodeNameToTopoNode
            {
                get
                {
                    this.FetchCommonInformation();
                    return this.xmlNodeNameToTopoNode;
                }
            }

            #endregion Public Properties

            #region Public Methods

            /// <summary>
            /// Collects nodes from each registered model's full version, then creates graph nodes,
            /// edges and the tracing algorithm. The check before the lock avoids locking once the
            /// build is done. The check inside the lock stops a thread that waited while another
            /// finished the build from building again.
            /// </summary>
            private void FetchCommonInformation()
            {
                if (this.tracingAlgorithm != null)
                {
                    // already set. NB: only set at the end.
                    return;
                }

                MultiHashMap<string, CommonNodeReference, Autodesk.Map.IM.Collections.Generic.HashSet<CommonNodeReference>> commonReferencesByNodeName;
                HashMap<string, NodeCategory> nodeNameToNodeCategory;

                lock (this.objectLock)
                {
                    if (this.tracingAlgorithm != null)
                    {
                        // already set. NB: only set at the end.
                        return;
                    }

                    // Keys are case-insensitive, so "Pipe" from one data model and "PIPE" from
                    // another land under one key.
                    this.commonNodeNameToAttributes =
                        new MultiHashMap<string, TableAttributeNode, List<TableAttributeNode>>(
                        StringComparer.InvariantCultureIgnoreCase,
                        Autodesk.Map.IM.Collections.Generic.ContainerManipulators.CollectingListManipulator<TableAttributeNode>.Instance);
                    // Holds the references per node name in a HashSet with default equality, so
                    // identical references under one name give a single edge.
                    commonReferencesByNodeName =
                        new MultiHashMap<string, CommonNodeReference, Autodesk.Map.IM.Collections.Generic.HashSet<CommonNodeReference>>(
                        StringComparer.InvariantCultureIgnoreCase,
                        Autodesk.Map.IM.Collections.Generic.ContainerManipulators.HashSetManipulator<CommonNodeReference>.Instance,
                        Autodesk.Map.IM.Collections.Generic.EqualityComparers.DefaultEqualityComparer<CommonNodeReference>.Instance);
                    // Shares the same comparer, so lookups with keys taken from
                    // commonReferencesByNodeName match regardless of case.
                    nodeNameToNodeCategory = new HashMap<string, NodeCategory>(commonReferencesByNodeName.KeysComparer);

                    foreach (IDataModelInfo dataModelInfo in this.commonNodeHelper.dataModelInfos)
                    {
                        VersionGraph versionGraph = dataModelInfo.GetVersionGraph();
                        UpdateVersionNode updateVersionNode = versionGraph.GetFullVersion(false, false, false);
                        // A null full version means this model contributes no nodes.
                        if (updateVersionNode != null)
                        {
                            // Common classes and common tables both get category CommonNode and
                            // are the only sources of attributes. Nodes marked for deletion or
                            // without a name are left out.
                            foreach (
                                var commonClassNode in
                                    updateVersionNode.CommonClasses.Where(
                                        n => n.Operation != StructureOperation.Delete && !string.IsNullOrEmpty(n.Name)))
                            {
                                string name = commonClassNode.Name;
                                this.commonNodeNameToAttributes.PutValues(name, commonClassNode.Attributes);
                                commonReferencesByNodeName.PutValues(name, commonClassNode.CommonClasses);
                                nodeNameToNodeCategory.Put(name, NodeCategory.CommonNode);
                            }

                            foreach (
                                var tableNode in updateVersionNode.CommonTables.Where(
                                    n => n.Operation != StructureOperation.Delete && !string.IsNullOrEmpty(n.Name)))
                            {
                                string name = tableNode.Name;
                                this.commonNodeNameToAttributes.PutValues(name, tableNode.Attributes);
                                commonReferencesByNodeName.PutValues(name, tableNode.CommonTables);
                                nodeNameToNodeCategory.Put(name, NodeCategory.CommonNode);
                            }

                            // Feature classes and tables only contribute their references and a
                            // category; their own attributes are not collected here.
                            foreach (
                                var featureClassNode in
                                    updateVersionNode.GetAllFeatureClassNodes().Where(
                                        n => n.Operation != StructureOperation.Delete && !string.IsNullOrEmpty(n.Name)))
                            {
                                string name = featureClassNode.Name;
                                commonReferencesByNodeName.PutValues(name, featureClassNode.CommonClasses);
                                nodeNameToNodeCategory.Put(name, NodeCategory.FeatureClassNode);
                            }

                            foreach (
                                var tableNode in
                                    updateVersionNode.Tables.Where(
                                        n => n.Operation != StructureOperation.Delete && !string.IsNullOrEmpty(n.Name)))
                            {
                                string name = tableNode.Name;
                                commonReferencesByNodeName.PutValues(name, tableNode.CommonTables);
                                nodeNameToNodeCategory.Put(name, NodeCategory.TableNode);
                            }
                        }
                    }

                    this.topoGraph = new Graph<Tuple<string, NodeCategory>>();
                    this.xmlNodeNameToTopoNode =
                        new HashMap<string, Node<Tuple<string, NodeCategory>>>(commonReferencesByNodeName.KeysComparer);

                    // Graph nodes are created only for names that are keys of
                    // commonReferencesByNodeName. Each node's category comes from the map filled
                    // alongside it.
                    foreach (var commonReferenceOfName in commonReferencesByNodeName)
                    {
                        var nodeName = commonReferenceOfName.Key;
                        this.xmlNodeNameToTopoNode.Add(
                            nodeName, this.topoGraph.AddNode(Tuple.Create(nodeName, nodeNameToNodeCategory[nodeName])));
                    }

                    // Edges point from the referenced common node to the referring node. Forward
                    // tracing therefore reaches implementations and backward tracing reaches
                    // parents.
                    foreach (var kvp in this.xmlNodeNameToTopoNode)
                    {
                        var nodeName = kvp.Key;
                        var topoNode = kvp.Value;
                        ICollection<CommonNodeReference> commonNodeReferences;
                        if (!commonReferencesByNodeName.TryGetValue(nodeName, out commonNodeReferences))
                        {
                            continue;
                        }

                        foreach (var commonNodeReference in commonNodeReferences)
                        {
                            // Empty references are logged and skipped rather than failing the
                            // whole build.
                            if (commonNodeReference == null || string.IsNullOrEmpty(commonNodeReference.ReferencedNodeName))
                            {
                                logger.Value.WarnFormat(
                                    "The XML node named '{0}' contains an EMPTY reference to a common node. Skip reference.",
                                    nodeName);
                                continue;
                            }

                            Node<Tuple<string, NodeCategory>> refTo;
                            // A reference to a name that no model defines, or that every model
                            // marks for deletion, is logged and skipped. Names match
                            // case-insensitively.
                            if (!this.xmlNodeNameToTopoNode.TryGetValue(commonNodeReference.ReferencedNodeName, out refTo))
                            {
                                logger.Value.WarnFormat(
                                    "The common node reference in '{0}' to '{1}' cannot be found.",
                                    nodeName,
                                    commonNodeReference.ReferencedNodeName);
                                continue;
                            }

                            this.topoGraph.AddEdge(refTo, topoNode);
                        }
                    }

                    // The algorithm is created last; assigning it marks the build as complete for
                    // the unlocked check.
                    var tracingAlgorithms = new TracingAlgorithms();
                    tracingAlgorithms.RegisterDefaultAlgorithm(TraceType.UnLimitedIterateFix);
                    this.tracingAlgorithm = tracingAlgorithms.GetAlgorithm(TraceType.UnLimitedIterateFix);
                }
            }

            #endregion Public Methods
        }

        /// <summary>
        /// Category stored in each graph node. Queries use it to tell common nodes apart from the
        /// feature classes and tables that implement them.
        /// </summary>
        private enum NodeCategory
        {
            FeatureClassNode,

            TableNode,

            CommonNode
        }

        #region Fields

        /// <summary>
        /// Shared by all instances; it logs warnings about unusable references while the graph is
        /// built.
        /// </summary>
        private static readonly Lazy<ILog> logger =
            new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

        #endregion Fields
    }
}
