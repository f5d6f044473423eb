using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Schematics;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.Topologies
{
    /// <summary>
    /// This class provides methods to work with the TB_TOPOLOGY database table  of the schemaless part of a problem factory
    /// </summary>
    public class TopologyList : MetaDataList<Topology>
    {
        /// <summary>
        /// The name of the database table that is accessed via this class
        /// </summary>
        public const string TABLE_NAME = "TB_TOPOLOGY";

        private TBConnection connection;

        private DBTable topologyTable;
        private DBTable topologyDefTable;
        private DBTable topologyFcSplitTable;
        private DBTable topologyMatrixTable;
        private DBTable traceConditionTable;
        private DBTable traceTemplateTable;
        private DBTable traceTemplateConditionTable;


        /// <summary>
        /// Constructor for TopologyLists that belong to a schemaless problem factory version topology
        /// </summary>
        public TopologyList(TBConnection connection)
            : base(delegate(MetaDataInformation info, Object[] row, int[] indexes)
                       {
                           // Rows loaded from the database go through CreateEntry, so each one
                           // becomes the Topology subclass that matches its TYPE column.
                           return CreateEntry(connection, info, row, indexes);
                       })
        {
            this.connection = connection;
            // When a topology is removed, the schema plans that point at it must be removed too,
            // or they would be left referring to a missing topology.
            AfterRemove += OnAfterRemove;
        }


        /// <summary>
        /// Gets the topology with the given name.  If no such topology exists, <c>null</c> is returned. If more than one such topology exists
        /// the method may return any of the topologies of the given name.
        /// </summary>
        /// <param name="topologyName">name of the wanted topology</param>
        /// <returns>A topology with the given name, or null if no topology with this name is known</returns>
        /// <seealso cref="Get"/>
        [CanBeNull]
        public Topology this[[NotNull] String topologyName]
        {
            get
            {
                if (topologyName == null)
                {
                    throw new ArgumentNullException("topologyName");
                }
                Topology topology;
                // The lookup goes through the NAME index. The name is matched exactly as the index
                // compares it.
                if (TryGetWithIndex("NAME", topologyName, out topology))
                {
                    return topology;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the topology with the given name.  If no such topology exists, a <c>TopologyNotFoundException</c> is thrown. If more than one such topology exists
        /// the method may return any of the topologies of the given name.
        /// </summary>
        /// <param name="topologyName">name of the wanted topology</param>
        /// <returns>A topology with the given name</returns>
        /// <exception cref="TopologyNotFoundException">thrown, if the connected factory does not contain a topology with the given name</exception>
        /// <seealso cref="this"/>
        [NotNull]
        public Topology Get([NotNull] String topologyName)
        {
            // Null names throw ArgumentNullException from the indexer. If several topologies share
            // the name, any one of them may come back.
            Topology template = this[topologyName];
            if (template == null)
            {
                throw new TopologyNotFoundException(topologyName);
            }
            return template;
        }

        /// <summary>
        /// Gets the topology at the given index.
        /// </summary>
        public Topology this[int index]
        {
            [DelegationMethod]
            get
            {
                return GetItemByIndex(index);
            }
        }

        /// <summary>
        /// Searches a topology by a given id.
        /// </summary>
        /// <param name="id">A topology id</param>
        /// <returns>A topology with the given id, or null, if no such topology exists in this list.</returns>
        public Topology this[long id]
        {
            get
            {
                Topology entry;
                if (TryGetWithIndex("ID", id, out entry))
                {
                    return entry;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the database table instance for the topology definition table
        /// </summary>
        internal Table TopologyDefTable
        {
            get
            {
                // The table wrappers are made on first use and then cached, one per TopologyList
                // and connection. No locking is done.
                if (topologyDefTable == null)
                {
                    topologyDefTable = new DBTable(connection, TopologyDefList.TABLE_NAME);
                }
                return topologyDefTable;
            }
        }

        /// <summary>
        /// Gets the database table instance for the topology feature split table
        /// </summary>
        internal Table TopologyFcSplitTable
        {
            get
            {
                if (topologyFcSplitTable == null)
                {
                    topologyFcSplitTable = new DBTable(connection, TopologyFcSplitList.TABLE_NAME);
                }
                return topologyFcSplitTable;
            }
        }

        /// <summary>
        /// Gets the database table instance for the topology matrix table
        /// </summary>
        internal Table TopologyMatrixTable
        {
            get
            {
                if (topologyMatrixTable == null)
                {
                    topologyMatrixTable = new DBTable(connection, TopologyMatrixList.TABLE_NAME);
                }
                return topologyMatrixTable;
            }
        }

        /// <summary>
        /// Gets the database table instance for the network trace condition table
        /// </summary>
        internal Table NetworkSearchConditionTable
        {
            get
            {
                if (traceConditionTable == null)
                {
                    traceConditionTable = new DBTable(connection, "TB_NET_SCOND_DEF");
                }
                return traceConditionTable;
            }
        }

        /// <summary>
        /// Gets the database table instance for the network trace template table
        /// </summary>
        internal Table NetworkSearchTemplateTable
        {
            get
            {
                if (traceTemplateTable == null)
                {
                    traceTemplateTable = new DBTable(connection, "TB_NET_TRACE_TPL");
                }
                return traceTemplateTable;
            }
        }

        /// <summary>
        /// Gets the database table instance for the relation between the network trace template and network trace condition table
        /// </summary>
        internal Table NetworkSearchTemplateConditionTable
        {
            get
            {
                if (traceTemplateConditionTable == null)
                {
                    traceTemplateConditionTable = new DBTable(connection, "TB_NET_SCOND");
                }
                return traceTemplateConditionTable;
            }
        }

        #region Event handlers
        private void OnAfterRemove(object sender, MetaTableEventArgs e)
        {
            Topology topology = e.Entry;

            IList<SchemaPlan> allSchemaPlans = connection.SchemaPlans;
            // The loop counts down because plan.Remove() can shrink the connection's plan list
            // while the loop is running. Counting up would skip the entry that slides into the
            // freed slot.
            for (int i = allSchemaPlans.Count - 1; i >= 0; i--)
            {
                SchemaPlan plan = allSchemaPlans[i];
                // A plan is removed only when its TopologyID equals the ID of the removed
                // topology. Null entries in the list are skipped.
                if (plan != null && plan.TopologyID == topology.ID)
                {
                    plan.Remove();
                }
            }
        }
        #endregion

        #region Implementation of the MetaDataInformation.CreateEntryFromDb delegate implementation

        /// <summary>
        /// Provides access to a database table instance that is associated with the table TB_TOPOLOGY.
        /// </summary>
        ///<exception cref="InvalidOperationException">Exception thrown if the owning TBMetaData is not connected to a TBConnection</exception>
        protected override Table Table
        {
            get
            {
                if (topologyTable == null)
                {
                    topologyTable = new DBTable(connection, TABLE_NAME);
                }
                return topologyTable;
            }
        }

        /// <summary>
        /// Function that generates Topology instances.
        /// </summary>
        /// <param name="connection">The connection the topology belongs to</param>
        /// <param name="info">The meta data information of the loaded row</param>
        /// <param name="row">The loaded values</param>
        /// <param name="indexes">The field indexes of the loaded values</param>
        /// <returns>The topology instance of the matching type</returns>
        protected static Topology CreateEntry(TBConnection connection, MetaDataInformation info, Object[] row, int[] indexes)
        {
            // The TYPE field index is mapped to its position in the loaded row. If the TYPE column
            // is not in the loaded field set, the position is -1.
            int typeIdx = Array.IndexOf(indexes, info.IndexOf("TYPE"));
            // A missing TYPE value or one that is not a char, for example DBNull, becomes
            // TopologyType.Unknown, and the entry is built as a plain Topology.
            TopologyType type = (typeIdx >= 0 && row[typeIdx] is char)?Topology.GetTopologyType((char)row[typeIdx]):TopologyType.Unknown;

            Topology top;

            switch (type)
            {
                case TopologyType.Area:
                    top = new AreaTopology(connection);
                    break;
                case TopologyType.Logical:
                    top = new LogicalTopology(connection);
                    break;
                case TopologyType.Unknown:
                    top = new Topology(connection);
                    break;
                default:
                    // A type that GetTopologyType knows but that has no case here throws. A new
                    // TopologyType needs its own case added.
                    throw new NotImplementedException();
            }

            // The entry is marked not loaded before the row is copied in. Fields missing from the
            // row can then be loaded lazily later.
            top.MakeNotLoaded(info);

            for (int i = 0; i < row.Length; i++)
            {
                // indexes[i] gives the field position of row[i]. Both arrays must be the same
                // length and in the same order.
                top.LoadNonLazyValue(indexes[i], row[i]);
            }
            return top;
        }
        #endregion Implementation of the MetaDataInformation.CreateEntryFromDb delegate implementation
    }
}
