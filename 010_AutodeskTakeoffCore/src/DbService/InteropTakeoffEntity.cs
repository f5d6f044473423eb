using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.DbService
{
    /// <summary>
    /// One stored dimension of an entity: its computed value, the user's override and its unit.
    /// </summary>
    [Serializable]
    public class Dimension
    {
        public double originalValue;
        public double overriddenValue;
        public UnitOfMeasurement valueUOM;
        public bool isOverridden;
    }

    /// <summary>
    /// A row of the project database's entity table: the fields every takeoff entity stores.
    /// Store inserts the record when it has no database ID yet and updates it otherwise.
    /// </summary>
    [Serializable]
    public abstract class InteropTakeoffEntity
    {
        private readonly Dictionary<TakeoffValueType, Dimension> mDimensions = new Dictionary<TakeoffValueType, Dimension>();

        protected InteropTakeoffEntity()
        {
            DatabaseID = -1;
            ParentID = -1;
            Visible = true;
        }

        public int DatabaseID { get; set; }
        public int ParentID { get; set; }
        public string DisplayName { get; set; }
        public string WBS { get; set; }
        public string Remarks { get; set; }
        public bool Visible { get; set; }
        public bool Locked { get; set; }
        public int Source { get; set; }
        public string ID { get; set; }
        public string AutoTakeoffPath { get; set; }
        public string TemplatePath { get; set; }
        public string LastModified { get; set; }

        /// <summary>The type of takeoff entity the record is stored for.</summary>
        public abstract TakeoffEntityType EntityType { get; }

        public IDictionary<TakeoffValueType, Dimension> Dimensions
        {
            get { return mDimensions; }
        }

        public void SetDimension(TakeoffValueType type, double originalValue, double overriddenValue, UnitOfMeasurement uom, bool isOverridden)
        {
            mDimensions[type] = new Dimension { originalValue = originalValue, overriddenValue = overriddenValue, valueUOM = uom, isOverridden = isOverridden };
        }

        /// <summary>
        /// Writes the record through the project database whose native handle is given.
        /// </summary>
        public bool Store(IntPtr nativeConnection)
        {
            return NativeEntityInterface.Store(DbConnection.FromNative(nativeConnection), this);
        }

        /// <summary>
        /// Locks or unlocks the stored records with the given database IDs.
        /// </summary>
        public static bool SetLocked(IntPtr nativeConnection, IList<int> databaseIDs, bool locked)
        {
            return NativeEntityInterface.SetLocked(DbConnection.FromNative(nativeConnection), databaseIDs, locked);
        }

        public static bool SetVisibility(IntPtr nativeConnection, IList<int> databaseIDs, bool visible)
        {
            return NativeEntityInterface.SetVisibility(DbConnection.FromNative(nativeConnection), databaseIDs, visible);
        }
    }

    [Serializable]
    public class InteropTakeoffGroup : InteropTakeoffEntity
    {
        public override TakeoffEntityType EntityType
        {
            get { return TakeoffEntityType.None; }
        }
    }
}
