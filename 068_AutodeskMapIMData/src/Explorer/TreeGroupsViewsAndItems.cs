using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;

using JetBrains.Annotations;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Explorer.Events;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Data.Explorer {
	#region TreeGroups
	/// <summary>
	/// Represents a list of entries for groups used by the explorer.
	/// </summary>
	public class TreeGroups : MetaDataList<TreeGroup> {
		#region Static and Constant Members
		/// <summary>
		/// Constant ensures that we all uses the same table name
		/// </summary>
		public const string TABLE_NAME = "TB_EXPLORER_GROUP";
		#endregion

		#region Private Members
		//The TreeExplorer reference :
		private readonly TreeExplorer _explorer;
		private readonly TBConnection _connection;

		/// <summary>
		/// Cached reference to the table. We don't need to see this outside TrustedBlocks, so for
		/// all internal clients we cast it to a DBTable to have access to the methods that we use
		/// a lot in Trusted Blocks. Internal users should prefer this over using the publicly supported
		/// Base.Table which would require that they cast it all the time anyways.
		/// </summary>
		private DBTable _table;
		#endregion

		#region Construction
		/// <summary>
		/// Creates a new instance of this class immediately running a query to load 
		/// all current entries in the table
		/// </summary>
		/// <param name="explorer">The explorer for this TreeGroups List</param>
		internal TreeGroups(TreeExplorer explorer) : base(() => new TreeGroup(explorer)) {
			_explorer = explorer;
			_connection = _explorer.Connection;

			// Note that we need to update the sorting every time we change the sort key
			// (which is the group name). This is because the groups might change at runtime.
			// Because of this dynamism we need to register our own MetaDataListChanged handler,
			// which always updates the sorting, because it doesn't know whether the name of
			// the entry was updated or not:
			AfterAdd += TreeGroupChanged;
			AfterUpdate += TreeGroupChanged;
		}
		#endregion

		#region Protected Override Properties: Table (1)
		/// <summary>
		/// Returns the table associated with this meta-data list.
		/// </summary>
		/// <remarks>
		/// This returns a cast of the DBTable associated with this class. TrustedBlocks internally
		/// need to extend the DBQuery inside this kind of list data, (specifically all the data
		/// classes MetaDataListt&lt;T>, and MetaDataEntry) so we cast the table to give
		/// external users the publicly supported Table object, and TrustedBlocks continues to 
		/// use the internal DBTable object.
		/// </remarks>
		[NotNull]
		protected override Table Table {
			// The table is created on first use and then reused for the life of the list.
			get { return _table ?? (_table = new DBTable(_connection, TABLE_NAME)); }
		}
		#endregion

		#region Public Methods: Contains (2)
		/// <summary>
		/// Determines whether the group name exists. This compares it as a case insensitive check.
		/// </summary>
		/// <param name="groupName">The group name of the group.</param>
		/// <returns>True if the group name exists in the list, otherwise false.</returns>
		public bool Contains(string groupName) {
			// Whether the match ignores case depends on the NAME index of the base list, not on
			// this method.
			return this[groupName] != null;
		}

		/// <summary>
		/// Determines whether the ExplorerGroup ID exists.
		/// </summary>
		/// <param name="ID">The id of the ExplorerGroup.</param>
		/// <returns>True if the group name exists, otherwise false.</returns>
		public bool Contains(long ID) {
			return this[ID] != null;
		}
		#endregion

		#region Public Indexers: this (3)
		/// <summary>
		/// Returns the group with the given index, returning null if there is no entry with this
		/// index (this is an O(1) operation because the indexes are automatically created in
		/// the list of ExplorerGroups and cached, they are accessed through dictionary indexes)
		/// </summary>
		/// <param name="index">The index of the group by index</param>
		/// <returns>The group with the given index, or null if one does not exist</returns>
		public TreeGroup this[int index] {
			get {
				TreeGroup explorerGroup;
				TryGetItemByIndex(index, out explorerGroup);
				return explorerGroup;
			}
		}

		/// <summary>
		/// Returns the group with the given ID, returning null if there is no entry with this
		/// ID (this is an O(1) operation because the indexes are automatically created in
		/// the list of ExplorerGroups and cached, they are accessed through dictionary indexes)
		/// </summary>
		/// <param name="id">The ID of the group to retrieve</param>
		/// <returns>The group with the given ID, or null if one does not exist</returns>
		public TreeGroup this[long id] {
			get {
				TreeGroup explorerGroup;
				TryGetWithIndex("ID", id, out explorerGroup);
				return explorerGroup;
			}
		}

		/// <summary>
		/// Returns the group with the given name, returning null if there is no entry with this
		/// name (this is an O(1) operation because the indexes are automatically created in
		/// the list of ExplorerGroups and cached, they are accessed through dictionary indexes)
		/// </summary>
		/// <param name="groupName">The group name of the group to retrieve</param>
		/// <returns>The group with the given group name, or null if one does not exist</returns>
		public TreeGroup this[string groupName] {
			get {
				TreeGroup explorerGroup;
				TryGetWithIndex("NAME", groupName, out explorerGroup);
				return explorerGroup;
			}
		}
		#endregion

		#region Public Methods: Sort (1)
		/// <summary>
		/// Resorts the list by comparing the groups with each other.
		/// </summary>
		public void Sort() {
			SortEntries((x, y) =>  x.CompareTo(y));
		}
		#endregion

		#region Private Methods: TreeGroupChanged (1)
		/// <summary>
		/// Resorts the list when the sort key value of one of the entries is changed.
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">A MetaDataListEventArgs with data about the event</param>
		private void TreeGroupChanged(object sender, MetaTableEventArgs e) {
			// Resort the list, because the key property might have changed recently..
			Sort();
		}
		#endregion

		#region Event ItemsUpdated
		/// <summary>
		/// Gets triggered when the subsribed items are updated.
		/// </summary>
		public event GroupEventHandler ItemsUpdated;

		/// <summary>
		/// Triggers the ItemsUpdated event when 
		/// - an item was added or removed, 
		/// - a definition got activated/deactivated
		/// - node types get added or removed
		/// 
		/// Will only be called, if the "ExplorerGroup" is active.
		/// </summary>
		/// <param name="e">The GroupEventArgs.</param>
		public virtual void OnItemsUpdated(GroupEventArgs e) {
			if (ItemsUpdated != null) ItemsUpdated(this, e);
		}
		#endregion
	}
	#endregion

	#region TreeGroupUserGroups
	/// <summary>
	/// Represents a list of UserGroups for an explorer group.
	/// </summary>
	public class TreeGroupUserGroups : IEnumerable {
		#region Constants: TABLE_NAME (1)
		// Constant ensures that we all uses the same table name
		private const string TABLE_NAME = "TB_EXPLORER_GROUP_UG_RESTR";
		#endregion

		#region Private Structs: TreeGroupUserGroup (1)
		///<summary>
		/// Stuct holding a combined treeGroupId and userGroupId.
		/// </summary>
		private struct TreeGroupUserGroup {
			public readonly long TreeGroupId;
			public readonly Guid UserGroupId;

			public TreeGroupUserGroup(long treeGroupId, Guid userGroupId) {
				TreeGroupId = treeGroupId;
				UserGroupId = userGroupId;
			}
		}
		#endregion

		#region Private Members
		private readonly ArrayList _userGroups;
		private readonly TreeGroup _treeGroup;
		#endregion

		#region Construction
		/// <summary>
		/// Creates a new instance of this class immediately running a query to load 
		/// all current entries in the table
		/// </summary>
		/// <param name="treeGroup">The treegroup for this TreeGroupUserGroup List</param>
		internal TreeGroupUserGroups(TreeGroup treeGroup) {
			_treeGroup = treeGroup;
			_userGroups = new ArrayList();
			Table = new DBTable(_treeGroup.Connection, TABLE_NAME);
		}
		#endregion
	
		#region Public Methods: Load (1)
		public void Load() {
			_userGroups.Clear();

			// Add all user groups of the current connection.
			foreach (UserGroup userGroup in _treeGroup.Connection.TBSysConnection.UserGroups) {
				_userGroups.Add(userGroup.ID);
			}

			// Remove the user groups, which are limit the tree group.
			foreach (Row row in Table.GetRows("EXPLORER_GROUP_ID=" + _treeGroup.ID)) {
				Guid userGroupId = row.Attributes["USERGROUP_ID"].ValueGuid;
				if (_userGroups.Contains(userGroupId)) {
					_userGroups.Remove(userGroupId);
				}
			}
		}
		#endregion

		#region Public Methods: Contains (2)
		/// <summary>
		/// Determines, if a user group is limiting the tree group.
		/// </summary>
		/// <param name="userGroup">The user group to check.</param>
		/// <returns>True, if the user group is limiting the tree group, else false.</returns>
		/// <exception cref="ArgumentNullException">If the passed user group is null.</exception>
		public bool Contains(UserGroup userGroup) {
			if (userGroup == null) {
				throw new ArgumentNullException("userGroup");
			}
			return Contains(userGroup.ID);
		}

		/// <summary>
		/// Determines, if a user group is limiting the tree group.
		/// </summary>
		/// <param name="userGroupId">The user group id to check.</param>
		/// <returns>True, if the user group is limiting the tree group, else false.</returns>
		public bool Contains(Guid userGroupId) {
			return _userGroups.Contains(userGroupId);
		}
		#endregion

		#region Public Methods: Add (2)
		/// <summary>
		/// Adds a user group to the limits of the tree group.
		/// </summary>
		/// <param name="userGroup">The user group to add.</param>
		/// <exception cref="ArgumentNullException">If the passed user group is null.</exception>
		public void Add(UserGroup userGroup) {
			if (userGroup == null) {
				throw new ArgumentNullException("userGroup");
			}
			Add(userGroup.ID);
		}

		/// <summary>
		/// Adds a user group to the limits of the tree group.
		/// </summary>
		/// <param name="userGroupId">The user group id to add.</param>
		public void Add(Guid userGroupId) {
			if (!_userGroups.Contains(userGroupId)) {
				// The list holds the groups without a restriction row, so adding a group deletes
				// its restriction row before the id goes into the list. Table and list change
				// together, and an id already in the list is ignored.
				Table.DeleteRow("EXPLORER_GROUP_ID=" + _treeGroup.ID + " and USERGROUP_ID='" + userGroupId + "'");
				_userGroups.Add(userGroupId);
			}
		}
		#endregion

		#region Public Methods: Remove (2)
		/// <summary>
		/// Removes a user group from the limits of tree group.
		/// </summary>
		/// <param name="userGroup">The user group to remove.</param>
		/// <exception cref="ArgumentNullException">If the passed user group is null.</exception>
		public void Remove(UserGroup userGroup) {
			if (userGroup == null) {
				throw new ArgumentNullException("userGroup");
			}
			Remove(userGroup.ID);
		}

		/// <summary>
		/// Removes a user group from the limits of tree group.
		/// </summary>
		/// <param name="userGroupId">The user group id to remove.</param>
		public void Remove(Guid userGroupId) {
			// Removing a group writes a restriction row for it, which is the reverse of Add.
			// Nothing happens when the id is not in the list, so no second row is written for a
			// group that is already excluded.
			if (_userGroups.Contains(userGroupId)) {
				Row row = Table.CreateRow();

				// Row ids come from the connection's id generator for this table and column, not
				// from the database.
				row.Attributes["ID"].Value = Table.Connection.GetNextID(TABLE_NAME, "ID");
				row.Attributes["EXPLORER_GROUP_ID"].Value = _treeGroup.ID;
				row.Attributes["USERGROUP_ID"].Value = userGroupId;

				Table.InsertRow(ref row);

				_userGroups.Remove(userGroupId);
			}
		}
		#endregion

		#region IEnumerable Members
		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>An Enumerator which can be used to iterate through the collection.</returns>
		public IEnumerator GetEnumerator() {
			return _userGroups.GetEnumerator();
		}
		#endregion

		#region Public Properties: Table (1)
		public DBTable Table { get; private set; }
		#endregion
	}
	#endregion

	#region TreeGroupView
	/// <summary>
	/// A class that encapsulates the data that goes into the TB_EXPLORER_GROUP_VIEW and 
	/// provides a means to construct and update data in that table.
	/// </summary>
	[DebuggerDisplay("ID = {ID}")]
    [Field("ID", typeof(Guid), IndexIsUnique = true, IsReadOnly = true)]
    [Field("EXPLORER_GROUP_ID", typeof(Int64), HasIndex = true, IsReadOnly = true)]
    [Field("SELECTED", typeof(Boolean))]
    [Field("USER_ID", typeof(Guid))]
	public class TreeGroupView : MetaDataEntry {
		#region Constants Members
		public const string ATTR_ID = "ID";
		public const string ATTR_EXPLORER_GROUP_ID = "EXPLORER_GROUP_ID";
		public const string ATTR_SELECTED = "SELECTED";
		public const string ATTR_USER_ID = "USER_ID";
		#endregion

		#region Private Members
		private readonly TBConnection connection;
		#endregion

		#region Construction
		/// <summary>
		/// Creates a new instance of this class for a new TreeGroupView 
		/// 
		/// This method is internal because it should ONLY be called from a TreeGroupListView, 
		/// this ensures consistency.
		/// </summary>
		/// <param name="connection">The correct connection for this object</param>
		/// <exception cref="ArgumentNullException"> if the given connection or table row is null
		/// </exception>
		internal TreeGroupView([NotNull] TBConnection connection) {
			if (connection == null) {
				throw new ArgumentNullException("connection");
			}

			this.connection = connection;
		}

		/// <summary>
		/// Constructs a new TreeGroupView setting a group explorer ID on the 
		/// created TreeGroupView.
		/// </summary>
		[PublicAPI]
		public TreeGroupView([NotNull] TBConnection connection, long explorerGroupId) 
			: this(connection, explorerGroupId, false, Guid.Empty) {
		}


		/// <summary>
		/// Constructs a new TreeGroupView setting all of the constructor properties on the 
		/// created TreeGroupView.
		/// </summary>
		[PublicAPI]
		public TreeGroupView([NotNull] TBConnection connection, long explorerGroupId, bool selected, Guid userId) {
			if (connection == null) {
				throw new ArgumentNullException("connection");
			}

			this.connection = connection;
			// ExplorerGroupId is read-only, so it can only be given here, through
			// SetReadOnlyValue.
			SetReadOnlyValue(ATTR_EXPLORER_GROUP_ID, explorerGroupId);
			Selected  = selected;
			UserId = userId;
		}
		#endregion

		#region Properties: ID (1)
		/// <summary>
		/// Read-only ID of the TreeGroupView.
		/// </summary>
		[PublicAPI]
		public Guid ID { get { return GetValueType(ATTR_ID, Guid.Empty); } }
		#endregion

		#region Public Properties: ExplorerGroupId (1)
		/// <summary>
		/// The explorer group Id this object references.
		/// </summary>
		/// <value>The explorer group Id.</value>
		[PublicAPI, AttributeValidationRule("TB_EXPLORER_GROUP_VIEW", "EXPLORER_GROUP_ID")]
		public long ExplorerGroupId { get { return GetValueType(ATTR_EXPLORER_GROUP_ID, -1L); } }
		#endregion

		#region Public Properties: Selected (1)
		/// <summary>
		/// Determines if the explorer view is selected or not.
		/// </summary>
		/// <value>True if the explorer view is Selected, false otherwise. </value>
		[PublicAPI, AttributeValidationRule("TB_EXPLORER_GROUP_VIEW", "SELECTED")]
		public bool Selected {
			get {
				return GetValueType(ATTR_SELECTED, false);
			}
			set {
				this[ATTR_SELECTED] = value;
			}
		}
		#endregion

		#region Public Properties: UserId (1)
		/// <summary>
		/// The user id this object references.
		/// </summary>
		/// <value>The user Id.</value>
		[PublicAPI, AttributeValidationRule("TB_EXPLORER_GROUP_VIEW", "USER_ID")]
		public Guid UserId { 
			get {
				return GetValueType(ATTR_USER_ID, Guid.Empty);
			}
			set {
				// An empty Guid is stored as NULL, which marks the view as shared. IsPrivate and
				// the filters in TreeGroupViewList rely on this.
				if (value.Equals(Guid.Empty)) {
					this[ATTR_USER_ID] = null;
				} else {
					this[ATTR_USER_ID] = value;
				}
			}
		}
		#endregion

		#region Public Properties: ExplorerGroup (1)
		/// <summary>
		/// The user selected explorer group (lazily loaded).
		/// </summary>
		[PublicAPI]
		public TreeGroup ExplorerGroup {
			get {
				// The group is looked up on every read. The result is null when the id no longer
				// names a group.
				return connection.TreeExplorer.Groups[ExplorerGroupId];
			}
		}
		#endregion

		#region Public Properties: IsPrivate (1)
		/// <summary>
		/// Determines if this TreeGroupView is private or not.
		/// </summary>
		[PublicAPI]
		public bool IsPrivate {
			get {
				return !UserId.Equals(Guid.Empty);
			}
		}
		#endregion
	}
	#endregion

	#region TreeGroupViewList
	/// <summary>
	/// Represents a list of treegroup views for the explorer.
	/// <remarks>
	/// The list will always sort these TreeGroupViews by the ExplorerGroupId property.
	/// </remarks>
	/// </summary>
	public class TreeGroupViewList : MetaDataList<TreeGroupView> {
		#region Constants Members
		/// <summary>
		/// Constant ensures that we all uses the same table name
		/// </summary>
		public const string TABLE_NAME = "TB_EXPLORER_GROUP_VIEW";
		#endregion

		#region Private Members
		private readonly TBConnection connection;

		/// <summary>
		/// Cached reference to the table. We don't need to see this outside TrustedBlocks, so for
		/// all internal clients we cast it to a DBTable to have access to the methods that we use
		/// a lot in Trusted Blocks. Internal users should prefer this over using the publicly supported
		/// Base.Table which would require that they cast it all the time anyways.
		/// </summary>
		private DBTable table;
		#endregion

		#region Events: ExplorerGroupChanged (1)
		/// <summary>
		/// Fired whenever the current user selected group changes.
		/// </summary>
		public event EventHandler<TreeGroupViewEventArgs> ExplorerGroupChanged;

		/// <summary>
		/// Method called whenever the active explorer group changes.
		/// </summary>
		/// <param name="e">Information about the change</param>
		protected virtual void OnExplorerGroupChanged(TreeGroupViewEventArgs e) {
			if (ExplorerGroupChanged != null) {
				ExplorerGroupChanged(this, e);
			}
		}
		#endregion

		public TreeGroupViewList(TBConnection connection) : base(() => new TreeGroupView(connection)) {
			if (connection == null) {
				throw new ArgumentNullException("connection");
			}

			this.connection = connection;
		}

		#region Protected Override Properties: Table (1)
		/// <summary>
		/// Returns the table associated with this meta-data list.
		/// </summary>
		/// <remarks>
		/// This returns a cast of the DBTable associated with this class. TrustedBlocks internally
		/// need to extend the DBQuery inside this kind of list data, (specifically all the data
		/// classes MetaDataListt&lt;T>, and MetaDataEntry) so we cast the table to give
		/// external users the publicly supported Table object, and TrustedBlocks continues to 
		/// use the internal DBTable object.
		/// </remarks>
		protected override Table Table {
			get { return table ?? (table = new DBTable(connection, TABLE_NAME)); }
		}
		#endregion

		public TreeGroup SelectedExplorerGroup {
			get {
				return GetSelectedExplorerGroup(true);
			}
			set {
				SetSelectedExplorerGroup(value, true);
			}
		}

		public IList<FeatureClass> VisibleFeatureClasses {
			get {
				var tg = GetSelectedExplorerGroup(true);
				if(tg != null) {
					return tg.VisibleFeatureClasses;
				}
				// Without a selected group, every feature class of the connection is visible. The
				// list is a new copy, so changing it does not change the connection.
				return  new List<FeatureClass>(connection.FeatureClasses);
			}
		}

		/// <summary>
		/// Data selector for getting only those treeGroupViews which are private. 
		/// Also it will only return private explorer groups which are not null, 
		/// and its just for the logged in user
		/// </summary>
		/// <returns> IEnumerable data selector only containing relevant explorer groups </returns>
		public IEnumerable<TreeGroupView> GetPrivateExplorerGroups() {
			// Without a selected user there is no private view to prefer, so only the shared views
			// are returned.
			if(connection.TBSysConnection.SelectedUser == null) {
				return GetNonPrivateExplorerGroups();
			}

			Guid currentSelectedUserId = connection.TBSysConnection.SelectedUser.ID;
			
			// We use a hashmap to ensure that we have only once entry per explorerGroup in our 
			// results. We need the hashmap; in case that more than one entry is returned for 
			// the same group.
			var explorerGroupIds = new HashMap<long, TreeGroupView>();
			// Each explorer group keeps at most one view. A view of the selected user replaces any
			// shared view for the same group, and a shared view (empty UserId) is only taken when
			// the group has no entry yet. For example, a shared view of group 5 followed by a user
			// view of group 5 keeps the user view, and the same holds in the reverse order. Views
			// of other users are dropped, and so are views whose group no longer exists.
			foreach (var tg in this) {
				if (tg.ExplorerGroup != null) {
					if (tg.UserId == currentSelectedUserId) {
						explorerGroupIds.Remove(tg.ExplorerGroupId);
						explorerGroupIds.Add(tg.ExplorerGroupId, tg);
					} else if (tg.UserId == Guid.Empty && (!explorerGroupIds.ContainsKey(tg.ExplorerGroupId))) {
						explorerGroupIds.Add(tg.ExplorerGroupId,tg);
					}
				}
			}

			return explorerGroupIds.Values;
		}

		/// <summary>
		/// Returns all the explorer groups, which are not user relevant and are not null.
		/// </summary>
		/// <returns>IEnumerable of the wanted TreeGroupViews</returns>
		public IEnumerable<TreeGroupView> GetNonPrivateExplorerGroups() {
			foreach (TreeGroupView tg in this) {
				if (tg.UserId == Guid.Empty && tg.ExplorerGroup != null) {
					yield return tg;
				}
			}
		}
		
		/// <summary>
		/// Returns the explorer group with the "Selected" property defined as "true".
		/// If no explorer group is selected or none found, null is returned.
		/// </summary>
		/// <param name="userRelevant"> Determines, what kind of treeGroupView should be searched. </param>
		/// <returns>Returns the selected explorer group. </returns>
		[CanBeNull]
		public TreeGroup GetSelectedExplorerGroup(bool userRelevant) {
			TreeGroup explorerGroup = null;
			IEnumerable<TreeGroupView> tgViews = userRelevant ? GetPrivateExplorerGroups() : GetNonPrivateExplorerGroups();

			foreach (TreeGroupView tg in tgViews) {
				if (tg.Selected) {
					explorerGroup = tg.ExplorerGroup;
					break;
				}
			}

			return explorerGroup;
		}

		/// <summary>
		/// Sets a explorer group as selected. If it is user relevant, all other user relevant views
		/// are set as unselected and if the explorer group doesn't exist, it is created for the
		/// current user. If passed explorer group is null, all other user relevant treeGroupViews 
		/// are deleted or, if it is not user relevant, no view is selected. After the selected
		/// explorer group is changed, the explorerGroupChanged event is triggered.
		/// </summary>
		/// <param name="explorerGroup"> explorerGroup to select or null if nothing should be selected. </param>
		/// <param name="userRelevant"> True, if the explorer group should be user relevant. </param>
		public void SetSelectedExplorerGroup([CanBeNull] TreeGroup explorerGroup, bool userRelevant) {
			// A null group becomes -1, which the loop below never matches as an explorer group id.
			long explorerGroupId = explorerGroup == null ? -1 : explorerGroup.ID;
			if (userRelevant) {
				// Delete all user relevant TreeGroupViews and unselect currently selected explorer group.
				foreach (TreeGroupView tg in GetPrivateExplorerGroups().ToList()) {
					if (tg.IsPrivate) {
						tg.Remove();
					}
				}

				// Compare selected explorer group with the user relevant selected group.
				// If they are the same or they both are null, don't change it.
				TreeGroup currentSelectedGroup = GetSelectedExplorerGroup(userRelevant);
				// When the requested group is already the effective selection, nothing is written
				// and no event is raised. When both are null, the event is still raised, with a
				// null view.
				if (currentSelectedGroup != null && explorerGroup != null) {
					if (explorerGroup.ID.Equals(currentSelectedGroup.ID)) {
						return;
					}    
				} else if (currentSelectedGroup == null && explorerGroup == null) {
					TreeGroupViewEventArgs z = new TreeGroupViewEventArgs(null);
					OnExplorerGroupChanged(z);
					return;
				}

				// Unselect currently selected explorer group (replace with a user relevant treeGroupView)
				if (currentSelectedGroup != null) {
					// An unselected private view for the group that is selected in the shared
					// views hides that shared selection for this user only. Because
					// GetPrivateExplorerGroups prefers the user's view, the shared row stays
					// selected for everyone else. This line needs a selected user.
					Add(new TreeGroupView(connection, currentSelectedGroup.ID, false, connection.TBSysConnection.SelectedUser.ID));
				}

				// Check, if there is already a treeGroupView for the current user and the explorer group.
				// If yes, set it to selected, else create a new one.
				if (explorerGroup != null) {
					TreeGroupView tgFound = null;

					// A private view for the target group can only exist here if the line above
					// just added it. In that case it is switched to selected and saved instead of
					// adding a second view.
					foreach (TreeGroupView tg in GetPrivateExplorerGroups()) {
						if (tg.ExplorerGroupId == explorerGroupId) {
							if (tg.UserId.Equals(connection.TBSysConnection.SelectedUser.ID)) {
								tgFound = tg;
								tgFound.Selected = true;
								tgFound.Update();
								break;
							}
						}
					}

					// When no private view matched, a new selected view is created for the current
					// user and the group.
					if (tgFound == null) {
						tgFound = new TreeGroupView(connection, explorerGroup.ID, true,
							connection.TBSysConnection.SelectedUser.ID);
						Add(tgFound);
					}

					TreeGroupViewEventArgs e = new TreeGroupViewEventArgs(tgFound);
					OnExplorerGroupChanged(e);
				}
				// Explorer group should not be user relevant.
			} else {
				// In the shared case every selected view except the target is deselected and
				// saved, and the target is selected if it was not already. The event fires only
				// when the target changes from unselected to selected, so passing null, or a group
				// that is already selected, raises no event.
				foreach (TreeGroupView tg in GetNonPrivateExplorerGroups()) {
					if (tg.Selected) {
						if (explorerGroup != null) {
							if (explorerGroup.ID.Equals(tg.ExplorerGroupId)) {
								continue;
							}
						}
						tg.Selected = false;
						tg.Update();

						// New selected explorer group found.
					} else if (explorerGroup != null) {
						if (explorerGroup.ID.Equals(tg.ExplorerGroupId)) {
							tg.Selected = true;
							tg.Update();

							TreeGroupViewEventArgs e = new TreeGroupViewEventArgs(tg);
							OnExplorerGroupChanged(e);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets all tree group views with the given explorer group id.
		/// </summary>
		/// <param name="explorerGroupId">The explorer group id from which tree group views
		/// should be returned.</param>
		/// <returns>All tree group views of the given explorer group id.</returns>
		public ICollection<TreeGroupView> this[long explorerGroupId] {
			get {
				// Get all entries with the given index.
				ICollection<TreeGroupView> treeGroupViews = null;

				// When no view exists for the id, a new empty list is returned instead of null.
				// Adding to that list does not change this collection.
				if (!TryGetWithIndex("EXPLORER_GROUP_ID", explorerGroupId, out treeGroupViews)) {
					treeGroupViews = new List<TreeGroupView>();
				}

				return treeGroupViews;
			}
		}
	}

	/// <summary>
	/// Represents one event about an explorer group.
	/// </summary>
	public class TreeGroupViewEventArgs : EventArgs {
		#region Members
			private readonly TreeGroupView treeGroupView;
		#endregion

		public TreeGroupViewEventArgs([CanBeNull] TreeGroupView treeGroupView) {
			this.treeGroupView = treeGroupView;
		}

		/// <summary>
		/// Returns the selected tree group view. Can be null.
		/// </summary>
		[CanBeNull] public TreeGroupView TreeGroupView {
			get {
				return treeGroupView;
			}
		}
	}
	#endregion

	#region TreeItem
	/// <summary>
	/// Summary description for TreeItem.
	/// </summary>
	public class TreeItem {
		#region Constants Members
		public const long FC_NODE_TYPE = 1;
		public const long FC_WITH_GEOM_NODE_TYPE = 2;
		#endregion
		#region Fields
		private TreeExplorer		_explorer;
		private TreeNodeTypes		_nodeTypes;
		private bool				_hasDummyChildren;

		private TreeNodeType		_nodeTypeForFCs;
		private TreeNodeType		_nodeTypeForGeomFCs;

		private ArrayList			_values;
		//calculating of object key for tree control :
		//always use the definition of the category if it's initiated
		//else use the other way to calculate object key
		private long				_id;
		private object				_key;
		private string				_name;
		private string				_caption;
		private long				_groupDefID;
		private long				_categoryID;
		private long				_stmtID;

		//this property is used, to store the definition ID of a tree item, where no
		//group definition have been not added, and also for QueryEvalleateType items
		private long				_definitionID;

		private string				_nodeTypesAsString;
		private Guid				_userID;
		private string _whereClause = "";
		#endregion
		internal TreeItem(TreeExplorer explorer, long id, Guid userID) : this(explorer, null, id, userID) {}
		
		public TreeItem(TreeExplorer explorer, object key) : this(explorer, key, -1, Guid.Empty) {}

		public TreeItem(TreeExplorer explorer, object key, long id, Guid userID) {
			_explorer	= explorer;
			ID			= id;
			Key			= key;
			UserID		= userID;
			_values		= new ArrayList();
		}

		public long ID {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		[AttributeValidationRule("TB_EXPLORER_ITEM", "KEY")]
		public object Key	{ 
			get {
				return _key;
			}
			set {
				_key = value;
			}
		}

		[AttributeValidationRule("TB_EXPLORER_ITEM", "NAME")]
		public string Name {
			get {
				return _name;
			}
			set {
				_name = value;
			}
		}

		[AttributeValidationRule("TB_EXPLORER_ITEM", "CAPTION")]
		public string Caption {
			get {
				return _caption;
			}
			set {
				_caption = value;
			}
		}

		[AttributeValidationRule("TB_EXPLORER_ITEM", "STMT_ID")]
		public long StatementID {
			get {
				return _stmtID;
			}
			set {
				_stmtID = value;
			}
		}

		[AttributeValidationRule("TB_EXPLORER_ITEM", "CATEGORY_ID")]
		public long CategoryID {
			get {
				return _categoryID;
			}
			set {
				_categoryID = value;
			}
		}

		[AttributeValidationRule("TB_EXPLORER_ITEM", "GROUP_DEF_ID")]
		public long GroupDefID {
			get {
				return _groupDefID;
			}
			set {
				_groupDefID = value;
			}
		}

		public long DefinitionID {
			get {
				return _definitionID;
			}
			set {
				_definitionID = value;
			}
		}

		[AttributeValidationRule("TB_EXPLORER_ITEM", "USER_ID")]
		public Guid UserID {
			get {
				return _userID;
			}
			set {
				_userID = value;
			}
		}

		[AttributeValidationRule("TB_EXPLORER_ITEM", "WHERECLAUSE")]
		public string WhereClause {
			get {
				return  _whereClause;
			}
			set {
				_whereClause = value;
			}
		}

		public TreeNodeTypes NodeTypes {
			get {
				if(_nodeTypes == null) {
					_nodeTypes = new TreeNodeTypes(_explorer);
				}

				return _nodeTypes;
			}
		}

		[AttributeValidationRule("TB_EXPLORER_ITEM", "NODETYPES")]
		public string NodeTypesAsString {
			get {
				// The string is rebuilt from the current node types on every read.
				SetNodeTypes();
				return _nodeTypesAsString;
			}
			set {
				char splitChar				= '|';

				if(!string.IsNullOrEmpty(value)) {
					if(value.IndexOf(splitChar) != -1) {
						// The stored form is IDs each followed by '|', for example "1|2|". The
						// trailing '|' is trimmed so that Split yields no empty last entry. Ids
						// that are not known node types are skipped without an error, and a value
						// that is not numeric makes Convert.ToInt64 throw.
						string[] arrTypes	= value.TrimEnd(splitChar).Split(splitChar);
						foreach(string strID in arrTypes) {
							if(_explorer.NodeTypes.Contains(Convert.ToInt64(strID))) {
								// AddSimple adds to the node types already present. Setting the
								// string twice can therefore collect the types from both values.
								NodeTypes.AddSimple(_explorer.NodeTypes[Convert.ToInt64(strID)]);
							}
						}
					} else {
						// A value without '|' is looked up as a node type name, and an unknown
						// name throws CorruptDataException. A single id is still written as "1|",
						// so it takes the branch above.
						TreeNodeType serverNodeType	= _explorer.NodeTypes[value];

						if(serverNodeType == null) {
							throw new CorruptDataException(value, "Name", "TB_EXPLORER_NODE_TYPE");
						}

						NodeTypes.AddSimple(serverNodeType);
					}
				}
			}
		}

		public string[] NodeTypesAsStringArray {
			get {
				ArrayList names		= new ArrayList(NodeTypes.Count);
				foreach(TreeNodeType nodeType in NodeTypes) {
					names.Add(nodeType.Name);
				}
				return (string[])names.ToArray(typeof(string));
			}
		}

		public TreeStatement Statement {
			get {
				return _explorer.Statements[StatementID];
			}
		}

		public TreeCategory Category {
			get {
				return _explorer.Categories[CategoryID];
			}
		}

		public TreeGroupDef GroupDef {
			get {
				return _explorer.GroupDefs[GroupDefID];
			}
		}

		public bool HasDummyChildren {
			get {
				return _hasDummyChildren;
			}
			set {
				_hasDummyChildren	= value;
			}
		}
		
		public bool IsFeatureClass {
			get {
				// Only node type 1 counts as a feature class here. Type 2, feature classes with
				// geometry, is not checked.
				return NodeTypes.Contains(NodeTypeForFCs);
			}
		}

		public TreeNodeType NodeTypeForFCs {
			get {
				if(_nodeTypeForFCs == null) {
					_nodeTypeForFCs = _explorer.NodeTypes[FC_NODE_TYPE];
				}

				return _nodeTypeForFCs;
			}
		}

		public TreeNodeType NodeTypeForGeomFCs {
			get {
				if(_nodeTypeForGeomFCs == null) {
					_nodeTypeForGeomFCs = _explorer.NodeTypes[FC_WITH_GEOM_NODE_TYPE];
				}

				return			_nodeTypeForGeomFCs;
			}
		}

		public FeatureClass FeatureClass {
			get {
				if(IsFeatureClass) {
					// This returns null for items that are not feature classes, and for ids that
					// have no class in the connection.
					return			_explorer.Connection.FeatureClasses[FeatureClassID];
				}

				return null;
			}
		}

		public long FeatureClassID {
			get {
				// Key holds the feature class id, for example "42" gives 42. When the item is not
				// a feature class or has no key, the result is -1, and a non-numeric key makes
				// Convert.ToInt64 throw.
				if(IsFeatureClass && Key != null) {
					return Convert.ToInt64(Key);
				}

				return -1;
			}
		}

		public ArrayList Values {
			get {
				return _values;
			}
		}

		public string Icon {
			get;
			set;
		}

		public bool IsCategoryItem {
			get {
				// The public two-argument constructor passes -1 as the ID, and loaded items carry
				// their row ID, so -1 is what marks an item as a category item.
				return ID == -1;
			}
		}

		/// <summary>
		/// TreeItems uses this value as its dictionary key. If Key, Name, StatementID, CategoryID
		/// or the definition change after an item is stored, later lookups and Remove compute a
		/// different key than the one it was stored under. The definition comes from the group
		/// definition when that exists, and from DefinitionID otherwise.
		/// </summary>
		public override int GetHashCode() {
			//calculating of hash code :
			//always use the definition of the category
			//if it's initiated, else use the other way
			//to calculate object key
			if(GroupDef != null) {
				return GetHashCode(GroupDef.DefinitionID, StatementID, CategoryID, Key, Name);
			}

			return GetHashCode(_definitionID, StatementID, CategoryID, Key, Name);
		}

		/// <summary>
		/// The hash text is the decimal numbers followed by the key and the lowercased name, with
		/// no separator between the parts. For example, definition 1, statement 23, category 4 and
		/// definition 12, statement 3, category 4 both start with "1234". Lowercasing makes the
		/// name part ignore case.
		/// </summary>
		internal static int GetHashCode(long definitionID, long statementID, long categoryID, object key, string name) {
			StringBuilder hashCode		= new StringBuilder();
			hashCode.Append(definitionID);
			hashCode.Append(statementID);
			hashCode.Append(categoryID);

			if(key != null) {
				hashCode.Append(key);
			}

			if(name != null) {
				hashCode.Append(name.ToLower());
			}

			return hashCode.ToString().GetHashCode();
		}

		/// <summary>
		/// This writes each id followed by '|'. For example, types 1 and 2 give "1|2|", and no
		/// types give an empty string, which the setter ignores.
		/// </summary>
		internal void SetNodeTypes() {
			StringBuilder nodeTypes			= new StringBuilder();
			foreach(TreeNodeType nodeType in NodeTypes) {
				nodeTypes.Append(nodeType.ID);
				nodeTypes.Append("|");
			}

			_nodeTypesAsString				= nodeTypes.ToString();
		}

		public static string GetCaption(string caption, string whereClause) {
			StringBuilder sb		= new StringBuilder(caption);
			if(whereClause != null && whereClause.Length > 0) {
				sb.Append(" (");
				sb.Append(whereClause);
				sb.Append(")");
			}

			return sb.ToString();
		}
	}
	#endregion
	#region TreeItems
	/// <summary>
	/// Represents a series of TreeItem objects
	/// </summary>
	public class TreeItems : IEnumerable, ICollection {
		#region Constants Members
		public const string TABLE_NAME		= "TB_EXPLORER_ITEM";
		#endregion
		#region Fields
		private TreeExplorer				_explorer;
		private TBConnection				_connection;
		private TreeGroupDef				_groupDef;

		private TreeNodeType			_nodeTypeForFCs;
		
		private DBTable						_table;		
		private Hashtable					_items;
		private bool						_userRelevant;
		#endregion

		internal TreeItems(TreeExplorer explorer) : this(explorer, null, false) {}
		
		public TreeItems(TreeExplorer explorer, TreeGroupDef groupDef, bool userRelevant) {
			_items							= new Hashtable();
			_explorer						= explorer;
			_connection						= _explorer.Connection;
			_groupDef						= groupDef;
			_userRelevant					= userRelevant;
			_table							= new DBTable(_connection, TABLE_NAME);
			// The feature class node type is read once when the list is built. Node types changed
			// later are not seen through this field.
			_nodeTypeForFCs					= _explorer.NodeTypes[TreeItem.FC_NODE_TYPE];
		}

		public void LoadItems() {
			_items.Clear();

			if(_groupDef != null) {
				List<DataParameter> parameters	= new List<DataParameter>(2);
				// There are two passes. Pass 1 loads the selected user's rows, and only when the
				// list is user relevant and a user is selected. Pass 2 loads the rows with no
				// user, but it is skipped when the list is user relevant and pass 1 found items.
				// Any user row therefore replaces the whole global set instead of being merged
				// with it.
				for(int i = 1; i <= 2; i++) {
					parameters.Clear();
					string whereClause			= "GROUP_DEF_ID=:groupDefId";
					parameters.Add(new DataParameter("groupDefId", DbDataType.Int64, _groupDef.ID, ParameterDirection.Input));
					if(i == 1) {
						// First iteration load items, which are relevant for the logged in user.
						if((! _userRelevant) || _explorer.SelectedUser == null) {
							continue;
						}

						whereClause			+= " AND USER_ID=:selectedUserId";
						// The user id is passed as a String parameter, which matches Insert
						// storing the Guid as text.
						parameters.Add(new DataParameter("selectedUserId", DbDataType.String, _explorer.SelectedUser.ID, ParameterDirection.Input));
					} else if(i == 2) {
						// Load items, which are globally relevant.
						if((_userRelevant) && _items.Count > 0) {
							continue;
						}
						whereClause				+= " AND USER_ID IS NULL";
					}

					// Add the items to the item-list.
					foreach(Row row in _table.GetRows(whereClause, parameters, "ID")) {
						Guid userID				= Guid.Empty;
						if(! row.Attributes.IsDBNull("USER_ID")) {
							userID				= row.Attributes["USER_ID"].ValueGuid;
						}
						TreeItem item			= new TreeItem(_explorer, row.Attributes["ID"].ValueLong, userID);

						if(! row.Attributes.IsDBNull("Key")) {
							item.Key			= row.Attributes["Key"].ValueString;
						}

						if(! row.Attributes.IsDBNull("Name")) {
							item.Name			= row.Attributes["Name"].ValueString;
						}

						if(! row.Attributes.IsDBNull("Caption")) {
							item.Caption		= row.Attributes["Caption"].ValueString;
						}

						if(! row.Attributes.IsDBNull("NodeTypes")) {
							item.NodeTypesAsString = row.Attributes["NodeTypes"].ValueString;
						}

						if(! row.Attributes.IsDBNull("Category_ID")) {
							item.CategoryID		= row.Attributes["Category_ID"].ValueLong;
						}

						if(! row.Attributes.IsDBNull("Group_Def_ID")) {
							item.GroupDefID		= row.Attributes["Group_Def_ID"].ValueLong;
						}

						if(! row.Attributes.IsDBNull("Stmt_ID")) {
							item.StatementID	= row.Attributes["Stmt_ID"].ValueLong;
						}

						if(! row.Attributes.IsDBNull("WHERECLAUSE")) {
							item.WhereClause	= row.Attributes["WHERECLAUSE"].ValueString;
						}

						int hashCode			= item.GetHashCode();

						// Rows are read in ID order. A later row whose hash equals that of an
						// earlier one is skipped, so the lowest ID wins.
						if(! _items.ContainsKey(hashCode)) {
							_items.Add(hashCode, item);
						}
					}
				}
			}
		}

		public void AddRangeSimple(TreeItems items) {
			foreach(TreeItem item in items) {
				int hashCode		= item.GetHashCode();

				if(! _items.ContainsKey(hashCode)) {
					_items.Add(hashCode, item);
				}
			}
		}

		public DBTable Table {
			get {
				return _table;
			}
		}

		public IList<FeatureClass> VisibleFeatureClasses {
			get {
				IList<FeatureClass> results	= new List<FeatureClass>();
				foreach(TreeItem item in this) {
					if(item.IsFeatureClass && item.FeatureClass != null) {
						results.Add(item.FeatureClass);
					}
				}

				return results;
			}
		}

		/// <summary>
		/// Implementation of IEnumerable.GetEnumerator().
		/// </summary>
		public IEnumerator GetEnumerator() {
			return _items.Values.GetEnumerator();
		}

		private bool Insert(int index, TreeItem item) {
			if(_groupDef == null) {
				return false;
			}

			// Insert writes the list's own group definition into the item before saving, so an
			// item added here always belongs to this list's group definition. Without a group
			// definition nothing is written and Add returns -1.
			item.GroupDefID				= _groupDef.ID;

			DBTable AddTable			= new DBTable(_connection, TABLE_NAME);
			// The new ID comes from a sequence named after the table with "_S" appended.
			long nextID					= _connection.GetNextID(TABLE_NAME + "_S");

			Row row						= AddTable.CreateRow();

			row.Attributes["Id"].Value				= nextID;
			row.Attributes["Key"].Value				= item.Key;
			row.Attributes["Name"].Value			= item.Name;
			row.Attributes["Caption"].Value			= item.Caption;
			row.Attributes["Group_Def_ID"].Value	= item.GroupDefID;
			// An empty user id is stored as NULL, and LoadItems reads NULL back as Guid.Empty.
			// This keeps shared items in the "USER_ID IS NULL" pass.
			row.Attributes["USER_ID"].Value			= item.UserID.Equals(Guid.Empty) ? null : item.UserID.ToString();
			row.Attributes["Category_ID"].Value		= item.CategoryID;
			row.Attributes["Stmt_ID"].Value			= item.StatementID;
			row.Attributes["NodeTypes"].Value		= item.NodeTypesAsString;
			row.Attributes["WHERECLAUSE"].Value		= item.WhereClause;

			if(AddTable.InsertRow(ref row)) {
				// Hashtable.Add throws when the hash is already present. That happens after the
				// row has been inserted. The item's ID property is set to the new row id here.
				item.ID = nextID;
				_items.Add(item.GetHashCode(), item);

				return		true;
			}

			return false;
		}

		public void Remove(TreeItem item) {
			// The row is deleted by the item's ID and the cache entry by its current hash. An item
			// whose hash fields changed since it was stored stays in the cache.
			_table.DeleteRow("ID=" + item.ID.ToString());
			_items.Remove(item.GetHashCode());
		}

		public void Remove(int hashCode) {
			// An unknown hash gives a null item, and Remove then fails when it reads the ID.
			Remove(this[hashCode]);
		}

		public bool Contains(FeatureClass fc) {
			// Returns true when any stored item is a feature class item whose key equals the class
			// id. A null fc throws.
			foreach(DictionaryEntry entry in _items) {
				if(entry.Value is TreeItem) {
					TreeItem item	= entry.Value as TreeItem;
					if(item.IsFeatureClass && item.FeatureClassID == fc.ID) {
						return true;
					}
				}
			}

			return false;
		}

		public bool Contains(TreeItem item) {
			return _items.ContainsValue(item);
		}

		public bool Contains(int hashCode) {
			return _items.ContainsKey(hashCode);
		}

		public int Add(TreeItem item) {
			if(Insert(Count, item)) {
				// The return value is the count after the insert, not an index.
				return			Count;
			}

			return -1;
		}

		public void Clear() {
			Clear(_userRelevant);
		}

		internal void Clear(bool userRelevant = false, bool deleteFromDb = true) {
			if(!deleteFromDb) {
				// Only the in-memory items are dropped; the table is left as it is.
			} else if(_groupDef != null) {
				// Delete items which are only relevant for logged in user.
				string whereClause			= "Group_Def_ID=" + _groupDef.ID;
				if(userRelevant) {
					// Clearing only the user's items needs a selected user. Without a group
					// definition, every row with an id above zero is deleted, whatever user it
					// belongs to.
					whereClause				+= " AND user_id='" + _explorer.SelectedUser.ID + "'";
				}

				_table.DeleteRow(whereClause);
			} else {
				// Delete all items to refresh.
				_table.DeleteRow("id>0");
			}

			// The in-memory items are cleared in every case, including when only the user's rows
			// were deleted from the table.
			_items.Clear();
		}

		public bool IsReadOnly {
			get {
				return	false;
			}		
		}

		/// <summary>
		/// An unknown hash code returns null instead of throwing.
		/// </summary>
		public TreeItem this[int hashCode] {
			get {
				if(! _items.ContainsKey(hashCode)) {
					return null;
				}

				return _items[hashCode] as TreeItem;
			}
		}

		public bool IsFixedSize {
			get {
				return	false;
			}
		}

		public void CopyTo(Array array, int index) {
			// Copying is not supported, so ICollection callers that need CopyTo get
			// NotSupportedException.
			throw new NotSupportedException();
		}

		public bool IsSynchronized {
			get {
				throw new NotSupportedException();
			}
		}

		public int Count {
			get {
				return _items.Count;
			}		
		}

		public object SyncRoot {
			get {
				return _items.SyncRoot;
			}
		}
	}
	#endregion
}
