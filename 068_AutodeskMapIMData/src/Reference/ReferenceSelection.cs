/*
 * Wraps one row of the reference selection table that records, for one user and one table name,
 * which reference row is selected. The object also caches the matching ReferenceRow instance. A
 * primary key of int.MinValue marks a row not yet in the database: Create requires it, while
 * Update, Delete and Reload reject it. Changing ReferenceRowId to a different ID drops the cached
 * instance, and setting ReferenceRow copies its ID into REF_ID, so the two stay consistent.
 */
using System;

namespace Autodesk.Map.IM.Data.Reference
{
    /// <summary>
    /// Internal class to read/edit reference row selections from database.
    /// </summary>
    internal class ReferenceSelection
    {
        private const string sTableName = "TABLE_NAME";
        private const string sUserId = "USER_ID";
        private const string sRefId = "REF_ID";

        #region Private Fields

        private Row _row;
        private ReferenceRow _refRow;

        #endregion Private Fields

        #region Constructors

        internal ReferenceSelection(Row row)
        {
            // Used for rows read from the database; the cached ReferenceRow stays null until a
            // caller assigns it.
            _row = row;
        }

        internal ReferenceSelection(DBTable refSelectionTable,
            ReferenceRow refRow, string userId)
        {
            // The new row starts with primary key int.MinValue, which lets Create run.
            _row = new Row(refSelectionTable,
                int.MinValue, refSelectionTable.Attributes, false);

            this.TableName = refRow.Table.Name;
            this.ReferenceRowId = refRow.ID;
            // ReferenceRow must be set after ReferenceRowId, because changing ReferenceRowId
            // clears the cached instance.
            this.ReferenceRow = refRow;
            this.UserId = userId;
        }

        #endregion Constructors

        #region Internal Properties

        internal string TableName
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = _row.Attributes[sTableName];
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueString;
            }
            set
            {
                _row.Attributes.Get(sTableName).Value = value;
            }
        }

        internal string UserId
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = _row.Attributes[sUserId];
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueString;
            }
            set
            {
                _row.Attributes.Get(sUserId).Value = value;
            }
        }

        internal long ReferenceRowId
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = _row.Attributes[sRefId];
                if (attribute.IsDBNull)
                {
                    // A null REF_ID reads as int.MinValue.
                    return int.MinValue;
                }

                return attribute.ValueLong;
            }
            set
            {
                // Only a different ID clears the cached ReferenceRow; setting the same ID keeps
                // it.
                if (this.ReferenceRowId != value)
                {
                    _row.Attributes.Get(sRefId).Value = value;
                    this._refRow = null;
                }
            }
        }

        internal ReferenceRow ReferenceRow
        {
            get
            {
                return this._refRow;
            }
            set
            {
                this._refRow = value;
                // The value must not be null, since its ID is read here to keep REF_ID in step.
                if (this.ReferenceRowId != this._refRow.ID)
                {
                    _row.Attributes.Get(sRefId).Value = this._refRow.ID;
                }
            }
        }
        #endregion Internal Properties

        #region Internal Methods

        internal void Create()
        {
            if (_row.Attributes.PrimaryKey.ValueLong != int.MinValue)
            {
                throw new InvalidOperationException();
            }
            DBTable table = (DBTable)
                _row.Table;

            // The key comes from the connection's next-ID source for this table before the row is
            // inserted.
            _row.Attributes.PrimaryKey.Value = table.Connection.GetNextID(table.Name, _row.Attributes.PrimaryKey.Name);

            table.InsertRow(ref _row, false);
        }

        internal void Update()
        {
            if (_row.Attributes.PrimaryKey.ValueLong == int.MinValue)
            {
                throw new InvalidOperationException();
            }
            DBTable table = (DBTable)
                _row.Table;
            table.UpdateRow(ref _row, false, true);
        }

        internal void Delete()
        {
            if (_row.Attributes.PrimaryKey.ValueLong == int.MinValue)
            {
                throw new InvalidOperationException();
            }
            DBTable table = (DBTable)
                _row.Table;
            table.DeleteRow(_row);
            // Resetting the key to int.MinValue lets Create insert the selection again and makes
            // Update, Delete and Reload throw.
            _row.Attributes.PrimaryKey.Value = int.MinValue;
        }

        internal void Reload()
        {
            if (_row.Attributes.PrimaryKey.ValueLong == int.MinValue)
            {
                throw new InvalidOperationException();
            }
            DBTable table = (DBTable)
                _row.Table;
            // Replaces the row with a fresh copy read by primary key; the cached ReferenceRow is
            // kept.
            _row = table.GetRow(_row.Attributes.PrimaryKey.Value);
        }

        #endregion Internal Methods
    }
}
