using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;
using System;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Represents a single data model code with a coproation, code and subcode number.
    /// </summary>
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true), 
    Field("DATA_MODEL_CODE", typeof(string))]
    public class DMCode : MetaDataEntry, IComparable<DMCode>
    {
        #region Constants

        internal const string ATTR_ID = "ID";
        internal const string ATTR_DATA_MODEL_CODE = "DATA_MODEL_CODE";

        #endregion

        #region Constructors

        /// <summary>
        /// Empty Default constructor needed for <c>MetaDataList</c> initialisation by reflection.
        /// </summary>
        internal DMCode() {}

        /// <summary>
        /// Creates a new <c>DMCode</c> instance.
        /// </summary>
        /// <param name="code">The code numbering to use in this <c>DMCode</c>. Cannot be <c>null</c>>.</param>
        /// <exception cref="ArgumentNullException">If code parameter is <c>null</c>.</exception>
        public DMCode([NotNull] DMCodeNumber code)
        {
            if (code == null)
            {
                throw new ArgumentNullException("code");
            }
            // The number is kept only as its string form in the DATA_MODEL_CODE column, not as an
            // object.
            Code = code;
        }

        /// <summary>
        /// Creates a new <c>DMCode</c> instance related to a <c> TBConnection </c>.
        /// </summary>
        /// <param name="tbConnection">The <c> TBConnection </c> used to set the context for the code. The parameter cannot be <c>null</c>>.</param>
        /// <param name="code">The code numbering to use in this <c>DMCode</c>. Cannot be <c>null</c>>.</param>
        /// <exception cref="ArgumentNullException">If code parameter is <c>null</c>.</exception>
        [Obsolete("TBConnection is not used anymore.", false)]
        public DMCode(TBConnection tbConnection, [NotNull] DMCodeNumber code) : this(code)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The Id of the code, -1 if the code does not exist yet.
        /// </summary>
        public long ID
        {
            // A row that has not been stored yet has no ID value, and -1 is returned in that case.
            get { return (long) GetValueType(ATTR_ID, -1L); }
        }

        /// <summary>
        /// The code number without the coproation in string format.
        /// </summary>
        public string DataModelCode
        {
            // Stored as text in the DATA_MODEL_CODE column in the "company.code.subcode" form.
            get { return GetObject<string>(ATTR_DATA_MODEL_CODE); }
            set { this[ATTR_DATA_MODEL_CODE] = value; }
        }

        /// <summary>
        /// The code number without the coproation
        /// </summary>
        public DMCodeNumber Code
        {
            get
            {
                // The number is parsed again from the stored text on every read, so each call
                // returns a new DMCodeNumber, and changing it does not change this entry.
                string code = this.DataModelCode;
                if (string.IsNullOrEmpty(code))
                {
                    // An empty or missing code string gives null, not a 0.0.0 number.
                    return null;
                }
                return new DMCodeNumber(code);
            }
            private set 
            {
                // Written in the dotted invariant form that the getter can parse again.
                this.DataModelCode = value == null ? null : value.ToString();
            }
        }

        #endregion

        #region IComparable 

        /// <summary>
        /// Tells if the given <c>DMCode</c> is lesser (-1), equal (0) or greater (+1).
        /// </summary>
        /// <param name="other">The incomming <c>DMCode</c>.</param>
        /// <returns>-1 if lesser, 0 if equal and +1 if greater.</returns>
        public int CompareTo([CanBeNull] DMCode other)
        {
            if (other == null)
            {
                // A null other sorts before this entry, which matches DMCodeNumber.CompareTo.
                return 1;
            }
            // If this entry has no code stored, Code is null and this call throws
            // NullReferenceException.
            return this.Code.CompareTo(other.Code);
        }

        #endregion

    }
}
