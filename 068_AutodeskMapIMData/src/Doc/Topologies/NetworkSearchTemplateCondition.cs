using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.DataValidation;

namespace Autodesk.Map.IM.Data.Doc.Topologies {
    #region NetworkSearchTemplateCondition

    /// <summary>
    /// A condition that is used in a trace, see <see cref="NetworkSearchTemplate"/>.
    /// </summary>
    [Field("ID", typeof(long), IsReadOnly = true)]
    [Field("ID_NET_SCOND_DEF", typeof(long), HasIndex = true, IndexIsUnique = true)]
    [Field("ID_NET_TRACE_TPL", typeof(long), IsReadOnly = true)]
    [DebuggerDisplay("{ID}, Condition: {SearchCondition==null?\"not found\":SearchCondition.Name} ({SearchConditionID})")]
    public class NetworkSearchTemplateCondition : MetaDataEntry, IEquatable<NetworkSearchTemplateCondition>, ICloneable {
        #region Constants

        /// <summary>
        /// The Attribute ID.
        /// </summary>
		public const string ATTR_ID = "ID";
		/// <summary>
		/// The Attribute ID_NET_SCOND_DEF.
		/// </summary>
		public const string ATTR_ID_NET_SCOND_DEF = "ID_NET_SCOND_DEF";

		/// <summary>
		/// The Attribute ID_NET_TRACE_TPL.
		/// </summary>
		public const string ATTR_ID_NET_TRACE_TPL = "ID_NET_TRACE_TPL";
		#endregion

		/// <summary>
		/// See <see cref="SearchCondition"/>.
		/// </summary>
		NetworkSearchCondition condition;

		#region Constructors

		/// <summary>
		/// Creates an instance of this object.
		/// </summary>
		public NetworkSearchTemplateCondition()
			: base() {
		}

		/// <summary>
		/// Creates an instance of this object.
		/// </summary>
		/// <param name="condition">the condition to be used</param>
		public NetworkSearchTemplateCondition(NetworkSearchCondition condition) : base() {
			// A null condition is rejected here; the parameterless constructor is the way to build
			// an empty link.
			if (condition == null) {
				throw new ArgumentNullException("condition");
			}

			this.condition = condition;
			// The ID is null while the condition is not yet inserted; the Inserted handler below
			// fills it in later.
			this[ATTR_ID_NET_SCOND_DEF] = condition[ATTR_ID];

			if (condition[ATTR_ID] == null) { // not inserted
				// The handler copies the generated ID once the condition row is inserted, so this
				// link points at the right row.
				condition.Inserted += new EventHandler(condition_Inserted);
			}
		}
		#endregion

        #region Value Properties

        /// <summary>
        /// The unique id.
        /// </summary>
        public long? ID {
			get {
				return GetNullable<long>(ATTR_ID);
			}
		}

		/// <summary>
		/// The unique id of the related <see cref="NetworkSearchCondition"/>.
		/// </summary>
		[AttributeValidationRule("TB_NET_SCOND", "ID_NET_SCOND_DEF")]
		public long SearchConditionID {
			get {
				return GetValueType<long>(ATTR_ID_NET_SCOND_DEF, Int64.MinValue);
			}
			set {
				this[ATTR_ID_NET_SCOND_DEF] = value;
				// Drops the cached condition when the ID no longer matches, so SearchCondition
				// will look it up again by the new ID.
				if (condition != null && condition.ID != value) {
					this.condition = null;
				}
			}
		}
        #endregion

        #region Virtual Properties

        /// <summary>
        /// The <see cref="NetworkSearchCondition"/> that is entailed in this <see cref="NetworkSearchTemplateCondition"/>.
        /// If the <see cref="NetworkSearchCondition"/> not exists any more,
        /// then <c>null</c> will be returned.
        /// </summary>
        public NetworkSearchCondition SearchCondition {
			get {
				// Loads the condition lazily from the topology, but only when it is connected; in
				// disconnected mode, or when not in a list, it stays null.
				if (condition == null && Collection != null) {
					NetworkSearchTemplateConditionList col = (NetworkSearchTemplateConditionList)Collection;
					if (!col.WorkDisconnected) {
						Topology top = ((NetworkSearchTemplateList)col.Template.Collection).Topology;
						// The indexer returns null for an ID that no longer exists, which is the
						// documented "not exists any more" case.
						condition = top.NetworkSearchConditions[SearchConditionID];
					}
				}
				return this.condition;
			}
			set {
				this.condition = value;
				// value must not be null here; this line dereferences it without checking.
				this[ATTR_ID_NET_SCOND_DEF] = value[ATTR_ID];

				if (value[ATTR_ID] == null) { // not inserted
					value.Inserted += new EventHandler(condition_Inserted);
				}
			}
		}

