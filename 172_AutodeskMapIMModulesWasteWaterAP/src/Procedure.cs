/*
 * Wraps a WW_PROCEDURE feature as a typed object. Each attribute property reads and writes one
 * named column on the underlying Feature. The relation properties reach the WW_CALCULATION and
 * WW_TARGET_VALUES rows that point back through FID_PROCEDURE, and the WW_HYDRAULIC_COLLECTION row
 * this feature points to through FID_HYDRAULIC_COLLECTION. Child collections are built on first
 * read and kept in fields, while the parent is looked up again on every read. IsValidFeature lets
 * callers check a Feature's class before wrapping it, and IsValidFeatureClass gives the base class
 * the same name test.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    [FeatureItem("WW_PROCEDURE")]
    public class Procedure : FeatureItem
    {
        #region Constants and Fields

        // ReSharper disable once InconsistentNaming
        private static readonly ILog logger = LogManager.GetLogger(typeof(Procedure));
        public const string FEATURE_CLASS_NAME = "WW_PROCEDURE";
        /// <summary>
        /// Foreign key to the parent row; HydraulicCollection reads it to decide whether there is a
        /// parent to fetch.
        /// </summary>
        public const string ATTRIBUTE_FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";
        public const string ATTRIBUTE_ID_PROCEDURE_DESIGNATION = "ID_PROCEDURE_DESIGNATION";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// Starts null and is filled by the first read of Calculations; from then on that property
        /// returns this same instance.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Calculation> collectionCalculations;
        [ClearFeatureCacheField]
        private FeatureItemCollection<TargetValues> collectionTargetValuess;

        #endregion

        /// <summary>
        /// The body adds no checks of its own; the feature goes straight to the base constructor.
        /// </summary>
        public Procedure([NotNull] Feature feature)
            : base(feature)
        {
        }

        #region Attribute properties

        [FeatureAttribute(ATTRIBUTE_FID_HYDRAULIC_COLLECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_HYDRAULIC_COLLECTION)]
        public long? HydraulicCollectionFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
                
                // Clearing the property stores a database null rather than zero, so
                // HydraulicCollection returns null afterwards instead of looking up FID 0.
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

        [FeatureAttribute(ATTRIBUTE_ID_PROCEDURE_DESIGNATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_PROCEDURE_DESIGNATION)]
        public long? ProcedureDesignationID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_PROCEDURE_DESIGNATION);
                return attribute.ValueNullableLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_PROCEDURE_DESIGNATION);
                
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

        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null reads back as an empty string, so this getter does not return
                // null in practice despite CanBeNull.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                
                // Both null and "" are written as an empty string, never as a database null;
                // together with the getter, null, "" and a null column all read back as "".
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

        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Same rule as NameNumber: a database null reads back as "".
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                
                // As with NameNumber, null or "" is stored as "", not as a database null.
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

        #endregion

        #region Relations

        [ChildRelation("WW_CALCULATION", "FID_PROCEDURE", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<Calculation> Calculations
        {
            get
            {
                // Built once and cached; later reads return the same collection rather than
                // querying again.
                if (collectionCalculations == null)
                {
                    // In memory mode nothing is queried and an empty collection on the same
                    // connection is used.
                    if (IsMemoryMode)
                    {
                        collectionCalculations = new FeatureItemCollection<Calculation>(Connection);
                    }
                    else
                    {
                        // Loads WW_CALCULATION rows whose FID_PROCEDURE equals this feature's FID,
                        // the same link the ChildRelation attribute declares.
                        collectionCalculations = Get<Calculation, FeatureItemCollection<Calculation>>(Connection, "WW_CALCULATION", "FID_PROCEDURE", FID);
                    }
                }

                return collectionCalculations;
            }
        }

        [ParentRelation("WW_HYDRAULIC_COLLECTION", "FID", "FID_HYDRAULIC_COLLECTION")]
        [CanBeNull]
        public HydraulicData HydraulicCollection
        {
            get
            {
                // Not cached: each read fetches the parent by the stored FID, and a null FID
                // returns null without any lookup.
                return !HydraulicCollectionFID.HasValue ? null : Get<HydraulicData>(Connection, "WW_HYDRAULIC_COLLECTION", HydraulicCollectionFID.Value);
            }
        }

        [ChildRelation("WW_TARGET_VALUES", "FID_PROCEDURE", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<TargetValues> TargetValuess
        {
            get
            {
                // Same once-only build as Calculations, here over WW_TARGET_VALUES rows linked by
                // FID_PROCEDURE.
                if (collectionTargetValuess == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionTargetValuess = new FeatureItemCollection<TargetValues>(Connection);
                    }
                    else
                    {
                        collectionTargetValuess = Get<TargetValues, FeatureItemCollection<TargetValues>>(Connection, "WW_TARGET_VALUES", "FID_PROCEDURE", FID);
                    }
                }

                return collectionTargetValuess;
            }
        }

        #endregion

        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // string.Equals compares ordinally and case-sensitively, so a class named
            // "ww_procedure" would not match.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name);
        }

        /// <summary>
        /// Validates if feature is valid for this feature item
        /// </summary>
        /// <param name="feature">Feature to check</param>
        /// <returns>True if feature is valid for this feature item, otherwise false</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature yields false and a debug log entry instead of an exception.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // The same exact name test as IsValidFeatureClass, applied to the feature's own class.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name);
        }
    }
}
