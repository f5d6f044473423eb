using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// TargetValues
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class TargetValues : FeatureItem
    {
        public TargetValues([NotNull]Feature feature) : base(feature)
        {

        }

        #region Private Static Readonly

        /// <summary>
        /// One logger is shared by all instances; it is used only by the static validity check.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(TargetValues));

        #endregion Private Static Readonly

        #region Public Const

        /// <summary>
        /// Feature class name for the WW_TARGET_VALUES table.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_TARGET_VALUES";

        /// <summary>
        /// Attribute name for field FID_PROCEDURE in WW_TARGET_VALUES
        /// </summary>
        public const string ATTRIBUTE_FID_PROCEDURE = "FID_PROCEDURE";

        /// <summary>
        /// Attribute name for field ID_HYD_OBJECT_TYPE in WW_TARGET_VALUES
        /// </summary>
        public const string ATTRIBUTE_ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";

        /// <summary>
        /// Attribute name for field ID_TARGET_TYPE in WW_TARGET_VALUES
        /// </summary>
        public const string ATTRIBUTE_ID_TARGET_TYPE = "ID_TARGET_TYPE";

        /// <summary>
        /// Attribute name for field ID_TARGET_UNIT in WW_TARGET_VALUES
        /// </summary>
        public const string ATTRIBUTE_ID_TARGET_UNIT = "ID_TARGET_UNIT";

        /// <summary>
        /// Attribute name for field NAME_NUMBER in WW_TARGET_VALUES
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// Attribute name for field VALUE in WW_TARGET_VALUES
        /// </summary>
        public const string ATTRIBUTE_VALUE = "VALUE";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets the value of the attribute (FID_PROCEDURE) in WW_TARGET_VALUES
        /// </summary>
        /// <value>
        /// Value of FID_PROCEDURE
        /// </value>
        [FeatureAttribute(ATTRIBUTE_FID_PROCEDURE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_PROCEDURE)]
        public long? ProcedureFID
        {
            get
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_FID_PROCEDURE);
                return rowAttribute.ValueNullableLong;
            }
            set
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_FID_PROCEDURE);
                // A null value is written as a database NULL, so the getter then returns null
                // again.
                if (value.HasValue)
                {
                    rowAttribute.Value = value.Value;
                }
                else
                {
                    rowAttribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets and sets the value of the attribute (ID_HYD_OBJECT_TYPE) in WW_TARGET_VALUES
        /// </summary>
        /// <value>
        /// Value of ID_HYD_OBJECT_TYPE
        /// </value>
        [FeatureAttribute(ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYD_OBJECT_TYPE)]
        public long? HydObjectTypeID
        {
            get
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                return rowAttribute.ValueNullableLong;
            }
            set
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYD_OBJECT_TYPE);
                // A null value clears the column to NULL; any other value is stored as a long.
                if (value.HasValue)
                {
                    rowAttribute.Value = value.Value;
                }
                else
                {
                    rowAttribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets and sets the value of the attribute (ID_TARGET_TYPE) in WW_TARGET_VALUES
        /// </summary>
        /// <value>
        /// Value of ID_TARGET_TYPE
        /// </value>
        [FeatureAttribute(ATTRIBUTE_ID_TARGET_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_TARGET_TYPE)]
        public long? TargetTypeID
        {
            get
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_ID_TARGET_TYPE);
                return rowAttribute.ValueNullableLong;
            }
            set
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_ID_TARGET_TYPE);
                // A null value clears the column to NULL; any other value is stored as a long.
                if (value.HasValue)
                {
                    rowAttribute.Value = value.Value;
                }
                else
                {
                    rowAttribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets and sets the value of the attribute (ID_TARGET_UNIT) in WW_TARGET_VALUES
        /// </summary>
        /// <value>
        /// Value of ID_TARGET_UNIT
        /// </value>
        [FeatureAttribute(ATTRIBUTE_ID_TARGET_UNIT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_TARGET_UNIT)]
        public long? TargetUnitID
        {
            get
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_ID_TARGET_UNIT);
                return rowAttribute.ValueNullableLong;
            }
            set
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_ID_TARGET_UNIT);
                // A null value clears the column to NULL; any other value is stored as a long.
                if (value.HasValue)
                {
                    rowAttribute.Value = value.Value;
                }
                else
                {
                    rowAttribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets and sets the value of the attribute (NAME_NUMBER) in WW_TARGET_VALUES
        /// </summary>
        /// <value>
        /// Value of NAME_NUMBER
        /// </value>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER), CanBeNull]
        public string NameNumber
        {
            get
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A NULL column reads back as an empty string, never null, so callers cannot tell
                // a NULL from a stored empty name by this getter alone.
                return rowAttribute.IsDBNull ? string.Empty : rowAttribute.ValueString;
            }
            set
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and empty input are both written as an empty string rather than NULL, so
                // setting null and reading back gives an empty string, not null.
                if (!string.IsNullOrEmpty(value))
                {
                    rowAttribute.Value = value;
                }
                else
                {
                    rowAttribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets and sets the value of the attribute (VALUE) in WW_TARGET_VALUES
        /// </summary>
        /// <value>
        /// Value of VALUE
        /// </value>
        [FeatureAttribute(ATTRIBUTE_VALUE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_VALUE)]
        public double? Value
        {
            get
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_VALUE);
                return rowAttribute.ValueNullableDouble;
            }
            set
            {
                var rowAttribute = Feature.Attributes.Get(ATTRIBUTE_VALUE);
                // A null value clears the column to NULL, so the getter returns null, not zero.
                if (value.HasValue)
                {
                    rowAttribute.Value = value.Value;
                }
                else
                {
                    rowAttribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets the collection of child of type DischargeComputation
        /// </summary>
        /// <value>
        /// Collection of child of type DischargeComputation
        /// </value>
        [ChildRelation(DischargeComputation.FEATURE_CLASS_NAME, Constants.ATTRIBUTE_FID, Constants.ATTRIBUTE_FID, RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<DischargeComputation> DischargeComputations
        {
            get
            {
                // Each child collection is built once and then reused until the field is cleared;
                // the ClearFeatureCacheField fields below are the cache that must be reset for a
                // fresh read.
                if (collectionDischargeComputations == null)
                {
                    // In memory mode the collection starts empty and is not loaded from the table,
                    // so children added here exist only in memory until stored elsewhere.
                    if (this.IsMemoryMode)
                    {
                        collectionDischargeComputations = new FeatureItemCollection<DischargeComputation>(Connection);
                    }
                    else
                    {
                        // Children are looked up by their FID_TARGET_VALUES column equal to this
                        // record's FID; a record without a valid FID yields no matching children.
                        collectionDischargeComputations = Get<DischargeComputation, FeatureItemCollection<DischargeComputation>>(Connection, DischargeComputation.FEATURE_CLASS_NAME,
                            DischargeComputation.ATTRIBUTE_FID_TARGET_VALUES, FID);

                    }
                }
                return collectionDischargeComputations;
            }
        }

        /// <summary>
        /// Gets the collection of child of type FreeOutfallComputation
        /// </summary>
        /// <value>
        /// Collection of child of type FreeOutfallComputation
        /// </value>
        [ChildRelation(FreeOutfallComputation.FEATURE_CLASS_NAME, Constants.ATTRIBUTE_FID, Constants.ATTRIBUTE_FID, RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<FreeOutfallComputation> FreeOutfallComputations
        {
            get
            {
                if (collectionFreeOutfallComputations == null)
                {
                    if (this.IsMemoryMode)
                    {
                        collectionFreeOutfallComputations = new FeatureItemCollection<FreeOutfallComputation>(Connection);
                    }
                    else
                    {
                        collectionFreeOutfallComputations = Get<FreeOutfallComputation, FeatureItemCollection<FreeOutfallComputation>>(Connection, FreeOutfallComputation.FEATURE_CLASS_NAME,
                            FreeOutfallComputation.ATTRIBUTE_FID_TARGET_VALUES, FID);

                    }
                }
                return collectionFreeOutfallComputations;
            }
        }

        /// <summary>
        /// Gets the collection of child of type ManholeComputation
        /// </summary>
        /// <value>
        /// Collection of child of type ManholeComputation
        /// </value>
        [ChildRelation(ManholeComputation.FEATURE_CLASS_NAME, Constants.ATTRIBUTE_FID, Constants.ATTRIBUTE_FID, RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<ManholeComputation> ManholeComputations
        {
            get
            {
                if (collectionManholeComputations == null)
                {
                    if (this.IsMemoryMode)
                    {
                        collectionManholeComputations = new FeatureItemCollection<ManholeComputation>(Connection);
                    }
                    else
                    {
                        collectionManholeComputations = Get<ManholeComputation, FeatureItemCollection<ManholeComputation>>(Connection, ManholeComputation.FEATURE_CLASS_NAME,
                            ManholeComputation.ATTRIBUTE_FID_TARGET_VALUES, FID);

                    }
                }
                return collectionManholeComputations;
            }
        }

        /// <summary>
        /// Gets the collection of child of type OutfallComputation
        /// </summary>
        /// <value>
        /// Collection of child of type OutfallComputation
        /// </value>
        [ChildRelation(OutfallComputation.FEATURE_CLASS_NAME, Constants.ATTRIBUTE_FID, Constants.ATTRIBUTE_FID, RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<OutfallComputation> OutfallComputations
        {
            get
            {
                if (collectionOutfallComputations == null)
                {
                    if (this.IsMemoryMode)
                    {
                        collectionOutfallComputations = new FeatureItemCollection<OutfallComputation>(Connection);
                    }
                    else
                    {
                        collectionOutfallComputations = Get<OutfallComputation, FeatureItemCollection<OutfallComputation>>(Connection, OutfallComputation.FEATURE_CLASS_NAME,
                            OutfallComputation.ATTRIBUTE_FID_TARGET_VALUES, FID);

                    }
                }
                return collectionOutfallComputations;
            }
        }

        /// <summary>
        /// Gets the collection of child of type PumpComputation
        /// </summary>
        /// <value>
        /// Collection of child of type PumpComputation
        /// </value>
        [ChildRelation(PumpComputation.FEATURE_CLASS_NAME, Constants.ATTRIBUTE_FID, Constants.ATTRIBUTE_FID, RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<PumpComputation> PumpComputations
        {
            get
            {
                if (collectionPumpComputations == null)
                {
                    if (this.IsMemoryMode)
                    {
                        collectionPumpComputations = new FeatureItemCollection<PumpComputation>(Connection);
                    }
                    else
                    {
                        collectionPumpComputations = Get<PumpComputation, FeatureItemCollection<PumpComputation>>(Connection, PumpComputation.FEATURE_CLASS_NAME,
                            PumpComputation.ATTRIBUTE_FID_TARGET_VALUES, FID);

                    }
                }
                return collectionPumpComputations;
            }
        }

        /// <summary>
        /// Gets the collection of child of type SectionComputation
        /// </summary>
        /// <value>
        /// Collection of child of type SectionComputation
        /// </value>
        [ChildRelation(SectionComputation.FEATURE_CLASS_NAME, Constants.ATTRIBUTE_FID, Constants.ATTRIBUTE_FID, RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<SectionComputation> SectionComputations
        {
            get
            {
                if (collectionSectionComputations == null)
                {
                    if (this.IsMemoryMode)
                    {
                        collectionSectionComputations = new FeatureItemCollection<SectionComputation>(Connection);
                    }
                    else
                    {
                        collectionSectionComputations = Get<SectionComputation, FeatureItemCollection<SectionComputation>>(Connection, SectionComputation.FEATURE_CLASS_NAME,
                            SectionComputation.ATTRIBUTE_FID_TARGET_VALUES, FID);

                    }
                }
                return collectionSectionComputations;
            }
        }

        /// <summary>
        /// Gets the collection of child of type StorSiteComputation
        /// </summary>
        /// <value>
        /// Collection of child of type StorSiteComputation
        /// </value>
        [ChildRelation(StorSiteComputation.FEATURE_CLASS_NAME, Constants.ATTRIBUTE_FID, Constants.ATTRIBUTE_FID, RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<StorSiteComputation> StorSiteComputations
        {
            get
            {
                if (collectionStorSiteComputations == null)
                {
                    if (this.IsMemoryMode)
                    {
                        collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
                    }
                    else
                    {
                        collectionStorSiteComputations = Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, StorSiteComputation.FEATURE_CLASS_NAME,
                            StorSiteComputation.ATTRIBUTE_FID_TARGET_VALUES, FID);

                    }
                }
                return collectionStorSiteComputations;
            }
        }

        /// <summary>
        /// Gets the parent of type Procedure.
        /// </summary>
        /// <value>
        /// Parent of type Procedure
        /// </value>
        [ParentRelation(Procedure.FEATURE_CLASS_NAME, Constants.ATTRIBUTE_FID, ATTRIBUTE_FID_PROCEDURE)]
        [CanBeNull]
        public Procedure Procedure
        {
            get
            {
                // With no procedure FID stored the parent is null rather than a lookup with a
                // missing key.
                if (!ProcedureFID.HasValue)
                {
                    return null;
                }

                // The parent is fetched again on every read and not cached, unlike the child
                // collections.
                return Get<Procedure>(Connection, Procedure.FEATURE_CLASS_NAME, ProcedureFID.Value);
            }
        }

        /// <summary>
        /// Gets the collection of child of type ValveComputation
        /// </summary>
        /// <value>
        /// Collection of child of type ValveComputation
        /// </value>
        [ChildRelation(ValveComputation.FEATURE_CLASS_NAME, Constants.ATTRIBUTE_FID, Constants.ATTRIBUTE_FID, RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<ValveComputation> ValveComputations
        {
            get
            {
                if (collectionValveComputations == null)
                {
                    if (this.IsMemoryMode)
                    {
                        collectionValveComputations = new FeatureItemCollection<ValveComputation>(Connection);
                    }
                    else
                    {
                        collectionValveComputations = Get<ValveComputation, FeatureItemCollection<ValveComputation>>(Connection, ValveComputation.FEATURE_CLASS_NAME,
                            ValveComputation.ATTRIBUTE_FID_TARGET_VALUES, FID);

                    }
                }
                return collectionValveComputations;
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Validate the Feature Class of the given featureClass
        /// </summary>
        /// <param name="featureClass"></param>
        /// <returns></returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass) =>
            string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);

        /// <summary>
        /// Checks, wether the feature is a valid feature for this feature item class
        /// </summary>
        /// <param name="feature">A feature containing WW target value data</param>
        /// <returns>true - when the given feature is valid ; false - otherwise</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature gives false rather than an exception, so this check can run before
            // any other use of the argument.
            if (feature is null)
            {
                logger.Debug("argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // The table name must match exactly and with case, as ordinal comparison is used;
            // "ww_target_values" would be rejected.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);

        }

        /// <summary>
        /// Marked so a cache reset sets it back to null and the next read of DischargeComputations
        /// loads it again.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<DischargeComputation> collectionDischargeComputations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<FreeOutfallComputation> collectionFreeOutfallComputations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<ManholeComputation> collectionManholeComputations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<OutfallComputation> collectionOutfallComputations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<PumpComputation> collectionPumpComputations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<SectionComputation> collectionSectionComputations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<ValveComputation> collectionValveComputations;
        #endregion
    }
}
