using System;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.DataModel.Values
{
    /// <summary>
    /// OverridableValue class is an extension of the TakeoffValue class
    /// It has the properties that it stores its own value and displayto the user the value after the override
    /// </summary>
    [Serializable]
    internal class OverridableValue : TakeoffValue, IOverridableValue
    {
        #region Variables and other Constants
        protected double mOverrideValue;
        protected bool mIsOverridden = false;
        #endregion

        #region Methods
        /// <summary>
        /// Constructor for OverridableValue
        /// Sets the default value to be 0
        /// </summary>
        public OverridableValue(UnitOfMeasurement uom, UnitType unitType)
            : this(0.0, uom, unitType)
        {
        }

        /// <summary>
        /// Constructor for OverridableValue
        /// </summary>
        /// <param name="value">Value to be used</param>
        public OverridableValue(double value, UnitOfMeasurement uom, UnitType unitType)
            : base(value, uom, unitType)
        {
        }

        #region ITakeoffValue Members
        public override void AssignTo(IValue value)
        {
            IOverridableValue overridable=value as IOverridableValue;
            if (overridable!=null)
            {
                // Copying the override first marks the target as overridden; the next line clears
                // that flag when this value has no override.
                overridable.OverrideValue=mOverrideValue;
                if (!mIsOverridden)
                    overridable.ClearOverrideValue();
            }
            // Base runs last so the plain value is copied after the override state is settled.
            base.AssignTo(value);
        }
        #endregion

        #endregion

        #region Accessors and Mutators
        /// <summary>
        /// Overriding OverridableValue's base class TakeoffValue's Value with its own value override
        /// </summary>
        public override double Value
        {
            get
            {
                // An override hides the measured value but leaves it stored, so clearing the
                // override brings the measured value back.
                if (mIsOverridden)
                {
                    return this.mOverrideValue;
                }
                return base.mValue;
            }
            set
            {
                // Setting Value writes only the measured value and keeps any override in place.
                mValue = value;
            }
        }

        /// <summary>
        /// Property to get the OriginalValue of the TakeoffValue
        /// </summary>
        public double OriginalValue
        {
            get
            {
                return this.mValue;
            }
            set
            {
                mValue = value;
            }
        }


        /// <summary>
        /// Property for the OverrideValue on this object's value
        /// </summary>
        public double OverrideValue
        {
            get
            {
                return this.mOverrideValue;
            }
            set
            {
                this.mOverrideValue = value;
                // Any assignment, even of the measured value itself, sets the override flag.
                this.mIsOverridden = true;
            }
        }

        /// <summary>
        /// Property to see if the object has had an override
        /// </summary>
        public bool IsOverridden
        {
            get
            {
                // An override equal to the measured value within Precision is reported as not
                // overridden, though Value still returns the override.
                if (mIsOverridden && MathUtilities.CompareDoubleWithPrecision(mOverrideValue, mValue, Precision) == 0)
                    return false;

                return mIsOverridden;
            }
        }

        #endregion
        #region IOverridableValue Members

        public void ClearOverrideValue()
        {
            mIsOverridden = false;
        }

        protected override double DoTransform(UnitOfMeasurement newUOM)
        {
            double convRate = UOMTranslator.ConversionRate(mUOM, newUOM, mUnitType);
            // The override is scaled by the same rate as the measured value, so a manual entry
            // keeps its meaning across units; for example 10 in feet becomes 120 in inches.
            mOverrideValue *= convRate;
            return base.DoTransform(newUOM);
        }

        public override Object Clone()
        {
            OverridableValue value = new OverridableValue(mValue, mUOM, mUnitType);
            // AssignTo carries the override value and its flag to the copy.
            AssignTo(value);
            return value;
        }
        #endregion
    }
}
