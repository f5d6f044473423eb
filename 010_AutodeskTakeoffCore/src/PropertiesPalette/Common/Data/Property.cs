using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
    /// <summary>
    /// Represents a property that can be assigned to a takeoff entity.
    /// </summary>
	public class Property
	{
        #region Constructor

        /// <summary>
        /// Initialize a new instance of <see cref="Property"/>
        /// </summary>
        public Property()
            : this(System.String.Empty, System.String.Empty, System.String.Empty)
        {
            this.mIsTakeoffObjectExtraPropertyData = false;
            this.mIsReadOnly = false;
        }

        /// <summary>
        /// Initialize a new instance of <see cref="Property"/>.  Name is set to 
        /// the 'name' value passed in and value is set to String.Empty.
        /// </summary>
        /// <param name="name"></param>
        public Property( string name )
            : this( name, System.String.Empty, System.String.Empty )
        {
        }

        /// <summary>
        /// Initialize a new instance of <see cref="Property"/>.  Name and Value is 
        /// set to the value passed in and Unit is is set to String.Empty. 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public Property( string name, string value  )
            : this(name, value, System.String.Empty)
        {

        }

        /// <summary>
        /// Initialize a new instance of <see cref="Property"/>
        /// with the given name, value and units.  Category is set to
        /// String.Empty.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="units"></param>
        public Property( string name, string value, string units )
            : this( name, value, units, System.String.Empty )
        {

        }

        /// <summary>
        /// Initialize a new instance of <see cref="Property"/>
        /// with the given name, value, units and category.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="units"></param>
        /// <param name="cat"></param>
        public Property( string name, string value, string units, string cat )
            : this(name, value, units, cat, System.String.Empty, System.String.Empty, -1)
        {

        }

        /// <summary>
        /// Initialize a new instance of <see cref="Property"/>
        /// with the given name, value and units.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="units"></param>
        public Property(string name, string value, string units, string cat, string nativeValue, string overrideNativeValue, int propertyDbId)
        {
            // Every text field is stored as the proxy returned by StringPool.RetrieveString, the
            // same way the property setters store them.
            mNameProxy = StringPool.RetrieveString(name);
            mValue = StringPool.RetrieveString(value);
            mUnit = StringPool.RetrieveString(units);
            mCategory = StringPool.RetrieveString(cat);

            mNativeValue = StringPool.RetrieveString(nativeValue);
            mOverideNativeValue = StringPool.RetrieveString(overrideNativeValue);

            // The shorter constructors pass -1 here when no database id is given.
            mPropertyDbId = propertyDbId;

            mTag = null;
        }
        #endregion

        #region Public Methods & Properties

        public string Name
        {
            get
            {
                return this.mNameProxy.String;
            }
            set
            {
                this.mNameProxy = StringPool.RetrieveString(value);
            }
        }

        public string Category
        {
            get
            {
                return (string)mCategory;
            }
            set
            {
                mCategory = StringPool.RetrieveString(value);
            }
        }

        public string Value
        {
            get
            {
                return (string)mValue;
            }
            set
            {
                mValue = StringPool.RetrieveString(value);
            }
        }

        public string NativeValue
        {
            get
            {
                return (string)mNativeValue;
            }
            set
            {
                mNativeValue = StringPool.RetrieveString(value);
            }
        }

        /// <summary>
        /// Backed by mUnit, so the "units" argument of the constructors is what this returns.
        /// </summary>
        public string DataType
        {
            get
            {
                return (string)mUnit;
            }
            set
            {
                mUnit = StringPool.RetrieveString(value);
            }
        }

        public string OverrideNativeValue
        {
            get
            {
                // Returns an empty string rather than null when no override proxy is held.
                if (mOverideNativeValue != null)
                {
                    return (string)mOverideNativeValue;
                }
                return string.Empty;
            }
            set
            {
                mOverideNativeValue = StringPool.RetrieveString(value);
            }
        }

        public IValue TakeoffValue
        {
            get { return mTakeoffValue; }
            set { mTakeoffValue = value; }
        }

        /// <summary>
        /// Only IOverridableValue and IQuantity carry override state. A null TakeoffValue or any
        /// other IValue reports false.
        /// </summary>
        public bool IsOverridden
        {
            get
            {
                // This order matters: a value that implements both interfaces answers through
                // IOverridableValue, and its IQuantity.IsOverridden is never consulted.
                if (this.TakeoffValue is IOverridableValue)
                {
                    IOverridableValue ov = (this.TakeoffValue as IOverridableValue);
                    return ov.IsOverridden;
                }
                else if (this.TakeoffValue is IQuantity)
                {
                    IQuantity quantity = (this.TakeoffValue as IQuantity);
                    return quantity.IsOverridden;
                }

                return false;
            }
        }

        /// <summary>
        /// Read-only if the flag is set directly, or otherwise if the owning collection's Tag is an
        /// ITakeoffEntity that is Locked. Setting the property to false clears only the flag, so a
        /// property of a locked entity still reports true.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                if (mIsReadOnly)
                {
                    return true;
                }
                else if (this.Owner != null && this.Owner.Tag is ITakeoffEntity)
                {
                    ITakeoffEntity takeoffObj = (this.Owner.Tag as ITakeoffEntity);

                    if (takeoffObj != null)
                    {
                        return takeoffObj.Locked;
                    }
                }

                return false;
            }
            set
            {
                this.mIsReadOnly = value;
            }
        }

        /// <summary>
        /// Read-only after construction. The id can only be supplied through the seven-argument
        /// constructor.
        /// </summary>
        public int PropertyDbID
        {
            get { return mPropertyDbId; }
        }

        public object Tag
        {
            get
            {
                return mTag;
            }
            set
            {
                this.mTag = value;
            }
        }

        /// <summary>
        /// These reserved names are static and always return the same constant string. They can be
        /// compared against Name without needing an instance.
        /// </summary>
        public static string TakeoffObjectName
        {
            get
            {
                return "__##__TakeoffObjectName";
            }
        }

        public static string TakeoffObjectWBS
        {
            get
            {
                return "__##__TakeoffObjectWBS";
            }
        }

        public static string TakeoffObjectRemarks
        {
            get
            {
                return "__##__TakeoffObjectRemarks";
            }
        }

        /// <summary>
        /// Assigned by code within this assembly. It is also what IsReadOnly inspects for a locked
        /// entity.
        /// </summary>
        internal PropertiesCollection Owner
        {
            get
            {
                return this.mOwner;
            }
            set
            {
                this.mOwner = value;
            }
        }

        internal bool IsTakeoffObjectExtraPropertyData
        {
            get { return mIsTakeoffObjectExtraPropertyData; }
            set { mIsTakeoffObjectExtraPropertyData = value; }
        }

        #endregion

        #region Private Members

        StringProxy mNameProxy;
        StringProxy mValue;
        StringProxy mNativeValue;
        StringProxy mUnit;
        StringProxy mCategory;
        StringProxy mOverideNativeValue;

        object mTag;
        IValue mTakeoffValue;
        bool mIsTakeoffObjectExtraPropertyData;
        bool mIsReadOnly;

        /// <summary>
        /// This value is static and shared by every Property, so changing it affects all instances.
        /// </summary>
        public static int Precision = 3;

        PropertiesCollection mOwner;

        int mPropertyDbId = -1;
        #endregion
    }
}
