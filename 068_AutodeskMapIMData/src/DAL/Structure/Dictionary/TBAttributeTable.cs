using System.Collections.Generic;
using System.Data.Common;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Structure.Dictionary
{
    /// <summary>
    /// Represents the TbAttributeTable.
    /// </summary>
    internal class TBAttributeTable : DBTable
    {
        #region Constants

        public static readonly string TB_ATTRIBUTE_TABLE_NAME = "TB_ATTRIBUTE";
        public static readonly string TB_ATTRIBUTE_SEQUENCE_NAME = "TB_ATTRIBUTE_S";

        internal readonly string DEFAULT_ID = "ID";
        internal readonly string DEFAULT_F_CLASS_ID = "F_CLASS_ID";
        internal readonly string DEFAULT_NAME = "NAME";
        internal readonly string DEFAULT_CAPTION = "CAPTION";
        internal readonly string DEFAULT_DESCRIPTION = "DESCRIPTION";
        internal readonly string DEFAULT_UNIT_ID = "UNIT_ID";
        internal readonly string DEFAULT_IS_SYSTEM = "IS_SYSTEM";

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TBAttributeTable"/> class.
        /// </summary>
        /// <param name="connection">The DataAccess connection.</param>
        internal TBAttributeTable(Map.IM.Data.Provider.Connection connection)
            : base(connection, TB_ATTRIBUTE_TABLE_NAME)
        {
        }

        /// <summary>
        /// Inserts an attribute.
        /// </summary>
        /// <param name="fClassID">The ID of the parent feature class.</param>
        /// <param name="name">The attribute name.</param>
        /// <param name="description">The attribute description.</param>
        /// <param name="caption">The attribute caption.</param>
        /// <param name="unitID">The measuring unit of the attribute.</param>
        /// <param name="isSystem">if set to <c>true</c> it is a system attribute.</param>
        /// <returns>Was the record inserted successfully?</returns>
        internal bool Insert(long fClassID, string name, string caption, string description, long unitID, bool isSystem)
        {
            // The ID comes from the sequence before the insert, so a failed insert still uses up a
            // sequence value.
            object nextID = Factory.GetInstance(this.Connection).CreateStructureSupport(this.Connection).GetSequenceValueAndIncrement(TB_ATTRIBUTE_SEQUENCE_NAME);
            Row rowAtt = CreateRow(nextID);

            rowAtt.Attributes.Get(DEFAULT_NAME).Value = name;
            rowAtt.Attributes.Get(DEFAULT_CAPTION).Value = caption;
            // When no description is given, the attribute name is stored as the description.
            rowAtt.Attributes.Get(DEFAULT_DESCRIPTION).Value = description ?? name;
            rowAtt.Attributes.Get(DEFAULT_UNIT_ID).Value = unitID;
            rowAtt.Attributes.Get(DEFAULT_F_CLASS_ID).Value = fClassID;
            // The flag is stored as 1 or 0 rather than as a boolean.
            rowAtt.Attributes.Get(DEFAULT_IS_SYSTEM).Value = (isSystem) ? 1 : 0;

            // Returns false when the insert fails. The row is passed by reference so values set by
            // the insert can be read back.
            return InsertRow(ref rowAtt);
        }
    }
}
