/*
 * Describes one feature inside a template, stored as a row of TB_TEMPLATE_FEATURE. The row holds
 * the feature class ID, a relative geometry and optional orientation, an optional reference
 * record, a user flag and an Instantiate flag. Each entry lives in a TemplateFeatureList that
 * belongs to one Template. The Template property reaches that owner through the entry's
 * collection, so it is null until the entry is in such a list. TemplateRelation uses the ID and
 * Template of these entries to link parent and child features. ToString(TBConnection) builds a
 * caption from a resource format, preferring the feature class caption over its numeric ID.
 */
using System.Diagnostics;
using System.Globalization;

using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.Doc.Templates
{
    #region TemplateFeature

    /// <summary>
    /// ID_TEMPLATE has a non-unique index so features can be grouped by template; F_CLASS_ID is not
    /// indexed here.
    /// </summary>
    [DebuggerDisplay("ID = {ID}, Instantiate = {Instantiate}, Template = {Template}")]
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_FEATURE_CLASS_ID, typeof(long))]
    [Field(ATTR_TEMPLATE_ID, typeof(long), HasIndex = true)]
    [Field(ATTR_RELATIVE_GEOMETRY, typeof(Geometry))]
    [Field(ATTR_RELATIVE_ORIENTATION, typeof(double))]
    [Field(ATTR_REFERENCE_ROW_ID, typeof(long))]
    [Field(ATTR_USER_FLAG, typeof(string), IsLazy = true)]
    [Field(ATTR_INSTANTIATE, typeof(bool))]
    public class TemplateFeature : MetaDataEntry
    {
        #region Constructor

        public TemplateFeature()
        {
        }

        /// <summary>
        /// Chains to the default constructor, then sets the geometry; the two-argument form adds
        /// the orientation on top of this one.
        /// </summary>
        public TemplateFeature(Geometry relativeGeometry)
            : this()
        {
            RelativeGeometry = relativeGeometry;
        }

        public TemplateFeature(Geometry relativeGeometry, double relativeOrientation)
            : this(relativeGeometry)
        {
            RelativeOrientation = relativeOrientation;
        }
        #endregion

        #region Constant Properties

        public const string ATTR_ID = "ID";

        public const string ATTR_FEATURE_CLASS_ID = "F_CLASS_ID";

        public const string ATTR_TEMPLATE_ID = "ID_TEMPLATE";

        public const string ATTR_RELATIVE_GEOMETRY = "GEOM";
        public const string ATTR_RELATIVE_ORIENTATION = "ORIENTATION";

        public const string ATTR_REFERENCE_ROW_ID = "ID_REFERENCE_RECORD";

        public const string ATTR_USER_FLAG = "USER_FLAG";

        public const string ATTR_INSTANTIATE = "INSTANTIATE";
        #endregion

        #region File Properties

        public long ID
        {
            get
            {
                // -1 means no ID is stored. TemplateRelation's ParentFeature and ChildFeature
                // setters copy this ID into their own column only when it is greater than 0.
                return GetValueType(ATTR_ID, -1L);
            }
        }

        #region TemplateId

        [AttributeValidationRule(TemplateFeatureList.TABLE_NAME, TemplateFeature.ATTR_TEMPLATE_ID)]
        public long TemplateID
        {
            get
            {
                // -1 when unset. TemplateRelation compares this value with its own template's ID
                // whenever a feature is assigned as parent or child.
                return GetValueType(ATTR_TEMPLATE_ID, -1L);
            }
            internal set
            {
                this[ATTR_TEMPLATE_ID] = value;
            }
        }

        public Template Template
        {
            get
            {
                // An entry in no collection has no owner template, so null is returned. Otherwise
                // the cast requires the collection to be a TemplateFeatureList.
                if (Collection == null)
                {
                    return null;
                }
                return ((TemplateFeatureList)Collection).Template;
            }
        }
        #endregion

        #region FeatureClassId

        [AttributeValidationRule(TemplateFeatureList.TABLE_NAME, TemplateFeature.ATTR_FEATURE_CLASS_ID)]
        public long FeatureClassID
        {
            get
            {
                // The int literal -1 converts to long -1 for the generic call.
                return GetValueType<long>(TemplateFeature.ATTR_FEATURE_CLASS_ID, -1);
            }
            set
            {
                this[TemplateFeature.ATTR_FEATURE_CLASS_ID] = value;
            }
        }
        #endregion

        #region ReferenceRowId

        [AttributeValidationRule(TemplateFeatureList.TABLE_NAME, TemplateFeature.ATTR_REFERENCE_ROW_ID)]
        public long? ReferenceRecordID
        {
            get
            {
                // Nullable, so a missing reference record reads as null rather than a sentinel
                // such as -1.
                return GetNullable<long>(ATTR_REFERENCE_ROW_ID);
            }
            set
            {
                SetNullable<long>(ATTR_REFERENCE_ROW_ID, value);
            }
        }
        #endregion

        #region RelativeGeometry

        [AttributeValidationRule(TemplateFeatureList.TABLE_NAME, TemplateFeature.ATTR_RELATIVE_GEOMETRY)]
        public Geometry RelativeGeometry
        {
            get
            {
                return GetObject<Geometry>(ATTR_RELATIVE_GEOMETRY);
            }
            set
            {
                this[ATTR_RELATIVE_GEOMETRY] = value;
            }
        }
        #endregion

        #region RelativeOrientation

        [AttributeValidationRule(TemplateFeatureList.TABLE_NAME, TemplateFeature.ATTR_RELATIVE_ORIENTATION)]
        public double? RelativeOrientation
        {
            get
            {
                // Also nullable, so a feature made with the one-argument constructor, which never
                // sets it, reports no orientation rather than 0.
                return GetNullable<double>(ATTR_RELATIVE_ORIENTATION);
            }
            set
            {
                SetNullable<double>(ATTR_RELATIVE_ORIENTATION, value);
            }
        }
        #endregion

        #region UserFlag
        [AttributeValidationRule(TemplateFeatureList.TABLE_NAME, TemplateFeature.ATTR_USER_FLAG)]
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

        [AttributeValidationRule(TemplateFeatureList.TABLE_NAME, TemplateFeature.ATTR_INSTANTIATE)]
        public bool Instantiate
        {
            get
            {
                // Defaults to true, so a feature with no stored INSTANTIATE value counts as
                // instantiated.
                return GetValueType(ATTR_INSTANTIATE, true);
            }
            set
            {
                this[ATTR_INSTANTIATE] = value;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// connection may be null. In that case, or when FeatureClasses returns null for
        /// FeatureClassID, the numeric class ID is shown instead. For example, class 42 not found
        /// with feature ID 7 passes "42" and 7 to the format.
        /// </summary>
        public string ToString(TBConnection connection)
        {
            FeatureClass fc = null;
            if (connection != null)
            {
                fc = connection.FeatureClasses[FeatureClassID];
            }

            // The class text is the first format argument and the feature ID the second; both the
            // formatting and the number text use the current culture.
            return string.Format(CultureInfo.CurrentCulture,
               Resources.TemplateFeatureCaption,
               fc != null ? fc.Caption : FeatureClassID.ToString(CultureInfo.CurrentCulture),
               ID);
        }
    }
    #endregion
}
