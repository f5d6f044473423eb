using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.Topologies
{
    /// <summary>
    /// This class provides methods to work with the TB_TOPOLOGY_DEF database table of the schemaless part of a problem factory
    /// </summary>
    public class TopologyDefList : MetaDataList<TopologyDef>
    {
        /// <summary>
        /// The name of the database table that is accessed via this class
        /// </summary>
        public const string TABLE_NAME = "TB_TOPOLOGY_DEF";

        [NotNull]
        private readonly Topology topology = null;

        /// <summary>
        /// Builds a new list of TopologyDef entries for the given topology.  
        /// </summary>
        /// <param name="topology">The collection to be associated with</param>
        internal TopologyDefList([NotNull]Topology topology) : base(delegate() { return new TopologyDef(); })
        {
            this.topology = topology;
        }

        /// <summary>
        /// Provides access to a database table instance that is associated with the table TB_TOPOLOGY_DEF.
        /// </summary>
        ///<exception cref="InvalidOperationException">Exception thrown if the owning TopologyList is not connected to a TBConnection</exception>
        protected override Table Table
        {
            get
            {
                if (topology.ID < 0)
                {
                    throw new InvalidOperationException("Property cannot be accessed if its Topology is not yet stored to the database.");
                }

                TopologyList tList = (TopologyList)topology.Collection;

                return tList.TopologyDefTable;
            }
        }

        /// <inhertidoc />
        protected override bool LoadMultipleListsAtOnce
        {
            get
            {
                return true;
            }
        }

        /// <inhertidoc />
        protected override ICollection<KeyValuePair<object, MetaDataList<TopologyDef>>> GetMultipleInstances(out String keyName)
        {
            if (topology.Collection == null) 
            {
                throw new InvalidOperationException();
            }
            TopologyList tList = (TopologyList)topology.Collection;

            keyName = "TOPOLOGY_ID";
            List<KeyValuePair<object, MetaDataList<TopologyDef>>> infos =
                                          new List<KeyValuePair<object, MetaDataList<TopologyDef>>>(tList.Count);
            for (int i = 0; i < tList.Count; i++)
            {
                Topology topology = tList[i];
                infos.Add(new KeyValuePair<object, MetaDataList<TopologyDef>>(topology.ID, topology.TopologyDefs));
            }
            return infos;
        }

        /// <inheritigdoc />
        public override bool WorkDisconnected
        {
            get
            {
                return topology.Collection == null;
            }
        }

        /// <summary>
        /// Gets the topology definition at the given index.
        /// </summary>
        [NotNull]
        public TopologyDef this[int index]
        {
            [DelegationMethod]
            get
            {
                return GetItemByIndex(index);
            }
        }

        /// <summary>
        /// Searches the topology by the given ID.
        /// </summary>
        /// <param name="id">table id of the wanted TopologyDef</param>
        /// <returns>The topology definition object of the given id, null, if no table entry of the given id exists</returns>
        [CanBeNull]
        public TopologyDef this[long id]
        {
            get
            {
                TopologyDef entry;
                if (!TryGetWithIndex("ID", id, out entry))
                {
                    entry = null;
                }
                return entry;
            }
        }

        /// <summary>
        /// Searches the topology by the name of the topology element.
        /// </summary>
        /// <param name="fc">the feature class to search for</param>
        /// <returns>The topology definition object of the given element, null, if no PropertyDef of the given element exists</returns>
        [CanBeNull]
        public TopologyDef this[[NotNull]FeatureClass fc]
        {
            get
            {
                if (fc == null)
                {
                    throw new ArgumentNullException("fc");
                }
                TopologyDef entry;
                if (!TryGetWithIndex("F_CLASS_ID", fc.ID, out entry))
                {
                    return null;
                }
                return entry;
            }
        }

        /// <summary>
        /// Searches the topology definitions by their definition type.
        /// </summary>
        /// <param name="defType">the definition type to search for</param>
        /// <returns>The topology definition objects of the given type, an empty collection, if none exists</returns>
        [NotNull]
        public ICollection<TopologyDef> this[TopologyDef.DefTypeEnum defType]
        {
            get
            {
                ICollection<TopologyDef> entries;
                if (!TryGetWithIndex("DEF_TYPE", (char) defType, out entries))
                {
                    entries = new List<TopologyDef>();
                }
                return entries;
            }
        }
        
        /// <summary>
        /// Gets the topology.
        /// </summary>
        /// <value>The topology.</value>
        /// <autogeneratedoc />
        [NotNull]
        internal Topology Topology
        {
            get { return topology; }
        }
    }
}
