/*
 * Sets up the linear kind of takeoff item, which accepts linear objects as children and reports a
 * line width. The named constructor sets the type and two quantities, both created with an extra
 * true flag. InitializeDimensionTotalValues seeds the base dimension table with zero-inch area and
 * thickness entries. LineWidth reads that thickness entry back, converted to feet. AppendChild
 * checks CanAddChild before passing the child on to the base class.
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
    /// Linear takeoff item
    /// </summary>
    [Serializable()]
    internal class LinearTakeoffItem : TakeoffItem, ILinearTakeoffItem
    {
        #region Override TakeoffEntityDefinition
        public LinearTakeoffItem() : this(Resources.STR_NEW_LINEAR_ITEM)
        {

        }

        public LinearTakeoffItem(string name) : base(name)
        {
            // The override below has only a getter, so this assignment goes to the setter
            // inherited from the base property.
            LineWidth = 0.00;

            mType = TakeoffEntityType.Linear;

            mQuantity1 = new TakeoffQuantity(TakeoffValueConverter.ValueTypeToString(TakeoffValueType.Length),
                Utilities.UOM.UnitType.Linear, true);

            mQuantity2 = new TakeoffQuantity(Utilities.UOM.UnitType.Underfinded, true);
        }

        protected LinearTakeoffItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Both entries are made with the linear value factory at 0.0 inches, one under Area and
        /// one under Thickness; LineWidth later reads the Thickness entry.
        /// </summary>
        protected void InitializeDimensionTotalValues()
        {
            IOverridableValue areaValue = ValueFactory.CreateLinearValue(0.0, 
                Utilities.UOM.UnitOfMeasurement.Inches);
            mBaseDimensionValues.Add(TakeoffValueType.Area, areaValue);
            IOverridableValue lineWidthValue = ValueFactory.CreateLinearValue(0.0, 
                Utilities.UOM.UnitOfMeasurement.Inches);
            mBaseDimensionValues.Add(TakeoffValueType.Thickness, lineWidthValue);
        }

        public override bool CanAddChild(TakeoffEntityLevel childLevel, TakeoffEntityType childType, bool isAutoTakeoff)
        {
            // A linear object is accepted here; any other level and type combination is left to
            // the base rule.
            if (childLevel == TakeoffEntityLevel.Object &&
                (childType == TakeoffEntityType.Linear))
                return true;

            return base.CanAddChild(childLevel, childType, isAutoTakeoff);
        }

        public override bool AppendChild(ITakeoffEntity te)
        {
            // A child that fails CanAddChild returns false and never reaches the base append.
            if (CanAddChild(te))
                return base.AppendChild(te);

            return false;
        }

        public override ITakeoffEntity Clone(bool bCloneObjects)
        {
            // Items are rebuilt from the name alone, with no guid, before CloneData copies the
            // rest.
            TakeoffEntity clone = new LinearTakeoffItem(mName);

            CloneData(clone, bCloneObjects);

            return clone;
        }

        public override double LineWidth
        {
            get
            {
                double lineWidth = 0.0;
                // With no thickness entry the width stays 0.0. Otherwise it is converted to feet,
                // so a stored 6 inches reads back as 0.5.
                IOverridableValue lineWidthValue = GetBaseDimensionValue(TakeoffValueType.Thickness);
                if (lineWidthValue != null)
                {
                    lineWidth = lineWidthValue.GetValueAs(Utilities.UOM.UnitOfMeasurement.Feet);
                }

                return lineWidth;
            }
        }
        #endregion
    }
}
