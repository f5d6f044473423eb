/*
 * Holds one key/value setting of a document's connection as a metadata entry, with its columns
 * declared by the Field attributes on the class: a unique, read-only Guid ID, the read-only owning
 * DOCUMENT_ID, and the KEY, VALUE and ENCRYPTED columns. The constructors write the initial
 * values, and the properties read them back with defaults or change them through the entry's
 * indexer. No constructor here assigns ID, so it reads as Guid.Empty until a value is stored.
 */
using System;
using System.Diagnostics;

using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// This class encapsulates a database stored connection setting of a document.
    /// </summary>
    [DebuggerDisplay("ID = {ID}")]
    [Field(ATTR_ID, typeof(Guid), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_DOCUMENT_ID, typeof(Guid), IsReadOnly = true)]
    [Field(ATTR_KEY, typeof(string))]
    [Field(ATTR_VALUE, typeof(string))]
    [Field(ATTR_ENCRYPTED, typeof(bool))]
    internal class DocumentConnection : MetaDataEntry
    {
        /// <summary>
        /// Column names shared by the Field attributes, the validation rules and the value
        /// accessors below, so all three must use the same string.
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_DOCUMENT_ID = "DOCUMENT_ID";
        public const string ATTR_KEY = "KEY";
        public const string ATTR_VALUE = "VALUE";
        public const string ATTR_ENCRYPTED = "ENCRYPTED";
        
        /// <summary>
        /// Leaves every column unset, so ID and DocumentId read Guid.Empty and Encrypted reads
        /// false.
        /// </summary>
        internal DocumentConnection()
        {
        }

        /// <summary>
        /// Stores an unencrypted setting by passing false for ENCRYPTED.
        /// </summary>
        internal DocumentConnection(Guid documentId, string key, string value)
            : this(documentId, key, value, false)
        {  
        }

        internal DocumentConnection(Guid documentId, string key, string value, bool encrypt)
        {
            // DOCUMENT_ID has no setter and is marked IsReadOnly, so it is written here through
            // SetReadOnlyValue; the other three values are written the same way.
            SetReadOnlyValue(ATTR_DOCUMENT_ID, documentId);
            SetReadOnlyValue(ATTR_KEY, key);
            SetReadOnlyValue(ATTR_VALUE, value);
            SetReadOnlyValue(ATTR_ENCRYPTED, encrypt);
        }

        /// <summary>
        /// Unique value (guid) of the entry.
        /// </summary>
        public Guid ID
        {
            get
            {
                // Returns Guid.Empty when no ID is stored.
                return GetValueType<System.Guid>(ATTR_ID, Guid.Empty);
            }
        }

        /// <summary>
        /// Guid of the associated document.
        /// </summary>
        [AttributeValidationRule("TB_DOCUMENT_CONNECTION", ATTR_DOCUMENT_ID)]
        public Guid DocumentId
        {
            get
            {
                return GetValueType<System.Guid>(ATTR_DOCUMENT_ID, Guid.Empty);
            }
        }

        /// <summary>
        /// Key.
        /// </summary>
        /// <remarks>
        /// CANNOT BE A INTERNATIONAL STRING.
        /// </remarks>
        [AttributeValidationRule("TB_DOCUMENT_CONNECTION", ATTR_KEY)]
        public string Key
        {
            get
            {
                return GetObject<string>(ATTR_KEY);
            }

            set
            {
                // Later changes go through the entry's indexer rather than SetReadOnlyValue.
                this[ATTR_KEY] = value;
            }
        }

        /// <summary>
        /// Value.
        /// </summary>
        /// <remarks>
        /// CANNOT BE A INTERNATIONAL STRING.
        /// </remarks>
        [AttributeValidationRule("TB_DOCUMENT_CONNECTION", ATTR_VALUE)]
        public string Value
        {
            get
            {
                return GetObject<string>(ATTR_VALUE);
            }

            set
            {
                this[ATTR_VALUE] = value;
            }
        }

        /// <summary>
        /// Encrypted. (Default value is false)
        /// </summary>
        [AttributeValidationRule("TB_DOCUMENT_CONNECTION", ATTR_ENCRYPTED)]
        public bool Encrypted
        {
            get
            {
                // Returns false when no value is stored, the same default the three-argument
                // constructor passes.
                return GetValueType<bool>(ATTR_ENCRYPTED, false);
            }

            set
            {
                this[ATTR_ENCRYPTED] = value;
            }
        }
    }
}
