using System;
using System.Runtime.Serialization;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Quantity;
using Autodesk.Takeoff.DataModel.Properties;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.DataModel.Entities
{
    [Serializable]
    class CountTakeoffItem : TakeoffItem, ICountTakeoffItem
    {
        public CountTakeoffItem() : this(Resources.STR_NEW_COUNT_ITEM)
        {
        }

        public CountTakeoffItem(string name) : base(name)
        {
            mType = TakeoffEntityType.Count;

            // The first quantity counts in COUNT units, labelled with the COUNT value type's
            // string; the second has no unit.
            mQuantity1 = new TakeoffQuantity(TakeoffValueConverter.ValueTypeToString(TakeoffValueType.Count), UnitType.Each, true);
            mQuantity2 = new TakeoffQuantity(UnitType.Underfinded, true);

            InitializeDimensionTotalValues();
        }

        // Used during deserialization
        protected CountTakeoffItem(SerializationInfo info, StreamingContext context) : base(info, context){ }

        /// <summary>
        /// Each total is keyed by its value type and starts at zero inches.
        /// </summary>
        protected void InitializeDimensionTotalValues()
        {
            IOverridableValue overridableValue;
            
            // Linear
            overridableValue = ValueFactory.CreateLinearValue(0, UnitOfMeasurement.Inches);
            mBaseDimensionValues.Add(TakeoffValueType.Length, overridableValue);

            // Area
            overridableValue = ValueFactory.CreateLinearValue(0, UnitOfMeasurement.Inches);
            mBaseDimensionValues.Add(TakeoffValueType.Area, overridableValue);

            // Volume
            overridableValue = ValueFactory.CreateLinearValue(0, UnitOfMeasurement.Inches);
            mBaseDimensionValues.Add(TakeoffValueType.Volume, overridableValue);
        }

        /// <summary>
        /// Implementation of ITakeoffEntity
        /// </summary>
        public override bool CanAddChild(TakeoffEntityLevel childLevel, TakeoffEntityType childType, bool isAutoTakeoff)
        {
            // Count measurements are accepted here whatever isAutoTakeoff says; every other child
            // falls back to the base rule.
            if( childLevel == TakeoffEntityLevel.Object && childType == TakeoffEntityType.Count )
            {
                return true;
            }
            return base.CanAddChild(childLevel, childType, isAutoTakeoff);
        }

        /**
         *  Appends a new takeoff entity as a child of this entity.
         *
         *  @param te
         *          the ITakeoffEntity to append as a child of this entity.
         *  @return true if added successfully, otherwise false.
         */
        public override bool AppendChild(ITakeoffEntity te)
        {
            // The check runs first, so a rejected child never reaches base.AppendChild and false
            // is returned.
            return CanAddChild(te) && base.AppendChild(te);
        }

        /**
         *  Create a copy of this entity.
         *  @param bCloneObjects
         *          if true, all child entities will be cloned as well.
         *          if false, only simple fields will be copied.
         *  @return the cloned copy of this object.
         */
        public override ITakeoffEntity Clone(bool bCloneObjects)
        {
            // Building from the name alone lets the constructor set the type, units and zero
            // totals; CloneData then copies the rest.
            TakeoffEntity clone = new CountTakeoffItem(mName);
            CloneData(clone, bCloneObjects);
            return (clone);
        }
    }
}
