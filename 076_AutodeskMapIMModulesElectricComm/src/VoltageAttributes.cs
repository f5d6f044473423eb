using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Conatins confic about field to show a voltage value in the generic electric forms.
    /// </summary>
    [Field(ATTR_ID, typeof(long), IsReadOnly = true, HasIndex = true, IndexIsUnique = true)]
    [Field(ATTR_F_CLASS_ID, typeof(long), HasIndex = true, IndexIsUnique = true)]
    [Field(ATTR_PRIMARY_VOLTAGE_NAME, typeof(string))]
    [Field(ATTR_SECONDARY_VOLTAGE_NAME, typeof(string))]
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    public class VoltageAttribute : MetaDataEntry, IEquatable<VoltageAttribute>
    {
        /// <summary>
        /// An attribute name.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// An attribute name.
        /// </summary>
        public const string ATTR_F_CLASS_ID = "F_CLASS_ID";

        /// <summary>
        /// An attribute name.
        /// </summary>
        public const string ATTR_PRIMARY_VOLTAGE_NAME = "PRIMARY_VOLTAGE_NAME";

        /// <summary>
        /// An attribute name.
        /// </summary>
        public const string ATTR_SECONDARY_VOLTAGE_NAME = "SECONDARY_VOLTAGE_NAME";

        private readonly TBConnection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="VoltageAttribute"/> class.
        /// </summary>
        internal VoltageAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VoltageAttribute"/> class.
        /// </summary>
        /// <param name="connection">Connection to the geodatabase.</param>
        public VoltageAttribute(TBConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            this.connection = connection;
        }

        /// <summary>
        /// Gets the ID
        /// </summary>
        public long ID
        {
            // Reads as long.MinValue while the row has no ID.
            get { return GetValueType<long>(ATTR_ID, long.MinValue); }
        }

        /// <summary>
        /// Gets or sets the <see cref="FeatureClass"/> ID
        /// </summary>
        public long FeatureClassId
        {
            get { return GetValueType<long>(ATTR_F_CLASS_ID, long.MinValue); }
            set { this[ATTR_F_CLASS_ID] = value; }
        }

        /// <summary>
        /// Gets or sets the name of the primary voltage value.
        /// </summary>
        public string? PrimaryVoltageName
        {
            get { return GetObject<string>(ATTR_PRIMARY_VOLTAGE_NAME); }
            set { this[ATTR_PRIMARY_VOLTAGE_NAME] = value; }
        }

        /// <summary>
        /// Gets or sets the name of the secondary voltage value.
        /// </summary>
        public string? SecondaryVoltageName
        {
            get { return GetObject<string>(ATTR_SECONDARY_VOLTAGE_NAME); }
            set { this[ATTR_SECONDARY_VOLTAGE_NAME] = value; }
        }

        /// <summary>
        /// Gets the <see cref="Connection"/>
        /// </summary>
        public TBConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// This function determines whether another <see cref="VoltageAttribute" /> is equal to the current <see cref="VoltageAttribute" />
        /// </summary>
        /// <param name="other">The other interface to compare with.</param>
        /// <returns>
        /// True, if the other attribute and this attribute are equal.
        /// </returns>
        public bool Equals(VoltageAttribute? other)
        {
            if (other == null)
                return false;

            // Two entries are equal when both have an ID and the IDs match. An entry without an
            // ID equals only itself.
            long? thisId = GetNullable<long>(ATTR_ID);
            long? otherId = other.GetNullable<long>(ATTR_ID);
            if (thisId.HasValue && otherId.HasValue)
                return thisId.Value == otherId.Value;

            return ReferenceEquals(this, other);
        }

        /// <summary>
        /// This function determines whether another object is equal to the current <see cref="VoltageAttribute" />
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        /// <returns>True if the Object specified is equal to the current <see cref="VoltageAttribute" />.</returns>
        public override bool Equals(object? obj)
        {
            return Equals(obj as VoltageAttribute);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            // Hashes on ID, so all entries without an ID share the hash of long.MinValue.
            return ID.GetHashCode();
        }
    }

    /// <summary>
    /// Provides access to the voltage attributes.
    /// </summary>
    public class VoltageAttributes : MetaDataList<VoltageAttribute>
    {
        /// <summary>
        /// The name of the table in the data base.
        /// </summary>
        public const string TABLE_NAME = "EL_VOLTAGE_ATTRIBUTE";

        private readonly TBConnection connection;
        private DBTable? table;

        /// <summary>
        /// Initializes a new instance of the <see cref="VoltageAttributes" /> class.
        /// </summary>
        /// <param name="connection"></param>
        /// <exception cref="System.ArgumentNullException">connection</exception>
        public VoltageAttributes(TBConnection connection) : base(() => new VoltageAttribute())
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            this.connection = connection;
        }

        /// <summary>
        /// Gets the table this list is based on.
        /// </summary>
        protected override Table Table
        {
            get
            {
                // The table object is created on first access and reused by this list afterwards.
                if (table == null)
                {
                    table = new DBTable(connection, TABLE_NAME);
                    return table;
                }

                return table;
            }
        }

        /// <summary>
        /// Gets a list of all entries that refer to attributes of the given <paramref name="featureClass"/>.
        /// </summary>
        /// <param name="featureClass"></param>
        /// <returns></returns>
        public static IList<Attribute> FindVoltageAttributesInFeatureClass(FeatureClass featureClass)
        {
            // Collects the attributes that have a relation whose parent table is TB_VOLTAGE_TBD.
            // They are sorted by name, ordinal and ignoring case, so "u_prim" comes before
            // "U_SEC".
            if (featureClass == null)
                throw new ArgumentNullException(nameof(featureClass));

            var ret = new List<Attribute>();

            List<Relation> relations = featureClass.Connection.Relations[featureClass.Name, true, false];
            foreach (Relation relation in relations)
                if (String.Equals("TB_VOLTAGE_TBD", relation.ParentTableName, StringComparison.InvariantCultureIgnoreCase))
                     ret.Add(featureClass.Attributes[relation.ChildColumnName]);

            ret.Sort((x, y) => String.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase));

            return ret;
        }

        /// <summary>
        /// Gets a <see cref="VoltageAttribute"/> witch was created for the given index.
        /// </summary>
        public new VoltageAttribute this[int index]
        {
            [DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Gets a <see cref="VoltageAttribute"/> witch was created for the given featureclass.
        /// </summary>
        public VoltageAttribute? this[long fClassId]
        {
            get
            {
                VoltageAttribute entry;
                // Looks up the entry through the unique F_CLASS_ID index. Returns null when the
                // class has no entry.
                if (TryGetWithIndex(VoltageAttribute.ATTR_F_CLASS_ID, fClassId, out entry))
                    return entry;

                return null;
            }
        }
    }

    /// <summary>
    /// Provides extended methodes to get a <see cref="VoltageAttributes"/> object related with an connection.
    /// </summary>
    public static class VoltageAttributesExtension
    {
        /// <summary>
        /// Gets the <see cref="VoltageAttributes"/> related with an connection.
        /// </summary>
        /// <param name="connection">The data base connection.</param>
        /// <returns>The <see cref="VoltageAttributes" /> instance realted with an connection.</returns>
        public static VoltageAttributes GetVoltageAttributes(this TBConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            // Keeps one VoltageAttributes per connection in its UserTags, keyed by type. Later
            // calls on the same connection reuse that instance instead of reloading.
            UserTagKey key = new UserTagKey(typeof (VoltageAttributes));
            VoltageAttributes? returnValue;
            if (!connection.UserTags.TryGetValue(key, out returnValue))
            {
                returnValue = new VoltageAttributes(connection);
                connection.UserTags.Add(key, returnValue, true);
            }

            return returnValue;
        }
    }
}
