using System;
using System.Diagnostics;
using System.Globalization;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Represents single item in the TB_FUNCTIONALITEM table.
    /// </summary>
    [Field(ATTR_ID, typeof(System.Guid), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_CMDGLOBALNAME, typeof(string))]
    [Field(ATTR_CMDLOCALNAME, typeof(string))]
    [DebuggerDisplay("ID = {ID}, CommandGlobalName = {CommandGlobalName}, CommandLocalName = {CommandLocalName}")]
    public class FunctionalItem : MetaDataEntry
    {
        #region Class Constants

        public const string ATTR_ID = "ID";
        public const string ATTR_CMDGLOBALNAME = "CMDGLOBALNAME";
        public const string ATTR_CMDLOCALNAME = "CMDLOCALNAME";

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty FunctionalItem.
        /// </summary>
        internal FunctionalItem() { }

        /// <summary>
        /// Creates a new FunctionalItem by calling its constructor.
        /// </summary>
        /// <param name="itemID">The unique FunctionalID.</param>
        /// <param name="commandGlobalName">The global command name.</param>
        /// <param name="commandLocalName">The local command name.</param>
        public FunctionalItem(System.Guid itemID, string commandGlobalName, string commandLocalName)
        {
            // ID is set through SetReadOnlyValue because the property has no setter and the field
            // is declared read-only.
            SetReadOnlyValue(ATTR_ID, itemID);
            this.CommandGlobalName = commandGlobalName;
            this.CommandLocalName = commandLocalName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets unique ID. It is read only.
        /// </summary>
        public System.Guid ID
        {
            // An item with no stored ID reports Guid.Empty.
            get { return GetValueType<System.Guid>(ATTR_ID, System.Guid.Empty); }
        }
        [AttributeValidationRule("TB_FUNCTIONALITEM", ATTR_CMDGLOBALNAME)]

        /// <summary>
        /// Gets or sets global command name.
        /// </summary>
        public string CommandGlobalName
        {
            get { return GetObject<string>(ATTR_CMDGLOBALNAME, null); }
            set { this[ATTR_CMDGLOBALNAME] = value; }
        }
        [AttributeValidationRule("TB_FUNCTIONALITEM", ATTR_CMDLOCALNAME)]

        /// <summary>
        /// Gets or sets local command name.
        /// </summary>
        public string CommandLocalName
        {
            get { return GetObject<string>(ATTR_CMDLOCALNAME, null); }
            set { this[ATTR_CMDLOCALNAME] = value; }
        }

        #endregion

        #region object ovveride

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "ID = {0}, CommandGlobalName = {1}, CommandLocalName = {2}", ID, CommandGlobalName, CommandLocalName);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
        /// </summary>
        public override bool Equals(object obj)
        {
            if((obj == null) || !(obj is FunctionalItem))
            {
                return false;
            }
            FunctionalItem fi = (FunctionalItem) obj;
            return fi.ID == ID;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode() { return ID.GetHashCode(); }

        #endregion

        #region operators

        /// <summary>
        /// The operator is used to check whether the <paramref name="i1">first</paramref> FunctionalItem is matching with the <paramref name="i2">second</paramref> FunctionalItem.
        /// It checks for null values and return value is true if they are equal else false.
        /// </summary>
        public static bool operator ==(FunctionalItem i1, FunctionalItem i2)
        {
            if((object)i1 == null)
            {
                return ((object)i2 == null);
            }
            return i1.Equals(i2);
        }
        /// <summary>
        /// This operator checks the <paramref name="i2">second</paramref> FunctionalItem is different than <paramref name="i1">first</paramref> FunctionalItem. 
        /// It is the overloaded operator.
        /// </summary>
        public static bool operator !=(FunctionalItem i1, FunctionalItem i2) { return !(i1 == i2); }

        #endregion operators
    }
}
