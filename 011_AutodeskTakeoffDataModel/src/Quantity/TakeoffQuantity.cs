/*
 * Holds a takeoff quantity as a default formula and value plus an optional user override of each.
 * Formula and Value read the override side only while the quantity counts as overridden.
 * IsOverridden drops to false when equal overrides are not allowed and the override formula
 * matches the default, ignoring case. DefaultFormula, OveriddenFormula and ClearOverrideFormula
 * change that state. AssignTo and Clone copy it, setting the default formula before the override
 * so the target ends with the source's override state.
 */
using System;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.DataModel.Entities;

namespace Autodesk.Takeoff.DataModel.Quantity
{
    [Serializable]
    internal class TakeoffQuantity : TakeoffValue, IQuantity
    {
        /// Overriden Value
        protected double mOverrideValue;
        /// Derived from User's Input
        private bool mIsOverridden;
        /// Original Formula
        private string mOriginalFormula = string.Empty;
        /// Overridden by the User
        private string mOverriddenFormula = string.Empty;
        /// Derived from User's Input, decides whether to take formula equals set as overriden
        protected bool mAllowEqualOverride;

        public TakeoffQuantity() : this(string.Empty, UnitOfMeasurement.Each, default(UnitType), false)
        { }

        public TakeoffQuantity(UnitType unitType)
            : this(string.Empty, UnitOfMeasurement.Undefined, unitType, false)
        { }

        public TakeoffQuantity(string formula, UnitType unitType)
            : this(formula, UnitOfMeasurement.Undefined, unitType, false)
        { }

        public TakeoffQuantity(UnitType unitType, bool allowEqualOverride)
            : this(string.Empty, UnitOfMeasurement.Undefined, unitType, allowEqualOverride)
        {

        }

        public TakeoffQuantity(string formula, UnitType unitType, bool allowEqualOverride)
            : this(formula, UnitOfMeasurement.Undefined, unitType, allowEqualOverride)
        {

        }

        /// Constructor with formula having known UOM and Unit Type
        public TakeoffQuantity(string formula, UnitOfMeasurement uom, UnitType unitType)
            : this(formula, uom, unitType, false)
        { }

        public TakeoffQuantity(string formula, UnitOfMeasurement uom, UnitType unitType, bool allowEqualOverride)
            : base(uom, unitType)
        {
            // A null or empty formula leaves the default formula as string.Empty; the unit of
            // measurement and unit type go to the base.
            if (!string.IsNullOrEmpty(formula))
                mOriginalFormula = formula;
            mAllowEqualOverride = allowEqualOverride;
        }

        #region IQuantity Members

        public string Formula
        {
            get
            {
                // This reads the raw flag, not IsOverridden, so an override equal to the default
                // still returns the override's own text, e.g. "a*2" when the default is "A*2".
                if (mIsOverridden)
                    return mOverriddenFormula;
                else
                    return mOriginalFormula;
            }
            set
            {
                DefaultFormula = value;
            }
        }

        public string OveriddenFormula
        {
            get
            {
                return mOverriddenFormula;
            }
            set
            {
                // Any assignment, null or empty included, marks the quantity overridden; null is
                // stored as string.Empty.
                if (value == null)
                    mOverriddenFormula = string.Empty;
                else
                    mOverriddenFormula = value;
                mIsOverridden = true;
            }
        }

        public string DefaultFormula
        {
            get
            {
                return mOriginalFormula;
            }
            set
            {
                // When the default changes and the quantity does not count as overridden, the
                // override is discarded. E.g. with default "A*2", override "a*2" and equal
                // overrides not allowed, setting "B" clears the override and Formula then returns
                // "B". With override "C" the override stays, and Formula keeps returning "C".
                if (mOriginalFormula != value)
                {
                    if (IsOverridden == false)
                        ClearOverrideFormula();

                    if (value == null)
                        mOriginalFormula = string.Empty;
                    else
                        mOriginalFormula = value;
                }
            }
        }

        public override double Value
        {
            get
            {
                if (IsOverridden)
                    return mOverrideValue;
                else
                    return mValue;
            }
            set
            {
                // Only the default value is written; an active override keeps being returned by
                // the getter.
                mValue = value;
            }
        }

        public double OriginalValue
        {
            get
            {
                return mValue;
            }
            set
            {
                mValue = value;
            }
        }

        public double OverrideValue // Its taken from Value and Override Value
        {
            get
            {
                if (IsOverridden)
                    return mOverrideValue;
                else
                    return mValue;
            }
            set
            {
                // Setting the override value does not mark the quantity overridden; it shows
                // through Value only once an override formula is active.
                mOverrideValue = value;
            }
        }

        public void ClearOverrideFormula()
        {
            mIsOverridden = false;
            mOverriddenFormula = string.Empty;
        }

        public bool IsOverridden
        {
            get
            {
                // Example: default "L*W", override "l*w", mAllowEqualOverride false. The formulas
                // match after ToUpper, so this returns false and Value returns the default value.
                if (mAllowEqualOverride == false && mIsOverridden == true)
                {
                    if (IsEquals(mOverriddenFormula, mOriginalFormula) == true)
                        return false;
                }
                return mIsOverridden;
            }
        }

        public override void AssignTo(IValue value)
        {
            IQuantity quantity = value as IQuantity;
            if (quantity != null)
            {
                quantity.DefaultFormula = mOriginalFormula;
                // This runs after DefaultFormula because the target's DefaultFormula setter can
                // clear its override. A source whose override only equals its default passes it on
                // as cleared.
                if (IsOverridden)
                    quantity.OveriddenFormula = mOverriddenFormula;
                else
                    quantity.ClearOverrideFormula();

                quantity.UpdateUnitType(this.mUnitType);
                TakeoffQuantity takeoffQuantity = value as TakeoffQuantity;
                // mOverrideValue is copied field to field, which only a TakeoffQuantity target
                // allows; other IQuantity targets do not receive it here.
                if (takeoffQuantity != null)
                    takeoffQuantity.mOverrideValue = mOverrideValue;
            }
            // Base copying runs last; mAllowEqualOverride is not copied here.
            base.AssignTo(value);
        }

        public void UpdateUnitType(UnitType type)
        {
            this.UnitType = type;
        }

        /// <summary>
        /// Clone support
        /// </summary>
        public override object Clone()
        {
            TakeoffQuantity newObj = new TakeoffQuantity();
            // The flag is set before AssignTo so the clone compares formulas the same way as the
            // source.
            newObj.mAllowEqualOverride = mAllowEqualOverride;
            AssignTo(newObj);
            return newObj;
        }
        #endregion

        private bool IsEquals(string firstFormula, string secondFormula)
        {
            // Two nulls count as equal and one null as different; otherwise the comparison ignores
            // case through ToUpper.
            if (firstFormula == null && secondFormula == null)
                return true;
            if (firstFormula == null || secondFormula == null)
                return false;
            if (string.Equals(firstFormula.ToUpper(), secondFormula.ToUpper()))
                return true;

            return false;
        }
    }
}
