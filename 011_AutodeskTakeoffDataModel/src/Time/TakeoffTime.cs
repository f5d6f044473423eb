/*
 * Time value layered on OverridableValue with its unit type fixed to Time. It adds a unit time and
 * a quantity type, copies both in AssignTo before delegating to the base, and Clone builds a new
 * instance and then assigns this one onto it.
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.DataModel.Time
{
    [System.Serializable]
    class TakeoffTime : OverridableValue, ITime
    {
        public TakeoffTime(UnitOfMeasurement uom, double unitTime, TakeoffQuantityType quantityType)
            : base(uom, UnitType.Time)
        {
            mUnitTime = unitTime;
            mQuantityType = quantityType;

            // Formula is turned into Static only here; the QuantityType setter still accepts
            // Formula.
            if (quantityType == TakeoffQuantityType.Formula)
                mQuantityType = TakeoffQuantityType.Static;
        }

        private double mUnitTime = double.NaN;
        private TakeoffQuantityType mQuantityType;

        public double UnitTime { get { return mUnitTime; } set { mUnitTime = value; } }
        public TakeoffQuantityType QuantityType { get { return mQuantityType; } set { mQuantityType = value; } }
        /// <summary>
        /// The setter discards every assignment, so the unit type stays whatever the base holds.
        /// </summary>
        public override UnitType UnitType { get { return base.UnitType; } set { } }

        public override void AssignTo(IValue value)
        {
            ITime temp = value as ITime;

            if (temp != null)
            {
                // Only ITime targets receive these two fields; other values get just the base
                // part.
                temp.UnitTime = mUnitTime;
                temp.QuantityType = mQuantityType;
            }

            base.AssignTo(value);
        }

        public override object Clone()
        {
            TakeoffTime cloneVal = new TakeoffTime(mUOM, mUnitTime, mQuantityType);
            // The constructor already set unit time and quantity type; AssignTo adds the base
            // state as well.
            this.AssignTo(cloneVal);

            return cloneVal;
        }
    }
}
