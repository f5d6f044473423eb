using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.ImportExport.Exceptions;
    using JetBrains.Annotations;


    /// <summary>
    /// A wrapper class storing data from exported TB_REF rows that shall be exported.
    /// </summary>
    public class XmlReferenceRow
    {
        private long xmlKey;
        private string tableName;
        private string name;
        private Dictionary<string, string> fields;
        private bool isPublic;
        private bool setLastValue;

        private RowNode rowNode;


        /// <summary>
        /// Reads a TB_REF row from the exchange file together with its TB_REF_FLD rows. The row
        /// must already belong to a TableNode, and the reference name must be non-empty.
        /// </summary>
        internal XmlReferenceRow([NotNull]string tableName, [NotNull]RowNode xmlReferenceRow,
            [NotNull]ReferenceRowHandler refRowHandler)
        {
            TableNode tableNode = xmlReferenceRow.Parent as TableNode;

            // The parent table name is needed for error reporting, so a row not attached to a
            // table is rejected first.
            if (null == tableNode)
            {
                throw new ArgumentException("The RowNode passed in does not have a parent TableNode element set",
                    "xmlReferenceRow");
            }
            this.rowNode = xmlReferenceRow;

            ExportRootNodeHandler rootHandler = refRowHandler.RootHandler;
            TableHandler tableHandler = rootHandler.TableHandler;

            // All required cells are fetched up front, so a row missing any of them fails before
            // the field rows are read.
            CellNode cellRefName= tableHandler.GetRequiredRowAttribute(xmlReferenceRow,XmlReferenceRecordExport.ATT_TB_REF_REF_NAME, true);
            CellNode cellRefIsPublic = tableHandler.GetRequiredRowAttribute(xmlReferenceRow,XmlReferenceRecordExport.ATT_TB_REF_IS_PUBLIC, true);
            CellNode cellRefSetLast = tableHandler.GetRequiredRowAttribute(xmlReferenceRow,XmlReferenceRecordExport.ATT_TB_REF_SET_LAST_VALUE, true);

            this.tableName = tableName;
            // The key of the reference row links its field rows through REF_ID.
            long key = tableHandler.GetCellAsKey(xmlReferenceRow, XmlReferenceRecordExport.ATT_TB_REF_ID);
            this.xmlKey = key;

            Dictionary<string, string> fieldMap = new Dictionary<string, string>();
            try
            {
                foreach (RowNode refFieldRow in tableHandler.GetRows(XmlReferenceRecordExport.TAB_TB_REF_FLD, XmlReferenceRecordExport.ATT_TB_REF_FLD_REF_ID, key))
                {
                    CellNode cellRefFieldName = tableHandler.GetRequiredRowAttribute(refFieldRow, XmlReferenceRecordExport.ATT_TB_REF_FLD_FIELD_NAME, true);
                    CellNode cellRefFieldValue = tableHandler.GetRowAttribute(refFieldRow, XmlReferenceRecordExport.ATT_TB_REF_FLD_FIELD_VALUE);

                    // Field names are upper-cased so lookups in GetFieldValue are
                    // case-insensitive. For example, "Doc" and "DOC" both become "DOC".
                    String refFieldName = Convert.ToString(cellRefFieldName.Value).ToUpperInvariant();
                    // A missing FIELD_VALUE cell and a null-value cell both become null.
                    string refFieldValue = cellRefFieldValue == null || tableHandler.IsNullValueCell(cellRefFieldValue)
                        ? null : Convert.ToString(cellRefFieldValue.Value);

                    // Two field rows that differ only in case, or repeat the same name, for one
                    // reference are treated as a duplicate row.
                    if (fieldMap.ContainsKey(refFieldName))
                    {
                        throw new DuplicateRowException(XmlReferenceRecordExport.TAB_TB_REF_FLD);
                    }

                    fieldMap.Add(refFieldName, refFieldValue);
                }

                // The name is checked only after the field rows are read, so a duplicate field is
                // reported before an empty name.
                string tmpRefName = Convert.ToString(cellRefName.Value);
                if (String.IsNullOrEmpty(tmpRefName))
                {
                    throw new InvalidAttributeValueException(tableNode.Name, XmlReferenceRecordExport.ATT_TB_REF_REF_NAME);
                }

                // Fields are assigned only once every check has passed, so a failed construction
                // leaves no half-filled object behind.
                this.name = tmpRefName;
                this.fields = fieldMap;
                this.isPublic = Convert.ToBoolean(cellRefIsPublic.Value);
                this.setLastValue = Convert.ToBoolean(cellRefSetLast.Value);
            }
            catch (InvalidCastException)
            {
                throw new InvalidAttributeValueException(tableNode.Name, XmlReferenceRecordExport.ATT_TB_REF_REF_NAME);
            }
        }


        /// <summary>
        /// Gets the name of the target table for this reference item.
        /// </summary>
        [NotNull]public string TableName
        {
            get
            {
                return this.tableName;
            }
        }

        /// <summary>
        /// Gets the name of this reference item.
        /// </summary>
        [NotNull]public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets a map containing all field name-field value pairs with which this reference item was created.
        /// Both, the key and the value are of type <see cref="String"/>. <see cref="String.ToUpperInvariant()"/> has already been
        /// called on all keys in alignment with the TB_REF_FLD table. Field values is an arbitrary <see cref="String"/> value, that
        /// was a string type in the origin TB_REF_FLD table, e.g "document" or a Guid as string. An empty String or a null value
        /// signifies that this field was set to null.
        /// </summary>
        [NotNull]public IDictionary<string, string> Fields
        {
            get
            {
                return this.fields;
            }
        }

        /// <summary>
        /// Gets whether this reference should be exported as a public reference value.
        /// </summary>
        public bool IsPublic
        {
            get
            {
                return this.isPublic;
            }
        }

        /// <summary>
        /// Gets whether this reference should be dealed as an "remember last value" reference.
        /// </summary>        
        public bool SetLastValue
        {
            get
            {
                return this.setLastValue;
            }
        }

        /// <summary>
        /// Gets the value of the field represented by <paramref name="fieldName"/>. The 
        /// value will be taken from the <see cref="Fields"/> map. As long as 
        /// <see cref="TableHandler.IsNullValueCell(Autodesk.Map.IM.Update.Xml.CellNode)"/> is true, this method will
        /// return <code>null</code>.
        /// </summary>
        /// <param name="fieldName">The name of the field whose value should be returned. <see cref="String.ToUpperInvariant()"/> will
        /// automatically be called on this field.</param>
        /// <returns>The value of the field, represented by the field name.</returns>
        [CanBeNull]public string GetFieldValue(string fieldName)
        {
            if (fieldName == null)
            {
                throw new ArgumentNullException("fieldName");
            }

            if (fieldName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "fieldName");
            }

            string result;
            // An unknown field name returns null, the same as a field stored as null.
            fields.TryGetValue(fieldName.ToUpperInvariant(), out result);
            return result;
        }

        /// <summary>
        /// Gets the <see cref="RowNode"/> instance representing this reference row.
        /// </summary>
        /// <remarks>You are not able to set the parent <see cref="TableNode"/> instance of the <see cref="RowNode"/> object.
        /// This is automatically done via <see cref="TableNode.AddXmlEntry(string)"/> for example or in addition with the static
        /// helper method <see cref="TableNode.CreateRowNode(TableNode, string)"/>.</remarks>
        [NotNull]public RowNode XmlReferenceRowNode
        {
            get
            {
                return this.rowNode;
            }
        }

        /// <summary>
        /// Gets the xml key of this row, as it was read in <see cref="ReferenceRowHandler.ReadReferenceRows"/>. The string representation of this value will be also
        /// used as node name of the <see cref="RowNode"/> instance.
        /// </summary>
        public long XmlKey
        {
            get
            {
                return this.xmlKey;
            }
        }
    }
}
