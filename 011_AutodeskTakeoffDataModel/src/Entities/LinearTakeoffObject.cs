/*
 * Represents a takeoff object measured by length. Construction tags it as Linear, gives its first
 * quantity a length-named linear unit and leaves the second quantity's unit undefined. Clone
 * rebuilds the object from its name and guid and lets the base CloneData handle the rest. The
 * overrides point the base class at the length map and length value as primary, and mark cost and
 * slope as successive dimensions.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;

using Autodesk.Takeoff.DataModel.Properties;
using Autodesk.Takeoff.DataModel.Quantity;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.DataModel.Entities
{
    [Serializable]
    class LinearTakeoffObject : TakeoffObject, ILinearTakeoffObject
    {
        #region Construction, Serialization

        public LinearTakeoffObject() : this(Resources.STR_NEW_LINEAR_OBJECT, string.Empty) { }

        public LinearTakeoffObject(string name, string guid)  
            : base(name, guid)
        {
            mType = TakeoffEntityType.Linear;

            mQuantity1 = new TakeoffQuantity(TakeoffValueConverter.ValueTypeToString(TakeoffValueType.Length), UnitType.Linear);
			mQuantity2 = new TakeoffQuantity (UnitType.Underfinded);
		}

		protected LinearTakeoffObject (SerializationInfo info, StreamingContext context) : base (info, context) {}
        
        #endregion

        #region Public: TakeoffEntity Overrides

        public override ITakeoffEntity Clone(bool bCloneObjects)
        {
            // Going through the two-argument constructor means the clone starts with the same type
            // and default quantities as a new linear object before CloneData is applied to it.
            TakeoffEntity newEntity = new LinearTakeoffObject (this.mName, this.mGuid);
            CloneData(newEntity, bCloneObjects);

            return newEntity;
        }
        #endregion

        #region Public: TakeoffObject Overrides

        public override string PrimaryMap
        {
            get { return MapLength; }
        }

        public override IOverridableValue DefaultDimensionValue
        {
            get { return GetValue(TakeoffValueType.Length); }
        }

        /// <summary>
        /// Only Cost and Slope answer true; every other value type, Length included, answers false.
        /// </summary>
        protected override bool IsSuccessiveDimension(TakeoffValueType type)
        {
            if (type == TakeoffValueType.Cost ||
                type == TakeoffValueType.Slope)
            {
                return true;
            }
            return false;
        }
        #endregion


    }
}
