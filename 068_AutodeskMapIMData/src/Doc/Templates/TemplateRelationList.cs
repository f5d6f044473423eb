/*
 * Holds the relations of one Template, read from the shared TB_TEMPLATE_RELATION table that the
 * TemplateList owns. Relation rows declare no template column, so the query joins
 * TB_TEMPLATE_FEATURE on the parent feature ID and filters on that feature's ID_TEMPLATE. A
 * relation therefore belongs to the template of its parent feature. The list counts as
 * disconnected while the template is in no collection.
 */
using System;

using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.Templates
{
    #region Template Relation List

    public class TemplateRelationList : MetaDataList<TemplateRelation>
    {
        public const string TABLE_NAME = "TB_TEMPLATE_RELATION";

        private readonly Template template;

        /// <summary>
        /// Keeps the owning template; the table is looked up through its collection on each access.
        /// </summary>
        public TemplateRelationList(Template template)
            : base(delegate() { return new TemplateRelation(); })
        {
            this.template = template;
        }

        public TemplateRelation this[int index]
        {
            [Autodesk.Map.IM.Exception.DelegationMethodAttribute]
            get
            {
                return GetItemByIndex(index);
            }
        }

        #region Methods from MetaDataList<TemplateRelation>

        protected override Autodesk.Map.IM.Data.Table Table
        {
            get
            {
                // Without a template collection there is no table to read.
                if (template.Collection == null)
                {
                    throw new InvalidOperationException();
                }
                TemplateList templateList = (TemplateList)template.Collection;
                return templateList.TemplateRelationTable;
            }
        }
        #endregion

        #region Methods from DataCollection

        /// <summary>
        /// Disconnected while the template is in no collection, the same case in which the Table
        /// getter throws.
        /// </summary>
        public override bool WorkDisconnected
        {
            get { return template.Collection == null; }
        }

        protected override QTable[] GetJoinTables(System.Collections.Generic.IList<FieldAttribute> fields, ref QTable table, out Condition joinCondition)
        {
            // The relation table is aliased r and the feature table f, so the join and the filter
            // can name both. The aliased table goes back to the caller through the ref parameter.
            table = table.Aliased("r");
            QTable templateFeatureTable = new QTable("TB_TEMPLATE_FEATURE", "f");
            QField fieldId = new QField(templateFeatureTable, "ID");
            QField fieldParentId = new QField(table, "ID_TEMPLATE_FEATURE_PARENT");
            // Joins each relation to its parent feature: f.ID = r.ID_TEMPLATE_FEATURE_PARENT.
            joinCondition = fieldId == fieldParentId;
            return new QTable[] { templateFeatureTable };
        }

        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            // joinTables[0] is the feature table from GetJoinTables, so the filter tests the
            // parent feature's template. For example, template 5 keeps relations whose parent
            // feature has ID_TEMPLATE = 5. A template without an ID matches parent features whose
            // ID_TEMPLATE is NULL.
            QField field = new QField(joinTables[0], "ID_TEMPLATE");
            if (template.ID == null)
            {
                return field.IsNull;
            }
            return field == template.ID.Value;
        }
        #endregion

        /// <summary>
        /// Used by TemplateRelation.Template to find the owner of a relation in this list.
        /// </summary>
        internal Template Template
        {
            get { return template; }
        }
    }
    #endregion
}
