using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Update.Xml;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// An export class exporting all <see cref="Data.Row"/> instances of the table <c>TB_REF</c>.
    /// </summary>
    public class XmlReferenceRecordExport : XmlAbstractMultiExport<XmlTableExport, TableNode>
    {
        /// <summary>
        /// The name of the tb_ref table.
        /// </summary>
        public const string TAB_TB_REF = "TB_REF";
        /// <summary>
        /// The name of the tb_ref_fld table.
        /// </summary>
        public const string TAB_TB_REF_FLD = "TB_REF_FLD";

        /// <inheritdoc cref="Data.Reference.ReferenceID"/>
        public const string ATT_TB_REF_ID = "ID";
        /// <inheritdoc cref="Data.Reference.TableName"/>
        public const string ATT_TB_REF_TABLE_NAME = "TABLE_NAME";
        /// <inheritdoc cref="Data.Reference.Name"/>
        public const string ATT_TB_REF_REF_NAME = "REF_NAME";
        /// <inheritdoc cref="Data.Reference.IsPublic"/>
        public const string ATT_TB_REF_IS_PUBLIC = "IS_PUBLIC";
        /// <inheritdoc cref="Data.Reference.SetLastValue"/>
        public const string ATT_TB_REF_SET_LAST_VALUE = "SET_LAST_VALUE";

        /// <inheritdoc cref="Data.ReferenceRowField.ReferenceRecordFieldID"/>
        public const string ATT_TB_REF_FLD_ID = "ID";
        /// <inheritdoc cref="Data.ReferenceRowField.ReferenceRecordID"/>
        public const string ATT_TB_REF_FLD_REF_ID = "REF_ID";
        /// <inheritdoc cref="Data.ReferenceRowField.FieldName"/>
        public const string ATT_TB_REF_FLD_FIELD_NAME = "FIELD_NAME";
        /// <inheritdoc cref="Data.ReferenceRowField.FieldValue"/>
        public const string ATT_TB_REF_FLD_FIELD_VALUE = "FIELD_VALUE";

        /// <summary>
        /// Default constructor for <see cref="XmlReferenceRecordExport"/>.
        /// </summary>
        /// <param name="tbConnection">The TBConnection object for exporting.</param>
        /// <param name="refRecordIds">The internal Ids used by TB_REF to exporting.
        /// If refRecordIds is null, export all.
        /// If refRecordIds is empty collection, export nothing.</param>
        public XmlReferenceRecordExport(TBConnection tbConnection, ICollection<long> refRecordIds)
            : base(tbConnection)
        {
            // TB_REF is exported first and TB_REF_FLD second, so the field rows follow the
            // reference rows they belong to.
            XmlTableExport tb_ref;
            XmlTableExport tb_ref_fld;

            //TB_REF export
            DBTable refTable = new DBTable(tbConnection, TAB_TB_REF);
            // The ID collection is passed as received: null exports all TB_REF rows, an empty
            // collection none.
            tb_ref = new XmlTableExport(tbConnection, refTable, refRecordIds);
            AddExport(tb_ref);

            //TB_REF_FLD export
            DBTable refRowFieldTable = new DBTable(tbConnection, TAB_TB_REF_FLD);
            // Stays null when all reference records are exported, which makes the field export
            // include every TB_REF_FLD row as well.
            ICollection<long> refRowFieldIds = null;
            if (refRecordIds != null)
            {
                refRowFieldIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
                // The reference IDs are split into several IN conditions on REF_ID, each with its
                // own parameter list, so a long ID list is queried in batches.
                foreach (
                    KeyValuePair<string, IList<Data.Provider.DataParameter>> 
                        condition in Data.DAL.Extensions.BuildMultipleInConditionsEnumerable(
                        tbConnection,
                        ATT_TB_REF_FLD_REF_ID,   refRecordIds, "ID",
                        refRowFieldTable.Attributes[ATT_TB_REF_FLD_REF_ID]))
                {

                    Rows rows = refRowFieldTable.GetRows(condition.Key, condition.Value);
                    foreach (Row row in rows)
                    {
                        Autodesk.Map.IM.Data.Attribute idAttribute = row.Attributes[ATT_TB_REF_FLD_ID];
                        // Rows whose ID attribute is missing are skipped instead of failing.
                        if (null != idAttribute)
                        {
                            // A set, so a field ID returned by more than one batch is recorded
                            // once.
                            refRowFieldIds.Add(idAttribute.ValueLong);
                        }
                    }
                }
            }
            tb_ref_fld = new XmlTableExport(tbConnection, refRowFieldTable, refRowFieldIds);
            AddExport(tb_ref_fld);
        }
    }

}
