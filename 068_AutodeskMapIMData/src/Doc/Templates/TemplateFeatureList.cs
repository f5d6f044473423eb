/*
 * Holds the features of a single Template, read from the shared TB_TEMPLATE_FEATURE table that the
 * template's TemplateList owns. An ID_TEMPLATE filter narrows the rows to this template. The list
 * counts as disconnected while the template is in no collection. Features can be fetched by
 * position or by their unique ID.
 */
using System;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.Templates
{
    public class TemplateFeatureList : MetaDataList<TemplateFeature>
    {
        public const string TABLE_NAME = "TB_TEMPLATE_FEATURE";

        private readonly Template template;

        /// <summary>
        /// Stores only the owning template; the table is resolved on each access through the
        /// template's collection.
        /// </summary>
        public TemplateFeatureList(Template template) : 
            base(delegate() { return new TemplateFeature(); })
        {
            this.template = template;
        }

        #region Methods from MetaDataList<TemplateFeature>

        protected override Autodesk.Map.IM.Data.Table Table
        {
            get
            {
                // A template outside any collection has no table to read from; the cast below
                // also needs the template to belong to a TemplateList.
                if (template.Collection == null)
                {
                    throw new InvalidOperationException();
                }
                TemplateList templateList = (TemplateList)template.Collection;
                return templateList.TemplateFeatureTable;
            }
        }
        #endregion

        #region Methods from DataCollection

        /// <summary>
        /// True while the template has no collection, which is the same case in which the Table
        /// getter throws.
        /// </summary>
        public override bool WorkDisconnected
        {
            get { return template.Collection == null; }
        }

        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            QField field = new QField(table, "ID_TEMPLATE");
            // A template without an ID makes the filter match rows whose ID_TEMPLATE is NULL.
            // Otherwise it matches the template's ID; for example, ID 5 gives ID_TEMPLATE = 5.
            if (template.ID == null)
            {
                return field.IsNull;
            }
            return field == template.ID.Value;
        }
        #endregion

        #region Methods

        public TemplateFeature this[int index]
        {
            [Autodesk.Map.IM.Exception.DelegationMethodAttribute]
            get { return GetItemByIndex(index); }
        }

        public TemplateFeature this[long templateFeatureId]
        {
            get
            {
                TemplateFeature templateFeature;
                this.TryGetWithIndex("ID", templateFeatureId, out templateFeature);
                return templateFeature;
            }
        }
        #endregion

        /// <summary>
        /// Used by TemplateFeature.Template to reach the owner from an entry in this list.
        /// </summary>
        internal Template Template
        {
            get { return template; }
        }
    }
}
