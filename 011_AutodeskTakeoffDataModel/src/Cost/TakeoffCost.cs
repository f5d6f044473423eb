/*
 * Holds a unit cost and the takeoff quantity type it applies to, on top of an OverridableValue
 * fixed to Each units and reporting a precision of 0.01. AssignTo copies the two cost fields to
 * any ICost target and then lets the base copy its own state, and Clone reuses that same path.
 */
using System;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.DataModel.Values;

namespace Autodesk.Takeoff.DataModel.Cost
{
    [Serializable]
    internal class TakeoffCost : OverridableValue, ICost
    {
        protected const double mCostPrecision = 0.01;

        /// <summary>
        /// Return cost precision, the value has been made 0.01 to keep the 
        /// existing trades unchanged in client code. We would use CostPrecision 
        /// wherever is needed going ahead.
        /// </summary>
        public override double Precision
        {
            get
            {
                return mCostPrecision;
            }
        }

        private double mUnitCost;
        private TakeoffQuantityType mQuantityType;

        /// <summary>
        /// The base is always built with Each as both unit of measurement and unit type, so a cost
        /// carries no length, area or volume unit of its own.
        /// </summary>
        public TakeoffCost(double unitCost, TakeoffQuantityType quantityType)
            : base(UnitOfMeasurement.Each, UnitType.Each)
        {
            mUnitCost = unitCost;
            mQuantityType = quantityType;
        }

        #region ICost Members

        public double UnitCost
        {
            get
            {
                return mUnitCost;
            }
            set
            {
                mUnitCost = value;
            }
        }

        public TakeoffQuantityType QuantityType
        {
            get
            {
                return mQuantityType;
            }
            set
            {
                mQuantityType = value;
            }
        }

        /// <summary>
        /// The cost fields are set only when the target implements ICost; any other IValue still
        /// receives the base state through base.AssignTo.
        /// </summary>
        public override void AssignTo(IValue value)
        {
            ICost cost = value as ICost;
            if (cost != null)
            {
                cost.UnitCost = mUnitCost;
                cost.QuantityType = mQuantityType;
            }
            base.AssignTo(value);
        }

        /// <summary>
        /// Clone support
        /// </summary>
        public override object Clone()
        {
            // The constructor and AssignTo both set the two cost fields, but AssignTo is also what
            // carries over the base OverridableValue state.
            TakeoffCost newObj = new TakeoffCost(this.mUnitCost, this.mQuantityType);
            this.AssignTo(newObj);
            return newObj;
        }
        #endregion
    }
}
