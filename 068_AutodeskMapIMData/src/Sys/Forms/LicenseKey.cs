using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    /// <summary>
    ///  A datacontainer for the License Key Data stored in the database.
    /// </summary>
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_ACTIVE, typeof(bool))]
    [Field(ATTR_LICENSE_KEY, typeof(string))]
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    public class LicenseKey : MetaDataEntry, IEquatable<LicenseKey>
    {
        /// <summary>
        /// Attribute ID license key.
        /// </summary>
        public const string ATTR_ID = "ID";
        /// <summary>
        /// Attribute id license key.
        /// </summary>
        public const string ATTR_LICENSE_KEY = "LICENSE_KEY";
        /// <summary>
        /// Attribute id active.
        /// </summary>
        public const string ATTR_ACTIVE = "ACTIVE";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public LicenseKey()
        {
        }

        #region IEquatable Members
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// Returns true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param>
        public bool Equals([CanBeNull]LicenseKey other)
        {
            if (other == null)
                return false;

            // Equality is by licence key text (ordinal, case-sensitive), not by ID. Two records
            // with the same key are equal even if their IDs differ.
            var key1 = GetObject<string>(ATTR_LICENSE_KEY);
            var key2 = other.GetObject<string>(ATTR_LICENSE_KEY);
            if (key1 != null && key2 != null)
            {
                return key1.Equals(key2);
            }
            // With a missing key, only the same reference is equal.
            return ReferenceEquals(this, other);
        }
        #endregion

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// Returns true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals([CanBeNull]object obj)
        {
            return Equals(obj as LicenseKey);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current .
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses ID while equality uses the key text. Two equal keys with different IDs
            // hash differently, which breaks hashed lookups.
            return ID.GetHashCode();
        }

        #region Data members accessors
        ///<summary>
        /// ID of the LicenseKey.
        ///<para>Does not have a setter because this is an Auto-ID</para>
        ///</summary>
        public long ID
        {
            get { return GetValueType<long>(ATTR_ID, -1); }
        }

        /// <summary>
        /// License key.
        /// </summary>
        [CanBeNull]
        [AttributeValidationRule("TB_LICENSE", ATTR_LICENSE_KEY)]
        public string Key
        {
            get { return GetObject<string>(ATTR_LICENSE_KEY); }
            set { this[ATTR_LICENSE_KEY] = value; }
        }

        /// <summary>
        /// Indicator for license valid/not valid.
        /// </summary>
        [AttributeValidationRule("TB_LICENSE", ATTR_ACTIVE)]
        public bool Active
        {
            // Reads false when no value is stored.
            get { return GetValueType<bool>(ATTR_ACTIVE, false); }
            set { this[ATTR_ACTIVE] = value; }
        }
        #endregion
    }
}
