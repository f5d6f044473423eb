/*
 * Two lists hold a topology's network search conditions, each reading its rows from a table owned
 * by the topology's collection and filtered to its owner's ID. NetworkSearchConditionList gets its
 * table and filter from a Topology. NetworkSearchTemplateConditionList reaches the topology
 * through the template's collection, which must be a NetworkSearchTemplateList. Both need an owner
 * with a non-negative ID before the table is read.
 */
using System;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.Topologies
{
    /// <summary>
    /// The network search conditions defined for a topology (TB_NET_SCOND_DEF).
    /// </summary>
    public class NetworkSearchConditionList : MetaDataList<NetworkSearchCondition>
    {
        public const string TABLE_NAME = "TB_NET_SCOND_DEF";

        private readonly Topology topology;

        internal NetworkSearchConditionList(Topology topology)
            : base(() => new NetworkSearchCondition())
        {
            if (topology == null) throw new ArgumentNullException("topology");
            this.topology = topology;
        }

        public Topology Topology
        {
            get { return topology; }
        }

        public NetworkSearchCondition this[int index]
        {
            [Autodesk.Map.IM.Exception.DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        public NetworkSearchCondition this[long id]
        {
            get
            {
                NetworkSearchCondition result;
                // An unknown id gives null instead of throwing; the lookup goes through the base
                // list's "ID" index.
                return TryGetWithIndex("ID", id, out result) ? result : null;
            }
        }

        protected override Table Table
        {
            get
            {
                // A topology with a negative ID throws here, so the table is read only once the
                // topology has an ID. The cast assumes the topology's collection is a
                // TopologyList.
                if (topology.ID < 0)
                    throw new InvalidOperationException();
                return ((TopologyList)topology.Collection).NetworkSearchConditionTable;
            }
        }

        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            // Only rows whose TOPOLOGY_ID equals the topology's ID belong to this list.
            return new QField(table, "TOPOLOGY_ID") == topology.ID;
        }

        public override bool WorkDisconnected
        {
            // The list works disconnected exactly when the topology is not held by any collection.
            get { return topology.Collection == null; }
        }
    }

    /// <summary>
    /// The conditions a network search template uses (TB_NET_SCOND).
    /// </summary>
    public class NetworkSearchTemplateConditionList : MetaDataList<NetworkSearchTemplateCondition>
    {
        public const string TABLE_NAME = "TB_NET_SCOND";

        private readonly NetworkSearchTemplate template;

        internal NetworkSearchTemplateConditionList(NetworkSearchTemplate template)
            : base(() => new NetworkSearchTemplateCondition())
        {
            if (template == null) throw new ArgumentNullException("template");
            this.template = template;
        }

        public NetworkSearchTemplate Template
        {
            get { return template; }
        }

        public NetworkSearchTemplateCondition this[int index]
        {
            [Autodesk.Map.IM.Exception.DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        private Topology Topology
        {
            get
            {
                var templates = template.Collection as NetworkSearchTemplateList;
                // A template that is not held in a NetworkSearchTemplateList throws here, while
                // WorkDisconnected treats the same case as disconnected.
                if (templates == null)
                    throw new InvalidOperationException();
                return templates.Topology;
            }
        }

        protected override Table Table
        {
            get
            {
                Topology topology = Topology;
                if (topology.ID < 0)
                    throw new InvalidOperationException();
                return ((TopologyList)topology.Collection).NetworkSearchTemplateConditionTable;
            }
        }

        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            // ID_NET_TRACE_TPL links each condition row to its template's ID.
            return new QField(table, "ID_NET_TRACE_TPL") == template.ID;
        }

        public override bool WorkDisconnected
        {
            get
            {
                var templates = template.Collection as NetworkSearchTemplateList;
                // The list is disconnected when the template has no list, its list is
                // disconnected, or the template has no ID yet (negative).
                return templates == null || templates.WorkDisconnected || template.ID < 0;
            }
        }
    }
}