		/// <summary>
		/// The unique id of the <see cref="NetworkSearchTemplate"/> that is related to this
		/// <see cref="NetworkSearchTemplateCondition"/>.
		/// </summary>
		[AttributeValidationRule("TB_NET_SCOND", "ID_NET_TRACE_TPL")]
		public long SearchTemplateID {
			get {
				return GetValueType<long>(ATTR_ID_NET_TRACE_TPL, Int64.MinValue);
			}
		}
        #endregion

        #region Clone

        /// <summary>
        /// Clones this object and the <see cref="NetworkSearchCondition"/>.
        /// </summary>
        /// <returns>a clone of this object</returns>
        public NetworkSearchTemplateCondition Clone() {
			NetworkSearchCondition con = null;
			NetworkSearchCondition tempCon = this.SearchCondition;
			if (tempCon != null) {
				con = tempCon.Clone();
			}
			// If the linked condition cannot be resolved, the clone is an empty link whose
			// SearchConditionID is Int64.MinValue.
			if (con != null) {
				return new NetworkSearchTemplateCondition(con);
			} else {
				return new NetworkSearchTemplateCondition();
			}
		}
		#endregion

        #region Event Handlers

        /// <summary>
        /// Sets the <see cref="SearchTemplateID"/> and inserts
        /// the <see cref="NetworkSearchCondition"/> if it is not yet part of a collection.
        /// </summary>
        protected internal override void OnInserting() {
			NetworkSearchTemplateConditionList col = (NetworkSearchTemplateConditionList)Collection;
			// Depends on the template having been inserted first, which OnInserted in
			// NetworkSearchTemplate ensures.
			SetReadOnlyValue(ATTR_ID_NET_TRACE_TPL, col.Template.ID);

			// A condition that was never added to the topology is added now, so that it gets an
			// ID, which the Inserted handler then copies into this link.
			if (condition != null && condition.Collection == null) {
				NetworkSearchTemplateList tplCol = (NetworkSearchTemplateList)col.Template.Collection;
				tplCol.Topology.NetworkSearchConditions.Add(condition);
			}
		}

		void condition_Inserted(object sender, EventArgs e) {
			NetworkSearchCondition cond = (NetworkSearchCondition)sender;
			// Uses the sender so that the ID comes from the inserted row, whether the handler was
			// hooked up by the constructor or by the setter.
			this[ATTR_ID_NET_SCOND_DEF] = cond.ID;
		}
		#endregion

		#region IClonable Members

		object ICloneable.Clone() {
			return this.Clone();
		}

		#endregion

		#region IEquatable<NetworkSearchTemplateCondition> Members

		/// <summary>
		/// Determines whether the specified <see cref="NetworkSearchTemplateCondition"/> is equal
		/// to the current <see cref="NetworkSearchTemplateCondition"/>.
		/// </summary>
		/// <param name="other">The <see cref="NetworkSearchTemplateCondition"/> to compare with the current <see cref="NetworkSearchTemplateCondition"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="NetworkSearchTemplateCondition"/> is equal to the
		/// current <see cref="NetworkSearchTemplateCondition"/>; otherwise, <c>false</c></returns>
		public bool Equals(NetworkSearchTemplateCondition other) {
			if (other == null) {
				return false;
			}

			long? thisID = GetNullable<long>(ATTR_ID);
			long? otherID = other.GetNullable<long>(ATTR_ID);
			// Equal only when both links are saved and both sit in lists; the templates must also
			// be equal, which in turn compares the topology connection.
			if (thisID != null && otherID != null && Collection != null) {
				NetworkSearchTemplate thisTemp = ((NetworkSearchTemplateConditionList)Collection).Template;
				if (other.Collection != null) {
					NetworkSearchTemplate otherTemp = ((NetworkSearchTemplateConditionList)other.Collection).Template;
					return thisID.Value == otherID.Value && thisTemp.Equals(otherTemp);
				}
			}

			return ReferenceEquals(this, other);
		}
		#endregion

