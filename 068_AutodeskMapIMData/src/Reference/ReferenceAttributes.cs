/*
 * Holds the per-field default values of one reference row and tracks edits until they are written
 * to the reference attribute table. Load reads every row whose REF_ID equals the owner's ID and
 * turns each FIELD_VALUE text into a typed copy of the matching table column. Add, Remove and
 * Clear change only the in-memory maps of pending inserts and deletes. Store then runs updates,
 * inserts and deletes in that order and resets the tracking. Values cross the database boundary as
 * text: UpdateRow formats them and UpdateAttribute parses them back.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;

namespace Autodesk.Map.IM.Data.Reference
{
    /// <summary>
    /// The collection of reference attributes of a <see cref="ReferenceRow"/>.
    /// </summary>
    /// <example>:
    /// <code><![CDATA[
    /// // Create a reference row for the user, and set
    /// // default values
    ///
    /// ReferenceRow refRow = connection.ReferenceRows.GetReferenceRow(
    /// 			table, "MyRefRow");
    /// refRow.UserId = connection.TBSysConnection.SelectedUser.ID.ToString();
    /// refRow.IsPublic = false;
    /// refRow.SetLastValue = true;
    /// refRow.SetReferenceAttributes(row);
    /// refRow.Update();
    /// ]]>
    /// </code>
    /// </example>
    public class ReferenceAttributes : ICollection
    {
        /// <summary>
        /// Column names in the reference attribute table: the owning reference row's ID, the target
        /// field's name, and the default value stored as text.
        /// </summary>
        private const string sRefId = "REF_ID";
        private const string sFieldName = "FIELD_NAME";
        private const string sFieldValue = "FIELD_VALUE";

        private ReferenceRow _refRow;

        /// <summary>
        /// Attributes currently visible in the collection, keyed by attribute name.
        /// </summary>
        private Hashtable _attributes = new Hashtable();
        /// <summary>
        /// Attributes added since the last Load or Store that have no stored row yet; Store inserts
        /// them.
        /// </summary>
        private Hashtable _toAdd = new Hashtable();
        /// <summary>
        /// Attributes removed since the last Load or Store whose stored rows Store must delete.
        /// </summary>
        private Hashtable _toDelete = new Hashtable();
        /// <summary>
        /// Stored rows of the reference attribute table, keyed by the FIELD_NAME text read or
        /// written, so Store can update or delete the right row.
        /// </summary>
        private Hashtable _rows = new Hashtable();

        #region Constructors

        internal ReferenceAttributes(ReferenceRow refRow)
        {
            _refRow = refRow;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get the attribute with the specified name.
        /// </summary>
        public Map.IM.Data.Attribute this[string name]
        {
            // The name is uppercased before lookup, so "Width" and "WIDTH" find the same entry.
            get { return _attributes[name.ToUpper()] as Map.IM.Data.Attribute; }
        }

        /// <summary>
        /// Get the attribute with the name of the specified <see cref="Map.IM.Data.Attribute"/>.
        /// </summary>
        public Map.IM.Data.Attribute this[Map.IM.Data.Attribute attribute]
        {
            get { return _attributes[attribute.Name] as Map.IM.Data.Attribute; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection has been modified.
        /// </summary>
        public bool Modified
        {
            get
            {
                // Pending inserts or deletes count as changes even when no attribute value was
                // edited.
                if (_toAdd.Count > 0)
                {
                    return true;
                }
                if (_toDelete.Count > 0)
                {
                    return true;
                }

                // Loaded attributes are reset to unmodified, so only later value edits make this
                // loop return true.
                foreach (Map.IM.Data.Attribute attribute in _attributes.Values)
                {
                    if (attribute.Modified)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Determines whether the collection contains an attribute with the specified name.
        /// </summary>
        /// <param name="name">The name of the attribute to locate in the collection.</param>
        /// <returns><c>true</c> if the collection contains an attribute with the specified name;  otherwise, <c>false</c>.</returns>
        public bool Contains(string name)
        {
            return this[name] != null;
        }

        /// <summary>
        /// Determines whether the collection contains an attribute with the specified value.
        /// </summary>
        /// <param name="attribute">The <see cref="Map.IM.Data.Attribute"/> to locate in the collection. The name of this attribute
        /// will be used for the search.</param>
        /// <returns><c>true</c> if the collection contains an attribute with the specified name;  otherwise, <c>false</c>.</returns>
        public bool Contains(Map.IM.Data.Attribute attribute)
        {
            return this[attribute] != null;
        }

        /// <summary>
        /// Adds an attribute to the collection.
        /// </summary>
        /// <param name="attribute">The <see cref="Map.IM.Data.Attribute"/> to be added to the collection. The name of this
        /// attribute will be used for the search.</param>
        /// <exception cref="ArgumentException">If the attribute does not belong to the right table or the attribute already exists in the collection.</exception>
        /// <exception cref="ArgumentNullException">If attribute is null.</exception>
        public void Add(Map.IM.Data.Attribute attribute)
        {
            if (attribute == null)
            {
                throw new ArgumentNullException("attribute");
            }
            // Table names are compared after uppercasing, so case differences alone do not reject
            // the attribute.
            if (!attribute.Table.Name.ToUpper().Equals(this._refRow.Table.Name.ToUpper()))
            {
                throw new ArgumentException(
                    "Attribute belongs to wrong table.", "attribute");
            }

            if (Contains(attribute))
            {
                throw new ArgumentException(
                    "Attribute is already contained.",
                    "attribute");
            }
            // The primary key of the target table cannot carry a default value.
            if (_refRow.Table.Attributes.PrimaryKey.Name.Equals(
                attribute.Name))
            {
                throw new ArgumentException(
                    "Attribute is primary key.",
                    "attribute");
            }

            // An attribute removed and then added again before Store is revived from the pending
            // deletes. Its stored row is then updated with the new value instead of being deleted
            // and inserted again.
            Autodesk.Map.IM.Data.Attribute delAttribute = _toDelete[
                attribute.Name] as Autodesk.Map.IM.Data.Attribute;
            if (delAttribute != null)
            {
                _toDelete.Remove(attribute.Name);
                _attributes.Add(delAttribute.Name, delAttribute);
                delAttribute.Value = attribute.Value;
            }
            else
            {
                // A copy is stored, so later changes to the caller's attribute do not affect the
                // default value.
                Autodesk.Map.IM.Data.Attribute newAttribute =
                    new Autodesk.Map.IM.Data.Attribute(attribute);
                _attributes.Add(attribute.Name, newAttribute);
                _toAdd.Add(attribute.Name, newAttribute);
            }
        }

        /// <summary>
        /// Removes an attribute from the collection.
        /// </summary>
        /// <param name="attribute">The <see cref="Map.IM.Data.Attribute"/> to be removed from the collection. The name of this
        /// attribute will be used for the search.</param>
        /// <exception cref="ArgumentException">If the attribute does not belong to the right table or the attribute does not
        /// exist in the collection.</exception>
        /// <exception cref="ArgumentNullException">If attribute is null.</exception>
        public void Remove(Map.IM.Data.Attribute attribute)
        {
            if (attribute == null)
            {
                throw new ArgumentNullException("attribute");
            }
            if (!attribute.Table.Name.ToUpper().Equals(this._refRow.Table.Name.ToUpper()))
            {
                throw new ArgumentException(
                    "Attribtue belongs to wrong table.",
                    "attribute");
            }

            Remove(attribute.Name);
        }

        /// <summary>
        /// Removes an attribute from the collection.
        /// </summary>
        /// <param name="name">The attribute name.</param>
        /// <exception cref="ArgumentException">If the attribute does not exist in the collection.</exception>
        public void Remove(string name)
        {
            // check contained
            string upper = name.ToUpper();
            // Contains uppercases the name again, so an unknown name throws here before any map is
            // changed.
            if (!Contains(upper))
            {
                throw new ArgumentException(
                    "Attribute is not contained.");
            }

            Autodesk.Map.IM.Data.Attribute attribute = _toAdd[
                upper] as Autodesk.Map.IM.Data.Attribute;
            // An attribute added since the last Store has no stored row, so dropping it from both
            // maps is enough.
            if (attribute != null)
            {
                _toAdd.Remove(upper);
                _attributes.Remove(upper);
            }
            else
            {
                // An attribute that has a stored row is moved to the pending deletes so Store
                // removes that row.
                attribute = (Autodesk.Map.IM.Data.Attribute)_attributes[upper];
                _toDelete.Add(upper, attribute);
                _attributes.Remove(upper);
            }
        }

        /// <summary>
        /// Removes all attributes.
        /// </summary>
        internal void Clear()
        {
            // Attributes pending insertion are simply dropped; the others are queued for deletion.
            // After Clear followed by Store, no rows remain for this reference row.
            foreach (string key in _attributes.Keys)
            {
                if (!_toAdd.Contains(key))
                {
                    _toDelete.Add(key, _attributes[key]);
                }
            }
            _attributes.Clear();
            _toAdd.Clear();
        }

        /// <summary>
        /// Read all reference attributes from database.
        /// </summary>
        internal void Load()
        {
            // All tracking is reset, so unsaved adds, removes and edits are discarded by a reload.
            _attributes.Clear();
            _toAdd.Clear();
            _toDelete.Clear();
            _rows.Clear();
            DBTable refAttrTable = _refRow.ReferenceAttributeTable;
            // The filter is built from the owner's ID; for ID 42 it reads "REF_ID=42".
            foreach (Row row in refAttrTable.GetRows(
                string.Format("{0}={1}", sRefId, this._refRow.ID)))
            {
                // The row is tracked even when its field has no column, so Store can still find it
                // by name.
                _rows.Add(row.Attributes.Get(sFieldName).ValueString, row);
                Autodesk.Map.IM.Data.Attribute columnAttribute = this._refRow.Table.Attributes[
                    row.Attributes.Get(sFieldName).ValueString];
                if (columnAttribute == null)
                {
                    continue;
                    // just ignore, maybe field no longer exists
                }
                Autodesk.Map.IM.Data.Attribute refAttribute =
                    new Autodesk.Map.IM.Data.Attribute(columnAttribute);
                // The attribute starts as a copy of the table column, so it has that column's
                // type, and UpdateAttribute parses the stored text according to that type.
                UpdateAttribute(refAttribute, row);
                // Clearing the flag keeps freshly loaded values from counting as edits in Modified
                // or Store.
                refAttribute.Modified = false;
                _attributes.Add(refAttribute.Name, refAttribute);
            }
        }

        /// <summary>
        /// Store all the reference attributes into the database.
        /// </summary>
        internal void Store()
        {
            DBTable refAttrTable = _refRow.ReferenceAttributeTable;

            // update
            foreach (Map.IM.Data.Attribute attribute in _attributes.Values)
            {
                // Pending inserts are skipped here and handled by the add loop below, which writes
                // them once.
                if (!attribute.Modified || _toAdd.Contains(attribute.Name))
                {
                    continue;
                }

                Row row = (Row)_rows[attribute.Name];
                UpdateRow(row, attribute);
                // The row is passed by reference, so the tracked entry is replaced with the row
                // the table returns.
                refAttrTable.UpdateRow(ref row, false, true);
                _rows[attribute.Name] = row;

                attribute.Modified = false;
            }

            // add
            foreach (Map.IM.Data.Attribute attribute in _toAdd.Values)
            {
                // When a stored row with this field name is already tracked, it is updated rather
                // than inserted, so the field does not get a second row.
                if (_rows.ContainsKey(attribute.Name))
                {
                    Row row = (Row)_rows[attribute.Name];
                    UpdateRow(row, attribute);
                    refAttrTable.UpdateRow(ref row, false, true);
                    _rows[attribute.Name] = row;
                }
                else
                {
                    Row row = CreateRow(attribute);
                    UpdateRow(row, attribute);

                    // A new primary key is requested from the connection just before insertion,
                    // overwriting the value set in CreateRow.
                    row.Attributes.PrimaryKey.Value = refAttrTable.Connection.GetNextID(refAttrTable.Name,
                        row.Attributes.PrimaryKey.Name);
                    refAttrTable.InsertRow(ref row, false);

                    _rows.Add(attribute.Name, row);
                }
                attribute.Modified = false;
            }
            _toAdd.Clear();

            // delete
            foreach (Map.IM.Data.Attribute attribute in _toDelete.Values)
            {
                // Every pending delete refers to a row from _rows, since Remove and Clear queue
                // only attributes that are not pending insertion.
                Row row = (Row)_rows[attribute.Name];
                refAttrTable.DeleteRow(row);
                _rows.Remove(attribute.Name);
            }
            _toDelete.Clear();
        }

        /// <summary>
        /// Create a "dummy row".
        /// </summary>
        private Row CreateRow(Map.IM.Data.Attribute attribute)
        {
            // The owner's ID is written into REF_ID, so the owning reference row must already have
            // its ID. ReferenceRow.Create assigns it before calling Store.
            Row refRow = new Row(_refRow.ReferenceAttributeTable,
                int.MinValue, _refRow.ReferenceAttributeTable.Attributes,false);
            refRow.Attributes.Get(sRefId).Value = this._refRow.ID;
            refRow.Attributes.Get(sFieldName).Value = attribute.Name;
            return refRow;
        }

        private void UpdateRow(Row row, Map.IM.Data.Attribute attribute)
        {
            // A DBNull attribute leaves val null, so FIELD_VALUE is cleared rather than set to
            // text.
            string val = null;
            if (!attribute.IsDBNull)
            {
                switch (attribute.Type)
                {
                    case DataType.BFile:
                    case DataType.Blob:
                    case DataType.Raw:
                    case DataType.Geometry:
                        // Binary and geometry values have no text form here, so storing them
                        // throws.
                        throw new NotImplementedException();
                    case DataType.RowID:
                        throw new NotSupportedException();
                    case DataType.Date:
                    case DataType.TimeStamp:
                        object datetimeobject = attribute.Value;
                        if (datetimeobject is DateTime)
                        {
                            // DateTime values are written in invariant culture, so
                            // UpdateAttribute's invariant parse can read them back.
                            val = ((DateTime)datetimeobject).ToString(CultureInfo.InvariantCulture);
                        }
                        else if (datetimeobject is string)
                        {
                            DateTime datetime;
                            // Strings are parsed with the current culture and rewritten in
                            // invariant culture; text that does not parse as a date is stored
                            // unchanged.
                            val = DateTime.TryParse((string)datetimeobject, out datetime) ?
                                datetime.ToString(CultureInfo.InvariantCulture) :
                                (string)datetimeobject;
                        }
                        else
                        {
                            val = string.Format(CultureInfo.InvariantCulture, "{0}", datetimeobject);
                        }
                        break;
                    case DataType.Boolean:
                    case DataType.Number:
                        object value = attribute.Value;
                        if (value is bool)
                        {
                            // Booleans are stored as "1" or "0", which the numeric parse in
                            // UpdateAttribute reads back as a number.
                            val = (bool)value ? "1" : "0";
                        }
                        else if (value is string)
                        {
                            decimal decimalvalue;
                            // For string input, decimal is tried first, then double, then bool.
                            // For example, "12.5" becomes "12.5", "true" becomes "1", and other
                            // text is stored as it is.
                            if (decimal.TryParse((string)value, out decimalvalue))
                            {
                                val = decimalvalue.ToString(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                double doublevalue;
                                if (double.TryParse((string)value, out doublevalue))
                                {
                                    val = doublevalue.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    bool boolvalue;
                                    val = bool.TryParse((string)value, out boolvalue) ?
                                        boolvalue ? "1" : "0" : (string)value;
                                }
                            }
                        }
                        else
                        {
                            // Non-string numbers such as a double 1.5 are formatted in invariant
                            // culture, giving "1.5".
                            val = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                        }
                        break;
                    default:
                        // Other types are stored with their own ToString result.
                        val = attribute.Value.ToString();
                        break;
                }
            }
            row.Attributes.Get(sFieldValue).Value = val;
        }

        private void UpdateAttribute(Map.IM.Data.Attribute attribute, Row row)
        {
            // FIELD_VALUE is read from the stored row and converted to the attribute's type; a
            // null stored value gives a null attribute value.
            Map.IM.Data.Attribute refValue = row.Attributes[sFieldValue];
            object val = null;
            if (!refValue.IsDBNull)
            {
                string refValueString = refValue.ValueString;
                switch (attribute.Type)
                {
                    case DataType.BFile:
                    case DataType.Blob:
                    case DataType.Raw:
                    case DataType.Geometry:
                        throw new NotImplementedException();
                    case DataType.RowID:
                        throw new NotSupportedException();
                    case DataType.Date:
                    case DataType.TimeStamp:
                        DateTime result;
                        // Whitespace is allowed and times without a zone are treated as local;
                        // text that does not parse leaves the value null.
                        if (DateTime.TryParse(refValueString, CultureInfo.InvariantCulture,
                            DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite |
                            DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal,
                            out result))
                        {
                            val = result;
                        }
                        break;
                    case DataType.Boolean:
                    case DataType.Number:
                        decimal decimalval;
                        // NumberStyles.Any also accepts exponents and thousands separators.
                        // "1E+30" is larger than decimal's range, so it fails here and succeeds as
                        // a double below.
                        if (decimal.TryParse(
                            refValueString, NumberStyles.Any, CultureInfo.InvariantCulture, out decimalval))
                        {
                            val = decimalval;
                        }
                        else
                        {
                            double double_val;
                            if (double.TryParse(
                                refValueString, NumberStyles.Any, CultureInfo.InvariantCulture, out double_val))
                            {
                                val = double_val;
                            }
                            else
                            {
                                bool bool_val;

                                // Boolean text that is neither decimal nor double, such as "True",
                                // becomes the integer 1 or 0. Anything else leaves the value null.
                                if (bool.TryParse(refValueString, out bool_val))
                                {
                                    val = (bool_val ? 1 : 0);
                                }
                            }
                        }
                        break;
                    default:
                        val = refValueString;
                        break;
                }
            }
            attribute.Value = val;
        }

        #endregion Methods

        #region Interface ICollection

        /// <summary>
        /// No locking is done; SyncRoot is the collection itself for callers that lock externally.
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        public int Count
        {
            get { return this._attributes.Count; }
        }

        public void CopyTo(Array array, int index)
        {
            // Values are written in hash table order starting at index; the array must have room
            // for Count entries from there.
            foreach (Map.IM.Data.Attribute attribute in _attributes.Values)
            {
                array.SetValue(attribute, index++);
            }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        #endregion Interface ICollection

        #region Interface IEnumerable

        public IEnumerator GetEnumerator()
        {
            // Enumeration follows hash table order, not table column order.
            return _attributes.Values.GetEnumerator();
        }

        #endregion Interface IEnumerable
    }
}
