using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// A dictionary of UtilityEntities.
    /// </summary>
    public class UtilityDictionary : MetaDataList<UtilityEntity>
    {

        internal const String TABLE_NAME = "TB_UTIL_DICTIONARY";
        private Table _table;
        private readonly TBConnection _tbConnection;
        [CanBeNull]
        private readonly Utility _utility;

        /// <summary>
        /// With no utility there is no filter, so this dictionary covers the entries of every
        /// utility.
        /// </summary>
        internal UtilityDictionary([NotNull]TBConnection connection) : this(connection, null)
        {
        }

        /// <summary>
        /// The connection check runs after the base constructor. The factory lambda captures the
        /// connection but is not called at this point.
        /// </summary>
        internal UtilityDictionary([NotNull]TBConnection connection, [CanBeNull]Utility utility) : base(() => new UtilityEntity(connection))
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            this._tbConnection = connection;
            this._utility = utility;
        }

        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            // Rows are limited to the owning utility through UTIL_ID. If that utility is unsaved,
            // its ID is -1.
            if(this._utility != null)
                return new QField(table, "UTIL_ID") == this._utility.ID;
            return null;
        }

        [NotNull]
        protected override Table Table
        {
            get
            {
                if (this._table == null)
                {
                    // The table object is created on first use and reused after that.
                    this._table = new DBTable(this._tbConnection, TABLE_NAME);
                }
                return this._table;
            }
        }

        /// <summary>
        /// Gets the UtilityEntity at the given index.
        /// </summary>
        /// <param name="index">The index to get UtilityEntity at.</param>
        /// <returns>Returns the UtilityEntity at the given index or null if not found.</returns>
        [CanBeNull]
        public UtilityEntity this[int index]
        {
            get
            {
                UtilityEntity entity;
                // An index out of range gives null instead of an exception, because the Try result
                // is ignored.
                this.TryGetItemByIndex(index, out entity);
                return entity;
            }
        }

        /// <summary>
        /// Gets the UtilityEntity with the given ID.
        /// </summary>
        /// <param name="id">The ID of the UtilityEntity to get.</param>
        /// <returns>Returns the UtilityEntity with the given ID or null if not found.</returns>
        [CanBeNull]
        public UtilityEntity this[Int64 id]
        {
            get
            {
                UtilityEntity entity;
                // An unknown ID returns null.
                this.TryGetWithIndex("ID", id, out entity);
                return entity;
            }
        }

        /// <summary>
        /// Gets the UtilityEntity for the given attribute FeatureClass.
        /// </summary>
        /// <param name="attrFeatureClass">The attribute FeatureClass of the UtilityEntity to get.</param>
        /// <returns>Returns the UtilityEntity for the given attribute FeatureClass or null if not found.</returns>
        [CanBeNull]
        public UtilityEntity this[[NotNull]FeatureClass attrFeatureClass]
        {
            get
            {
                if (attrFeatureClass == null)
                {
                    throw new ArgumentNullException(nameof(attrFeatureClass));
                }
                UtilityEntity entity;
                // The lookup uses the F_CLASS_ID_ATTR index. Matching is by the attribute class
                // ID, not by the object itself.
                this.TryGetWithIndex("F_CLASS_ID_ATTR", attrFeatureClass.ID, out entity);
                return entity;
            }
        }

        /// <summary>
        /// Determines whether this UtilityDictionary contains an UtilityEntity for the given FeatureClass.
        /// </summary>
        /// <param name="attrFeatureClass">The attribute FeatureClass.</param>
        /// <returns>Returns true if an UtilityEntity for the given FeatureClass is found in this UtilityDictionary. Otherwise false is returned.</returns>
        public bool Contains([NotNull]FeatureClass attrFeatureClass)
        {
            if (attrFeatureClass == null)
            {
                throw new ArgumentNullException(nameof(attrFeatureClass));
            }
            // The null check above happens before the indexer is called, so the indexer's own
            // check is never reached from here.
            return this[attrFeatureClass] != null;
        }

        /// <summary>
        /// Creates a new UtilityEntity in this UtilityDictionary which for the given FeatureClass and GeometryType.
        /// </summary>
        /// <param name="attributeFClassID">The ID of the attribute FeatureClass.</param>
        /// <param name="geometryType">The geometry type of the UtilityEntity.</param>
        /// <returns>Returns the created UtilityEntity or null if could not be created (should never happen).</returns>
        /// <exception cref="System.InvalidOperationException">Thrown if Utility is null. Utility is always resolved when calling <see cref="Autodesk.Map.IM.Data.Utility.Dictionary"/>.</exception>
        [CanBeNull]
        public UtilityEntity Add(Int64 attributeFClassID, FeatureClassType geometryType)
        {
            // Only a dictionary obtained through Utility.Dictionary has an owner. The
            // connection-wide dictionary cannot create entries.
            if (_utility == null)
            {
                throw new InvalidOperationException("utility is null");
            }

            // The entity is tagged with the owner's current ID. If the utility is unsaved, that ID
            // is -1.
            UtilityEntity entity = new UtilityEntity(this._tbConnection, _utility.ID, attributeFClassID, geometryType);
            this.Add(entity);
            return entity;
        }

        /// <summary>
        /// Gets a read only list of all the attribute <see cref="Autodesk.Map.IM.Data.FeatureClass"/>es which are used for the given geometry type in this UtilityDictionary.
        /// </summary>
        /// <param name="geometryType">The geometry type of the UtilityEntities to get.</param>
        /// <returns>Returns a read only list of all the attribute <see cref="Autodesk.Map.IM.Data.FeatureClass"/>es which are used for the given geometry type in this UtilityDictionary.</returns>
        [NotNull]
        public IList<FeatureClass> GetFeatureClasses(FeatureClassType geometryType)
        {
            // Entities are indexed by the geometry type's stored name, not by the enum value, so
            // the name is converted first.
            String geometryName = FeatureClass.GetFeatureClassType(geometryType);
            var result = new List<FeatureClass>();
            if (this.TryGetWithIndex("GEOMETRY_TYPE", geometryName, out ICollection<UtilityEntity> entities))
            {
                foreach (UtilityEntity entity in entities)
                {
                    result.Add(entity.AttrFeatureClass);
                }
            }
            // A new list is returned every call. It is empty when no entity has this geometry
            // type.
            return result;
        }
    }
}
