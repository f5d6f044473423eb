using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    /// <summary>
    /// A record for one dockable tool window. ID is read-only and unique; Name and Caption are
    /// strings.
    /// </summary>
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_NAME, typeof(string))]
    [Field(ATTR_CAPTION, typeof(string))]
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    public class FlyIn : MetaDataEntry, IEquatable<FlyIn>
    {
        /// <summary>
        /// Attribute and column names; the Field attributes and the validation rules refer to them.
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_NAME = "NAME";
        public const string ATTR_CAPTION = "CAPTION";

        /// <summary>
        /// Parameterless, so the list's factory can create empty entries.
        /// </summary>
        public FlyIn()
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
        public bool Equals(FlyIn other)
        {
            if (other == null)
                return false;

            // ID is declared as long but read here as a string. When both IDs are present,
            // equality depends on how GetObject converts them; otherwise only the same reference
            // is equal.
            var id1 = GetObject<string>(ATTR_ID);
            var id2 = other.GetObject<string>(ATTR_ID);
            if (id1 != null && id2 != null)
            {
                return id1.Equals(id2);
            }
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
        public override bool Equals(object obj)
        {
            return Equals(obj as FlyIn);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current .
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the long ID; it is -1 for every unsaved record.
            return ID.GetHashCode();
        }

        #region Properties
        ///<summary>
        /// ID of the FlyIn.
        ///<para>Does not have a setter because this is an Auto-ID</para>
        ///</summary>
        public long ID
        {
            get { return GetValueType<long>(ATTR_ID, -1); }
        }

        /// <summary>
        /// Descriptive name, used internally.
        /// </summary>
        [AttributeValidationRule("TB_GN_FLYIN", ATTR_NAME)]
        public string Name
        {
            // Returns an empty string instead of null when no name is stored.
            get { return GetObject<string>(ATTR_NAME, ""); }
            set { this[ATTR_NAME] = value; }
        }

        /// <summary>
        /// Caption of the window.
        /// </summary>
        [AttributeValidationRule("TB_GN_FLYIN", ATTR_CAPTION)]
        public string Caption
        {
            get { return GetObject<string>(ATTR_CAPTION, ""); }
            set { this[ATTR_CAPTION] = value; }
        }
        #endregion
    }
}
