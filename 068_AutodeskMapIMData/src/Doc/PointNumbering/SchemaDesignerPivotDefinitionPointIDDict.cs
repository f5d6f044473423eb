using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.PointNumbering
{
    #region Attribute Documentation

    /// <summary>
    /// Represents the Association between a Point Number Group, a Point Table and a Feature Class
    /// </summary>
    [DebuggerDisplay("ID = {ID}")]
    [Field(PointNumberGroupToFeatureClass.ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(PointNumberGroupToFeatureClass.ATTR_F_CLASS_ID, typeof(long), HasIndex = true, IndexIsUnique = true)]
    [Field(PointNumberGroupToFeatureClass.ATTR_PNGROUP_ID, typeof(long), HasIndex = true)]

    #endregion

    public class PointNumberGroupToFeatureClass : MetaDataEntry
    {
        #region Member Definitions

        /// <summary>
        /// F_CLASS_ID has a unique index, so a feature class can belong to at most one point number
        /// group, while PNGROUP_ID is non-unique and a group can cover many feature classes.
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_F_CLASS_ID = "F_CLASS_ID";
        public const string ATTR_PNGROUP_ID = "PNGROUP_ID";

        #endregion
        #region Constructor

        /// <summary>
        /// Creates a new instances of <see cref="PointNumberGroupToFeatureClass"/>
        /// </summary>
        public PointNumberGroupToFeatureClass()
            : base()
        {
        }

        #endregion
        #region Public Members

        /// <summary>
        /// Gets the primary key
        /// </summary>
        public long ID { get { return GetValueType<long>(ATTR_ID, long.MinValue); } }
        /// <summary>
        /// Gets or sets the reference to the associated <see cref="FeatureClass"/>
        /// </summary>
        [AttributeValidationRule("TB_POINTNUMBER_GROUP_DICT", ATTR_F_CLASS_ID)]
        public long FeatureClassID
        {
            // long.MinValue marks an unset reference, as distinct from any real ID.
            get { return GetValueType<long>(ATTR_F_CLASS_ID, long.MinValue); }
            set { this[ATTR_F_CLASS_ID] = value; }
        }
        /// <summary>
        /// Gets or sets the reference to the associated <see cref="PointNumberGroup"/>
        /// </summary>
        [AttributeValidationRule("TB_POINTNUMBER_GROUP_DICT", ATTR_PNGROUP_ID)]
        public long PointNumberGroupID
        {
            get { return GetValueType<long>(ATTR_PNGROUP_ID, long.MinValue); }
            set { this[ATTR_PNGROUP_ID] = value; }
        }

        #endregion
    }

    /// <summary>
    /// Represents a list of <see cref="PointNumberGroupToFeatureClass"/> meta-data entries.
    /// </summary>
    [DebuggerDisplay("Count = {Count}")]
    public class PointNumberGroupToFeatureClassList : MetaDataList<PointNumberGroupToFeatureClass>
    {
        #region constants

        /// <summary>
        /// The name of the associated table
        /// </summary>
        public const string TABLE_NAME = "TB_POINTNUMBER_GROUP_DICT";
        /// <summary>
        /// The name of the associated sequence
        /// </summary>
        public const string SEQUENCE_NAME = "TB_POINTNUMBER_GROUP_DICT_S";

        #endregion
        #region Fields

        private readonly TBConnection connection;
        private readonly DBTable table;

        #endregion
        #region Constructor

        /// <summary>
        /// Internal so that only the connection creates the list; it subscribes to feature class
        /// removal for the lifetime of the connection.
        /// </summary>
        internal PointNumberGroupToFeatureClassList(TBConnection connection)
            : base(() => new PointNumberGroupToFeatureClass())
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            this.connection = connection;
            table = new DBTable(connection, TABLE_NAME);
            // Keeps the association table in step when a feature class is removed, so no mapping
            // points at a deleted class.
            connection.FeatureClasses.Removed += OnFeatureClassRemoved;
        }

        #endregion
        #region Private Members

        private void OnFeatureClassRemoved(object sender, FeatureClassEventArgs e)
        {
            var featureClass = e.FeatureClass;
            // Skips the cleanup when entries are not yet loaded; rows then come from the table as
            // it stands at load time.
            if (featureClass != null && AreEntriesLoaded)
            {
                // The unique F_CLASS_ID index means there is at most one mapping to remove.
                PointNumberGroupToFeatureClass relatedItem = GetFeatureClassRelatedItem(featureClass);
                if (relatedItem != null)
                    Remove(relatedItem);
            }
        }

        #endregion
        #region Indexer

        /// <summary>
        /// Provides access to the entry objects in this list by zero-based index.
        /// </summary>
        /// <param name="index">Zero-based index of the requested entry object.</param>
        /// <returns>The instance of the requested entry object.</returns>
        /// <exception cref="IndexOutOfRangeException">The <see paramref="index"/> is out of bounds.</exception>
        public new PointNumberGroupToFeatureClass this[int index]
        {
            [DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Provides access to the entry objects in this list by its <see cref="Int64"/> id.
        /// </summary>
        /// <param name="ID">The ID of the associated entry object.</param>
        /// <returns>The instance of the requested entry object or <see langword="null"/> if its corresponding
        /// entry object is not found in this list.</returns>
        public PointNumberGroupToFeatureClass this[long ID]
        {
            get
            {
                PointNumberGroupToFeatureClass result;
                if (TryGetWithIndex(PointNumberGroupToFeatureClass.ATTR_ID, ID, out result))
                    return result;
                return null;
            }
        }
        #endregion
        #region Properties

        internal TBConnection Connection { get { return connection; } }

        /// <summary>
        /// Gets this <c>DataCatalog</c>s corresponding <see cref="MetaData.Table"/>-object.
        /// </summary>
        protected override Table Table { get { return table; } }

        #endregion

        #region protected members

        /// <summary>
        /// Gets the primary key of the new entry.
        /// </summary>
        /// <param name="entry">The new entry.</param>
        /// <returns>The primary key of the new entry.</returns>
        protected override object GetPrimaryKeyValue(PointNumberGroupToFeatureClass entry)
        {
            // New primary keys come from the TB_POINTNUMBER_GROUP_DICT_S sequence, not from the
            // entry itself.
            return Connection.GetNextID(SEQUENCE_NAME);
        }
        #endregion
        #region Public Members

        /// <summary>
        /// Returns the single mapping of the feature class, or null when it has none; a null
        /// argument throws.
        /// </summary>
        public PointNumberGroupToFeatureClass GetFeatureClassRelatedItem(FeatureClass featureClass)
        {
            if (featureClass == null)
                throw new ArgumentNullException("featureClass");

            PointNumberGroupToFeatureClass result;
            if (TryGetWithIndex(PointNumberGroupToFeatureClass.ATTR_F_CLASS_ID, featureClass.ID, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Returns every mapping of the group through the non-unique PNGROUP_ID index, or null
        /// rather than an empty collection when there is none.
        /// </summary>
        public ICollection<PointNumberGroupToFeatureClass> GetPointNumberGroupRelatedItem(PointNumberGroup pointNumberGroup)
        {
            if (pointNumberGroup == null)
                throw new ArgumentNullException("pointNumberGroup");

            ICollection<PointNumberGroupToFeatureClass> result;
            if (TryGetWithIndex(PointNumberGroupToFeatureClass.ATTR_PNGROUP_ID, pointNumberGroup.ID, out result))
                return result;
            return null;
        }

        #endregion
    }
}
