/*
 * Holds one DWF property as a serializable record: its display name, value and category, the
 * native value with an optional override, and the native type, units, database id and unit of
 * measurement. Almost every field is set by the constructors, but the unit and unit type are set
 * only through their setters. NativeValue asks IsOverridden whether to return the override or the
 * original. IsOverridden counts an override only when both strings parse as numbers that differ by
 * more than mPrecision. AssignTo copies every field into another instance.
 */
using System;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Utilities.Common
{
    [Serializable]
    public class InstanceDwfProperty
    {
        #region members

        /// <summary>
        /// Tolerance for IsOverridden: numbers closer than 0.001 count as equal. Precision exposes
        /// it.
        /// </summary>
        protected const double mPrecision   = 0.001;

        private string mName;
        private string mValue;
        private string mCategory;
        private string mOverrideNativeValue;
        private string mOriginalNativeValue;
        private string mNativeDataType;
        private string mNativeUnits;
        /// <summary>
        /// Stays -1 unless the eight-argument constructor supplies an id.
        /// </summary>
        private int mPropertyDBId;
        /// <summary>
        /// Not set by either constructor, so it keeps its default until the UOM setter is called.
        /// </summary>
        private UnitOfMeasurement mUnit;
        private UnitType mUnitType;

        #endregion

        #region constructor

        public InstanceDwfProperty(
            string name,
            string value,
            string category,
            string overrideNativeValue,
            string originalNativeValue,
            string nativeDataType,
            string nativeUnits)
        {
            mName = name;
            mValue = value;
            mCategory = category;
            mOverrideNativeValue = overrideNativeValue;
            mOriginalNativeValue = originalNativeValue;
            mNativeDataType = nativeDataType;
            mNativeUnits = nativeUnits;
            mPropertyDBId = -1;
        }

        /// <summary>
        /// Runs the seven-argument constructor first, which sets the id to -1, then overwrites the
        /// id with propertyDbId.
        /// </summary>
        public InstanceDwfProperty(
            string name,
            string value,
            string category,
            string overrideNativeValue,
            string originalNativeValue,
            string nativeDataType,
            string nativeUnits,
            int propertyDbId)
            : this(name, value, category, overrideNativeValue, originalNativeValue, nativeDataType, nativeUnits)
        {
            mPropertyDBId = propertyDbId;
        }

        #endregion
        
        #region properties

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public string Value
        {
            get
            {
                return mValue;
            }
        }

        public string Category
        {
            get
            {
                return mCategory;
            }
        }

        /// <summary>
        /// Returns the override only when IsOverridden says it really differs; otherwise the
        /// original, even if an override string is stored.
        /// </summary>
        public string NativeValue
        {
            get
            {
                if (IsOverridden)
                {
                    return mOverrideNativeValue;
                }

                return mOriginalNativeValue;
            }
        }

        public string OriginalNativeValue
        {
            get
            {
                return mOriginalNativeValue;
            }

            set
            {
                mOriginalNativeValue = value;
            }
        }

        public string OverrideNativeValue
        {
            get
            {
                return mOverrideNativeValue;
            }

            set
            {
                mOverrideNativeValue = value;
            }
        }

        public string NativeDataType
        {
            get
            {
                return mNativeDataType;
            }
        }

        public string NativeUnits
        {
            get
            {
                return mNativeUnits;
            }
        }


        public int PropertyID
        {
            get
            {
                return mPropertyDBId;
            }
        }

        public UnitOfMeasurement UOM
        {
            get
            {
                return mUnit;
            }

            set
            {
                mUnit = value;
            }
        }

        public UnitType UnitType
        {
            get
            {
                return mUnitType;
            }

            set
            {
                mUnitType = value;
            }
        }

        /// <summary>
        /// Example: original "10", override "10.0005" gives false, because the gap is within 0.001.
        /// Override "10.002" gives true. An override that does not parse as a double, such as
        /// "ten", always gives false. A null or empty override also gives false.
        /// </summary>
        public bool IsOverridden
        {
            get
            {
                if (!String.IsNullOrEmpty(mOverrideNativeValue))
                {
                    if (!String.Equals(mOverrideNativeValue, mOriginalNativeValue))
                    {
                        double dOverrideValue = 0.0;
                        double dOriginalValue = 0.0;
                        if (Double.TryParse(mOverrideNativeValue, out dOverrideValue) && 
                            Double.TryParse(mOriginalNativeValue, out dOriginalValue) &&
                            Math.Abs(dOverrideValue - dOriginalValue) > mPrecision)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Sets the override to empty, not null. IsOverridden then returns false, and NativeValue
        /// returns the original value.
        /// </summary>
        public void ClearOverrideValue()
        {
            mOverrideNativeValue = String.Empty;
        }

        /// <summary>
        /// Copies the fields straight into the target's private fields, including the id, unit and
        /// unit type. A null target is ignored and causes no error.
        /// </summary>
        public void AssignTo(InstanceDwfProperty prop)
        {
            if (prop == null)
            {
                return;
            }

            prop.mName = mName;
            prop.mValue = mValue;
            prop.mCategory = mCategory;
            prop.mOverrideNativeValue = mOverrideNativeValue;
            prop.mOriginalNativeValue = mOriginalNativeValue;
            prop.mNativeDataType = mNativeDataType;
            prop.mNativeUnits = mNativeUnits;
            prop.mPropertyDBId = mPropertyDBId;
            prop.mUnit = mUnit;
            prop.mUnitType = mUnitType;
        }

        public double Precision
        {
           get
           {
               return mPrecision;
           }
        }
    }
}
