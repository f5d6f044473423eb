using System;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Sys;

namespace Autodesk.Map.IM.Data.Reference
{
    /// <summary>
    /// A named set of default values for the rows of a table.
    /// </summary>
    /// <example>
    /// <code>
    /// // Create a reference row for the user, and set
    /// // default values
    ///
    /// ReferenceRow refRow = new ReferenceRow(table);
    /// refRow.ReferenceAttributes.Add(attribute);
    /// refRow.Name = "MyRefRow";
    /// refRow.SetDefaultValues(row);
    /// //refRow.UserId = User signed in.
    /// refRow.Create();
    /// </code></example>
    public class ReferenceRow
    {
        private const string sTableName = "TABLE_NAME";
        internal const string sRefName = "REF_NAME";
        private const string sUserId = "USER_ID";
        private const string sIsPublic = "IS_PUBLIC";
        private const string sSetLastValue = "SET_LAST_VALUE";

        private readonly Table _table;
        private readonly TBConnection _tbconnection;
        private Row _row;

        private ReferenceAttributes _attributes;

        #region Constructors

        internal ReferenceRow(Table table, Row row)
        {
            // The table name must match case-sensitively. Row lookups by table name, however, are
            // case-insensitive.
            if (!table.Name.Equals(row.Attributes.Get(sTableName).ValueString))
            {
                throw new ArgumentException(
                    "Table and table name do not match.");
            }

            _table = table;
            _tbconnection = table.Connection as TBConnection;
            if (_tbconnection == null)
            {
                throw new ArgumentException("Table must have a TBConnection.");
            }
            _row = row;
        }

        /// <summary>
        /// Create a new reference row for a table.
        /// </summary>
        /// <param name="table"></param>
        /// <exception cref="ArgumentNullException">If table is null.</exception>
        /// <exception cref="ArgumentException">If there is no reference.</exception>
        public ReferenceRow(Table table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            _table = table;
            _tbconnection = table.Connection as TBConnection;
            if (_tbconnection == null)
            {
                throw new ArgumentException("Table must have a TBConnection.", "table");
            }

            // long.MinValue is the key that means "not in the database", as IsInDatabase checks.
            _row = new Row(this.ReferenceTable, long.MinValue,
                this.ReferenceTable.Attributes, false);
            _row.Attributes.Get(sTableName).Value = table.Name;
            _attributes = new ReferenceAttributes(this);
            // The new row is owned by the signed-in user. The owner is an empty string when no
            // user is signed in.
            _row.Attributes.Get(sUserId).Value = _tbconnection.ReferenceRows.UserId;
            // Example: a table named PIPE gets the default name "PIPE_REF".
            Name = table.Name + "_REF";
            IsPublic = false;
            SetLastValue = false;
        }

        #endregion Constructors

        #region Properties

        internal DBTable ReferenceTable
        {
            get
            {
                return _tbconnection.ReferenceRows.ReferenceTable;
            }
        }

        internal DBTable ReferenceAttributeTable
        {
            get
            {
                return _tbconnection.ReferenceRows.ReferenceAttributeTable;
            }
        }

        /// <summary>
        /// Get the id attribute.
        /// </summary>
        public long ID
        {
            get { return _row.Attributes.PrimaryKey.ValueLong; }
        }

        /// <summary>
        /// Get the table this reference row belongs to.
        /// </summary>
        public Table Table
        {
            get { return _table; }
        }

