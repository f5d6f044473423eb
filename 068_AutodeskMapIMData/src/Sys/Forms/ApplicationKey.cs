using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    /// <summary>
    /// A data container for application key data stored in the database.
    /// </summary>
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_KEY, typeof(string))]
    [Field(ATTR_DESCRIPTION, typeof(string))]
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    public class ApplicationKey : MetaDataEntry, IEquatable<ApplicationKey>
    {
        /// <summary>
        /// The constant for the key ID attribute.
        /// </summary>
        public const string ATTR_ID = "ID";
        /// <summary>
        /// The constant for the key attribute.
        /// \sa Key
        /// </summary>
        public const string ATTR_KEY = "KEY";
        /// <summary>
        /// The constant for the key description attribute.
        /// \sa Description
        /// </summary>
        public const string ATTR_DESCRIPTION = "DESCRIPTION";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ApplicationKey() { }

        #region IEquatable Members
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// Returns true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param>
        public bool Equals(ApplicationKey other)
        {
            // Equality uses the database ID when both keys have one. Unsaved keys, with no ID yet,
            // are equal only to themselves.
            if (other == null)
                return false; 

            var id1 = GetNullable<long>(ATTR_ID);
            var id2 = other.GetNullable<long>(ATTR_ID);
            if (id1.HasValue && id2.HasValue)
            {
                return id1.Value == id2.Value;
            }
            return ReferenceEquals(this, other);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// Returns true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            return Equals(obj as ApplicationKey);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current .
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes ID, which reads -1 while unsaved, so every unsaved key shares one hash code.
            // The hash also changes once an ID is assigned, so keys should not sit in hashed
            // collections across a save.
            return ID.GetHashCode();
        }
        #endregion

        #region Data members accessors

        ///<summary>
        /// ID of the ApplicationKey.
        ///<para>Does not have a setter because this is an Auto-ID</para>
        ///</summary>
        public long ID
        {
            // Returns -1 when no ID is stored, which means the record has not yet been given one.
            get { return GetValueType<long>(ATTR_ID, -1); }
        }


        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        [AttributeValidationRule("TB_GN_APPLICATION_KEY", ATTR_KEY)]
        public string Key
        {
            get { return GetObject<string>(ATTR_KEY); }
            set { this[ATTR_KEY] = value; }
        }

        /// <summary>
        /// Gets or sets the text describing this application key.
        /// </summary>
        /// <value>The description of this application key.</value>
        [AttributeValidationRule("TB_GN_APPLICATION_KEY", ATTR_DESCRIPTION)]
        public string Description
        {
            get { return GetObject<string>(ATTR_DESCRIPTION); }
            set { this[ATTR_DESCRIPTION] = value; }
        }

        #endregion
    }

    /// <summary>
    /// A container for application key data stored in the database.
    /// </summary>
    public class ApplicationKeyList : MetaDataList<ApplicationKey>
    {
        /// <summary>
        /// Constant containing the table name.
        /// </summary>
        public const string TABLE_NAME = "TB_GN_APPLICATION_KEY";

        /// <summary>
        /// The table is fixed to TABLE_NAME and created once in the constructor.
        /// </summary>
        [NotNull]
        private readonly DBTable table;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationKeyList"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c>.</exception>
        public ApplicationKeyList([NotNull]Provider.Connection connection)
            : base( () => new ApplicationKey() )
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            table = new DBTable(connection, TABLE_NAME);
        }

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The table.</value>
        [NotNull]
        protected override Table Table
        {
            get { return table; }
        }
    }
}
