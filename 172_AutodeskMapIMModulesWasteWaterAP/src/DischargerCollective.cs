/*
 * Wraps one WW_DISCHARGER_COLLECTIVE feature: two properties read and write the FID_LOAD and
 * NAME_NUMBER attributes, and Load resolves the parent by that FID on every access. Two child
 * collections are built lazily on first access by querying the Calculation and SingleDischarger
 * classes for rows whose discharger-collective key equals this item's FID. Once built, a
 * collection stays in its field and is returned as is on later reads. In memory mode no query runs
 * and each collection starts empty. The validity checks compare the class name ordinally.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;


namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// API fur die Feature class DischargerCollective
    /// </summary>
    [FeatureItemAttribute(FEATURE_CLASS_NAME)]
    public class DischargerCollective : FeatureItem
    {
        public const string FEATURE_CLASS_NAME = "WW_DISCHARGER_COLLECTIVE";
        public const string ATTRIBUTE_FID_LOAD = "FID_LOAD";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        private static readonly ILog logger = LogManager.GetLogger(typeof(DischargerCollective));

        /// <summary>
        /// Null means the Calculations collection has not been built yet; the getter fills the
        /// field on first access.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Calculation> collectionCalculations;
        /// <summary>
        /// Null means the SingleDischargers collection has not been built yet; the getter fills it
        /// in the same way.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SingleDischarger> collectionSingleDischargers;

        public DischargerCollective([NotNull] Feature feature)
            : base(feature)
        {
        }

        
        /// <summary>
        /// Holt oder setzt den Wert fŸr das Attribut FID_LOAD
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_LOAD)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOAD)]
        public long? LoadFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOAD);
                
                return attribute.ValueNullableLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOAD);
                // A null LoadFID is written as a null attribute, after which the Load property
                // returns null.
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    // Null setzen
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Holt oder setzt den Wert fŸr das Attribut NAME_NUMBER
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null reads as an empty string.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }
                else
                {
                    return attribute.ValueString;
                }
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and "" both store string.Empty.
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
        /// Holt die Collection der verknŸpften Objekte Ÿber die Relation Calculations
        /// </summary>
        [ChildRelation(Calculation.FEATURE_CLASS_NAME, Calculation.ATTRIBUTE_FID,
            nameof(Discharge.FID), RelationType.OneToN)]
        [NotNull]
        public FeatureItemCollection<Calculation> Calculations
        {
            get
            {
                // Only the first access builds the collection, so changes made to child rows
                // afterwards do not appear in the cached collection.
                if (collectionCalculations == null)
                {
                    // Bei Memoryrows gibt es keine eintrŠge
                    if(IsMemoryMode)
                    {
                        collectionCalculations = new FeatureItemCollection<Calculation>(Connection);
                    }
                    else
                    {
                        // Selects Calculation rows by the discharger-collective key; for FID 7,
                        // every Calculation whose FID_DISCHARGER_COLLECTIVE is 7 is included.
                        collectionCalculations = FeatureItem.Get<Calculation, FeatureItemCollection<Calculation>>(Connection, Calculation.FEATURE_CLASS_NAME,
                            Calculation.ATTRIBUTE_FID_DISCHARGER_COLLECTIVE, this.FID);
                    }
                }

                return collectionCalculations;
            }
        }
        [ParentRelation(Load.FEATURE_CLASS_NAME, Load.ATTRIBUTE_FID,
           ATTRIBUTE_FID_LOAD)]
        [CanBeNull]
        public Load Load
        {
            get
            {
                // With no load key, no lookup is made and null is returned.
                if (!this.LoadFID.HasValue)
                {
                    return null;
                }

                return Get<Load>(Connection, Load.FEATURE_CLASS_NAME, this.LoadFID.Value);
            }
        }

        [ChildRelation(WasteWater.API.SingleDischarger.FEATURE_CLASS_NAME, WasteWater.API.SingleDischarger.ATTRIBUTE_FID,
            nameof(Discharge.FID), RelationType.OneToN)]
        [NotNull]
        public FeatureItemCollection<SingleDischarger> SingleDischargers
        {
            get
            {
                // Same lazy pattern as Calculations, with the same memory-mode empty case.
                if (collectionSingleDischargers == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSingleDischargers = new FeatureItemCollection<SingleDischarger>(Connection);
                    }
                    else
                    {
                        // Selects SingleDischarger rows whose discharger-collective key equals
                        // this FID.
                        collectionSingleDischargers = FeatureItem.Get<SingleDischarger, FeatureItemCollection<SingleDischarger>>(Connection, WasteWater.API.SingleDischarger.FEATURE_CLASS_NAME,
                            WasteWater.API.SingleDischarger.ATTRIBUTE_FID_DISCHARGER_COLLECTIVE, this.FID);
                    }
                }

                return collectionSingleDischargers;
            }
        }
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Case-sensitive, exact match against the class name constant.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is logged and rejected rather than dereferenced.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
