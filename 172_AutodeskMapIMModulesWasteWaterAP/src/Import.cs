/*
 * Wraps a feature of class WW_IMPORT as a typed object: each attribute property reads or writes
 * one column of the underlying feature through private helpers that convert between database nulls
 * and .NET values. Related rows are exposed as child collections from six tables matched on
 * FID_IMPORT, plus one parent Location. Each collection is loaded on its first read and then kept
 * in a field, so later reads return the same object. In memory mode a new empty collection is made
 * instead of querying. StepsCompleted is an enum view over the numeric StepsCompletedValue column.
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
    /// The attribute binds the class to FEATURE_CLASS_NAME, and IsValidFeature and
    /// IsValidFeatureClass compare against the same constant, so changing it changes all three
    /// together.
    /// </summary>
    [FeatureItemAttribute(FEATURE_CLASS_NAME)]
    public class Import : MetadataFeature
    {
        /// <summary>
        /// Each attribute constant is passed to both property attributes and to the get or set
        /// helper, so its text must match the column name exactly.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_IMPORT";
        public const string ATTRIBUTE_ADMINISTRATIVEOFFICE = "ADMINISTRATIVEOFFICE";
        public const string ATTRIBUTE_AREAOFRESPONSIBILITY = "AREAOFRESPONSIBILITY";
        public const string ATTRIBUTE_BUILDINGIMPLEMENTATIONOFFICE = "BUILDINGIMPLEMENTATIONOFFICE";
        public const string ATTRIBUTE_COMMENTS = "COMMENTS";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
        public const string ATTRIBUTE_FILENAME = "FILENAME";
        public const string ATTRIBUTE_FILEREFERENCENO = "FILEREFERENCENO";
        public const string ATTRIBUTE_ID_DATA_STATUS = "ID_DATA_STATUS";
        public const string ATTRIBUTE_ID_RESPONSIBILITY_TYPE = "ID_RESPONSIBILITY_TYPE";
        public const string ATTRIBUTE_ID_WW_ELIM_REQUIREMENTS = "ID_WW_ELIM_REQUIREMENTS";
        public const string ATTRIBUTE_NAME = "NAME";
        public const string ATTRIBUTE_NUMBEROFBUILDINGIMPLEMENTATION = "NUMBEROFBUILDINGIMPLEMENTATION";
        public const string ATTRIBUTE_OUTLET_DISCHARGEPERMIT = "OUTLET_DISCHARGEPERMIT";
        public const string ATTRIBUTE_PROPERTY_NAME = "PROPERTY_NAME";
        public const string ATTRIBUTE_PROPERTY_NUMBER = "PROPERTY_NUMBER";
        public const string ATTRIBUTE_PROPERTYMANAGEMENTOFFICE = "PROPERTYMANAGEMENTOFFICE";
        public const string ATTRIBUTE_SITESUPERVISIONOFFICE = "SITESUPERVISIONOFFICE";
        public const string ATTRIBUTE_STEPS_COMPLETED = "STEPS_COMPLETED";
        public const string ATTRIBUTE_VERSION = "VERSION";
        public const string ATTRIBUTE_WATERAUTHORITIES = "WATERAUTHORITIES";

        /// <summary>
        /// Used only by IsValidFeature for debug output.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Import));

        /// <summary>
        /// Cache for HydraulicCollections: null means not loaded yet, and the getter fills it on
        /// first access.
        /// </summary>
        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<HydraulicData> collectionHydraulicCollections;

        /// <summary>
        /// Cache for ImportMedias; it is the only cache field that ClearCachedImportMedias resets.
        /// </summary>
        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<ImportMedia> collectionImportMedias;

        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<InspectionData> collectionInspectionCollections;

        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<MasterData> collectionMasterdataCollections;

        [ClearFeatureCacheFieldAttribute]
        private FeatureItemCollection<OperationData> collectionOperatingCollections;

        /// <summary>
        /// Hands the feature to the base class; no null or class check is done here.
        /// </summary>
        public Import([NotNull] Feature feature)
            : base(feature)
        {
        }

        /// <summary>
        /// Typed view over StepsCompletedValue: a null column reads as ImportSteps.None, and any
        /// stored number is cast straight to the enum, even one that matches no named member.
        /// </summary>
        public ImportSteps StepsCompleted
        {
            get
            {
                var stepsValue = this.StepsCompletedValue;
                if (!stepsValue.HasValue)
                {
                    // A column that was never written reads as None rather than failing.
                    return ImportSteps.None;
                }

                return (ImportSteps)stepsValue.Value;
            }

            set
            {
                // Always stores the enum's numeric value, so assigning None writes a number, never
                // a database null.
                this.StepsCompletedValue = (long)value;
            }
        }

        /// <summary>
        /// Drops the cached media list so the next ImportMedias read queries again, or makes a new
        /// empty list in memory mode. Items added to the dropped collection are no longer reachable
        /// through the property afterwards.
        /// </summary>
        public void ClearCachedImportMedias()
        {
            this.collectionImportMedias = null;
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_ADMINISTRATIVEOFFICE)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_ADMINISTRATIVEOFFICE)]
        public string AdministrativeOffice
        {
            // Reads through GetStringValue, so a database null comes back as an empty string.
            get { return this.GetStringValue(ATTRIBUTE_ADMINISTRATIVEOFFICE); }
            // SetStringValue turns null into an empty string, so this column cannot be cleared to
            // a database null through the property.
            set { this.SetStringValue(ATTRIBUTE_ADMINISTRATIVEOFFICE, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_AREAOFRESPONSIBILITY)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_AREAOFRESPONSIBILITY)]
        public override string AreaOfResponsibility
        {
            get { return this.GetStringValue(ATTRIBUTE_AREAOFRESPONSIBILITY); }
            set { this.SetStringValue(ATTRIBUTE_AREAOFRESPONSIBILITY, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_BUILDINGIMPLEMENTATIONOFFICE)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_BUILDINGIMPLEMENTATIONOFFICE)]
        public override string BuildingImplementationOffice
        {
            get { return this.GetStringValue(ATTRIBUTE_BUILDINGIMPLEMENTATIONOFFICE); }
            set { this.SetStringValue(ATTRIBUTE_BUILDINGIMPLEMENTATIONOFFICE, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_COMMENTS)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_COMMENTS)]
        public override string Comments
        {
            get { return this.GetStringValue(ATTRIBUTE_COMMENTS); }
            set { this.SetStringValue(ATTRIBUTE_COMMENTS, value); }
        }

        [FeatureAttributeAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public override DateTime? DateCreation
        {
            // Unlike the string properties, a database null is returned as null here.
            get { return this.GetDateTimeValue(ATTRIBUTE_DATE_CREATION); }
            set { this.SetDateTimeValue(ATTRIBUTE_DATE_CREATION, value); }
        }

        /// <summary>
        /// Foreign key read by the Location property; null makes Location return null.
        /// </summary>
        [FeatureAttributeAttribute(ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
            // Returns null when the column is a database null.
            get { return this.GetLongValue(ATTRIBUTE_FID_LOCATION); }
            set { this.SetLongValue(ATTRIBUTE_FID_LOCATION, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_FILENAME)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_FILENAME)]
        public override string FileName
        {
            get { return this.GetStringValue(ATTRIBUTE_FILENAME); }
            set { this.SetStringValue(ATTRIBUTE_FILENAME, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_FILEREFERENCENO)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_FILEREFERENCENO)]
        public override string FileReferenceNo
        {
            get { return this.GetStringValue(ATTRIBUTE_FILEREFERENCENO); }
            set { this.SetStringValue(ATTRIBUTE_FILEREFERENCENO, value); }
        }

        [FeatureAttributeAttribute(ATTRIBUTE_ID_DATA_STATUS)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DATA_STATUS)]
        public long? DataStatusID
        {
            get { return this.GetLongValue(ATTRIBUTE_ID_DATA_STATUS); }
            set { this.SetLongValue(ATTRIBUTE_ID_DATA_STATUS, value); }
        }

        [FeatureAttributeAttribute(ATTRIBUTE_ID_RESPONSIBILITY_TYPE)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_ID_RESPONSIBILITY_TYPE)]
        public override long? ResponsibilityTypeID
        {
            get { return this.GetLongValue(ATTRIBUTE_ID_RESPONSIBILITY_TYPE); }
            set { this.SetLongValue(ATTRIBUTE_ID_RESPONSIBILITY_TYPE, value); }
        }

        [FeatureAttributeAttribute(ATTRIBUTE_ID_WW_ELIM_REQUIREMENTS)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_ID_WW_ELIM_REQUIREMENTS)]
        public long? WwElimRequirementsID
        {
            get { return this.GetLongValue(ATTRIBUTE_ID_WW_ELIM_REQUIREMENTS); }
            set { this.SetLongValue(ATTRIBUTE_ID_WW_ELIM_REQUIREMENTS, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_NAME)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_NAME)]
        public override string Name
        {
            get { return this.GetStringValue(ATTRIBUTE_NAME); }
            set { this.SetStringValue(ATTRIBUTE_NAME, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_NUMBEROFBUILDINGIMPLEMENTATION)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_NUMBEROFBUILDINGIMPLEMENTATION)]
        public override string NumberOfBuildingImplementation
        {
            get { return this.GetStringValue(ATTRIBUTE_NUMBEROFBUILDINGIMPLEMENTATION); }
            set { this.SetStringValue(ATTRIBUTE_NUMBEROFBUILDINGIMPLEMENTATION, value); }
        }

        /// <summary>
        /// A date value; SetDateTimeValue writes null when the value is null.
        /// </summary>
        [FeatureAttributeAttribute(ATTRIBUTE_OUTLET_DISCHARGEPERMIT)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_OUTLET_DISCHARGEPERMIT)]
        public DateTime? OutletDischargePermit
        {
            get { return this.GetDateTimeValue(ATTRIBUTE_OUTLET_DISCHARGEPERMIT); }
            set { this.SetDateTimeValue(ATTRIBUTE_OUTLET_DISCHARGEPERMIT, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_PROPERTY_NAME)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_PROPERTY_NAME)]
        public override string PropertyName
        {
            get { return this.GetStringValue(ATTRIBUTE_PROPERTY_NAME); }
            set { this.SetStringValue(ATTRIBUTE_PROPERTY_NAME, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_PROPERTY_NUMBER)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_PROPERTY_NUMBER)]
        public override string PropertyNumber
        {
            get { return this.GetStringValue(ATTRIBUTE_PROPERTY_NUMBER); }
            set { this.SetStringValue(ATTRIBUTE_PROPERTY_NUMBER, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_PROPERTYMANAGEMENTOFFICE)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_PROPERTYMANAGEMENTOFFICE)]
        public override string PropertyManagementOffice
        {
            get { return this.GetStringValue(ATTRIBUTE_PROPERTYMANAGEMENTOFFICE); }
            set { this.SetStringValue(ATTRIBUTE_PROPERTYMANAGEMENTOFFICE, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_SITESUPERVISIONOFFICE)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_SITESUPERVISIONOFFICE)]
        public override string SiteSupervisionOffice
        {
            get { return this.GetStringValue(ATTRIBUTE_SITESUPERVISIONOFFICE); }
            set { this.SetStringValue(ATTRIBUTE_SITESUPERVISIONOFFICE, value); }
        }

        /// <summary>
        /// Raw storage behind StepsCompleted; writing here directly skips the enum, so any long can
        /// be stored.
        /// </summary>
        [FeatureAttributeAttribute(ATTRIBUTE_STEPS_COMPLETED)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_STEPS_COMPLETED)]
        public long? StepsCompletedValue
        {
            get { return this.GetLongValue(ATTRIBUTE_STEPS_COMPLETED); }
            set { this.SetLongValue(ATTRIBUTE_STEPS_COMPLETED, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_VERSION)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_VERSION)]
        public override string Version
        {
            get { return this.GetStringValue(ATTRIBUTE_VERSION); }
            set { this.SetStringValue(ATTRIBUTE_VERSION, value); }
        }

        [CanBeNull]
        [FeatureAttributeAttribute(ATTRIBUTE_WATERAUTHORITIES)]
        [AttributeValidationRuleAttribute(FEATURE_CLASS_NAME, ATTRIBUTE_WATERAUTHORITIES)]
        public string WaterAuthorities
        {
            get { return this.GetStringValue(ATTRIBUTE_WATERAUTHORITIES); }
            set { this.SetStringValue(ATTRIBUTE_WATERAUTHORITIES, value); }
        }

        /// <summary>
        /// Hydraulic rows whose FID_IMPORT equals this feature's FID, loaded once and then cached.
        /// </summary>
        [NotNull]
        [ChildRelationAttribute("WW_HYDRAULIC_COLLECTION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydraulicData> HydraulicCollections
        {
            get
            {
                // After the first load the same collection object is returned, so rows added later
                // in the database are not seen until the field is reset.
                if (this.collectionHydraulicCollections == null)
                {
                    // In memory mode no query is run; the collection starts empty on the current
                    // connection.
                    if (this.IsMemoryMode)
                    {
                        this.collectionHydraulicCollections = new FeatureItemCollection<HydraulicData>(this.Connection);
                    }
                    else
                    {
                        // Queries WW_HYDRAULIC_COLLECTION filtered on FID_IMPORT equal to this
                        // FID.
                        this.collectionHydraulicCollections = FeatureItem.Get<HydraulicData, FeatureItemCollection<HydraulicData>>(this.Connection, "WW_HYDRAULIC_COLLECTION", "FID_IMPORT", this.FID);
                    }
                }

                return this.collectionHydraulicCollections;
            }
        }

        [CanBeNull]
        [ParentRelationAttribute("WW_LOCATION", "FID", ATTRIBUTE_FID_LOCATION)]
        public Location Location
        {
            get
            {
                // Without a location key no lookup is made.
                if (!this.LocationFID.HasValue)
                {
                    return null;
                }

                // Not cached: every read of Location calls Get again with the current LocationFID.
                return FeatureItem.Get<Location>(this.Connection, "WW_LOCATION", this.LocationFID.Value);
            }
        }

        [NotNull]
        [ChildRelationAttribute("WW_IMPORT_MEDIA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportMedia> ImportMedias
        {
            get
            {
                // Same lazy pattern as HydraulicCollections; ClearCachedImportMedias sets this
                // field back to null to force a reload.
                if (this.collectionImportMedias == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionImportMedias = new FeatureItemCollection<ImportMedia>(this.Connection);
                    }
                    else
                    {
                        // Queries WW_IMPORT_MEDIA rows whose FID_IMPORT equals this FID.
                        this.collectionImportMedias = FeatureItem.Get<ImportMedia, FeatureItemCollection<ImportMedia>>(this.Connection, "WW_IMPORT_MEDIA", "FID_IMPORT", this.FID);
                    }
                }

                return this.collectionImportMedias;
            }
        }

        [NotNull]
        [ChildRelationAttribute("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            get
            {
                if (this.collectionImportedFeatures == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(this.Connection);
                    }
                    else
                    {
                        // Queries WW_IMPORTED_FEATURE rows whose FID_IMPORT equals this FID; the
                        // result stays cached for this object.
                        this.collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(this.Connection, "WW_IMPORTED_FEATURE", "FID_IMPORT", this.FID);
                    }
                }

                return this.collectionImportedFeatures;
            }
        }

        [NotNull]
        [ChildRelationAttribute("WW_INSPECTION_COLLECTION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<InspectionData> InspectionCollections
        {
            get
            {
                if (this.collectionInspectionCollections == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionInspectionCollections = new FeatureItemCollection<InspectionData>(this.Connection);
                    }
                    else
                    {
                        // Queries WW_INSPECTION_COLLECTION rows whose FID_IMPORT equals this FID.
                        this.collectionInspectionCollections = FeatureItem.Get<InspectionData, FeatureItemCollection<InspectionData>>(this.Connection, "WW_INSPECTION_COLLECTION", "FID_IMPORT", this.FID);
                    }
                }

                return this.collectionInspectionCollections;
            }
        }

        [NotNull]
        [ChildRelationAttribute("WW_MASTERDATA_COLLECTION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<MasterData> MasterdataCollections
        {
            get
            {
                if (this.collectionMasterdataCollections == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionMasterdataCollections = new FeatureItemCollection<MasterData>(this.Connection);
                    }
                    else
                    {
                        // Queries WW_MASTERDATA_COLLECTION rows whose FID_IMPORT equals this FID.
                        this.collectionMasterdataCollections = FeatureItem.Get<MasterData, FeatureItemCollection<MasterData>>(this.Connection, "WW_MASTERDATA_COLLECTION", "FID_IMPORT", this.FID);
                    }
                }

                return this.collectionMasterdataCollections;
            }
        }

        [NotNull]
        [ChildRelationAttribute("WW_OPERATING_COLLECTION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<OperationData> OperatingCollections
        {
            get
            {
                if (this.collectionOperatingCollections == null)
                {
                    if (this.IsMemoryMode)
                    {
                        this.collectionOperatingCollections = new FeatureItemCollection<OperationData>(this.Connection);
                    }
                    else
                    {
                        // Queries WW_OPERATING_COLLECTION rows whose FID_IMPORT equals this FID.
                        this.collectionOperatingCollections = FeatureItem.Get<OperationData, FeatureItemCollection<OperationData>>(this.Connection, "WW_OPERATING_COLLECTION", "FID_IMPORT", this.FID);
                    }
                }

                return this.collectionOperatingCollections;
            }
        }

        /// <summary>
        /// Static check that a feature belongs to WW_IMPORT before it is wrapped: null yields
        /// false, otherwise the class name must match exactly, so "ww_import" fails because the
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logs the FID and class before comparing, so rejected features still show up in the
            // debug log.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Same ordinal name rule as IsValidFeature, but applied to a class rather than a feature
        /// and without a null check.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Database nulls become an empty string; other values come from ValueString.
        /// </summary>
        private string GetStringValue(string attributeName)
        {
            var attribute = this.Feature.Attributes.Get(attributeName);
            if (attribute.IsDBNull)
            {
                return string.Empty;
            }

            return attribute.ValueString;
        }

        private void SetStringValue(string attributeName, string value)
        {
            var attribute = this.Feature.Attributes.Get(attributeName);
            // Null and empty input are both stored as an empty string, so reading back after
            // assigning null gives "" rather than null.
            attribute.Value = string.IsNullOrEmpty(value) ? string.Empty : value;
        }

        /// <summary>
        /// Nullable conversion is left to ValueNullableLong, so a database null reads as null.
        /// </summary>
        private long? GetLongValue(string attributeName)
        {
            return this.Feature.Attributes.Get(attributeName).ValueNullableLong;
        }

        /// <summary>
        /// Writes the number when present and null otherwise, so the column can be cleared, unlike
        /// the string columns.
        /// </summary>
        private void SetLongValue(string attributeName, long? value)
        {
            var attribute = this.Feature.Attributes.Get(attributeName);
            if (value.HasValue)
            {
                attribute.Value = value.Value;
            }
            else
            {
                attribute.Value = null;
            }
        }

        private DateTime? GetDateTimeValue(string attributeName)
        {
            return this.Feature.Attributes.Get(attributeName).ValueNullableDateTime;
        }

        /// <summary>
        /// Same pattern as SetLongValue: a null argument stores null, otherwise the date itself.
        /// </summary>
        private void SetDateTimeValue(string attributeName, DateTime? value)
        {
            var attribute = this.Feature.Attributes.Get(attributeName);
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
}
