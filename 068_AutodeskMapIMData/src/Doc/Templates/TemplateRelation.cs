/*
 * Links two features of the same template as parent and child, together with a relation ID, stored
 * as a row of TB_TEMPLATE_RELATION. Parent and child are kept in two ways: as ID columns, and as
 * cached TemplateFeature references. The getters resolve those references lazily by scanning the
 * template's features. The setters fill them directly after checking that the feature belongs to
 * this relation's template. The owning template comes from the relation's collection or, before
 * the relation is in a list, from the cached features. Because a cached feature may not have an ID
 * yet, OnInserting and OnUpdating copy the current IDs into the columns. A reset of the subscribed
 * feature list drops cached references so they are looked up again.
 */
using System;

using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.Doc.Templates
{
    #region Template Parent Child Relations

    [Field(ATTR_ID, typeof(long), IsReadOnly = true)]
    [Field(ATTR_CHILD_FEATURE_ID, typeof(long))]
    [Field(ATTR_PARENT_FEATURE_ID, typeof(long))]
    [Field(ATTR_RELATION_ID, typeof(long))]
    [Field(ATTR_USER_FLAG, typeof(string), IsLazy = true)]
    public class TemplateRelation : MetaDataEntry
    {
        #region Constructor

        public TemplateRelation()
        {
        }
        #endregion

        #region Constant Properties

        public const string ATTR_ID = "ID";

        public const string ATTR_CHILD_FEATURE_ID = "ID_TEMPLATE_FEATURE_CHILD";

        public const string ATTR_PARENT_FEATURE_ID = "ID_TEMPLATE_FEATURE_PARENT";
        public const string ATTR_RELATION_ID = "ID_RELATIONS";

        public const string ATTR_USER_FLAG = "USER_FLAG";
        #endregion

        #region Private Members

        /// <summary>
        /// Cached parent; while set, ParentFeatureID uses its ID instead of the stored column.
        /// </summary>
        private TemplateFeature parentFeature;

        private TemplateFeature childFeature;

        /// <summary>
        /// The feature list whose AfterReset event this relation last subscribed to, kept so the
        /// same list is not subscribed twice in a row.
        /// </summary>
        private TemplateFeatureList afterResetList;
        #endregion

        #region File Properties

        public long ID
        {
            get
            {
                return GetValueType(ATTR_ID, -1L);
            }
        }

        #region Relation

        [AttributeValidationRule(TemplateRelationList.TABLE_NAME, TemplateRelation.ATTR_RELATION_ID)]
        public long RelationID
        {
            get
            {
                // -1 when no relation ID is stored.
                return GetValueType<long>(ATTR_RELATION_ID, -1);
            }
            set
            {
                this[ATTR_RELATION_ID] = value;
            }
        }

        /// <summary>
        /// Resolution order is the relation list's template, then the parent feature's, then the
        /// child's. The result is null when none is known, for example a relation outside any list
        /// with no features assigned.
        /// </summary>
        public Template Template
        {
            get
            {
                // The cast requires the collection to be a TemplateRelationList.
                if (Collection != null)
                {
                    return ((TemplateRelationList)Collection).Template;
                }
                if (parentFeature != null)
                {
                    Template template = parentFeature.Template;
                    if (template != null)
                    {
                        return template;
                    }
                }
                if (childFeature != null)
                {
                    Template template = childFeature.Template;
                    if (template != null)
                    {
                        return template;
                    }
                }
                return null;
            }
        }
        #endregion

        #region ParentFeature

        [AttributeValidationRule(TemplateRelationList.TABLE_NAME, TemplateRelation.ATTR_PARENT_FEATURE_ID)]
        public long ParentFeatureID
        {
            get
            {
                // The cached feature's live ID wins over the column, which is written only when a
                // positive ID is assigned or when the relation is inserted or updated.
                if (parentFeature != null)
                {
                    return parentFeature.ID;
                }
                return GetValueType<long>(ATTR_PARENT_FEATURE_ID, -1);
            }
        }
        public TemplateFeature ParentFeature
        {
            get
            {
                if (parentFeature == null)
                {
                    // Resolved only when both the stored ID and the template are known; otherwise
                    // null is returned and the next call tries again.
                    long? parentFeatureId = GetNullable<long>(ATTR_PARENT_FEATURE_ID);
                    Template template = Template;
                    if (parentFeatureId != null && template != null)
                    {
                        TemplateFeatureList templateFeatureList = template.Features;
                        // Linear scan over the template's features. For example, stored ID 12
                        // picks the feature whose ID is 12, caches it, and subscribes to that
                        // list's AfterReset so a reset clears the cache.
                        foreach (TemplateFeature templateFeature in templateFeatureList)
                        {
                            if (templateFeature.ID == parentFeatureId.Value)
                            {
                                parentFeature = templateFeature;
                                if (!ReferenceEquals(afterResetList, templateFeatureList))
                                {
                                    afterResetList = templateFeatureList;
                                    templateFeatureList.AfterReset += templateFeatureList_AfterReset;
                                }
                                break;
                            }
                        }
                    }
                }
                return parentFeature;
            }
            set
            {
                // value must already be in a TemplateFeatureList; a feature in no list is
                // rejected.
                if (value.Collection == null)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                TemplateFeatureList tfList = (TemplateFeatureList)value.Collection;
                Template template = Template;
                // With no template known yet, any listed feature is accepted. If the template has
                // an ID, the feature's TemplateID must equal it; for example, template 5 accepts
                // only features with TemplateID 5. If the template has no ID, the feature must
                // belong to that very template object.
                if (template != null)
                {
                    long? templateId = template.ID;
                    if (templateId != null)
                    {
                        if (value.TemplateID != templateId.Value)
                        {
                            throw new ArgumentOutOfRangeException("value");
                        }
                    }
                    else if (!ReferenceEquals(template, value.Template))
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }
                }
                parentFeature = value;
                // A feature without a positive ID only updates the cache; SetParentChildId writes
                // its ID into the column on insert or update.
                if (parentFeature.ID > 0)
                {
                    this[ATTR_PARENT_FEATURE_ID] = parentFeature.ID;
                }
                // Subscribes to the feature list's AfterReset unless it was the last list
                // subscribed, so a reset clears the cached feature.
                if (!ReferenceEquals(afterResetList, tfList))
                {
                    afterResetList = tfList;
                    tfList.AfterReset += templateFeatureList_AfterReset;
                }
            }
        }
        #endregion

        #region ChildFeature

        [AttributeValidationRule(TemplateRelationList.TABLE_NAME, TemplateRelation.ATTR_CHILD_FEATURE_ID)]
        public long ChildFeatureID
        {
            get
            {
                if (childFeature != null)
                {
                    return childFeature.ID;
                }
                return GetValueType<long>(ATTR_CHILD_FEATURE_ID, -1);
            }
        }
        /// <summary>
        /// Resolves and assigns the child the same way ParentFeature does for the parent, using
        /// ID_TEMPLATE_FEATURE_CHILD and the same afterResetList field.
        /// </summary>
        public TemplateFeature ChildFeature
        {
            get
            {
                if (childFeature == null)
                {
                    long? childFeatureId = GetNullable<long>(ATTR_CHILD_FEATURE_ID);
                    Template template = Template;
                    if (childFeatureId != null && template != null)
                    {
                        TemplateFeatureList templateFeatureList = template.Features;
                        foreach (TemplateFeature templateFeature in templateFeatureList)
                        {
                            if (templateFeature.ID == childFeatureId.Value)
                            {
                                childFeature = templateFeature;
                                if (!ReferenceEquals(afterResetList, templateFeatureList))
                                {
                                    afterResetList = templateFeatureList;
                                    templateFeatureList.AfterReset += templateFeatureList_AfterReset;
                                    break;
                                }
                            }
                        }
                    }
                }
                return childFeature;
            }
            set
            {
                if (value.Collection == null)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                TemplateFeatureList tfList = (TemplateFeatureList)value.Collection;
                Template template = Template;
                if (template != null)
                {
                    long? templateId = template.ID;
                    if (templateId != null)
                    {
                        if (value.TemplateID != templateId.Value)
                        {
                            throw new ArgumentOutOfRangeException("value");
                        }
                    }
                    else if (!ReferenceEquals(template, value.Template))
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }
                }
                childFeature = value;
                // Same rule as for the parent: the column is written now only for a positive ID.
                if (childFeature.ID > 0)
                {
                    this[ATTR_CHILD_FEATURE_ID] = childFeature.ID;
                }
                if (!ReferenceEquals(afterResetList, tfList))
                {
                    afterResetList = tfList;
                    tfList.AfterReset += templateFeatureList_AfterReset;
                }
            }
        }
        #endregion

        #region UserFlag
        [AttributeValidationRule(TemplateRelationList.TABLE_NAME, TemplateRelation.ATTR_USER_FLAG)]
        public string UserFlag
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
        #endregion
        #endregion

        #region Events handling

        /// <summary>
        /// Runs when a subscribed feature list is reset. A cached feature is dropped only when its
        /// ID column holds a value, so the getter can find the fresh entry by that ID. A feature
        /// whose ID was never written stays cached, because there is no ID to look it up by.
        /// </summary>
        private void templateFeatureList_AfterReset(object sender, EventArgs e)
        {
            if (this[ATTR_PARENT_FEATURE_ID] != null)
            {
                parentFeature = null;
            }
            if (this[ATTR_CHILD_FEATURE_ID] != null)
            {
                childFeature = null;
            }
        }
        #endregion
        #region Event handles to set the parent/child feature IDs before inserting/updating

        /// <summary>
        /// Called before the row is written, so features that received their IDs after being
        /// assigned are stored with their current IDs.
        /// </summary>
        protected internal override void OnInserting()
        {
            SetParentChildId();

        }

        protected internal override void OnUpdating()
        {
            SetParentChildId();
        }

        /// <summary>
        /// Copies the cached features' IDs unconditionally, so a cached feature still without an ID
        /// writes -1 into its column.
        /// </summary>
        private void SetParentChildId()
        {
            if (parentFeature != null)
            {
                this[ATTR_PARENT_FEATURE_ID] = parentFeature.ID;
            }
            if (childFeature != null)
            {
                this[ATTR_CHILD_FEATURE_ID] = childFeature.ID;
            }
        }
        #endregion
    }
    #endregion
}
