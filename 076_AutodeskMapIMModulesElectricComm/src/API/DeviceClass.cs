using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using FieldAttribute = Autodesk.Map.IM.Data.MetaData.FieldAttribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.API {
    /// <summary>
    /// One metadata row per feature class maps that class to a device type; F_CLASS_ID is unique,
    /// so each class has at most one entry.
    /// </summary>
    [DebuggerDisplay("ID = {ID}, FeatureClass = {this.connection.FeatureClasses[this.FeatureClassId].Name}, DeviceType = {DeviceType}")]
    [FieldAttribute(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [FieldAttribute(ATTR_F_CLASS_ID, typeof(long), HasIndex = true, IndexIsUnique = true)]
    [FieldAttribute(ATTR_DEVICE_TYPE, typeof(long), HasIndex = true)]
    public class DeviceClass : MetaDataEntry, IEquatable<DeviceClass> {
        /// <summary> The name of the ID attribute. </summary>
        public const string ATTR_ID = "ID";

        /// <summary> The name of the FeatureClass ID attribute. </summary>
        public const string ATTR_F_CLASS_ID = "F_CLASS_ID";

        /// <summary> The name of the ID_DEVICE_TYPE attribute. </summary>
        public const string ATTR_DEVICE_TYPE = "ID_DEVICE_TYPE";

        /// <summary> The name of the device type domain. Value = "EL_Device_Type". </summary>
        public const string TABLE_NAME = "EL_Device_Type";

        private readonly TBConnection connection;

        /// <summary>
        /// Internal constructor to support DeserializeObject.
        /// </summary>
        internal DeviceClass() { }

        /// <summary>  Initializes a new instance of the <see cref="DeviceClass" /> class. </summary>
        /// <param name="connection"> The <see cref="TBConnection" /> on which this <see cref="DeviceClass" /> class will act. </param>
        /// <exception cref="ArgumentNullException"> Thrown when the <paramref name="connection" /> parameter is <c>null</c>. </exception>
        public DeviceClass([NotNull] TBConnection connection) {
            if (connection == null)
                throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        /// <summary> Provides access to the ID of this <see cref="DeviceClass" />. </summary>
        public long ID {
            get {
                // long.MinValue is returned when the ID is not set, for example on a row that has
                // not been stored yet.
                return GetValueType<long>(ATTR_ID,long.MinValue);
            }
        }

        /// <summary> Provides access to the ID of the FeatureClass, whose name matches this <see cref="DeviceClass" />. </summary>
        public long FeatureClassId {
            get {
                return GetValueType<long>(ATTR_F_CLASS_ID, long.MinValue);
            }
            set {
                base[ATTR_F_CLASS_ID] = value;
            }
        }

        public long DeviceTypeID {
            get {
                return GetValueType<long>(ATTR_DEVICE_TYPE, long.MinValue);
            }
            set {
                base[ATTR_DEVICE_TYPE] = value;
            }
        }


        /// <summary> Provides access to the Device Type of this DeviceClass. </summary>
        public DeviceType DeviceType {
            // Device type IDs with no matching enum member map to NotSupported rather than to an
            // undefined enum value.
            get {
                long id = DeviceTypeID;
                if (Enum.IsDefined(typeof(DeviceType), id))
                    return (DeviceType)Enum.ToObject(typeof(DeviceType), id);
                return DeviceType.NotSupported;
            }
            set {
                DeviceTypeID = (long)value;
            }
        }

        /// <summary> Provides access to the <see cref="DomainEntry"/> used for this <see cref="DeviceClass"/>. </summary>
        [CanBeNull]
        public DomainEntry DeviceTypeDomainEntry {
            get {
                // A device type ID that has no entry in the EL_Device_Type domain is the case the
                // nullable annotation allows for.
                Domain domain = Connection.Domains[TABLE_NAME];
                DomainEntry entry = domain.Entries[DeviceTypeID];
                return entry;
            }
        }

        /// <summary> Provides access to the <see cref="TBConnection" /> on which this <see cref="DeviceClass" /> acts. </summary>
        [NotNull]
        public TBConnection Connection {
            get {
                return connection;
            }
        }

        #region IEquatable<DeviceClass> Members

        /// <summary> Gets a value indicating whether this DeviceClass instance is equal to another specified DeviceClass instance. </summary>
        /// <param name="other"> The DeviceClass to test for equality </param>
        /// <returns> true if this instance is equal to the other parameter; oElse, false. </returns>
        public bool Equals(DeviceClass other) {
            if (other == null)
                return false;

            // Rows are equal when both have an ID and the IDs match; if either ID is null only the
            // same instance is equal.
            long? thisID = GetNullable<long>(ATTR_ID);
            long? otherID = other.GetNullable<long>(ATTR_ID);
            if (thisID != null && otherID != null)
                return (long)thisID == (long)otherID;
            return ReferenceEquals(this, other);
        }

        #endregion

        public override bool Equals(object obj) {
            return Equals(obj as DeviceClass);
        }

        /// <summary>
        /// Uses the ID getter, so every row without an ID shares the hash of long.MinValue.
        /// </summary>
        public override int GetHashCode() {
            return ID.GetHashCode();
        }
    }
}
