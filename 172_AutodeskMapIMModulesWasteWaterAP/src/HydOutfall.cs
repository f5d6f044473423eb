/*
 * Wraps a feature of the WW_HYD_OUTFALL class and exposes its attributes as typed properties, each
 * of which reads or writes through Feature.Attributes.Get with its attribute-name constant.
 * Numeric properties map a C# null to a stored null in both directions. String properties read a
 * DB null as an empty string, and they write an empty string for null or empty input. Parent
 * features are looked up by their stored FID on every access. Child collections are loaded on
 * first access, cached in fields, and reused after that.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// This literal is the same string as FEATURE_CLASS_NAME, which IsValidFeatureClass and
    /// IsValidFeature compare against; the attribute literals below repeat it too, so renaming the
    /// class in one place without the others would make them disagree.
    /// </summary>
    [FeatureItem("WW_HYD_OUTFALL")]
    public class HydOutfall : FeatureItem
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_HYD_OUTFALL";

        /// <summary>
         /// The <see cref="CrossSectionSurface"/> attribute
         /// </summary>
        public const string ATTRIBUTE_CROSS_SECTION_SURFACE = "CROSS_SECTION_SURFACE";

        /// <summary>
         /// The <see cref="Depth"/> attribute
         /// </summary>
        public const string ATTRIBUTE_DEPTH = "DEPTH";

        /// <summary>
         /// The <see cref="DischargeCoefficient"/> attribute
         /// </summary>
        public const string ATTRIBUTE_DISCHARGE_COEFFICIENT = "DISCHARGE_COEFFICIENT";

        /// <summary>
         /// The <see cref="ComputedNetFID"/> attribute
         /// </summary>
        public const string ATTRIBUTE_FID_COMPUTED_NET = "FID_COMPUTED_NET";

        /// <summary>
         /// The <see cref="InputManholeFID"/> attribute
         /// </summary>
        public const string ATTRIBUTE_FID_INPUT_MANHOLE = "FID_INPUT_MANHOLE";

        /// <summary>
         /// The <see cref="OutfallFID"/> attribute
         /// </summary>
        public const string ATTRIBUTE_FID_OUTFALL = "FID_OUTFALL";

        /// <summary>
         /// The <see cref="OutputManholeFID"/> attribute
         /// </summary>
        public const string ATTRIBUTE_FID_OUTPUT_MANHOLE = "FID_OUTPUT_MANHOLE";

        /// <summary>
         /// The <see cref="HydModelingID"/> attribute
         /// </summary>
        public const string ATTRIBUTE_ID_HYD_MODELING = "ID_HYD_MODELING";

        /// <summary>
         /// The <see cref="HydObjectTypeID"/> attribute
         /// </summary>
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

        /// <summary>
         /// The <see cref="HydOutfallTypeID"/> attribute
         /// </summary>
        public const string ATTRIBUTE_ID_HYD_OUTFALL_TYPE = "ID_HYD_OUTFALL_TYPE";

        /// <summary>
         /// The <see cref="InputManhole"/> attribute
         /// </summary>
        public const string ATTRIBUTE_INPUT_MANHOLE = "INPUT_MANHOLE";

        /// <summary>
         /// The <see cref="NameNumber"/> attribute
         /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
         /// The <see cref="Narrative"/> attribute
         /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
         /// The <see cref="OutputManhole"/> attribute
         /// </summary>
        public const string ATTRIBUTE_OUTPUT_MANHOLE = "OUTPUT_MANHOLE";

        /// <summary>
        /// Backing cache for ImportedFeatures: it stays null until that property is first read,
        /// then holds the same collection instance for every later read.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        /// Backing cache for SingleDischargers, filled on first read by the same lazy pattern as
        /// the imported-features cache.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SingleDischarger> collectionSingleDischargers;

        /// <summary>
        /// Backing cache for SubDrainAreas, filled on first read and reused afterwards.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

        /// <summary>
        /// Static and shared by all instances; only IsValidFeature writes to it, at debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(HydOutfall));

        /// <summary>
        /// The wrapped feature goes straight to the base class; this constructor checks neither the
        /// class name nor null, so callers that need that check can use IsValidFeature first.
        /// </summary>
        public HydOutfall([NotNull] Feature feature) : base(feature)
        {
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="CrossSectionSurface"/> attribute.
         /// </summary>
        [FeatureAttribute("CROSS_SECTION_SURFACE")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "CROSS_SECTION_SURFACE")]
        public double? CrossSectionSurface
        {
            // ValueNullableDouble turns a stored null into a C# null, so an unset surface reads as
            // null rather than 0.
            get => Feature.Attributes.Get(ATTRIBUTE_CROSS_SECTION_SURFACE).ValueNullableDouble;
            // The nullable value is unwrapped before storing, so the attribute receives either a
            // plain double or null, never a boxed Nullable.
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_CROSS_SECTION_SURFACE);
                // Example: setting 0.75 stores 0.75, while setting null takes the else branch and
                // clears the stored value to null.
                if (value.HasValue)
                    a.Value = value.Value;
                else
                    a.Value = null;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="Depth"/> attribute.
         /// </summary>
        [FeatureAttribute("DEPTH")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "DEPTH")]
        public double? Depth
        {
            // An unset depth reads back as null, which lets callers tell "not entered" apart from
            // a depth of 0.
            get => Feature.Attributes.Get(ATTRIBUTE_DEPTH).ValueNullableDouble;
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
                // Setting Depth = 2.5 stores 2.5; setting null writes null rather than 0, so a
                // reset leaves the attribute empty.
                if (value.HasValue)
                    a.Value = value.Value;
                else
                    a.Value = null;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="DischargeCoefficient"/> attribute.
         /// </summary>
        [FeatureAttribute("DISCHARGE_COEFFICIENT")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "DISCHARGE_COEFFICIENT")]
        public double? DischargeCoefficient
        {
            // Reads the discharge coefficient as a nullable double, returning null when nothing is
            // stored.
            get => Feature.Attributes.Get(ATTRIBUTE_DISCHARGE_COEFFICIENT).ValueNullableDouble;
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_DISCHARGE_COEFFICIENT);
                // Same unwrap pattern as the other numeric setters: a value is stored as is, and
                // null clears the attribute.
                if (value.HasValue)
                    a.Value = value.Value;
                else
                    a.Value = null;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="ComputedNetFID"/> attribute.
         /// </summary>
        [FeatureAttribute("FID_COMPUTED_NET")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "FID_COMPUTED_NET")]
        public long? ComputedNetFID
        {
            // ValueNullableLong returns null when the foreign key is empty; the ComputedNet parent
            // lookup depends on this to return null instead of querying.
            get => Feature.Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET).ValueNullableLong;
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FID_COMPUTED_NET);
                // Writing null here removes the link, so the ComputedNet property then returns
                // null without a lookup.
                if (value.HasValue)
                    a.Value = value.Value;
                else
                    a.Value = null;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="InputManholeFID"/> attribute.
         /// </summary>
        [FeatureAttribute("FID_INPUT_MANHOLE")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "FID_INPUT_MANHOLE")]
        public long? InputManholeFID
        {
            // This key drives GetInputManhole: null means no manhole lookup, and any value is
            // looked up in WW_MANHOLE by FID.
            get => Feature.Attributes.Get(ATTRIBUTE_FID_INPUT_MANHOLE).ValueNullableLong;
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FID_INPUT_MANHOLE);
                // Setting 42 links the input manhole with FID 42; setting null unlinks it.
                if (value.HasValue)
                    a.Value = value.Value;
                else
                    a.Value = null;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="OutfallFID"/> attribute.
         /// </summary>
        [FeatureAttribute("FID_OUTFALL")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "FID_OUTFALL")]
        public long? OutfallFID
        {
            // This key drives the Outfall property, which looks up WW_OUTFALL only when the key
            // has a value.
            get => Feature.Attributes.Get(ATTRIBUTE_FID_OUTFALL).ValueNullableLong;
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FID_OUTFALL);
                // Stores the outfall key as a long, or null to clear the link.
                if (value.HasValue)
                    a.Value = value.Value;
                else
                    a.Value = null;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="OutputManholeFID"/> attribute.
         /// </summary>
        [FeatureAttribute("FID_OUTPUT_MANHOLE")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "FID_OUTPUT_MANHOLE")]
        public long? OutputManholeFID
        {
            // This key drives GetOutputManhole and is kept separate from the input-manhole key,
            // although both point at WW_MANHOLE.
            get => Feature.Attributes.Get(ATTRIBUTE_FID_OUTPUT_MANHOLE).ValueNullableLong;
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FID_OUTPUT_MANHOLE);
                // Stores the output manhole FID, or clears it with null.
                if (value.HasValue)
                    a.Value = value.Value;
                else
                    a.Value = null;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="HydModelingID"/> attribute.
         /// </summary>
        [FeatureAttribute("ID_HYD_MODELING")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "ID_HYD_MODELING")]
        public long? HydModelingID
        {
            // Returns the stored identifier as a nullable long, or null when it is unset.
            get => Feature.Attributes.Get(ATTRIBUTE_ID_HYD_MODELING).ValueNullableLong;
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_MODELING);
                // A value is stored unwrapped; null clears the attribute.
                if (value.HasValue)
                    a.Value = value.Value;
                else
                    a.Value = null;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="HydObjectTypeID"/> attribute.
         /// </summary>
        [FeatureAttribute("ID_HYD_OBJECT_TYPE")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "ID_HYD_OBJECT_TYPE")]
        public long? HydObjectTypeID
        {
            // Returns the stored object-type identifier, or null when it is unset.
            get => Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE).ValueNullableLong;
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                // Same nullable-to-stored mapping as the other long properties.
                if (value.HasValue)
                    a.Value = value.Value;
                else
                    a.Value = null;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="HydOutfallTypeID"/> attribute.
         /// </summary>
        [FeatureAttribute("ID_HYD_OUTFALL_TYPE")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "ID_HYD_OUTFALL_TYPE")]
        public long? HydOutfallTypeID
        {
            // Returns the stored outfall-type identifier, or null when it is unset.
            get => Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OUTFALL_TYPE).ValueNullableLong;
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OUTFALL_TYPE);
                // Writes the identifier or null; this class does no range check, and any checking
                // is left to the validation rule named on the property.
                if (value.HasValue)
                    a.Value = value.Value;
                else
                    a.Value = null;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="InputManhole"/> attribute.
         /// </summary>
        [CanBeNull]
        [FeatureAttribute("INPUT_MANHOLE")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "INPUT_MANHOLE")]
        public string InputManhole
        {
            // Reads never return the DB null itself: a null column comes back as string.Empty.
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_INPUT_MANHOLE);
                // Because DB null maps to an empty string, a caller cannot tell an unset column
                // from one that holds an empty string.
                return !a.IsDBNull ? a.ValueString : string.Empty;
            }
            // Null input is never stored as DB null; it becomes an empty string.
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_INPUT_MANHOLE);

                // Example: setting null or "" both write "", and reading then returns ""; setting
                // "MH-1" stores "MH-1" unchanged.
                if (!string.IsNullOrEmpty(value))
                    a.Value = value;
                else
                    a.Value = string.Empty;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="NameNumber"/> attribute.
         /// </summary>
        [CanBeNull]
        [FeatureAttribute("NAME_NUMBER")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "NAME_NUMBER")]
        public string NameNumber
        {
            // Same read mapping as InputManhole: DB null reads as an empty string.
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // The IsDBNull check comes before ValueString, so the null case is settled before
                // the string value is read.
                return !a.IsDBNull ? a.ValueString : string.Empty;
            }
            // Null and empty input collapse to the same stored empty string.
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);

                // Any non-empty value is stored exactly as given, with no trimming or length check
                // in this setter.
                if (!string.IsNullOrEmpty(value))
                    a.Value = value;
                else
                    a.Value = string.Empty;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="Narrative"/> attribute.
         /// </summary>
        [CanBeNull]
        [FeatureAttribute("NARRATIVE")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "NARRATIVE")]
        public string Narrative
        {
            // Narrative text reads back as an empty string when the column is DB null.
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Returns the stored text when present, otherwise string.Empty.
                return !a.IsDBNull ? a.ValueString : string.Empty;
            }
            // Clearing the narrative with null stores an empty string, not DB null.
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);

                // Only a non-empty string is stored as is; otherwise string.Empty is written.
                if (!string.IsNullOrEmpty(value))
                    a.Value = value;
                else
                    a.Value = string.Empty;
            }
        }

        /// <summary>
         /// Gets or sets the value for the <see cref="OutputManhole"/> attribute.
         /// </summary>
        [CanBeNull]
        [FeatureAttribute("OUTPUT_MANHOLE")]
        [AttributeValidationRule("WW_HYD_OUTFALL", "OUTPUT_MANHOLE")]
        public string OutputManhole
        {
            // Reads the output-manhole text, with DB null mapped to an empty string.
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_OUTPUT_MANHOLE);
                // The mapping matches the other string properties, so every string getter here
                // treats null and empty alike.
                return !a.IsDBNull ? a.ValueString : string.Empty;
            }
            // Null or empty input is written as an empty string.
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_OUTPUT_MANHOLE);

                // Non-empty input is stored unchanged.
                if (!string.IsNullOrEmpty(value))
                    a.Value = value;
                else
                    a.Value = string.Empty;
            }
        }

        /// <summary>
        /// Gets the parent <c>ComputedNet</c> features.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_COMPUTED_NET", "FID", "FID_COMPUTED_NET")]
        public ComputedNet ComputedNet => ComputedNetFID.HasValue ? Get<ComputedNet>(Connection, "WW_COMPUTED_NET", ComputedNetFID.Value) : null;

        /// <summary>
        /// Gets the parent <c>Manhole</c> features.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANHOLE", "FID", "FID_INPUT_MANHOLE")]
        public Manhole GetInputManhole => InputManholeFID.HasValue ? UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", InputManholeFID.Value) : null;

        /// <summary>
        /// Gets the parent <c>Outfall</c> features.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_OUTFALL", "FID", "FID_OUTFALL")]
        public Outfall Outfall => OutfallFID.HasValue ? UtilityFeatureItem.Get<Outfall>(Connection, "WW_OUTFALL", OutfallFID.Value) : null;

        /// <summary>
        /// Gets the parent <c>Manhole</c> features.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_MANHOLE", "FID", "FID_OUTPUT_MANHOLE")]
        public Manhole GetOutputManhole => OutputManholeFID.HasValue ? UtilityFeatureItem.Get<Manhole>(Connection, "WW_MANHOLE", OutputManholeFID.Value) : null;

        /// <summary>
        /// Gets the child <c>WW_IMPORTED_FEATURE</c> features.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            // The collection is created on first read only; later reads return the cached instance
            // without querying again.
            get
            {
                // The null check is the only guard, and there is no locking, so two threads
                // reading at once could each build a collection.
                if (collectionImportedFeatures == null)
                {
                    // In memory mode no query runs; an empty collection bound to Connection is
                    // returned. The mode is checked only on first access, so a later mode change
                    // does not replace the cached collection.
                    if (IsMemoryMode)
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    else
                        collectionImportedFeatures = Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                }

                // The result is never null after the branch above, which matches the NotNull
                // annotation on the property.
                return collectionImportedFeatures;
            }
        }

        /// <summary>
        /// Gets the child <c>WW_SINGLE_DISCHARGER</c> features.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SINGLE_DISCHARGER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SingleDischarger> SingleDischargers
        {
            // Lazily builds the collection on first read, in the same way as ImportedFeatures.
            get
            {
                // Filled once; every later read returns the same collection instance.
                if (collectionSingleDischargers == null)
                {
                    // In memory mode the collection starts empty; otherwise WW_SINGLE_DISCHARGER
                    // is queried where FID_HYD_FEATURE equals this feature's FID, unlike
                    // ImportedFeatures, which matches on FID_FEATURE.
                    if (IsMemoryMode)
                        collectionSingleDischargers = new FeatureItemCollection<SingleDischarger>(Connection);
                    else
                        collectionSingleDischargers = Get<SingleDischarger, FeatureItemCollection<SingleDischarger>>(Connection, "WW_SINGLE_DISCHARGER", "FID_HYD_FEATURE", FID);
                }

                // Returns the cached collection, which is non-null once the branch above has run.
                return collectionSingleDischargers;
            }
        }

        /// <summary>
        /// Gets the child <c>WW_SUB_DRAIN_AREA</c> features.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            // First read decides between an empty in-memory collection and a query; later reads
            // reuse that result.
            get
            {
                // Cache check; the query runs at most once per cached field value.
                if (collectionSubDrainAreas == null)
                {
                    // Outside memory mode, WW_SUB_DRAIN_AREA rows are matched on FID_HYD_FEATURE
                    // against this feature's FID.
                    if (IsMemoryMode)
                        collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    else
                        collectionSubDrainAreas = Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_HYD_FEATURE", FID);
                }

                // Returns the cached collection, which is never null at this point.
                return collectionSubDrainAreas;
            }
        }

        /// <summary>
        /// The base class calls this check to accept or reject the feature class it is given.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The comparison is ordinal and case-sensitive, so "ww_hyd_outfall" is rejected.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Static check on a raw Feature, usable before constructing a wrapper; it applies the same
        /// name rule as IsValidFeatureClass.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature gives false plus a debug message instead of an exception.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // The FID and class are logged before the comparison, so the debug log records every
            // feature checked, whether it passes or not.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Matches only when the feature's class name equals FEATURE_CLASS_NAME exactly, by
            // ordinal comparison.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
