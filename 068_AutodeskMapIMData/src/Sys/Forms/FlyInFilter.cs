using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    ///<summary>
    /// Defines values for every filter control of a FlyIn.
    ///</summary>
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_FLYIN_ID, typeof(long))]
    [Field(ATTR_NAME, typeof(string))]
    [Field(ATTR_USERGROUP_ID, typeof (string))]
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    public class FlyInFilter : MetaDataEntry, IEquatable<FlyInFilter>
    {
        /// <summary>
        /// Attribute and column names for TB_GN_FLYIN_FILTER.
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_FLYIN_ID = "FLYIN_ID";
        public const string ATTR_NAME = "NAME";
        public const string ATTR_USERGROUP_ID = "USERGROUP_ID";

        /// <summary>
        /// Parameterless, for the list's factory.
        /// </summary>
        public FlyInFilter()
        {
        }

        #region IEquatable Members
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// Returns true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param>
        public bool Equals(FlyInFilter other)
        {
            if (other == null)
                return false;

            // Compares ID values read as strings. If either ID is missing, only the same reference
            // is equal.
            var id1 = GetObject<string>(ATTR_ID);
            var id2 = other.GetObject<string>(ATTR_ID);
            if (id1 != null && id2 != null)
            {
                return id1.Equals(id2);
            }
            return ReferenceEquals(this, other);
        }
        #endregion

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// Returns true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            return Equals(obj as FlyInFilter);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current .
        /// </returns>
        public override int GetHashCode()
        {
            // Unsaved filters all hash the same, because ID reads as -1.
            return ID.GetHashCode();
        }

        #region Properties
        ///<summary>
        /// ID of the FlyInFilter.
        ///<para>Does not have a setter because this is an Auto-ID</para>
        ///</summary>
        public long ID
        {
            get { return GetValueType<long>(ATTR_ID, -1); }
        }

        /// <summary>
        /// The ID of the owning FlyIn, stored as a long; it reads -1 when not set.
        /// </summary>
        [AttributeValidationRule("TB_GN_FLYIN_FILTER", ATTR_FLYIN_ID)]
        public long FlyInId
        {
            get { return GetValueType<long>(ATTR_FLYIN_ID, -1); }
            set { this[ATTR_FLYIN_ID] = value; }
        }
        /// <summary>
        /// Reads as an empty string when not set.
        /// </summary>
        [AttributeValidationRule("TB_GN_FLYIN_FILTER", ATTR_NAME)]
        public string Name
        {
            get { return GetObject<string>(ATTR_NAME, ""); }
            set { this[ATTR_NAME] = value; }
        }
        /// <summary>
        /// Held as a string, unlike the long IDs, and reads as an empty string when not set.
        /// </summary>
        [AttributeValidationRule("TB_GN_FLYIN_FILTER", ATTR_USERGROUP_ID)]
        public string UserGroupId
        {
            get { return GetObject<string>(ATTR_USERGROUP_ID, ""); }
            set { this[ATTR_USERGROUP_ID] = value; }
        }
        #endregion
    }


    ///<summary>
    /// List of filter controls of a FlyIn (single, combo, multiple-combo).
    ///</summary>
    public class FlyInFilterList : MetaDataList<FlyInFilter>
    {
        /// <summary>
        /// Table backing this list.
        /// </summary>
        public const string TABLE_NAME = "TB_GN_FLYIN_FILTER";

        /// <summary>
        /// Created once from the connection in the constructor.
        /// </summary>
        [NotNull]
        private readonly DBTable table;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlyInFilterList"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c>.</exception>
        public FlyInFilterList([NotNull]Provider.Connection connection)
            : base(() => new FlyInFilter())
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
