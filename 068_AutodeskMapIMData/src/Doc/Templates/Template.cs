using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.Templates
{
    /// <summary>
    /// This class represents an entry of the schemaless template table. 
    /// </summary> 
    [DebuggerDisplay("ID = {ID}, Name = {Name}")]
    [Field(Template.ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(Template.ATTR_NAME, typeof(string))]
    [Field(Template.ATTR_USER_FLAG, typeof(string), IsLazy = true)]
    [Field(Template.ATTR_ENABLE_FEATURE_TRACKING, typeof(bool))]
    public class Template : MetaDataEntry
    {
        /// <summary>
        /// ID attribute name of the database table TB_TEMPLATE. This value is a unique, incremented number.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// NAME attribute name of the database table TB_TEMPLATE. This value is the identifier for
        /// the table and it is used as a unique value yet to be tested.
        /// </summary>
        public const string ATTR_NAME = "NAME_NUMBER";

        /// <summary>
        /// USER_FLAG attribute name of the database table TB_TEMPLATE.  This field is not used but has
        /// been implemented for the (maybe not too likely) occasion that this value is used in the future.
        /// </summary>
        public const string ATTR_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// ENABLE_FEATURE_TRACKING attribute name of the database table TB_TEMPLATE.  This flag determines
        /// whether feature tracking is enabled.
        /// </summary>
        public const string ATTR_ENABLE_FEATURE_TRACKING = "ENABLE_FEATURE_TRACKING";

        /// <summary>
        /// This class provides a comparer for Template entries.
        /// </summary>
        public class TemplateNameComparer : IComparer<Template>
        {
            /// <inheritdoc />
            public int Compare(Template x, Template y)
            {
                // The sort follows the current culture's ordering, so the order of names can
                // differ between locales.
                return String.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
            }
        }
        private TemplateFeatureList featureList;
        private TemplateRelationList relationList;

        /// <summary>
        /// Gets the 'ID' value, a unique value that identifies the template in the template table
        /// </summary>
        public Int64? ID
        {
            get
            {
                return GetNullable<Int64>(ATTR_ID);
            }
        }

        /// <summary>
        /// Gets or sets the name string of the template, the identifier for the template table.
        /// </summary>
        [AttributeValidationRule("TB_TEMPLATE", "NAME_NUMBER")]
        public String Name
        {
            get
            {
                return GetObject<string>(ATTR_NAME);
            }
            set
            {
                this[ATTR_NAME] = value;
            }
        }

        /// <summary>
        /// Gets or sets the flag determining feature tracking
        /// </summary>
        [AttributeValidationRule("TB_TEMPLATE", "ENABLE_FEATURE_TRACKING")]
        public bool EnableFeatureTracking
        {
            get
            {
                return GetValueType<Boolean>(ATTR_ENABLE_FEATURE_TRACKING, false);
            }
            set
            {
                this[ATTR_ENABLE_FEATURE_TRACKING] = value;
            }
        }

        /// <summary>
        /// Gets or sets the user flag of the template.  If no user flag
        /// is set, then the value *NULL* will be returned.
        /// </summary>
        [AttributeValidationRule("TB_TEMPLATE", "USER_FLAG")]
        public String UserFlag
        {
            get
            {
                return GetObject<string>(ATTR_USER_FLAG);
            }
            set
            {
                this[ATTR_USER_FLAG] = value;
            }
        }

        /// <summary>
        /// Gets the TemplateFeatureList instance that is attached to the template. Use this to resolve all features that are
        /// attached to the template.
        /// </summary>
        public TemplateFeatureList Features
        {
            get
            {
                // The child lists are built on first access and cached. OnInserted only stores
                // lists that have been opened this way.
                if (featureList == null)
                {
                    featureList = new TemplateFeatureList(this);
                }
                return featureList;
            }
        }

        /// <summary>
        /// Gets the TemplateRelationList instance that is attached to the template. Use this to resolve all features through feature classes
        /// that are attached to the template.
        /// </summary>
        public TemplateRelationList Relations
        {
            get
            {
                if (relationList == null)
                {
                    relationList = new TemplateRelationList(this);
                }
                return relationList;
            }
        }

        #region Generated methods for the "Template" class
        /// <inheritdoc />
        protected internal override void OnInserted()
        {
            // Child features and relations are stored only after the template has its ID, because
            // each TemplateFeature needs that ID as its TemplateID. Lists that were never opened
            // are not touched.
            if (featureList != null)
            {
                foreach (TemplateFeature item in featureList)
                {
                    // The cast fails if ID is null. OnInserted expects the template to have been
                    // given its ID before it runs.
                    item.TemplateID = (long)ID;
                    featureList.Insert(item);
                }
            }

            if (relationList != null)
            {
                foreach (TemplateRelation item in relationList)
                {
                    relationList.Insert(item);
                }
            }
        }

        /// <inheritdoc />
        protected internal override void OnDeleting()
        {
            // Deleting needs an owning TemplateList. A detached template would fail on this cast
            // or on list.Connection.
            TemplateList list = (TemplateList)Collection;
            // Dependent template explorers are removed first. Then relations and features are
            // cleared, so that no child rows still point at the template when it is deleted.
            foreach (TemplateExplorer item in list.Connection.TemplateExplorers[this])
            {
                item.Remove();
            }

            Relations.Clear();
            Features.Clear();
        }

        /// <summary>
        /// Allows generating a new template instance from the current TBRecord content
        /// </summary>
        public Template() { }
        /// <inheritdoc />
        public override String ToString()
        {
            // An empty or null name falls back to the ID in the current culture. An unsaved
            // template with no name shows an empty string.
            return (Name != null && Name.Length > 0) ?
                    Name : 
                    (ID != null ? ((Int64)ID).ToString(CultureInfo.CurrentCulture) : String.Empty);
        }
        #endregion Generated methods for the "Template" class
    }
}
