/*
 * Sets up the count kind of takeoff object. The named constructor types it as count and measures
 * its first quantity in "each" units. It always reports itself as defined and uses the count value
 * as its default dimension. Clone rebuilds it through the name and guid constructor, and CloneData
 * copies the rest.
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Properties;
using Autodesk.Takeoff.DataModel.Quantity;
using System;
namespace Autodesk.Takeoff.DataModel.Entities
{
    [Serializable()]
    internal class CountTakeoffObject : TakeoffObject, ICountTakeoffObject
    {
        #region Constructors
        public CountTakeoffObject() : this(Resources.STR_NEW_COUNT_OBJECT, string.Empty)
        {
        }
        public CountTakeoffObject(string name, string guid) : base(name, guid)
        {
            // Type and quantities are set only here, not in the serialization constructor; the
            // second quantity starts with the undefined unit type.
            mType = TakeoffEntityType.Count;

            mQuantity1 = new TakeoffQuantity(TakeoffValueConverter.ValueTypeToString(TakeoffValueType.Count),
                Utilities.UOM.UnitType.Each);

            mQuantity2 = new TakeoffQuantity(Utilities.UOM.UnitType.Underfinded);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Context of being serialized</param>
        protected CountTakeoffObject(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region Override TakeoffObject
        public override ITakeoffEntity Clone(bool bCloneObjects)
        {
            // The clone keeps the same name and guid, and CloneData then copies the remaining
            // state.
            TakeoffEntity clone = new CountTakeoffObject(mName, mGuid);

            CloneData(clone, bCloneObjects);

            return clone;
        }

        /// <summary>
        /// Count takeoff object is always defined
        /// </summary>
        public override bool Defined
        {
            // Returns true whatever values the object holds, replacing the base class's answer.
            get
            {
                return true;
            }
        }

        public override IOverridableValue DefaultDimensionValue
        {
            get
            {
                return this.GetValue(TakeoffValueType.Count);
            }
        }

        protected override bool IsSuccessiveDimension(TakeoffValueType type)
        {
            // Length, thickness and area fall through to true; any other value type, including
            // count itself, gives false.
            switch (type)
            {
                case TakeoffValueType.Length:
                case TakeoffValueType.Thickness:
                case TakeoffValueType.Area:
                    return true;
            }
            return false;
        }
        #endregion
    }
}
