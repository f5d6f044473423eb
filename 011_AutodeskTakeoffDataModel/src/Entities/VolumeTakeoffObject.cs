/*
 * Sets up the volume kind of takeoff object. The named constructor types it as volume, gives it a
 * volume-typed first quantity and leaves the second undefined. Clone rebuilds it with the same
 * name and guid before CloneData copies the rest. Its primary map and default dimension both key
 * off volume.
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Properties;
using Autodesk.Takeoff.DataModel.Quantity;
using Autodesk.Takeoff.DataModel.Values;
using System;
namespace Autodesk.Takeoff.DataModel.Entities
{
    /// <summary>
    /// Volume takeoff object
    /// </summary>
    [Serializable()]
    internal class VolumeTakeoffObject : TakeoffObject, IVolumeTakeoffObject
    {
        #region Constructor
        public VolumeTakeoffObject(): this(Resources.STR_NEW_VOLUME_OBJECT, string.Empty)
        {
        }
        /// <summary>
        /// Unlike the volume item, these quantities are built without the extra true flag.
        /// </summary>
        public VolumeTakeoffObject(string name, string guid) : base(name, guid)
        {
            mType = TakeoffEntityType.Volume;

            mQuantity1 = new TakeoffQuantity(TakeoffValueConverter.ValueTypeToString(TakeoffValueType.Volume), 
                Utilities.UOM.UnitType.Volume);
            mQuantity2 = new TakeoffQuantity(Utilities.UOM.UnitType.Underfinded);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Context of being serialized</param>
        protected VolumeTakeoffObject(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region Override TakeoffObject
        /// <summary>
        /// The default of true applies only when the call is made through a VolumeTakeoffObject
        /// reference; a call through the base type uses the base method's default.
        /// </summary>
        public override ITakeoffEntity Clone(bool bCloneObjects = true)
        {
            TakeoffEntity clone = new VolumeTakeoffObject(mName, mGuid);

            CloneData(clone, bCloneObjects);

            return clone;
        }
        /// <summary>
        /// Points at the volume map, as the area object points at MapArea.
        /// </summary>
        public override string PrimaryMap
        {
            get
            {
                return MapVolume;
            }
        }

        /// <summary>
        /// Default dimension value
        /// </summary>
        public override IOverridableValue DefaultDimensionValue
        {
            // Reads the Volume entry through GetValue.
            get
            {
                return this.GetValue(TakeoffValueType.Volume);
            }
        }
        #endregion
    }
}
