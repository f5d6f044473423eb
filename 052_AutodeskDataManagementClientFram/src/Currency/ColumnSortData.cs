using System;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    // ---------------------------------------------------------------------------
    // Class: ColumnSortData
    //
    // <summary>
    // Simple class to hold column sort information
    // </summary>

    public class ColumnSortData
    {
        #region Properties

        public PropertyDefinition PropDef { get; set; }

        public bool Ascending { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propDef"></param>
        /// <param name="bAscending"></param>
        public ColumnSortData(PropertyDefinition propDef, bool bAscending)
        {
            this.PropDef = propDef;
            this.Ascending = bAscending;
        }

        /// <summary>
        /// Copies the fields only, so the copy shares the same PropertyDefinition instance as the
        /// original.
        /// </summary>
        public ColumnSortData(ColumnSortData orig)
        {
            this.PropDef = orig.PropDef;
            this.Ascending = orig.Ascending;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Equality
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Two sort entries are equal when their system names match exactly, case included, and
            // their directions match; a null PropDef on either side throws.
            ColumnSortData otherSortData = obj as ColumnSortData;
            if (otherSortData == null)
                return false;

            // case is important since we compare with a server-side generated string...
            return (this.PropDef.SystemName.Equals(otherSortData.PropDef.SystemName, StringComparison.Ordinal) && this.Ascending == otherSortData.Ascending);
        }

        /// <summary>
        /// Hashcode for system name and boolean.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash combines the same two fields that Equals compares, e.g. "Name" and true
            // give "NameTrue", so equal entries always hash alike.
            return (this.PropDef.SystemName + this.Ascending.ToString()).GetHashCode();
        }

        #endregion Methods
    }
}
