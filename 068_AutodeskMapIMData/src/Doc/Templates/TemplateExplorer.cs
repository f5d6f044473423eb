/*
 * Represents one row of TB_TEMPLATE_EXPLORER, pairing a feature class ID with a template ID plus
 * an optional user flag. TemplateExplorerList indexes these rows by both IDs, which is why both
 * columns are declared with non-unique indexes. The two IDs can be set only from inside the
 * assembly. UserFlag is public and its column is marked lazy.
 */
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.Doc.Templates
{
    #region TemplateExplorer

    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_F_CLASS_ID, typeof(long), HasIndex = true)]
    [Field(ATTR_TEMPLATE_ID, typeof(long), HasIndex = true)]
    [Field(ATTR_USER_FLAG, typeof(string), IsLazy = true)]
    public class TemplateExplorer : MetaDataEntry
    {
        #region Constructor

        public TemplateExplorer()
        {
        }

        /// <summary>
        /// Note the parameter order: feature class first, template second. Because both setters are
        /// internal, this constructor is the public way to fill the two IDs.
        /// </summary>
        public TemplateExplorer(long fcId, long templateId)
        {
            TemplateId = templateId;
            FeatureClassId = fcId;
        }
        #endregion

        #region Constant Properties

        public const string ATTR_ID = "ID";

        public const string ATTR_F_CLASS_ID = "F_CLASS_ID";

        /// <summary>
        /// The column name is ID_TEMPLATE, the same string TemplateExplorerList passes to its
        /// template index lookup.
        /// </summary>
        public const string ATTR_TEMPLATE_ID = "ID_TEMPLATE";

        public const string ATTR_USER_FLAG = "USER_FLAG";

        public long ID
        {
            get
            {
                // -1 means no ID is stored; neither constructor sets it.
                return GetValueType(ATTR_ID, -1L);
            }
        }

        #endregion

        #region File Properties

        [AttributeValidationRule(TemplateExplorerList.TABLE_NAME, TemplateExplorer.ATTR_TEMPLATE_ID)]
        public long TemplateId
        {
            get
            {
                return GetValueType(ATTR_TEMPLATE_ID, -1L);
            }
            internal set
            {
                this[ATTR_TEMPLATE_ID] = value;
            }
        }

        [AttributeValidationRule(TemplateExplorerList.TABLE_NAME, TemplateExplorer.ATTR_F_CLASS_ID)]
        public long FeatureClassId
        {
            get
            {
                return GetValueType(ATTR_F_CLASS_ID, -1L);
            }
            internal set
            {
                this[ATTR_F_CLASS_ID] = value;
            }
        }

        [AttributeValidationRule(TemplateExplorerList.TABLE_NAME, TemplateExplorer.ATTR_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                // Returned as stored, with no default substituted, unlike the -1 defaults of the
                // ID properties.
                return GetObject<string>(ATTR_USER_FLAG);
            }
            set
            {
                this[ATTR_USER_FLAG] = value;
            }
        }

        #endregion
    }
    #endregion
}
