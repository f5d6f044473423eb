using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.DataValidation;
using EnumLocalize = Autodesk.Map.IM.Tools.Localization.EnumLocalize;
using LRKeyDescriptionAttribute = Autodesk.Map.IM.Tools.Localization.LRKeyDescriptionAttribute;
using Res = Autodesk.Map.IM.Data.Properties.Resources;

namespace Autodesk.Map.IM.Data.Doc.Topologies {
	#region NetworkSearchTemplate

	/// <summary>
	/// A network trace template describes the parameters of a network trace.
	/// It contains all informations for a trace except the start nodes. Use a <see cref="NetworkSearchTemplate"/>,
	/// start nodes and cost barriers to call <see cref="Topology.PerformNetworkSearch(NetworkSearchTemplate,IMDBList{TopologyNode},NetworkSearchNotifyCallback)"/>.
	/// </summary>
	/// <seealso cref="NetworkSearchTemplateList"/>
	[Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
	[Field("NAME", typeof(string))]
	[Field("TRACE_TYPE", typeof(TraceType))]
	[Field("DIRECTION", typeof(TraceDirection))]
	[Field("ACTION", typeof(TraceAction))]
	[Field("ACTIVE", typeof(bool))]
	[Field("COMMENTARY", typeof(string), IsLazy = true)]
	[Field("TOPOLOGY_ID", typeof(long), IsReadOnly = true)]
	[DebuggerDisplay("{ID}, {Name}, Type: {Type}, Direction: {Direction}, Active: {Active}")]
	public class NetworkSearchTemplate : MetaDataEntry, IEquatable<NetworkSearchTemplate>, ICloneable {
		#region Constants

		public const string ATTR_ID = "ID";
		public const string ATTR_NAME = "NAME";
		public const string ATTR_TRACE_TYPE = "TRACE_TYPE";
		public const string ATTR_DIRECTION = "DIRECTION";
		public const string ATTR_ACTION = "ACTION";
		public const string ATTR_ACTIVE = "ACTIVE";
		public const string ATTR_COMMENTARY = "COMMENTARY";
		public const string ATTR_TOPOLOGY_ID = "TOPOLOGY_ID";

		#endregion

		#region Variables

		/// <summary>
		/// See <see cref="Conditions"/>.
		/// </summary>
		NetworkSearchTemplateConditionList _conditions;
		#endregion

		#region Static Methods

		/// <summary>
		/// A translation dictionary that maps a <see cref="TraceType"/> to an translated (user friendly) string.
		/// Use this list for user interface.
		/// </summary>
		[Obsolete("Please use Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription instead")]
		public static IDictionary<TraceType, string> TraceTypeDictionary {
			get {
				// Builds a new dictionary on every read, so callers may modify the result without
				// affecting later reads or other callers.
				return InitTraceTypeDictionary();
			}
		}

		/// <summary>
		/// A translation dictionary that maps a <see cref="TraceDirection"/> to an translated (user friendly) string.
		/// Use this list for user interface.
		/// </summary>
		[Obsolete("Please use Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription instead")]
		public static IDictionary<TraceDirection, string> TraceDirectionDictionary {
			get {
				return InitTraceDirectionDictionary();
			}
		}

		/// <summary>
		/// A translation dictionary that maps a <see cref="TraceAction"/> to an translated (user friendly) string.
		/// Use this list for user interface.
		/// </summary>
		[Obsolete("Please use Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription instead")]
		public static IDictionary<TraceAction, string> TraceActionDictionary {
			get {
				return InitTraceActionDictionary();
			}
		}

		/// <summary>
		/// Returns an translated (user friendly) string for the given <see cref="TraceType"/>.
		/// </summary>
		/// <param name="type">the <see cref="TraceType"/></param>
		/// <returns>the translated (user friendly) string</returns>
		[Obsolete("Please use Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription instead")]
		public static string GetTraceTypeTranslation(TraceType type) {
			if (!Enum.IsDefined(typeof(TraceType), type)) {
				throw new ArgumentException(Res.ExceptionTextValueNotInEnum, "type");
			}

			// The IsDefined check above is what keeps this indexer from throwing
			// KeyNotFoundException for an undefined value; every defined TraceType has an entry.
			return InitTraceTypeDictionary()[type];
		}

		/// <summary>
		/// Returns an translated (user friendly) string for the given <see cref="TraceDirection"/>.
		/// </summary>
		/// <param name="direction">the <see cref="TraceDirection"/></param>
		/// <returns>the translated (user friendly) string</returns>
		[Obsolete("Please use Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription instead")]
		public static string GetTraceDirectionTranslation(TraceDirection direction) {
			if (!Enum.IsDefined(typeof(TraceDirection), direction)) {
				throw new ArgumentException(Res.ExceptionTextValueNotInEnum, "direction");
			}

			// Every defined TraceDirection has an entry, so after the IsDefined check this lookup
			// cannot miss.
			return InitTraceDirectionDictionary()[direction];
		}

		/// <summary>
		/// Returns an translated (user friendly) string for the given <see cref="TraceAction"/>.
		/// </summary>
		/// <param name="action">the <see cref="TraceAction"/></param>
		/// <returns>the translated (user friendly) string</returns>
		[Obsolete("Please use Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription instead")]
		public static string GetTraceActionTranslation(TraceAction action) {
			if (!Enum.IsDefined(typeof(TraceAction), action)) {
				throw new ArgumentException(Res.ExceptionTextValueNotInEnum, "action");
			}

			// Every defined TraceAction has an entry, so after the IsDefined check this lookup
			// cannot miss.
			return InitTraceActionDictionary()[action];
		}
		#endregion

		#region DictionaryInitializers

		/// <summary>
		/// Inits the <see cref="TraceTypeDictionary"/>.
		/// </summary>
		/// <returns>the initialized dictonary</returns>
		[Obsolete("Please use Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription instead")]
		static Dictionary<TraceType, string> InitTraceTypeDictionary() {
			// Must list every TraceType member; a value added to the enum but not here would pass
			// IsDefined and then fail the lookup.
			Dictionary<TraceType, string> result = new Dictionary<TraceType, string>();
			result.Add(TraceType.ShortestPath, Res.TraceTypeShortestPath);
			result.Add(TraceType.MinCostSpanningTree, Res.TraceTypeMinCostSpanningTree);
			result.Add(TraceType.Reachability, Res.TraceTypeReachability);
			result.Add(TraceType.CycleDetection, Res.TraceTypeCycleDetection);
			return result;
		}

		/// <summary>
		/// Inits the <see cref="TraceDirectionDictionary"/>.
		/// </summary>
		/// <returns>the initialized dictionary</returns>
		[Obsolete("Please use Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription instead")]
		static Dictionary<TraceDirection, string> InitTraceDirectionDictionary() {
			// Must list every TraceDirection member, or GetTraceDirectionTranslation throws for
			// the missing one.
			Dictionary<TraceDirection, string> result = new Dictionary<TraceDirection, string>();
			result.Add(TraceDirection.Forward, Res.TraceDirectionForward);
			result.Add(TraceDirection.Both, Res.TraceDirectionBoth);
			result.Add(TraceDirection.Backward, Res.TraceDirectionBackward);
			return result;
		}

		/// <summary>
		/// Inits the <see cref="TraceActionDictionary"/>.
		/// </summary>
		/// <returns>the initialized dictionary</returns>
		[Obsolete("Please use Autodesk.Map.IM.Tools.Localization.EnumLocalize.GetEnumDescription instead")]
		static Dictionary<TraceAction, string> InitTraceActionDictionary() {
			// Must list every TraceAction member, or GetTraceActionTranslation throws for the
			// missing one.
			Dictionary<TraceAction, string> result = new Dictionary<TraceAction, string>();
			result.Add(TraceAction.Highlight, Res.TraceActionHighlight);
			result.Add(TraceAction.HighlightAndShowInTree, Res.TraceActionHighlightAndShowInTree);
			result.Add(TraceAction.ShowInTree, Res.TraceActionShowInTree);
			return result;
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Creates an instance of this object.
		/// </summary>
		public NetworkSearchTemplate()
			: base() {

			// Stored explicitly because the Active getter falls back to false when no value is
			// set; without this a new template would read as inactive.
			this.Active = true;
		}
		#endregion

		#region Value Properties

		/// <summary>
		/// The unique id.
		/// </summary>
		public long ID {
			get {
				// Int64.MinValue stands in for "no id yet" until the row is inserted; Equals reads
				// the nullable value instead so that it can tell the two cases apart.
				return GetValueType<long>(ATTR_ID, Int64.MinValue);
			}
		}

		/// <summary>
		/// The name of the template.
		/// It could be displayed in user interface elements.
		/// </summary>
		[AttributeValidationRule("TB_NET_TRACE_TPL", "NAME")]
		public string Name {
			get {
				return GetObject<string>(ATTR_NAME, string.Empty);
			}
			set {
				this[ATTR_NAME] = value;
			}
		}

		/// <summary>
		/// See <see cref="TraceType"/>.
		/// </summary>
		[AttributeValidationRule("TB_NET_TRACE_TPL", "TRACE_TYPE")]
		public TraceType Type {
			get {
				return GetValueType<TraceType>(ATTR_TRACE_TYPE, TraceType.ShortestPath);
			}
			set {
				this[ATTR_TRACE_TYPE] = value;
			}
		}

		/// <summary>
		/// See <see cref="TraceDirection"/>.
		/// </summary>
		[AttributeValidationRule("TB_NET_TRACE_TPL", "DIRECTION")]
		public TraceDirection Direction {
			get {
				return GetValueType<TraceDirection>(ATTR_DIRECTION, TraceDirection.Both);
			}
			set {
				this[ATTR_DIRECTION] = value;
			}
		}

		/// <summary>
		/// See <see cref="TraceAction"/>.
		/// </summary>
		[AttributeValidationRule("TB_NET_TRACE_TPL", "ACTION")]
		public TraceAction Action {
			get {
				return GetValueType<TraceAction>(ATTR_ACTION, TraceAction.HighlightAndShowInTree);
			}
			set {
				this[ATTR_ACTION] = value;
			}
		}

		/// <summary>
		/// Determines whether the behavior described by this <see cref="NetworkSearchTemplate"/>
		/// is enabled or not.
		/// Default: <c>true</c>.
		/// </summary>
		[AttributeValidationRule("TB_NET_TRACE_TPL", "ACTIVE")]
		public bool Active {
			get {
				// The fallback here is false, unlike the documented default of true; only the
				// constructor's assignment makes new templates active.
				return GetValueType<bool>(ATTR_ACTIVE, false);
			}
			set {
				this[ATTR_ACTIVE] = value;
			}
		}

		/// <summary>
		/// This attribute could contain a freetext comment.
		/// </summary>
		[AttributeValidationRule("TB_NET_TRACE_TPL", "COMMENTARY")]
		public string Comment {
			get {
				return GetObject<string>(ATTR_COMMENTARY, string.Empty);
			}
			set {
				this[ATTR_COMMENTARY] = value;
			}
		}

		/// <summary>
		/// The id of the parent <see cref="Topology"/>.
		/// </summary>
		public long TopologyId {
			get {
				// Read-only; it is filled only by OnInserting from the owning list's topology, so
				// it stays Int64.MinValue until insert.
				return GetValueType<long>(ATTR_TOPOLOGY_ID, Int64.MinValue);
			}
		}

		#endregion

		#region Virtual Properties

		/// <summary>
		/// The <see cref="NetworkSearchTemplateConditionList"/> contains all
		/// conditions that are used in this trace.
		/// </summary>
		public NetworkSearchTemplateConditionList Conditions {
			get {
				// Created lazily, so OnInserted can skip condition insertion entirely when
				// Conditions was never touched.
				if (this._conditions == null) {
					_conditions = new NetworkSearchTemplateConditionList(this);
				}
				return this._conditions;
			}
		}
		#endregion

		#region Clone

		/// <summary>
		/// Clones this object and all <see cref="NetworkSearchCondition"/>s.
		/// </summary>
		/// <returns>a clone of this object</returns>
		public NetworkSearchTemplate Clone() {
			// The clone has no ID, no TopologyId and no collection; it becomes a new row only when
			// added to a template list.
			NetworkSearchTemplate result = new NetworkSearchTemplate();

			result.Name = this.Name;
			result.Active = this.Active;
			result.Action = this.Action;
			result.Comment = this.Comment;
			result.Direction = this.Direction;
			result.Type = this.Type;

			// Each condition is cloned together with its NetworkSearchCondition, so the clone does
			// not share condition objects with the original.
			foreach (NetworkSearchTemplateCondition item in this.Conditions) {
				result.Conditions.Add(item.Clone());
			}

			return result;
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Sets the <see cref="TopologyId"/>.
		/// </summary>
		protected internal override void OnInserting() {
			// Assumes the template sits in a NetworkSearchTemplateList; the cast throws
			// InvalidCastException for any other collection.
			NetworkSearchTemplateList col = (NetworkSearchTemplateList)Collection;

			SetReadOnlyValue(ATTR_TOPOLOGY_ID, col.Topology.ID);
		}

		/// <summary>
		/// Inserts the <see cref="NetworkSearchTemplateCondition"/>s.
		/// </summary>
		protected internal override void OnInserted() {
			// Runs after the template row exists, so each condition's OnInserting can read the
			// template's new ID into ID_NET_TRACE_TPL.
			if (_conditions != null) {
				foreach (NetworkSearchTemplateCondition condition in _conditions) {
					_conditions.Insert(condition);
				}
			}
		}

		/// <summary>
		/// Deletes the <see cref="NetworkSearchTemplateCondition"/>s.
		/// </summary>
		protected internal override void OnDeleting() {
			// Conditions are cleared before the template row is deleted; this also loads the list
			// if it was never accessed.
			this.Conditions.Clear();
		}
		#endregion

		#region NameComparer

		/// <summary>
		/// Binary IComparer to sort a <see cref="NetworkSearchTemplate"/>s by <see cref="NetworkSearchTemplate.Name"/>.
		/// </summary>
		public class NameComparer : IComparer<NetworkSearchTemplate> {
			/// <summary>
			/// Compares two <see cref="NetworkSearchTemplate"/>s.
			/// </summary>
			/// <param name="x">the first object</param>
			/// <param name="y">the second object</param>
			/// <returns>Ordering information for the two specified objects.</returns>
			public int Compare(NetworkSearchTemplate x, NetworkSearchTemplate y) {
				// Nulls sort before non-null templates, and two nulls compare equal.
				if (x == null) {
					if (y == null) {
						return 0;
					}
					return -1;
				}

				if (y == null) {
					return 1;
				}

				// The ordering follows the current UI culture, so it can differ between machines.
				return string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
			}
		}
		#endregion

		#region IClonable Members

		object ICloneable.Clone() {
			return this.Clone();
		}

		#endregion

		#region IEquatable<NetworkSearchTemplate> Members

		/// <summary>
		/// Determines whether the specified <see cref="NetworkSearchTemplate"/> is equal
		/// to the current <see cref="NetworkSearchTemplate"/>.
		/// </summary>
		/// <param name="other">The <see cref="NetworkSearchTemplate"/> to compare with the current <see cref="NetworkSearchTemplate"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="NetworkSearchTemplate"/> is equal to the
		/// current <see cref="NetworkSearchTemplate"/>; otherwise, <c>false</c></returns>
		public bool Equals(NetworkSearchTemplate other) {
			if (other == null) {
				return false;
			}

			long? thisID = GetNullable<long>(ATTR_ID);
			long? otherID = other.GetNullable<long>(ATTR_ID);
			// Two distinct templates can be equal only if both have an ID and both belong to a list;
			// identity is the ID plus the connection of the owning topology.
			if (thisID != null && otherID != null && Collection != null) {
				TBConnection thisCon = ((NetworkSearchTemplateList)Collection).Topology.Connection;
				if (other.Collection != null) {
					TBConnection otherCon = ((NetworkSearchTemplateList)other.Collection).Topology.Connection;
					return thisID.Value == otherID.Value && thisCon.Equals(otherCon);
				}
			}

			// A template without an ID or without a list equals only itself.
			return ReferenceEquals(this, other);
		}
		#endregion

		#region Overridden Methods

		/// <summary>
		/// Determines whether the specified System.Object is equal to the current <see cref="NetworkSearchTemplate"/>.
		/// </summary>
		/// <param name="obj">The System.Object to compare with the current <see cref="NetworkSearchTemplate"/>.</param>
		/// <returns><c>true</c> if the specified System.Object is equal to the current
		/// <see cref="NetworkSearchTemplate"/>; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj) {
			return this.Equals(obj as NetworkSearchTemplate);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="NetworkSearchTemplate"/>.</returns>
		public override int GetHashCode() {
			// Unsaved templates all share the hash of Int64.MinValue; this is harmless because
			// Equals reports them equal only to themselves.
			return ID.GetHashCode();
		}

		#endregion

		/// <summary>
		/// Defines the different connection actions for a network search.
		/// </summary>
		public enum TraceAction {
			/// <summary>
			/// Highlight the result.
			/// </summary>
			[LRKeyDescription("TraceActionHighlight")]
			Highlight = 1,
			/// <summary>
			/// Show the result in a tree.
			/// </summary>
			[LRKeyDescription("TraceActionShowInTree")]
			ShowInTree = 2,
			/// <summary>
			/// Highlight the result and show it in a tree.
			/// </summary>
			[LRKeyDescription("TraceActionHighlightAndShowInTree")]
			HighlightAndShowInTree = 3
		}

		/// <summary>
		/// Defines the different search directions for a network search.
		/// </summary>
		public enum TraceDirection {
			/// <summary>
			/// Search forward.
			/// </summary>
			[LRKeyDescription("TraceDirectionForward")]
			Forward = 1,
			/// <summary>
			/// Search backward.
			/// </summary>
			[LRKeyDescription("TraceDirectionBackward")]
			Backward = 2,
			/// <summary>
			/// Search in both directions.
			/// </summary>
			[LRKeyDescription("TraceDirectionBoth")]
			Both = 3
		}

		/// <summary>
		/// Defines the different search behaviors for a network search.
		/// </summary>
		public enum TraceType {
			/// <summary>
			/// Search for the shortest path.
			/// </summary>
			[LRKeyDescription("TraceTypeShortestPath")]
			ShortestPath = 1,
			/// <summary>
			/// Search for a minimum cost spanning tree.
			/// </summary>
			[LRKeyDescription("TraceTypeMinCostSpanningTree")]
			MinCostSpanningTree = 2,
			/// <summary>
			/// Search for the reachable sections of the network.
			/// </summary>
			[LRKeyDescription("TraceTypeReachability")]
			Reachability = 3,
			/// <summary>
			/// Search for cycles in the network.
			/// </summary>
			[LRKeyDescription("TraceTypeCycleDetection")]
			CycleDetection = 4
		}
	}
	#endregion
}