        /// <summary>
        /// Gets or sets the USER_ID attribute.
        /// This is the id of the  <see cref="User"/> who created
        /// this reference row. This value is set when the <see cref="ReferenceRow"/>
        /// is created.
        /// </summary>
        /// <exception cref="InvalidOperationException">If ReferenceRow is not writeable.</exception>
        [AttributeValidationRule("TB_REF", "USER_ID")]
        public string UserId
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = _row.Attributes[sUserId];
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                if (!WriteAccess)
                {
                    throw new WriteDisallowedException(this);
                }
                _row.Attributes.Get(sUserId).Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the REF_NAME attribute.
        /// <list type="bullet">
        /// <item>This a unique identifier for reference rows.</item>
        /// <item>To reselect a reference row, use <see cref="Name"/>.</item>
        /// <item>To find a reference row, use <see cref="ReferenceRows.GetReferenceRow"/>.</item>
        /// </list>
        /// </summary>
        [AttributeValidationRule("TB_REF", "REF_NAME")]
        public string Name
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = _row.Attributes[sRefName];
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                return attribute.ValueString;
            }
            set
            {
                // A null value is treated as equal to an empty name, so no change is made.
                string name = Name;
                if ((string.Empty.Equals(name) && value == null) ||
                    name.Equals(value))
                {
                    return;
                }
                // The cached list is sorted by name. A stored row is taken out and added back so
                // it is re-sorted under its new name.
                if (IsInDatabase)
                {
                    _tbconnection.ReferenceRows.RemoveReferenceRow(this);
                }
                _row.Attributes.Get(sRefName).Value = value;
                if (IsInDatabase)
                {
                    _tbconnection.ReferenceRows.AddReferenceRow(this);
                }
            }
        }

        /// <summary>
        /// A reference row can be public or private, gets or sets the IS_PUBLIC attribute.
        /// <list type="bullet">
        /// <item>If the reference row is public then all users can select the reference row.</item>
        /// <item>If the reference row is private then only the owner (<see cref="UserId"/>) can select the reference row.</item>
        /// <item>The only user that can change IsPublic is the owner (<see cref="UserId"/>).</item>
        /// </list>
        /// </summary>
        [AttributeValidationRule("TB_REF", "IS_PUBLIC")]
        public bool IsPublic
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = _row.Attributes[sIsPublic];
                if (attribute.IsDBNull)
                {
                    return false;
                }
                return attribute.ValueBool;
            }
            set
            {
                _row.Attributes.Get(sIsPublic).Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the SET_LAST_VALUE attribute.
        /// <list type="bullet">
        /// <item>If true, the last used value will be stored. The next time you edit the reference row, you
        /// will get the last used values.</item>
        /// <item>If false, the reference values will never be changed.</item>
        /// </list>
        /// </summary>
        [AttributeValidationRule("TB_REF", "SET_LAST_VALUE")]
        public bool SetLastValue
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = _row.Attributes[sSetLastValue];
                if (attribute.IsDBNull)
                {
                    return false;
                }
                // Reports false when the current user cannot write the row, even if the stored
                // flag is set.
                return attribute.ValueBool && WriteAccess;
            }
            set
            {
                _row.Attributes.Get(sSetLastValue).Value = value;
            }
        }

        /// <summary>
        /// The reference attributes. These include the values for the reference and
        /// the configuration of which attributes that may or may not be changed.
        /// </summary>
        public ReferenceAttributes ReferenceAttributes
        {
            get
            {
                if (_attributes == null)
                {
                    // Loading is lazy. A new row never reads this property before Create, so it
                    // starts with the empty set made by its constructor.
                    _attributes = new ReferenceAttributes(
                        this);
                    _attributes.Load();
                }
                return _attributes;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this data has been modified.
        /// </summary>
        public bool Modified
        {
            get
            {
                if (_row.Attributes.Modified)
                {
                    return true;
                }
                if (_attributes == null)
                {
                    return false;
                }
                return _attributes.Modified;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this reference row can be edited.
        /// <list type="bullet">
        /// <item>If the owner (<see cref="UserId"/>) is empty string, WriteAccess is true.</item>
        /// <item>If <see cref="User.IsAdmin"/> (signed in user) is true, WriteAccess is true.</item>
        /// <item>If the owner (<see cref="UserId"/>)  is <see cref="User.ID"/> (signed in user), WriteAccess is true.</item>
        /// <item>Else WriteAccess is false.</item>
        /// </list>
        /// </summary>
        public bool WriteAccess
        {
            get
            {
                User user = _tbconnection.TBSysConnection.SelectedUser;
                // When no user is signed in, only rows with no owner are writable.
                if (user == null)
                {
                    // Reading UserId never yields null here, because a database null is returned
                    // as an empty string.
                    return string.Empty.Equals(this.UserId);
                }
                return (user.IsAdmin ||
                    user.ID.ToString().Equals(this.UserId));
            }
        }

        /// <summary>
        /// Returns true if this reference row belongs to the current logged in user.
        /// </summary>
        public bool IsOwner
        {
            get
            {
                return _tbconnection.ReferenceRows.UserId.Equals(UserId);
            }
        }

        /// <summary>
        /// This is true if this reference row is in the database.
        /// </summary>
        public bool IsInDatabase
        {
            get
            {
                return _row.Attributes.PrimaryKey.ValueLong != long.MinValue;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Creates the <see cref="ReferenceRow"/> in the database.
        /// </summary>
        /// <exception cref="InvalidOperationException">If reference row already is in database
        /// or if the reference row is not writeable.</exception>
        public void Create()
        {
            if (IsInDatabase)
            {
                throw new InvalidOperationException(Resources.RefRowAlreadyInDatabase);
            }
            if (!WriteAccess)
            {
                throw new WriteDisallowedException(this);
            }

            // The key is assigned before the insert because IsInDatabase and the attribute rows
            // both depend on this ID.
            _row.Attributes.PrimaryKey.Value = _tbconnection.GetNextID(this.ReferenceTable.Name, _row.Attributes.PrimaryKey.Name);

            this.ReferenceTable.InsertRow(ref _row, false);
            // The row is added to the cache only after the insert, so the cache holds stored rows
            // only.
            _tbconnection.ReferenceRows.AddReferenceRow(this);
            _row.Attributes.Modified = false;

            // Attribute rows refer to this row through REF_ID, so they can only be stored after
            // the row has its ID.
            ReferenceAttributes.Store();
        }

        /// <summary>
        /// Update this reference row in the database.
        /// </summary>
        /// <exception cref="InvalidOperationException">If reference row is not in database
        /// or if the reference row is not writeable.</exception>
        public void Update()
        {
            if (!IsInDatabase)
            {
                throw new InvalidOperationException(Resources.RefRowNotInDatabase);
            }
            if (!WriteAccess)
            {
                throw new WriteDisallowedException(this);
            }

            this.ReferenceTable.UpdateRow(ref _row, false, true);
            _row.Attributes.Modified = false;
            ReferenceAttributes.Store();
        }

        /// <summary>
        /// Deletes the reference row from the database.
        /// </summary>
        /// <exception cref="InvalidOperationException">If reference row is not in database
        /// or if the reference row is not writeable.</exception>
        public void Delete()
        {
            if (!IsInDatabase)
            {
                throw new InvalidOperationException(Resources.RefRowNotInDatabase);
            }
            if (!WriteAccess)
            {
                throw new WriteDisallowedException(this);
            }
            // The attribute rows are deleted before the row they refer to.
            ReferenceAttributes.Clear();
            ReferenceAttributes.Store();
            this.ReferenceTable.DeleteRow(_row);
            _tbconnection.ReferenceRows.RemoveReferenceRow(this);
            // Resetting the key marks the row as not stored, so Create can be called again.
            _row.Attributes.PrimaryKey.Value = long.MinValue;
        }

        /// <summary>
        /// Reload the reference row information from the database.
        /// </summary>
        /// <exception cref="InvalidOperationException">If reference row is not in database.</exception>
        public void Reload()
        {
            if (!IsInDatabase)
            {
                throw new InvalidOperationException(Resources.RefRowNotInDatabase);
            }
            // Setting _attributes to null makes the next access reload the attribute values from
            // the database.
            _row = this.ReferenceTable.GetRow(_row.Attributes.PrimaryKey.Value);
            _attributes = null;
        }

        /// <summary>
        /// Select this reference row for use when editing.
        /// </summary>
        /// <exception cref="InvalidOperationException">If reference row is not in database.</exception>
        public void Select()
        {
            if (!IsInDatabase)
            {
                throw new InvalidOperationException(Resources.RefRowNotInDatabase);
            }
            _tbconnection.ReferenceRows.SelectReferenceRow(this);
        }

        /// <summary>
        /// Set the default values of the row to the reference values.
        /// </summary>
        /// <param name="row">The row to set values to.</param>
        /// <exception cref="ArgumentException">If row and reference row are not for the same table.</exception>
        public void SetDefaultValues(Row row)
        {
            if (!row.Table.Name.Equals(Table.Name))
            {
                throw new ArgumentException("Tables not matching.");
            }
            foreach (Autodesk.Map.IM.Data.Attribute attribute in
                this.ReferenceAttributes)
            {
                Autodesk.Map.IM.Data.Attribute attribute1 = row.Attributes[attribute.Name];
                if (attribute1 != null)
                {
                    // Reference attributes with no matching column in the row are skipped.
                    attribute1.Value = attribute.Value;
                }
            }
        }

        /// <summary>
        /// Set the reference values to the row values.
        /// </summary>
        /// <param name="row">The row to set values from.</param>
        /// <exception cref="ArgumentException">If row and reference row are not for the same table.</exception>
        public void SetReferenceAttributes(Row row)
        {
            if (!row.Table.Name.Equals(Table.Name))
            {
                throw new ArgumentException("Tables not matching.");
            }
            foreach (Autodesk.Map.IM.Data.Attribute attribute in
                this.ReferenceAttributes)
            {
                Autodesk.Map.IM.Data.Attribute attribute1 = row.Attributes[attribute.Name];
                if (attribute1 != null)
                {
                    attribute.Value = attribute1.Value;
                }
            }
        }

        #endregion Methods

        #region Member Overrides

        //
        // Summary:
        //     Determines whether the specified a reference row is equal to the current reference row.
        //
        // Parameters:
        //   obj:
        //     The reference row to compare with the current reference row.
        //
        // Returns:
        //     true if the specified reference row is equal to the current reference row; otherwise, false.
        public override bool Equals(object obj)
        {
            if (!(obj is ReferenceRow))
            {
                return false;
            }
            ReferenceRow refRow = (ReferenceRow)obj;
            // A row that is not stored is equal only to itself, since every such row shares the
            // same ID. Note that its hash code is still based on that shared ID.
            if (ID == long.MinValue)
            {
                return refRow == this;
            }
            return refRow.ID == ID;
        }

        //
        // Summary:
        //     Returns the hash code for this reference row.
        //
        // Returns:
        //     A 32-bit signed integer that is the hash code for this reference row.
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        #endregion
    }

    /// <summary>
    /// A ReferenceRow is a named setting for default values.
    /// <para>To get ReferenceRows use <see cref="ReferenceRows"/>.</para>
    /// </summary>
    /// <seealso cref="ReferenceRow"/>
    public class ReferenceRows
    {
        internal const string REF_TABLE_NAME = "TB_REF";
        private const string REF_ATTR_TABLE_NAME = "TB_REF_FLD";
        private const string REF_SELECT_TABLE_NAME = "TB_REF_SELECT";

        #region Private Fields

        private TBConnection _tbconnection;
        private DBTable _refTable;
        private DBTable _refAttrTable;
        private DBTable _refSelectTable;

        /// <summary>
        /// Reference rows of each table, loaded on first access and sorted by name. Table names are
        /// compared case-insensitively.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ReferenceRow>> _data = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ReferenceRow>>(System.StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Selections for each user ID, each mapping a table name to a ReferenceSelection. The
        /// entries are loaded lazily when a user is first looked up.
        /// </summary>
        private System.Collections.Hashtable _selections = new System.Collections.Hashtable();
        private const string sTableName = "TABLE_NAME";
        private const string sUserId = "USER_ID";
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Create the reference rows of a connection.
        /// </summary>
        /// <param name="connection">The connection to read the reference rows from.</param>
        public ReferenceRows(TBConnection connection)
        {
            _tbconnection = connection;
            _refTable = new DBTable(connection, REF_TABLE_NAME);
            _refAttrTable = new DBTable(connection, REF_ATTR_TABLE_NAME);
            _refSelectTable = new DBTable(connection, REF_SELECT_TABLE_NAME);
        }

        #endregion Constructors

        #region Internal Properties

        internal DBTable ReferenceTable
        {
            get
            {
                return _refTable;
            }
        }

        internal DBTable ReferenceAttributeTable
        {
            get
            {
                return _refAttrTable;
            }
        }

        internal DBTable ReferenceSelectionTable
        {
            get
            {
                return _refSelectTable;
            }
        }

        #endregion Internal Properties

        #region Properties

        /// <summary>
        /// Gets the string representation of the logged in user's ID.
        /// <para>If no user is logged in, an empty string is returned.</para>
        /// </summary>
        /// <value>The user id.</value>
        /// <exception cref="NullReferenceException">If _tbconnection is null.</exception>
        public string UserId
        {
            get
            {
                User user = _tbconnection.TBSysConnection.SelectedUser;
                return (user != null ? user.ID.ToString() : string.Empty);
            }
        }

        /// <summary>
        /// Gets the reference rows in the table that the signed in user can use.
        /// The returned reference rows are the rows that the user owns as well as
        /// those that are public.
        /// </summary>
        public System.Collections.Generic.IList<ReferenceRow> this[ Table table]
        {
            get
            {
                System.Collections.Generic.List<ReferenceRow> refRows = new System.Collections.Generic.List<ReferenceRow>();

                foreach (ReferenceRow refRow in GetReferenceRows(table))
                {
                    // A private row is included only for its owner. Administrators do not see
                    // other users' private rows through this list.
                    if (refRow.IsPublic || this.IsCurrentUserId(refRow.UserId))
                    {
                        refRows.Add(refRow);
                    }
                }
                return refRows;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Test if a reference row with the name exists for this table.
        /// </summary>
        /// <param name="table">The <see cref="Table"/> to get the reference row for.</param>
        /// <param name="name">The name of the reference row.</param>
        /// <returns><c>true</c> if such a reference row exists; otherwise, <c>false</c>.</returns>
        public bool ExistsReferenceRow(Table table, string name)
        {
            return GetReferenceRow(table, name) != null;
        }

        /// <summary>
        /// Gets a specific reference row, or null if no reference row with the name
        /// for this table exists.
        /// <para>This is the most effective way of getting a reference row from the
        /// name of the reference row, use this method instead of searching in <see cref="this[Table]"/>.</para>
        /// </summary>
        /// <param name="table">The <see cref="Table"/> to get the reference row for.</param>
        /// <param name="name">The name of the reference row.</param>
        public ReferenceRow GetReferenceRow(Table table,
            string name)
        {
            System.Collections.ICollection refRows = GetReferenceRows(table);
            foreach (ReferenceRow refRow in refRows)
            {
                // Names are compared case-sensitively.
                if (refRow.Name.Equals(name))
                {
                    return refRow;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the selected reference row for a certain table.
        /// <para>If no reference row has been selected for the table, null
        /// is returned.</para>
        /// </summary>
        /// <param name="table">The <see cref="Table"/> to get the selected reference row for.</param>
        /// <returns>The selected <see cref="ReferenceRow"/>.</returns>
        /// <exception cref="NullReferenceException">If _tbconnection is null.</exception>
        public ReferenceRow GetSelectedRow(Table table)
        {
            ReferenceSelection refSelect = GetSelections()[
                table.Name] as ReferenceSelection;
            if (refSelect == null)
            {
                return null;
            }
            // The linked row is resolved from the stored ID on first use and then cached on the
            // selection.
            ReferenceRow refRow = refSelect.ReferenceRow;
            if (refRow == null)
            {
                long refRowId = refSelect.ReferenceRowId;
                foreach (ReferenceRow rowRefRow in
                    GetReferenceRows(table))
                {
                    if (refRowId == rowRefRow.ID)
                    {
                        refSelect.ReferenceRow = rowRefRow;
                        refRow = rowRefRow;
                        break;
                    }
                }

                // if refRow is still null, no such refRow, remove selection
                if (refRow == null)
                {
                    // A selection that points to a row that no longer exists is deleted from the
                    // database as well.
                    DeleteSelection(table);
                }
            }

            return refRow;
        }

        /// <summary>
        /// Select a reference row. The reference row will be the newly selected
        /// reference row for that specific table.
        /// </summary>
        /// <param name="refRow">The reference row to be used.</param>
        /// <exception cref="NullReferenceException">If _tbconnection is null.</exception>
        /// <exception cref="ArgumentNullException">If refRow is null.</exception>
        public void SelectReferenceRow(ReferenceRow refRow)
        {
            if (refRow == null)
            {
                throw new ArgumentNullException("refRow");
            }

            System.Collections.IDictionary selections = GetSelections();

            ReferenceSelection refSelect = selections[
                refRow.Table.Name] as ReferenceSelection;
            if (refSelect == null)
            {
                refSelect = new ReferenceSelection(
                    ReferenceSelectionTable,
                    refRow, UserId);
                refSelect.Create();
                selections.Add(refSelect.TableName, refSelect);
            }
            else if (refSelect.ReferenceRowId == refRow.ID)
            {
                refSelect.ReferenceRow = refRow;
            }
            else
            {
                refSelect.ReferenceRow = refRow;
                refSelect.Update();
            }
        }

        /// <summary>
        /// Removes a selection of a reference row for a specific table.
        /// </summary>
        /// <param name="table">The <see cref="Table"/> that has no reference row selected.</param>
        /// <exception cref="NullReferenceException">If _tbconnection is null.</exception>
        public void DeleteSelection(Table table)
        {
            System.Collections.IDictionary selections = GetSelections();

            ReferenceSelection refSelect = selections[
                table.Name] as ReferenceSelection;
            if (refSelect == null)
            {
                return;
            }
            refSelect.Delete();
            selections.Remove(table.Name);
        }

        /// <summary>
        /// Reset the <see cref="ReferenceRows"/> object.
        /// </summary>
        public void Reset()
        {
            // Only the caches are dropped. Everything is read again from the database on next use.
            _data = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ReferenceRow>>(System.StringComparer.InvariantCultureIgnoreCase);
            _selections = new System.Collections.Hashtable();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Gets all selections for the current logged in user.
        /// </summary>
        /// <returns>The selections by table name.</returns>
        private System.Collections.IDictionary GetSelections()
        {
            System.Collections.Hashtable userSelection =
                _selections[UserId] as
                System.Collections.Hashtable;
            if (userSelection == null)
            {
                userSelection = new System.Collections.Hashtable();
                // Quotes in the user ID are doubled so the value stays inside the SQL string
                // literal.
                foreach (Row row in ReferenceSelectionTable.GetRows(
                    string.Format("{0}='{1}'", sUserId, UserId.Replace("'", "''"))))
                {
                    ReferenceSelection refSelect = new ReferenceSelection(row);
                    // Only one selection per table is kept. Older duplicates found in the database
                    // are deleted while loading.
                    if (userSelection.Contains(refSelect.TableName))
                    {
                        // must delete this selection!
                        ReferenceSelection refSelectOld = (ReferenceSelection)
                            userSelection[refSelect.TableName];
                        refSelectOld.Delete();
                    }
                    userSelection[refSelect.TableName] = refSelect;
                }
                _selections.Add(UserId, userSelection);
            }
            return userSelection;
        }

        /// <summary>
        /// Add a reference row to internal storage.
        /// </summary>
        /// <param name="refRow">The reference row to add.</param>
        internal void AddReferenceRow(ReferenceRow refRow)
        {
            System.Collections.Generic.List<ReferenceRow> refRows = GetReferenceRows(refRow.Table);
            refRows.Remove(refRow);
            refRows.Add(refRow);
            // The list is re-sorted after each add to keep the name order used by lookups.
            refRows.Sort(NAME_COMPARER);
        }

        /// <summary>
        /// Remove a reference row from internal storage.
        /// </summary>
        /// <param name="refRow">The reference row to remove.</param>
        internal void RemoveReferenceRow(ReferenceRow refRow)
        {
            if (!_data.ContainsKey(refRow.Table.Name))
            {
                return;
            }
            _data[refRow.Table.Name].Remove(refRow);
        }

        /// <summary>
        /// Gets a list with reference rows
        /// for a specified <see cref="Table"/>. If no values has
        /// been read from the database yet, will read that first.
        /// </summary>
        /// <exception cref="NullReferenceException">If _tbconnection is null.</exception>
        /// <param name="table">The <see cref="Table"/> to get reference rows for.</param>
        /// <returns>A list with the <see cref="ReferenceRow"/> rows.</returns>
        private System.Collections.Generic.List<ReferenceRow> GetReferenceRows(Table table)
        {
            if (!_data.ContainsKey(table.Name))
            {
                System.Collections.Generic.List<ReferenceRow> refRows = new System.Collections.Generic.List<ReferenceRow>();
                foreach (Row row in ReferenceTable.GetRows(
                    string.Format("{0}='{1}'", sTableName, table.Name.Replace("'", "''")), ReferenceRow.sRefName))
                {
                    refRows.Add(new ReferenceRow(table, row));
                }

                _data.Add(table.Name, refRows);
                return refRows;
            }

            return _data[table.Name];
        }

        /// <summary>
        /// Test if userId equals the logged in user.
        /// </summary>
        /// <param name="userId">The user id to test.</param>
        /// <returns><c>true</c> if the user id is the logged in user's id.</returns>
        private bool IsCurrentUserId(string userId)
        {
            return UserId.Equals(userId);
        }

        #endregion Private Methods

        private static readonly System.Collections.Generic.IComparer<ReferenceRow> NAME_COMPARER = new ReferenceRowNameComparer();

        private class ReferenceRowNameComparer : System.Collections.Generic.IComparer<ReferenceRow>
        {
            public int Compare(ReferenceRow x, ReferenceRow y)
            {
                if (x == null)
                {
                    throw new ArgumentNullException("x");
                }
                if (y == null)
                {
                    throw new ArgumentNullException("y");
                }
                // The sort is ordinal and case-sensitive, to match name lookups.
                return string.Compare(x.Name, y.Name, StringComparison.Ordinal);
            }
        }
    }
}
