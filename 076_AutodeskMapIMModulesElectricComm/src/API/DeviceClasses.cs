using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API {
    /// <summary>
    /// Cached list of the rows in EL_DEVICE_CLASS for a single connection.
    /// </summary>
    [DebuggerDisplay("Count = {Count}")]
    public class DeviceClasses : MetaDataList<DeviceClass> {
        /// <summary> The name of the EL_DEVICE_CLASS table. Value = "EL_DEVICE_CLASS". </summary>
        public const string TABLE_NAME = "EL_DEVICE_CLASS";

        private readonly TBConnection connection;

        private DBTable table;

        /// <summary>  Initializes a new instance of the <see cref="DeviceClasses" /> class. </summary>
        /// <param name="connection"> The <see cref="TBConnection" /> on which this <see cref="DeviceClasses" /> class will act. </param>
        /// <exception cref="ArgumentNullException"> Thrown when the <paramref name="connection" /> parameter is <c>null</c>. </exception>
        public DeviceClasses([NotNull] TBConnection connection)
            : base(() => new DeviceClass()) {
            if (connection == null)
                throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        #region MetaDataList<DeviceClass> Members

        [NotNull]
        protected override Table Table {
            get {
                // The table object is created on first access only.
                return table ?? (table = new DBTable(connection, TABLE_NAME));
            }
        }

        [NotNull]
        public new DeviceClass this[int index] {
            [DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        #endregion

        #region Indexers

        /// <param name="fClassId"> The ID of the feature class. </param>
        /// <returns> The matching <see cref="DeviceClass" /> if found, <c><see langword="else" /> null</c>.. </returns>
        [CanBeNull]
        public DeviceClass this[long fClassId] {
            // Returns null when the feature class has no row; at most one row can match because
            // F_CLASS_ID is unique.
            get {
                DeviceClass retVal;
                if (TryGetWithIndex(DeviceClass.ATTR_F_CLASS_ID, fClassId, out retVal))
                    return retVal;
                return null;
            }
        }

        [NotNull]
        public ICollection<DeviceClass> this[DeviceType deviceType] {
            // An empty list is returned instead of null when no class carries the type, so callers
            // can iterate without checking.
            get {
                ICollection<DeviceClass> retVal;
                if (TryGetWithIndex(DeviceClass.ATTR_DEVICE_TYPE, (long)deviceType, out retVal))
                    return retVal;
                return new List<DeviceClass>();
            }
        }

        #endregion
    }
}
