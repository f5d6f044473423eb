/*
 * Sets up the area kind of takeoff object. The named constructor tags it as an area entity, gives
 * it an area-typed first quantity and leaves the second quantity undefined. Clone rebuilds the
 * object through that constructor and then lets CloneData copy its state. The default dimension,
 * the primary map and the successive-dimension rule all key off area.
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Properties;
using Autodesk.Takeoff.DataModel.Quantity;
using System;
namespace Autodesk.Takeoff.DataModel.Entities
{
    /// <summary>
    /// Area takeoff object
    /// </summary>
    [Serializable()]
    internal class AreaTakeoffObject : TakeoffObject, IAreaTakeoffObject
    {
        #region Constructors
        public AreaTakeoffObject() : this(Resources.STR_NEW_AREA_OBJECT, String.Empty)
        {
        }

        /// <summary>
        /// Runs after the base constructor. The first quantity is labelled with the area value
        /// type's string, and the second has no label and the undefined unit type.
        /// </summary>
        public AreaTakeoffObject(string name, string guid) : base(name, guid)
        {
            mType = TakeoffEntityType.Area;

            mQuantity1 = new TakeoffQuantity(TakeoffValueConverter.ValueTypeToString(TakeoffValueType.Area),
                Utilities.UOM.UnitType.Area);

            mQuantity2 = new TakeoffQuantity(Utilities.UOM.UnitType.Underfinded);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Context of being serialized</param>
        protected AreaTakeoffObject(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region Override TakeoffObject
        public override ITakeoffEntity Clone(bool bCloneObjects)
        {
            // The clone gets this object's name and guid, so it starts with the same identity and
            // area setup; CloneData copies the rest, with bCloneObjects passed through unchanged.
            TakeoffEntity clone = new AreaTakeoffObject(mName, mGuid);

            CloneData(clone, bCloneObjects);

            return clone;
        }

        /// <summary>
        /// Default dimension value
        /// </summary>
        public override IOverridableValue DefaultDimensionValue
        {
            get
            {
                return this.GetValue(TakeoffValueType.Area);
            }
        }
        public override string PrimaryMap
        {
            get
            {
                return MapArea;
            }
        }

        /// <summary>
        /// Only thickness counts as successive for an area object; every other value type gives
        /// false.
        /// </summary>
        protected override bool IsSuccessiveDimension(TakeoffValueType type)
        {
            if (type == TakeoffValueType.Thickness)
                return true;
            return false;
        }
        #endregion
    }
}
