/*
 * A number paired with a unit of measurement and a unit type. It converts between units using
 * UOMTranslator rates and parses unit abbreviations through UOMStringConverter. Transform and
 * UpdateUOM change the stored value and unit in place, while GetValueAs only computes a converted
 * figure. Clone and AssignTo copy the value and unit onto other IValue instances.
 */
using System;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.DataModel.Values
{
    [Serializable()]
    internal class TakeoffValue : IValue, ICloneable
    {
        /// <summary>
        /// Fixed tolerance exposed through Precision; nothing in this class compares against it.
        /// </summary>
        protected const double mPrecision = 1e-3;
        protected double mValue;
        /// <summary>
        /// These initializers are always replaced, since both constructors end in the
        /// three-argument one.
        /// </summary>
        protected UnitType mUnitType = UnitType.Linear;
        protected UnitOfMeasurement mUOM = UnitOfMeasurement.Feet;

        #region Constructors/Destructor

        public TakeoffValue(UnitOfMeasurement uom, UnitType unitType)
            : this(0.0, uom, unitType)
        {
        }

        public TakeoffValue(double value, UnitOfMeasurement uom, UnitType unitType)
        {
            mValue = value;
            mUOM = uom;
            mUnitType = unitType;
        }
        #endregion

        #region IValue Members
        public virtual double Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public virtual UnitType UnitType
        {
            get { return mUnitType; }
            set { mUnitType = value; }
        }

        public virtual UnitOfMeasurement UOM
        {
            get { return mUOM; }
            set { mUOM = value; }
        }

        public virtual double Precision
        {
            get { return mPrecision; }
        }

        public string UomAbbreviation
        {
            get
            {
                return UOMStringConverter.ConvertUOMToString(UOM, mUnitType, Quantifier.Singular);
            }
        }

        public string UomAbbreviationForSys
        {
            get
            {
                return UOMStringConverter.ConvertUOMToStringForSys(UOM, mUnitType, Quantifier.Singular);
            }
        }
        #endregion

        #region Conversions

        /// <summary>
        /// Leaves the object unchanged: with a rate of 12 from the current unit to newUOM, a value
        /// of 2 returns 24.
        /// </summary>
        public double GetValueAs(UnitOfMeasurement newUOM)
        {
            double ret = UOMTranslator.ConversionRate(mUOM, newUOM, mUnitType);
            return ret * Value;
        }

        public double Transform(UnitOfMeasurement newUOM)
        {
            // A linear value moved to Each is special-cased: the unit becomes Each, 0.0 is
            // returned, and the stored number is left as it was.
            if (newUOM == UnitOfMeasurement.Each && mUnitType == UnitType.Linear)
            {
                UOM = newUOM;
                return 0.0;
            }

            // For the same unit nothing changes and the current value is returned.
            if (newUOM != mUOM)
            {
                return DoTransform(newUOM);
            }
            return Value;
        }

        /// <summary>
        /// Returns the value expressed in newUOM and scales the stored field by the same rate; the
        /// return uses the virtual Value while the field is scaled directly, which can differ in a
        /// subclass.
        /// </summary>
        protected virtual double DoTransform(UnitOfMeasurement newUOM)
        {
            double conversionRate = UOMTranslator.ConversionRate(mUOM, newUOM, mUnitType);
            double oldvalue = conversionRate * Value;
            UOM = newUOM;

            mValue = mValue * conversionRate;
            return oldvalue;
        }

        public void UpdateUOM(string uomAbbreviation)
        {
            if (string.IsNullOrEmpty(uomAbbreviation) == false)
            {
                int localeCode = Locale.GetProductLCID();
                // The converter overwrites mUnitType through the out argument before Transform runs, so
                // the conversion uses the new unit type.
                UnitOfMeasurement uom = UOMStringConverter.ConvertStringToUOM(uomAbbreviation, out mUnitType);
                // Falls back to the system-string parser only when the first parse fails and the
                // product locale code is not 1033; the fallback again overwrites mUnitType.
                if (uom == UnitOfMeasurement.Undefined && localeCode != 1033)
                    uom = UOMStringConverter.ConvertStringToUOMForSys(uomAbbreviation, out mUnitType);
                Transform(uom);
            }
            else
            {
                // A null or empty abbreviation clears the unit and unit type but leaves the number
                // untouched.
                UOM = UnitOfMeasurement.Undefined;
                UnitType = UnitType.Underfinded;
            }

        }
        #endregion

        #region SetValue

        /// <summary>
        /// Copies value and unit but not unit type; a null target is ignored.
        /// </summary>
        public virtual void AssignTo(IValue value)
        {
            if (value != null)
            {
                value.Value = mValue;
                value.UOM = mUOM;
            }
        }
        #endregion

        #region ICloneable Members

        public virtual object Clone()
        {
            // The constructor already sets all three fields; AssignTo runs through virtual
            // dispatch so a subclass override can add its own state, though the result is still a
            // plain TakeoffValue.
            TakeoffValue value = new TakeoffValue(mValue, mUOM, mUnitType);
            this.AssignTo(value);
            return value;
        }
        #endregion
    }
}
