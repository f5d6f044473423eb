/*
 * Exposes one node feature of class WW_EMULSION_SPLIT as typed properties, and each property reads
 * or writes one named column through Feature.Attributes.Get. Numeric columns map to nullable
 * double or long, so a database null reads as null and assigning null clears the column. Text
 * columns read as an empty string when the column is null, and a write never stores null. Three
 * parent properties turn a stored key into a related item on every read. Five child collections
 * are built on first access and then kept in fields. Two checks, one overriding the base class and
 * one static, accept a feature only when its class name equals the constant exactly.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using System;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Binds the type to the class name constant. The same constant drives every validation rule
    /// and both class-name checks below, so changing it changes all of them at once.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class EmulsionSplit : NodeFeature
    {
        public const string FEATURE_CLASS_NAME = "WW_EMULSION_SPLIT";

        /// <summary>
        /// Each column name below is used three ways: in the FeatureAttribute marker, in the
        /// AttributeValidationRule marker, and as the key for its property's Attributes.Get calls.
        /// A new value here must also exist as a column in the feature class.
        /// </summary>
        public const string ATTRIBUTE_DEPTH = "DEPTH";
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
        public const string ATTRIBUTE_FID_SITE = "FID_SITE";
        public const string ATTRIBUTE_FLOCCULANT = "FLOCCULANT";
        public const string ATTRIBUTE_ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
        public const string ATTRIBUTE_INPUT_ELEVATION = "INPUT_ELEVATION";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string ATTRIBUTE_OUTFLOW = "OUTFLOW";
        public const string ATTRIBUTE_OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
        public const string ATTRIBUTE_POPULATIONEQUIVALENTS = "POPULATIONEQUIVALENTS";

        /// <summary>
        /// This field and the four after it cache the child collections and all carry the
        /// ClearFeatureCacheField marker. Null means the collection has not been built yet. Each
        /// getter fills its own field on the first read and returns that same instance until the
        /// field is reset to null.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls = null;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydStorageSite> collectionHydStorageSites = null;

        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures = null;

        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSiteObservation> collectionSiteObservations = null;

        [ClearFeatureCacheField]
        private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations = null;

        /// <summary>
        /// Shared by all instances. Only the static IsValidFeature writes to it, and only at debug
        /// level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(EmulsionSplit));

        /// <summary>
        /// Hands the point straight to the base class. Nothing else is set here, so all five child
        /// caches start null.
        /// </summary>
        public EmulsionSplit([NotNull] UtilityPoint utilityPoint)
                                            : base(utilityPoint)
        {
        }

        /// <summary>
        /// Pattern for the numeric properties: the getter returns ValueNullableDouble, so a null
        /// column gives null rather than 0. The setter stores the unwrapped number, or null when
        /// the nullable is empty; for example, Depth = 2.5 stores 2.5 and Depth = null stores null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DEPTH)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEPTH)]
        public double? Depth
        {
           get
           {
               // Every read and every write calls Attributes.Get again, so no column value is held
               // in the wrapper between calls.
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_DEPTH);
               return attribute.ValueNullableDouble;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_DEPTH);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }

        /// <summary>
        /// Nullable double mapped to DIMENSION_1, with the same null handling as Depth.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
        public double? Dimension1
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
               return attribute.ValueNullableDouble;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }

        /// <summary>
        /// Nullable double mapped to DIMENSION_2, with the same null handling as Depth.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
        public double? Dimension2
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
               return attribute.ValueNullableDouble;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }

        /// <summary>
        /// Key read by the EnvParameters property. Setting this to null makes that property return
        /// null without any lookup.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
        public long? EnvParametersFID
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
               return attribute.ValueNullableLong;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }

        /// <summary>
        /// Key read by the Location property. A null here makes Location return null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
               return attribute.ValueNullableLong;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }

        /// <summary>
        /// Key read by the overridden Site property. A null here makes Site return null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_SITE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_SITE)]
        public long? SiteFID
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
               return attribute.ValueNullableLong;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }

        /// <summary>
        /// Pattern for the text properties: they never hand back null for a database null, even
        /// though they are marked CanBeNull.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FLOCCULANT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FLOCCULANT)]
        [CanBeNull]
        public string Flocculant
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FLOCCULANT);
               // A database null becomes string.Empty here instead of being passed on as null.
               if (attribute.IsDBNull)
               {
                    return string.Empty;
               }

               return attribute.ValueString;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_FLOCCULANT);
               // Both null and "" are written as string.Empty, so this setter never writes a null
               // value; for example, Flocculant = null stores "".
               if (!string.IsNullOrEmpty(value))
               {
                   attribute.Value = value;
               }
               else
               {
                   attribute.Value = string.Empty;
               }
               
           }
        }

        /// <summary>
        /// Nullable long mapped to ID_INSTALLATION_TYPE. A value is stored as a long, and null
        /// clears the column.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_INSTALLATION_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSTALLATION_TYPE)]
        public long? InstallationTypeID
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
               return attribute.ValueNullableLong;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }

        /// <summary>
        /// Nullable long mapped to ID_MATERIAL, with the same null handling as InstallationTypeID.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
        public long? MaterialID
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
               return attribute.ValueNullableLong;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }

        /// <summary>
        /// Nullable double mapped to INPUT_ELEVATION, with the same null handling as Depth.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_INPUT_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_INPUT_ELEVATION)]
        public double? InputElevation
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
               return attribute.ValueNullableDouble;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_INPUT_ELEVATION);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }

        /// <summary>
        /// Same text handling as Flocculant: a database null reads as "", and null or "" is written
        /// as "".
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
               if (attribute.IsDBNull)
               {
                    return string.Empty;
               }

               return attribute.ValueString;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
               if (!string.IsNullOrEmpty(value))
               {
                   attribute.Value = value;
               }
               else
               {
                   attribute.Value = string.Empty;
               }
               
           }
        }

        /// <summary>
        /// Same text handling as Flocculant, applied to the NAME_NUMBER_1 column.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
        [CanBeNull]
        public string NameNumber1
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
               if (attribute.IsDBNull)
               {
                    return string.Empty;
               }

               return attribute.ValueString;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
               if (!string.IsNullOrEmpty(value))
               {
                   attribute.Value = value;
               }
               else
               {
                   attribute.Value = string.Empty;
               }
               
           }
        }

        /// <summary>
        /// Nullable double mapped to OUTFLOW, with the same null handling as Depth.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_OUTFLOW)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTFLOW)]
        public double? Outflow
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_OUTFLOW);
               return attribute.ValueNullableDouble;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_OUTFLOW);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }

        /// <summary>
        /// Nullable double mapped to OUTPOUT_ELEVATION, with the same null handling as
        /// InputElevation.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_OUTPOUT_ELEVATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OUTPOUT_ELEVATION)]
        public double? OutpoutElevation
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
               return attribute.ValueNullableDouble;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_OUTPOUT_ELEVATION);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }

        /// <summary>
        /// Typed as long?, so only whole numbers can be assigned through this property. Null clears
        /// the column.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_POPULATIONEQUIVALENTS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POPULATIONEQUIVALENTS)]
        public long? Populationequivalents
        {
           get
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_POPULATIONEQUIVALENTS);
               return attribute.ValueNullableLong;
           }

           set
           {
               Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_POPULATIONEQUIVALENTS);
               if (value.HasValue)
               {
                  attribute.Value = value.Value;
               }
               else
               {
                attribute.Value = null;
               }
               
           }
        }        

        /// <summary>
        /// Parent lookup in WW_ENV_PARAMETERS by the stored key. The result is not cached, so each
        /// read calls FeatureItem.Get again and reflects any change to EnvParametersFID made in
        /// between.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_ENV_PARAMETERS", "FID", ATTRIBUTE_FID_ENV_PARAMETERS)]
        public EnvParameters EnvParameters
        {
            get
            { 
                // With no key there is nothing to look up, so the property returns null and never
                // queries the connection.
                if (!EnvParametersFID.HasValue)
                {
                    return null;
                }

                return FeatureItem.Get<EnvParameters>(Connection,
                                                     "WW_ENV_PARAMETERS",
                                                     this.EnvParametersFID.Value);
            }
        }

        /// <summary>
        /// Parent lookup in WW_LOCATION keyed by LocationFID. It follows the same rules as
        /// EnvParameters: null when there is no key, and no caching.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_LOCATION", "FID", ATTRIBUTE_FID_LOCATION)]
        public Location Location
        {
            get
            { 
                if (!LocationFID.HasValue)
                {
                    return null;
                }

                return FeatureItem.Get<Location>(Connection,
                                                     "WW_LOCATION",
                                                     this.LocationFID.Value);
            }
        }

        /// <summary>
        /// Overrides the base Site with a lookup in WW_SITE keyed by SiteFID. It returns null when
        /// SiteFID is empty and looks the site up again on every read.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SITE", "FID", ATTRIBUTE_FID_SITE)]
        public override WWSite Site
        {
            get
            { 
                if (!SiteFID.HasValue)
                {
                    return null;
                }

                return FeatureItem.Get<WWSite>(Connection,
                                                     "WW_SITE",
                                                     this.SiteFID.Value);
            }
        }

        /// <summary>
        /// Built lazily on the first read and cached in collectionHydFreeOutfalls. The memory-mode
        /// choice is made only at that first read. If IsMemoryMode changes later, the cached
        /// collection is returned unchanged until the field is reset.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
        {
            get
            {
                if (collectionHydFreeOutfalls == null)
                {
                    // In memory mode the collection starts empty and bound to Connection, and no
                    // query runs.
                    if (IsMemoryMode)
                    {
                        collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
                    }
                    else
                    {
                        // Otherwise the rows of WW_HYD_FREE_OUTFALL are loaded where FID_FEATURE
                        // equals this feature's FID. The FID is read once here, so a later change
                        // to FID does not reload the rows.
                        collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection,
                                                                                                    "WW_HYD_FREE_OUTFALL",
                                                                                                     "FID_FEATURE",
                                                                                                     this.FID);
                    }
                }

                return collectionHydFreeOutfalls;
            }
        }

        /// <summary>
        /// Same lazy, cached pattern as HydFreeOutfalls, filled from WW_HYD_STORAGE_SITE rows whose
        /// FID_FEATURE equals this FID.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydStorageSite> HydStorageSites
        {
            get
            {
                if (collectionHydStorageSites == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
                    }
                    else
                    {
                        collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection,
                                                                                                    "WW_HYD_STORAGE_SITE",
                                                                                                     "FID_FEATURE",
                                                                                                     this.FID);
                    }
                }

                return collectionHydStorageSites;
            }
        }

        /// <summary>
        /// Same lazy, cached pattern, filled from WW_IMPORTED_FEATURE rows whose FID_FEATURE equals
        /// this FID.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                if (collectionImportedFeatures == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    {
                        collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection,
                                                                                                    "WW_IMPORTED_FEATURE",
                                                                                                     "FID_FEATURE",
                                                                                                     this.FID);
                    }
                }

                return collectionImportedFeatures;
            }
        }

        /// <summary>
        /// Same lazy, cached pattern, filled from WW_SITE_OBSERVE rows whose FID_FEATURE equals
        /// this FID.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<WWSiteObservation> SiteObservations
        {
            get
            {
                if (collectionSiteObservations == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
                    }
                    else
                    {
                        collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection,
                                                                                                    "WW_SITE_OBSERVE",
                                                                                                     "FID_FEATURE",
                                                                                                     this.FID);
                    }
                }

                return collectionSiteObservations;
            }
        }

        /// <summary>
        /// Same lazy, cached pattern, filled from WW_STOR_SITE_COMPUTATION rows whose FID_FEATURE
        /// equals this FID.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<StorSiteComputation> StorSiteComputations
        {
            get
            {
                if (collectionStorSiteComputations == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
                    }
                    else
                    {
                        collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection,
                                                                                                    "WW_STOR_SITE_COMPUTATION",
                                                                                                     "FID_FEATURE",
                                                                                                     this.FID);
                    }
                }

                return collectionStorSiteComputations;
            }
        }

        /// <summary>
        /// Uses an ordinal comparison, so the match is exact and case-sensitive; for example,
        /// "ww_emulsion_split" is rejected.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Static, so a caller can test a Feature before wrapping it. It applies the same exact
        /// class-name rule as IsValidFeatureClass.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            {
                // A null feature gives false after a debug message; it does not throw.
                if (feature == null)
                {
                  logger.Debug("argument is null");
                  return false;
                }

                // Logged before the comparison, so every non-null call writes a debug line whether
                // or not the feature matches.
                logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

                // The same ordinal, case-sensitive comparison as IsValidFeatureClass, made here
                // against the feature's own class.
                return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
            }
        }
    }
}
