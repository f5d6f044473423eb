/*
 * Precomputes, for each base feature class of a logical topology, a sorted list of the upper-cased
 * attribute names the topology needs. It then builds TopologyFeatureDefinition objects lazily, one
 * per feature-class split, and keeps them. The constructor fills attributeNames once and fails
 * early if a class is missing or unreadable. The indexer reads those lists the first time it
 * builds a definition for a split ID and caches the result, so later lookups return the same
 * object. GetAttributesNames hands out copies of the stored lists.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.LogicalTopology.OnlineMode
{
    public class FeatureDefinitionCache
    {
        private Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology;

        /// <summary>
        /// Maps a feature class ID to its sorted, upper-cased attribute names. It is filled only in
        /// the constructor and read by the indexer and by GetAttributesNames.
        /// </summary>
        private SplayTree<long, string[]> attributeNames;
        /// <summary>
        /// Maps a split ID to its built definition. It grows lazily in the indexer, and nothing in
        /// this class removes entries.
        /// </summary>
        private SplayTree<long, TopologyFeatureDefinition> cache;

        /// <summary>
        /// One shared comparer sorts every name list and is passed to every
        /// TopologyFeatureDefinition, so the lists and the definitions order names the same way.
        /// </summary>
        private static IComparer<string> comparer = Autodesk.Map.IM.Collections.Generic.Comparers.StringComparer.Instance;

        public FeatureDefinitionCache(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology, IDictionary<long, ICollection<string>> fcIdToAttributes)
        {
            if (topology == null)
            {
                throw new ArgumentNullException("topology");
            }

            this.topology = topology;

            attributeNames = new SplayTree<long, string[]>(Int64Comparer.Instance);
            cache = new SplayTree<long, TopologyFeatureDefinition>(Int64Comparer.Instance);

            // A single set is reused for all classes. It drops duplicate names, such as a flow
            // attribute that is also listed in fcIdToAttributes. It is cleared after each class,
            // so the primary key is always added to an empty set.
            var attributes = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringEqualityComparer.Instance);
            foreach (FeatureClass fc in topology.BaseClasses)
            {
                if (!fc.Exists())
                {
                    String authMessage;
                    // A missing class is reported as a privilege failure only when the connection
                    // is a guest that lacks Select rights; in every other case it is reported as a
                    // missing table.
                    if (fc.Connection.IsGuestUser && !fc.IsDatabaseOperationAllowed(PrivilegeType.Select, out authMessage))
                    {
                        throw new FeatureClassInsufficientPrivilegesException(fc, new PrivilegeType[] { PrivilegeType.Select });
                    }
                    else
                    {
                        throw new TableNotFoundException(fc);
                    }
                }

                // The primary key and the flow attribute name are both stored upper-cased.
                attributes.Add(fc.Attributes.PrimaryKey.Name.ToUpperInvariant());

                Autodesk.Map.IM.Data.Doc.Topologies.TopologyDef def = topology.TopologyDefs[fc];

                if (!string.IsNullOrEmpty(def.FlowAttributeName))
                {
                    attributes.Put(def.FlowAttributeName.ToUpperInvariant());
                }

                ICollection<string> collection;
                // Extra attributes are optional per class. Each one must exist on the class, or
                // construction fails with ArgumentException and no cache object is created.
                if (fcIdToAttributes != null && fcIdToAttributes.TryGetValue(fc.ID, out collection))
                {
                    foreach (string name in collection)
                    {
                        if (!fc.Attributes.Contains(name))
                        {
                            throw new ArgumentException();
                        }
                        attributes.Put(name.ToUpperInvariant());
                    }
                }

                // Copy, clear, then sort. The sorted array is the only per-class record kept, and
                // the set must be empty before the next class starts.
                string[] names = new string[attributes.Count];
                attributes.CopyTo(names, 0);
                attributes.Clear();

                System.Array.Sort(names, comparer);

                attributeNames.Add(fc.ID, names);
            }
        }

        public Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology Topology
        {
            get
            {
                return topology;
            }
        }

        public TopologyFeatureDefinition this[TopologyFcSplit fcSplit]
        {
            get
            {
                TopologyFeatureDefinition definition;
                // The definition is built on first request for a split ID. That first request
                // searches TopologyDefs linearly by TopoDefID and throws
                // ArgumentOutOfRangeException if no definition matches.
                if (!cache.TryGetValue(fcSplit.ID.Value, out definition))
                {
                    TopologyDef topologyDef = null;
                    foreach (TopologyDef def in topology.TopologyDefs)
                    {
                        if (def.ID == fcSplit.TopoDefID)
                        {
                            topologyDef = def;
                            break;
                        }
                    }
                    if (topologyDef == null)
                    {
                        throw new ArgumentOutOfRangeException("fcSplit");
                    }
                    FeatureClass fc = topology.Connection.FeatureClasses[topologyDef.FeatureClassID];
                    // A null FlowAttributeName gives a null flow attribute. The name list comes
                    // from attributeNames, which the constructor filled only for this topology's
                    // base classes.
                    Autodesk.Map.IM.Data.Attribute flowAttribute = (topologyDef.FlowAttributeName == null ? null : fc.Attributes[topologyDef.FlowAttributeName]);
                    definition = new TopologyFeatureDefinition(fc, fcSplit, attributeNames[fc.ID], flowAttribute, topologyDef.ValueToFlowCache, topology.DefaultFlow, comparer);
                    cache.Add(fcSplit.ID.Value, definition);
                }
                return definition;
            }
        }

        public String[] GetAttributesNames(FeatureClass fc)
        {
            String[] names;
            if (!attributeNames.TryGetValue(fc.ID, out names))
            {
                throw new ArgumentOutOfRangeException("fc");
            }
            // Returns a copy, so callers cannot reorder or overwrite the sorted list that later
            // definitions use. An unknown class throws ArgumentOutOfRangeException.
            return (String[]) names.Clone();
        }
    }
}