		#region Overridden Methods

		/// <summary>
		/// Determines whether the specified System.Object is equal to the current <see cref="NetworkSearchTemplateCondition"/>.
		/// </summary>
		/// <param name="obj">The System.Object to compare with the current <see cref="NetworkSearchTemplateCondition"/>.</param>
		/// <returns><c>true</c> if the specified System.Object is equal to the current
		/// <see cref="NetworkSearchTemplateCondition"/>; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj) {
			return this.Equals(obj as NetworkSearchTemplateCondition);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="NetworkSearchTemplateCondition"/>.</returns>
		public override int GetHashCode() {
			// ID is nullable; an unsaved link hashes to 0.
			return ID.GetHashCode();
		}
		#endregion
	}
	#endregion

	#region NetworkSearchTemplateList

	/// <summary>
	/// Represents a list of <see cref="NetworkSearchTemplate"/>s.
	/// </summary>
	/// <seealso cref="NetworkSearchTemplate"/>
	public class NetworkSearchTemplateList : MetaDataList<NetworkSearchTemplate> {
		/// <summary>
		/// The name of the table.
		/// </summary>
		public const string TABLE_NAME = "TB_NET_TRACE_TPL";

		Topology topology;

		/// <summary>
		/// Creates an instance of this object.
		/// </summary>
		/// <param name="topology">the parent <see cref="Topology"/></param>
		internal NetworkSearchTemplateList(Topology topology)
			: base(() => new NetworkSearchTemplate()) {
			this.topology = topology;
		}

		/// <summary>
		/// Gets the parent <see cref="Topology"/>.
		/// </summary>
		public Topology Topology { 
			get { 
				return topology; 
			}
		}

		/// <summary>
		/// Gets a <see cref="NetworkSearchTemplate"/> by its index in the list.
		/// </summary>
		/// <param name="index">the index of the requested <see cref="NetworkSearchTemplate"/></param>
		/// <returns>the corresponding <see cref="NetworkSearchTemplate"/></returns>
		public NetworkSearchTemplate this[int index] {
			[Autodesk.Map.IM.Exception.DelegationMethod]
			get {
				return GetItemByIndex(index);
			}
		}

		/// <summary>
		/// Gets a <see cref="NetworkSearchTemplate"/> by its id.
		/// </summary>
		/// <param name="id">the id of the requested <see cref="NetworkSearchTemplate"/></param>
		/// <returns>the corresponding <see cref="NetworkSearchTemplate"/> or <c>null</c> if not exist</returns>
		public NetworkSearchTemplate this[long id] {
			get {
				NetworkSearchTemplate result;
				if (TryGetWithIndex(NetworkSearchTemplate.ATTR_ID, id, out result)) {
					return result;
				} else {
					return null;
				}
			}
		}

		/// <summary>
		/// The <see name="Table"/> for this <see cref="MetaDataList{NetworkSearchTemplate}"/>.
		/// </summary>
		protected override Table Table {
			get {
				// A negative ID means the topology itself is not inserted, so it has no table to
				// read templates from.
				if (topology.ID < 0) {
					// This should never happen!
					throw new InvalidOperationException();
				}

				TopologyList col = (TopologyList)topology.Collection;
				return col.NetworkSearchTemplateTable;
			}
		}

		/// <summary>
		/// The used <see cref="Condition"/> that filters the visible rows.
		/// </summary>
		/// <param name="table">
		/// The table.
		/// </param>
		/// <param name="joinTables">
		/// The join Tables.
		/// </param>
		/// <returns>
		/// The <see cref="Condition"/>.
		/// </returns>
		protected override Condition GetFilterCondition(QTable table, QTable[] joinTables) {
			QField leftArg = new QField(table, NetworkSearchTemplate.ATTR_TOPOLOGY_ID);
			// The overloaded == builds a query condition, not a bool, so the list shows only the
			// templates of this topology.
			return leftArg == topology.ID;
		}

		/// <summary>
		/// Determines whether this <see cref="NetworkSearchTemplateList"/> should work
		/// only in memory without access to the database.
		/// </summary>
		public override bool WorkDisconnected {
			get {
				// A topology that is not in a TopologyList has no table to use, so the list works
				// in memory only.
				return topology.Collection == null;
			}
		}
	}
	#endregion
}
