/*
 * Wraps a platform Feature of the WW_HYD_MANHOLE feature class in a typed object whose properties
 * read and write named attributes through Feature.Attributes on every access, with nothing cached
 * for scalar values. Nullable number and flag attributes pass null through as a database null,
 * while the two text attributes turn both null and empty input into an empty string and read a
 * database null back as an empty string. Parent properties read a stored FID and load the
 * referenced feature on each call. Child collections are loaded once per instance and kept in
 * fields marked ClearFeatureCacheField, or created empty in memory mode. Two checks compare a
 * feature class name with the constant using an ordinal comparison.
 */
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using StringComparison = System.StringComparison;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// The FeatureItem attribute binds this class to the same class-name constant that
    /// IsValidFeatureClass and IsValidFeature compare against, so changing the constant changes
    /// both the binding and the checks.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class HydManhole : FeatureItem
    {
        /// <summary>
        /// The name of the FeatureClass.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_HYD_MANHOLE";

        /// <summary>
        /// The name of the FID_COMPUTED_NET attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_COMPUTED_NET = "FID_COMPUTED_NET";

        /// <summary>
        /// The name of the FID_MANHOLE attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_MANHOLE = "FID_MANHOLE";

        /// <summary>
        /// The name of the ID_HYD_OBJECT_TYPE attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

        /// <summary>
        /// The name of the IS_COVER_PRESSURE_TIGHT attribute.
        /// </summary>
        public const string ATTRIBUTE_IS_COVER_PRESSURE_TIGHT = "IS_COVER_PRESSURE_TIGHT";

        /// <summary>
        /// The name of the NAME_NUMBER attribute.
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// The name of the NARRATIVE attribute.
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// cache for ImportedFeatures.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        /// cache for SingleDischargers.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SingleDischarger> collectionSingleDischargers;

        /// <summary>
        /// cache for SubDrainAreas.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

        /// <summary>
        /// Initializes a new instance of the <see cref="HydManhole"/> class.
        /// </summary>
        /// <param name="feature">the feature to use.</param>
        public HydManhole([NotNull] Feature feature)
            : base(feature)
        {
        }

        /// <summary>
        /// Gets or sets the ComputedNetFID attribute.
        /// </summary>
        /// <remarks>
        /// only populated when generating hydraulic models.
        /// </remarks>
        [FeatureAttribute(ATTRIBUTE_FID_COMPUTED_NET)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_COMPUTED_NET)]
        public long? ComputedNetFID
        {
            get
            {
                // The attribute is looked up by name on every read, so the getter always reflects
                // the feature's current in-memory value.
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET);
                // A null argument stores null on the attribute, and any value stores the unwrapped
                // long. This keeps ComputedNetFID and the ComputedNet parent lookup consistent:
                // setting null makes ComputedNet return null.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the ManholeFID attribute.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MANHOLE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MANHOLE)]
        public long? ManholeFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MANHOLE);
                // The same null handling as ComputedNetFID applies here, and it drives the Manhole
                // parent property, which returns null as soon as this FID is null.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the HydObjectTypeID attribute.
        /// </summary>
        /// <remarks>
        /// for domain definition see <see cref="HydObjectType"/>.
        /// </remarks>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        public long? HydObjectTypeID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                // Only the numeric id is stored. The shown code does not check it against any
                // domain, so that check is left to whatever runs the AttributeValidationRule.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the IsCoverPressureTight attribute.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_COVER_PRESSURE_TIGHT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_COVER_PRESSURE_TIGHT)]
        public bool? IsCoverPressureTight
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_COVER_PRESSURE_TIGHT);
                return attr.ValueNullableBool;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_COVER_PRESSURE_TIGHT);
                // A null argument clears the flag to null, so the attribute has three states:
                // true, false and unset.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the NameNumber attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null reads as string.Empty, so callers get an empty string rather
                // than null for a missing value.
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Both null and "" are written as string.Empty. Setting null and reading it back
                // therefore yields "", and this property never writes a database null.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Narrative attribute.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                return attr.IsDBNull ? string.Empty : attr.ValueString;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // The same mapping as NameNumber applies: null or empty input is stored as
                // string.Empty, not as a database null.
                if (!string.IsNullOrEmpty(value))
                {
                    attr.Value = value;
                }
                else
                {
                    attr.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the parent ComputedNet.
        /// </summary>
        [CanBeNull]
        [ParentRelation(ComputedNet.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_COMPUTED_NET)]
        public ComputedNet ComputedNet
        {
            get
            {
                // The lookup is skipped when no FID is stored. For example, a feature with
                // FID_COMPUTED_NET unset returns null here without touching the connection.
                if (ComputedNetFID == null)
                {
                    return null;
                }

                // The parent is fetched by class name and FID on each access and is not kept in a
                // field, so repeated reads issue repeated lookups.
                return Get<ComputedNet>(Connection, ComputedNet.FEATURE_CLASS_NAME, ComputedNetFID.Value);
            }
        }

        /// <summary>
        /// Gets the parent Manhole.
        /// </summary>
        [CanBeNull]
        [ParentRelation(Manhole.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID_MANHOLE)]
        public Manhole Manhole
        {
            get
            {
                if (ManholeFID == null)
                {
                    return null;
                }

                // The Manhole is loaded by its FID through UtilityFeatureItem.Get and, like
                // ComputedNet, is not cached between calls.
                return UtilityFeatureItem.Get<Manhole>(Connection, Manhole.FEATURE_CLASS_NAME, ManholeFID.Value);
            }
        }

        /// <summary>
        /// Gets the child ImportedFeatures.
        /// </summary>
        [NotNull]
        [ChildRelation(ImportedFeature.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                // The collection is built only on the first access and the same instance is
                // returned afterwards, so items added to it are visible to later callers of this
                // property.
                if (collectionImportedFeatures == null)
                {
                    // In memory mode no query is run, and a new empty collection bound to the
                    // connection takes the place of the stored children.
                    if (IsMemoryMode)
                    {
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    {
                        // The query selects ImportedFeature rows whose FID_FEATURE attribute
                        // equals this feature's FID.
                        collectionImportedFeatures = Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, ImportedFeature.FEATURE_CLASS_NAME, ImportedFeature.ATTRIBUTE_FID_FEATURE, FID);
                    }
                }

                return collectionImportedFeatures;
            }
        }

        /// <summary>
        /// Gets the child SingleDischargers.
        /// </summary>
        [NotNull]
        [ChildRelation(SingleDischarger.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
        public FeatureItemCollection<SingleDischarger> SingleDischargers
        {
            get
            {
                if (collectionSingleDischargers == null)
                {
                    // The memory-mode branch mirrors ImportedFeatures and yields an empty
                    // collection instead of querying.
                    if (IsMemoryMode)
                    {
                        collectionSingleDischargers = new FeatureItemCollection<SingleDischarger>(Connection);
                    }
                    else
                    {
                        // Children are matched on SingleDischarger.FID_HYD_FEATURE equal to this
                        // feature's FID, a different link attribute from the one ImportedFeatures
                        // uses.
                        collectionSingleDischargers = Get<SingleDischarger, FeatureItemCollection<SingleDischarger>>(Connection, SingleDischarger.FEATURE_CLASS_NAME, SingleDischarger.ATTRIBUTE_FID_HYD_FEATURE, FID);
                    }
                }

                return collectionSingleDischargers;
            }
        }

        /// <summary>
        /// Gets the child SubDrainAreas.
        /// </summary>
        [NotNull]
        [ChildRelation(SubDrainArea.FEATURE_CLASS_NAME, FeatureItem.ATTRIBUTE_FID, ATTRIBUTE_FID, RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            get
            {
                if (collectionSubDrainAreas == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    }
                    else
                    {
                        // SubDrainArea children are matched on their own FID_HYD_FEATURE attribute
                        // against this feature's FID, and the result is kept in the cache field
                        // from then on.
                        collectionSubDrainAreas = Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, SubDrainArea.FEATURE_CLASS_NAME, SubDrainArea.ATTRIBUTE_FID_HYD_FEATURE, FID);
                    }
                }

                return collectionSubDrainAreas;
            }
        }

        /// <summary>
        /// Returns true if <paramref name="featureClass"/> has the expected FeatureClass name.
        /// </summary>
        /// <param name="featureClass">The FeatureClass to check.</param>
        /// <returns>true if <paramref name="featureClass"/> has the expected FeatureClass name.</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The ordinal comparison is case-sensitive: a class named "ww_hyd_manhole" fails this
            // check, and only the exact string WW_HYD_MANHOLE passes.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// returns true if <paramref name="feature"/> is valid.
        /// </summary>
        /// <param name="feature">The Feature to validate.</param>
        /// <returns>true if <paramref name="feature"/> is valid.</returns>
        [ContractAnnotation("feature:null => false")]
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
                // A null feature is logged at debug level and rejected with false rather than an
                // exception, which matches the ContractAnnotation on the method.
                logger.Debug("argument is null");
                return false;
            }

            // The FID and feature class are logged before the check, so a debug log shows every
            // feature that was tested.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // This is the same ordinal, case-sensitive name test as IsValidFeatureClass, but it is
            // static and reads the class from the Feature, so it can run before a HydManhole
            // instance exists.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// The logger for this class.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(HydManhole));
    }
}
