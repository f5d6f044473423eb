using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.Topologies
{
    /// <summary>
    /// This class represents an entry of the schemaless topology matrix.
    /// </summary>
    [Field(TopologyMatrix.ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(TopologyMatrix.ATTR_TOPOLOGY_ID, typeof(long), IsReadOnly = true)]
    [Field(TopologyMatrix.ATTR_FROM_FC_SPLIT, typeof(long))]
    [Field(TopologyMatrix.ATTR_TO_FC_SPLIT, typeof(long))]
    public class TopologyMatrix : MetaDataEntry, IEquatable<TopologyMatrix>
    {
        /// <summary>
        /// ID attribute name of the database table.  This value must be a number that gets incremented by 1 for every new record.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// TOPOLOGY_ID attribute name of the database table. This value is associated with the database table
        /// TB_TOPOLOGY. It references the ID number of the topology collection to which this TobologyMatrix belongs.
        /// </summary>
        public const string ATTR_TOPOLOGY_ID = "TOPOLOGY_ID";

        /// <summary>
        /// FROM_FCSPLIT attribute name of the database table. This value is associated with the database table
        /// TB_TOPOLOGY_FC_SPLIT. It references the ID value of the topology feature split.
        /// </summary>
        public const string ATTR_FROM_FC_SPLIT = "FROM_F_CLASS_ID";

        /// <summary>
        /// TO_FCSPLIT attribute name of the database table. This value is associated with the database table
        /// TB_TOPOLOGY_FC_SPLIT. It references the ID value of the topology feature split.
        /// </summary>
        public const string ATTR_TO_FC_SPLIT = "TO_F_CLASS_ID";

        /// <summary>
        /// Gets the 'ID' value, a unique value that identifies this entry in the topology matrix table
        /// </summary>
        public Int64 Id
        {
            get
            {
                // Int64.MinValue stands for no ID yet. Every unstored entry gets that same hash
                // code.
                return GetValueType<Int64>(ATTR_ID, Int64.MinValue);
            }
        }

        /// <summary>
        /// Gets the 'TOPOLOGY_ID' value, a unique value that identifies the topology of this entry.
        /// </summary>
        [AttributeValidationRule("TB_TOPOLOGY_MATRIX", "TOPOLOGY_ID")]
        public Int64 TopologyId
        {
            get
            {
                return GetValueType<Int64>(ATTR_TOPOLOGY_ID, Int64.MinValue);
            }
        }

        /// <summary>
        /// Gets or sets the 'FROM' FC split value. It is an ID to the TB_TOPOLOGY_FC_SPLIT table, telling what type of fc has a certain 
        /// connection with a different feature class of type FCSPLIT
        /// </summary>
        [AttributeValidationRule("TB_TOPOLOGY_MATRIX", "FROM_F_CLASS_ID")]
        public Int64 FromId
        {
            get
            {
                // A missing FROM or TO value throws instead of giving a default. An entry whose
                // split has not yet been inserted therefore cannot be read here.
                Int64? rel = GetNullable<Int64>(ATTR_FROM_FC_SPLIT);
                if (rel == null)
                {
                    throw new InvalidOperationException();
                }
                return rel.Value;
            }
            set
            {
                this[ATTR_FROM_FC_SPLIT] = value;
            }
        }

        /// <summary>
        /// Gets or sets the 'TO' FC split value. It is an ID to the TB_TOPOLOGY_FC_SPLIT table, telling what type of fc has a certain 
        /// connection with a different feature class of type FCSPLIT
        /// </summary>
        [AttributeValidationRule("TB_TOPOLOGY_MATRIX", "TO_F_CLASS_ID")]
        public Int64 ToId
        {
            get
            {
                Int64? rel = GetNullable<Int64>(ATTR_TO_FC_SPLIT);
                if (rel == null)
                {
                    throw new InvalidOperationException();
                }
                return rel.Value;
            }
            set
            {
                this[ATTR_TO_FC_SPLIT] = value;
            }
        }

        /// <summary>
        /// Event that fires as soon as the topology entry is entered in the database.
        /// </summary>
        public event EventHandler Inserted;

        /// <inheritdoc  cref="BaseFeature.OnInserting" />
        protected internal override void OnInserting()
        {            
            //This is to ensure that the entry is always assigned to the underlying topology
            TopologyMatrixList list = (TopologyMatrixList)Collection;
            if (list != null)
            {
                // TOPOLOGY_ID is read-only, so it is set through SetReadOnlyValue from the owning
                // list's topology just before the insert. This keeps an entry from being stored
                // under another topology.
                SetReadOnlyValue(ATTR_TOPOLOGY_ID, list.Topology.ID);
            }
        }

        /// <inheritdoc  cref="BaseFeature.OnInserted" />
        protected internal override void OnInserted()
        {
            // Unlike TopologyFcSplit, this does not call base.OnInserted before raising the event.
            if (Inserted != null)
            {
                Inserted(this, EventArgs.Empty);
            }
        }

        #region Implementation of handlers for events of linked TopologyFCSplit related objects
        
        /// <summary>
        /// Called when linked <c>TopologyFCSplit</c> object has been inserted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void from_Inserted(object sender, EventArgs e)
        {
            TopologyFcSplit fromTopologyFcSplit = (TopologyFcSplit)sender;
            // By the time Inserted fires, the split's ID has been assigned, so Value is not null
            // here.
            FromId = fromTopologyFcSplit.ID.Value;
        }

        /// <summary>
        /// Called when linked <c>TopologyFCSplit</c> object has been inserted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void to_Inserted(object sender, EventArgs e)
        {
            TopologyFcSplit toTopologyFcSplit = (TopologyFcSplit)sender;
            ToId = toTopologyFcSplit.ID.Value;
        }
        #endregion

        #region Implementation of the "TopologyMatrix" class
        /// <summary>
        /// Default constructor: Create a new, unstored TopologyMatrix instance. Use the IsStored property to find out whether this instance is stored 
        /// or only in memory. Between the TopologyMatrix instance and the data base table there is no permanent connection. 
        /// Changes to this instance will not be written to the database until the method Store is called.
        /// </summary>
        public TopologyMatrix()
        {
        }

        /// <summary>
        /// Constructor of TopologyMatrix which initializes the instance with given parameters.
        /// </summary>
        /// <param name="from">Topology feature split to connect with <c>TopologyFCSplit</c></param>
        /// <param name="to">Topology feature split to connect with <c>TopologyFCSplit</c></param>
        public TopologyMatrix(TopologyFcSplit from, TopologyFcSplit to)
        {
            // A stored split gives its ID right away. An unstored one is followed through its
            // Inserted event, and the ID is filled in when that split gets stored.
            if (from.ID != null)
            {
                FromId = from.ID.Value;
            }
            else
            {
                // The handler stays attached to the split after it fires. The split keeps a
                // reference to this matrix for as long as the split lives.
                from.Inserted += from_Inserted;
            }

            if (to.ID != null)
            {
                ToId = to.ID.Value;
            }
            else
            {
                to.Inserted += to_Inserted;
            }
        }
        #endregion

        #region Equals

        /// <summary>
        /// Determines wether the parameter TopologyMatrix is equal to this one.  The comparision is based on the unique key of the ID number in the
        /// database table.
        /// </summary>
        /// <param name="other">The object to compare with</param>
        /// <returns>true, if the given object is a feature that references the same database entry, false if not</returns>
        public bool Equals(TopologyMatrix other)
        {
            if (other == null)
            {
                return false;
            }

            long? myId = GetNullable<long>(ATTR_ID);
            long? otherId = other.GetNullable<long>(ATTR_ID);
            // Equality needs both IDs and both owning lists. Entries with equal IDs in different
            // topologies are not equal.
            if (myId != null && otherId != null && Collection != null)
            {
                Topology myTopology = ((TopologyMatrixList)Collection).Topology;
                if (other.Collection != null)
                {
                    Topology otherTopology = ((TopologyMatrixList)other.Collection).Topology;

                    return myId.Value == otherId.Value && myTopology.Equals(otherTopology);
                }
            }

            // other is non-null at this point, so an unstored or detached entry is equal only to
            // itself.
            return ReferenceEquals(this, other);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as TopologyMatrix);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        #endregion Equals
    }
}
