/*
 * Wraps one feature of the WW_CALCULATION class as a typed object, so callers read and write its
 * columns through properties instead of raw attribute lookups. Each scalar property fetches its
 * attribute by name on every access: numbers and dates map database null to a C# null, while text
 * maps null to an empty string in both directions. Three parent properties resolve stored FID
 * values into related features, and eight child properties load the related computation records on
 * first read and keep them in per-instance fields. A static check and an override both accept a
 * feature only when its class name matches WW_CALCULATION exactly.
 */
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using log4net;
using Autodesk.Map.IM.Data.DataValidation;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	/// <summary>
	/// Binds this wrapper to the feature class named by FEATURE_CLASS_NAME; the validation methods
	/// at the end compare against the same constant, so changing it changes the binding and both
	/// checks together.
	/// </summary>
	[FeatureItem(FEATURE_CLASS_NAME)]
    public class Calculation : FeatureItem
    {
        /// <summary>
        /// Shared by all instances and used only by IsValidFeature to write debug messages; none of
        /// the property accessors log.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Calculation));
        /// <summary>
        /// Compared with StringComparison.Ordinal in both validation methods, so a class named
        /// "ww_calculation" in lower case is rejected.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_CALCULATION";
        /// <summary>
        /// Column names passed to Feature.Attributes.Get by the matching property, spelled exactly
        /// as the column is named. The FeatureAttribute and AttributeValidationRule tags on each
        /// property repeat the same text as literals, so renaming a constant here leaves those tags
        /// unchanged.
        /// </summary>
        public const string ATTRIBUTE_AINFALL_HEAD_OF_WATER_FREQU = "AINFALL_HEAD_OF_WATER_FREQU";
        public const string ATTRIBUTE_CALCULATION_MODEL = "CALCULATION_MODEL";
        public const string ATTRIBUTE_DATE_CALCULATION = "DATE_CALCULATION";
        public const string ATTRIBUTE_FID_DISCHARGER_COLLECTIVE = "FID_DISCHARGER_COLLECTIVE";
        public const string ATTRIBUTE_FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";
        public const string ATTRIBUTE_FID_PROCEDURE = "FID_PROCEDURE";
        public const string ATTRIBUTE_ID_CALCULATION_PROCEDURE = "ID_CALCULATION_PROCEDURE";
        public const string ATTRIBUTE_ID_CALCULATION_PROCEDURE_GEN = "ID_CALCULATION_PROCEDURE_GEN";
        public const string ATTRIBUTE_ID_FREQUENCY_TYPE = "ID_FREQUENCY_TYPE";
        public const string ATTRIBUTE_ID_RESULTS_TYPE = "ID_RESULTS_TYPE";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NAME_RESPONSIBLE = "NAME_RESPONSIBLE";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_SIMULATION_DAYS = "SIMULATION_DAYS";
        public const string ATTRIBUTE_SIMULATION_HOURS = "SIMULATION_HOURS";
        public const string ATTRIBUTE_SIMULATION_MINUTES = "SIMULATION_MINUTES";
        public const string ATTRIBUTE_SIMULATION_YEARS = "SIMULATION_YEARS";

        /// <summary>
        /// Cache for DischargeComputations: null means the children have not been loaded yet, and
        /// the property fills it on first read and returns the same instance afterwards.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<DischargeComputation> collectionDischargeComputations;
        /// <summary>
        /// Cache for FreeOutfallComputations; it is also reached through the obsolete
        /// FOutfallComputations property, which forwards to the same getter.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<FreeOutfallComputation> collectionFreeOutfallComputations;
        /// <summary>
        /// Cache for ManholeComputations, null until the first read of that property.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ManholeComputation> collectionManholeComputations;
        /// <summary>
        /// Cache for OutfallComputations, null until the first read of that property.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<OutfallComputation> collectionOutfallComputations;
        /// <summary>
        /// Cache for PumpComputations, null until the first read of that property.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<PumpComputation> collectionPumpComputations;
        /// <summary>
        /// Cache for SectionComputations, null until the first read of that property.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<SectionComputation> collectionSectionComputations;
        /// <summary>
        /// Cache for StorSiteComputations, null until the first read of that property.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;
        /// <summary>
        /// Cache for ValveComputations, null until the first read of that property.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<ValveComputation> collectionValveComputations;

        /// <summary>
        /// Hands the feature to the base class and sets nothing else, so all eight child caches
        /// start as null and no child query runs at construction time.
        /// </summary>
        public Calculation([NotNull] Feature feature) : base(feature)
        {
        }
        
        #region Attributes
        /// <summary>
        /// Gets or sets the head of water frequence of the rainfall used for the calculation.
        /// </summary>
        [FeatureAttribute("AINFALL_HEAD_OF_WATER_FREQU")]
        [AttributeValidationRule("WW_CALCULATION", "AINFALL_HEAD_OF_WATER_FREQU")]
        public double? AinfallHeadOfWaterFrequ
        {
            // The attribute is looked up on each read rather than kept in a field, so the value
            // always reflects the feature's current attribute; ValueNullableDouble yields null for
            // an unset column.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_AINFALL_HEAD_OF_WATER_FREQU);
                return attribute.ValueNullableDouble;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_AINFALL_HEAD_OF_WATER_FREQU);
                // The nullable is unwrapped so the attribute receives a plain double: setting 2.5
                // stores 2.5, while setting null takes the else branch and clears the column.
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
        /// Gets or sets the model of the calculation.
        /// </summary>
        [FeatureAttribute("CALCULATION_MODEL")]
        [AttributeValidationRule("WW_CALCULATION", "CALCULATION_MODEL")]
        [CanBeNull] 
        public string CalculationModel
        {
            // A database null comes back as an empty string rather than null, so callers can use
            // the result without a null check.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CALCULATION_MODEL);
                return attribute.IsDBNull
                           ? string.Empty
                           : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_CALCULATION_MODEL);
                // Null and the empty string are both stored as an empty string, so this setter
                // never writes null; callers should treat an empty model as unset.
                if (string.IsNullOrEmpty(value))
                {
                    attribute.Value = string.Empty;
                }
                else
                {
                    attribute.Value = value;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the date of the calculation.
        /// </summary>
        [FeatureAttribute("DATE_CALCULATION")]
        [AttributeValidationRule("WW_CALCULATION", "DATE_CALCULATION")]
        public DateTime? DateCalculation
        {
            // Returns null when no date is stored; any time-of-day part stored in the column is
            // returned along with the date.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CALCULATION);
                return attribute.ValueNullableDateTime;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CALCULATION);
                // A supplied DateTime is written as-is; a null value clears the column.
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
        /// Gets or sets the Collective feature identification.
        /// </summary>
        [FeatureAttribute("FID_DISCHARGER_COLLECTIVE")]
        [AttributeValidationRule("WW_CALCULATION", "FID_DISCHARGER_COLLECTIVE")]
        public long? DischargerCollectiveFID
        {
            // Holds the key that the DischargerCollective property uses for its lookup; while this
            // is null, that property returns null without querying.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DISCHARGER_COLLECTIVE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DISCHARGER_COLLECTIVE);
                // Setting a value here changes what DischargerCollective returns on its next read,
                // because that property reads this key each time.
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
        /// Gets or sets the Hydraulic Collection feature inditification.
        /// </summary>
        [FeatureAttribute("FID_HYDRAULIC_COLLECTION")]
        [AttributeValidationRule("WW_CALCULATION", "FID_HYDRAULIC_COLLECTION")]
        public long? HydraulicCollectionFID
        {
            // Holds the key behind the HydraulicCollection property; null means no related record
            // is looked up.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
                // Writing a new value redirects the HydraulicCollection property on its next read;
                // null clears the link.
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
        /// Gets or sets the Procedure feature identification.
        /// </summary>
        [FeatureAttribute("FID_PROCEDURE")]
        [AttributeValidationRule("WW_CALCULATION", "FID_PROCEDURE")]
        public long? ProcedureFID
        {
            // Holds the key behind the Procedure property; null makes that property return null.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_PROCEDURE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_PROCEDURE);
                // Writing a new value redirects the Procedure property on its next read; null
                // clears the link.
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
        /// Gets or sets the calculation procedure id.
        /// </summary>
        [FeatureAttribute("ID_CALCULATION_PROCEDURE")]
        [AttributeValidationRule("WW_CALCULATION", "ID_CALCULATION_PROCEDURE")]
        public long? CalculationProcedureID
        {
            // Read as a nullable long; this class does not resolve it to another feature, unlike
            // the FID properties above.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CALCULATION_PROCEDURE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CALCULATION_PROCEDURE);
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
        /// Gets or sets the Calculation Procedure Gen value.
        /// </summary>
        [FeatureAttribute("ID_CALCULATION_PROCEDURE_GEN")]
        [AttributeValidationRule("WW_CALCULATION", "ID_CALCULATION_PROCEDURE_GEN")]
        public long? CalculationProcedureGenID
        {
            // Same nullable-long mapping as CalculationProcedureID, kept in its own column.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CALCULATION_PROCEDURE_GEN);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_CALCULATION_PROCEDURE_GEN);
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
        /// Gets or sets the frequency type of the rainfall used for the calculation
        /// </summary>
        [FeatureAttribute("ID_FREQUENCY_TYPE")]
        [AttributeValidationRule("WW_CALCULATION", "ID_FREQUENCY_TYPE")]
        public long? FrequencyTypeID
        {
            // A nullable long with no lookup here; null means the frequency type is unset.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_FREQUENCY_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_FREQUENCY_TYPE);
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
        /// Gets or sets the results type id.
        /// </summary>
        [FeatureAttribute("ID_RESULTS_TYPE")]
        [AttributeValidationRule("WW_CALCULATION", "ID_RESULTS_TYPE")]
        public long? ResultsTypeID
        {
            // A nullable long with no lookup here; null means the results type is unset.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_RESULTS_TYPE);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_RESULTS_TYPE);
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
        /// Gets or sets the number chosen of the calculation name.
        /// </summary>
        [FeatureAttribute("NAME_NUMBER")]
        [AttributeValidationRule("WW_CALCULATION", "NAME_NUMBER")]
        [CanBeNull] 
        public string NameNumber
        {
            get
            {
                // Kept as text rather than a number, so values such as leading zeros survive; a
                // database null reads as an empty string.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                return attribute.IsDBNull
                           ? string.Empty
                           : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // As with the other text properties, null is turned into an empty string before it
                // is stored.
                if (string.IsNullOrEmpty(value))
                {
                    attribute.Value = string.Empty;
                }
                else
                {
                    attribute.Value = value;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the person responsible for the calculation.
        /// </summary>
        [FeatureAttribute("NAME_RESPONSIBLE")]
        [AttributeValidationRule("WW_CALCULATION", "NAME_RESPONSIBLE")]
        [CanBeNull] 
        public string NameResponsible
        {
            get
            {
                // A database null reads as an empty string, never as null, from this getter.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_RESPONSIBLE);
                return attribute.IsDBNull
                           ? string.Empty
                           : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_RESPONSIBLE);
                // Null and empty input both store an empty string.
                if (string.IsNullOrEmpty(value))
                {
                    attribute.Value = string.Empty;
                }
                else
                {
                    attribute.Value = value;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the narrative of the calculation.
        /// </summary>
        [FeatureAttribute("NARRATIVE")]
        [AttributeValidationRule("WW_CALCULATION", "NARRATIVE")]
        [CanBeNull] 
        public string Narrative
        {
            get
            {
                // A database null reads as an empty string, so the narrative can be appended to or
                // displayed directly.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                return attribute.IsDBNull
                           ? string.Empty
                           : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Clearing the narrative with null stores an empty string rather than a database
                // null.
                if (string.IsNullOrEmpty(value))
                {
                    attribute.Value = string.Empty;
                }
                else
                {
                    attribute.Value = value;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the number of days for the simulation.
        /// </summary>
        [FeatureAttribute("SIMULATION_DAYS")]
        [AttributeValidationRule("WW_CALCULATION", "SIMULATION_DAYS")]
        public long? SimulationDays
        {
            // The simulation length is split across four separate columns (years, days, hours,
            // minutes), and this class never combines or normalises them.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SIMULATION_DAYS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SIMULATION_DAYS);
                // Stored exactly as given: 36 days stays 36 days and is not carried into years,
                // and negative values are not rejected here.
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
        /// Gets or sets the number of hours for the simulation.
        /// </summary>
        [FeatureAttribute("SIMULATION_HOURS")]
        [AttributeValidationRule("WW_CALCULATION", "SIMULATION_HOURS")]
        public long? SimulationHours
        {
            // Hours are independent of the other three simulation columns; 30 hours stays 30 and
            // does not move one day into SimulationDays.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SIMULATION_HOURS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SIMULATION_HOURS);
                // A null value clears only the hours column and leaves the days, minutes and years
                // columns as they are.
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
        /// Gets or sets the number of minutes for the simulationn.
        /// </summary>
        [FeatureAttribute("SIMULATION_MINUTES")]
        [AttributeValidationRule("WW_CALCULATION", "SIMULATION_MINUTES")]
        public long? SimulationMinutes
        {
            // Minutes are kept as a raw count: 90 minutes stays 90 and is not converted into 1
            // hour 30 minutes.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SIMULATION_MINUTES);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SIMULATION_MINUTES);
                // The value is written unchanged; any range check is left to the attached
                // validation rule rather than this setter.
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
        /// Gets or sets the number of years for the simulation.
        /// </summary>
        [FeatureAttribute("SIMULATION_YEARS")]
        [AttributeValidationRule("WW_CALCULATION", "SIMULATION_YEARS")]
        public long? SimulationYears
        {
            // Years is the largest simulation component; like the others, it is null when unset.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SIMULATION_YEARS);
                return attribute.ValueNullableLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SIMULATION_YEARS);
                // A null value clears only the years column.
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
        #endregion
        #region ParentFeatures
        /// <summary>
        /// Gets the DischargerCollective via FID_DISCHARGER_COLLECTIVE
        /// </summary>
        [CanBeNull] 
        [ParentRelation("WW_DISCHARGER_COLLECTIVE", "FID", "FID_DISCHARGER_COLLECTIVE")]
        public DischargerCollective DischargerCollective
        {
            get
            {
                // With no stored key, the property returns null at once and does not touch the
                // connection.
                if(!DischargerCollectiveFID.HasValue)
                {
                    return null;
                }
                // Resolves the key against the WW_DISCHARGER_COLLECTIVE table on each read; no
                // field caches the result, so every access calls Get again and sees changes made
                // to DischargerCollectiveFID.
                return Get<DischargerCollective>(Connection, "WW_DISCHARGER_COLLECTIVE", DischargerCollectiveFID.Value);
            }
        }
        
        /// <summary>
        /// Gets the HydraulicCollection via FID_HYDRAULIC_COLLECTION
        /// </summary>
        [CanBeNull] 
        [ParentRelation("WW_HYDRAULIC_COLLECTION", "FID", "FID_HYDRAULIC_COLLECTION")]
        public HydraulicData HydraulicCollection
        {
            get
            {
                // Returns null without a query when HydraulicCollectionFID is unset.
                if(!HydraulicCollectionFID.HasValue)
                {
                    return null;
                }
                // The record comes from the WW_HYDRAULIC_COLLECTION table but is typed as
                // HydraulicData; it is fetched again on every read.
                return Get<HydraulicData>(Connection, "WW_HYDRAULIC_COLLECTION", HydraulicCollectionFID.Value);
            }
        }
        
        /// <summary>
        /// Gets the Procedure via FID_PROCEDURE
        /// </summary>
        [CanBeNull] 
        [ParentRelation("WW_PROCEDURE", "FID", "FID_PROCEDURE")]
        public Procedure Procedure
        {
            get
            {
                // Returns null without a query when ProcedureFID is unset.
                if(!ProcedureFID.HasValue)
                {
                    return null;
                }
                // Fetched from WW_PROCEDURE on every read with the current ProcedureFID, with no
                // caching here.
                return Get<Procedure>(Connection, "WW_PROCEDURE", ProcedureFID.Value);
            }
        }

        #endregion
        #region ChildFeatures
        /// <summary>
        /// Gets the DischargeComputations at Calculation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISCHARGE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<DischargeComputation> DischargeComputations
        {
            get
            {
                // Loads only once per instance: after the first read, the cached collection is
                // returned even if the underlying records change.
                if (collectionDischargeComputations == null)
                {
                    // In memory mode no query is made, and the collection starts empty but is
                    // bound to the same connection. Whichever branch runs on the first read is
                    // kept, so a later change of mode does not reload it.
                    if(IsMemoryMode)
                    {
                        collectionDischargeComputations = new FeatureItemCollection<DischargeComputation>(Connection);
                    } else {
                        // Selects the WW_DISCHARGE_COMPUTATION records whose FID_CALCULATION
                        // column equals this calculation's FID.
                        collectionDischargeComputations = Get<DischargeComputation, FeatureItemCollection<DischargeComputation>>(Connection, "WW_DISCHARGE_COMPUTATION", "FID_CALCULATION", FID);
                    }
                }
                // The same instance is returned on every read, so items added to it by a caller
                // are seen by later callers of this property.
                return collectionDischargeComputations;
            }
        }

        /// <summary>
        /// Gets the FreeOutfallComputations at Calculation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_F_OUTFALL_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<FreeOutfallComputation> FreeOutfallComputations
        {
            get
            {
                // Loaded lazily on first read and reused afterwards.
                if (collectionFreeOutfallComputations == null)
                {
                    // In memory mode the collection starts empty instead of being queried.
                    if(IsMemoryMode)
                    {
                        collectionFreeOutfallComputations = new FeatureItemCollection<FreeOutfallComputation>(Connection);
                    } else {
                        // Filters the WW_F_OUTFALL_COMPUTATION table on FID_CALCULATION equal to
                        // this FID.
                        collectionFreeOutfallComputations = Get<FreeOutfallComputation, FeatureItemCollection<FreeOutfallComputation>>(Connection, "WW_F_OUTFALL_COMPUTATION", "FID_CALCULATION", FID);
                    }
                }
                return collectionFreeOutfallComputations;
            }
        }

        /// <summary>
        /// Obsolete. Use FreeOutfallComputations
        /// </summary>
        [NotNull, Obsolete("Use FreeOutfallComputations instead.", true)]
        public FeatureItemCollection<FreeOutfallComputation> FOutfallComputations
        {
            // The true flag on Obsolete makes any use a compile error; the getter forwards to
            // FreeOutfallComputations and so shares its cached collection.
            get { return FreeOutfallComputations; }
        }

        /// <summary>
        /// Gets the ManholeComputations at Calculation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MANHOLE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ManholeComputation> ManholeComputations
        {
            get
            {
                // Loaded once, then served from the cache field on later reads.
                if (collectionManholeComputations == null)
                {
                    if(IsMemoryMode)
                    {
                        collectionManholeComputations = new FeatureItemCollection<ManholeComputation>(Connection);
                    } else {
                        // Children are the WW_MANHOLE_COMPUTATION rows whose FID_CALCULATION
                        // matches this FID.
                        collectionManholeComputations = Get<ManholeComputation, FeatureItemCollection<ManholeComputation>>(Connection, "WW_MANHOLE_COMPUTATION", "FID_CALCULATION", FID);
                    }
                }
                return collectionManholeComputations;
            }
        }

        /// <summary>
        /// Gets the OutfallComputations at Calculation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OUTFALL_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<OutfallComputation> OutfallComputations
        {
            get
            {
                // Loaded once, then served from the cache field on later reads.
                if (collectionOutfallComputations == null)
                {
                    if(IsMemoryMode)
                    {
                        collectionOutfallComputations = new FeatureItemCollection<OutfallComputation>(Connection);
                    } else {
                        // Children are the WW_OUTFALL_COMPUTATION rows whose FID_CALCULATION
                        // matches this FID.
                        collectionOutfallComputations = Get<OutfallComputation, FeatureItemCollection<OutfallComputation>>(Connection, "WW_OUTFALL_COMPUTATION", "FID_CALCULATION", FID);
                    }
                }
                return collectionOutfallComputations;
            }
        }

        /// <summary>
        /// Gets the PumpComputations at Calculation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_PUMP_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<PumpComputation> PumpComputations
        {
            get
            {
                // Loaded once, then served from the cache field on later reads.
                if (collectionPumpComputations == null)
                {
                    if(IsMemoryMode)
                    {
                        collectionPumpComputations = new FeatureItemCollection<PumpComputation>(Connection);
                    } else {
                        // Children are the WW_PUMP_COMPUTATION rows whose FID_CALCULATION matches
                        // this FID.
                        collectionPumpComputations = Get<PumpComputation, FeatureItemCollection<PumpComputation>>(Connection, "WW_PUMP_COMPUTATION", "FID_CALCULATION", FID);
                    }
                }
                return collectionPumpComputations;
            }
        }

        /// <summary>
        /// Gets the SectionComputations at Calculation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SECTION_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SectionComputation> SectionComputations
        {
            get
            {
                // Loaded once, then served from the cache field on later reads.
                if (collectionSectionComputations == null)
                {
                    if(IsMemoryMode)
                    {
                        collectionSectionComputations = new FeatureItemCollection<SectionComputation>(Connection);
                    } else {
                        // Children are the WW_SECTION_COMPUTATION rows whose FID_CALCULATION
                        // matches this FID.
                        collectionSectionComputations = Get<SectionComputation, FeatureItemCollection<SectionComputation>>(Connection, "WW_SECTION_COMPUTATION", "FID_CALCULATION", FID);
                    }
                }
                return collectionSectionComputations;
            }
        }

        /// <summary>
        /// Gets the StorSiteComputations at Calculation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<StorSiteComputation> StorSiteComputations
        {
            get
            {
                // Loaded once, then served from the cache field on later reads.
                if (collectionStorSiteComputations == null)
                {
                    if(IsMemoryMode)
                    {
                        collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
                    } else {
                        // Children are the WW_STOR_SITE_COMPUTATION rows whose FID_CALCULATION
                        // matches this FID.
                        collectionStorSiteComputations = Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_CALCULATION", FID);
                    }
                }
                return collectionStorSiteComputations;
            }
        }

        /// <summary>
        /// Gets the ValveComputations at Calculation.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_VALVE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ValveComputation> ValveComputations
        {
            get
            {
                // Loaded once, then served from the cache field on later reads.
                if (collectionValveComputations == null)
                {
                    // As with the other child lists, memory mode gives an empty collection with no
                    // database query.
                    if(IsMemoryMode)
                    {
                        collectionValveComputations = new FeatureItemCollection<ValveComputation>(Connection);
                    } else {
                        // Children are the WW_VALVE_COMPUTATION rows whose FID_CALCULATION matches
                        // this FID.
                        collectionValveComputations = Get<ValveComputation, FeatureItemCollection<ValveComputation>>(Connection, "WW_VALVE_COMPUTATION", "FID_CALCULATION", FID);
                    }
                }
                return collectionValveComputations;
            }
        }

        #endregion
        #region NM methods
        /// <summary>
        /// The instance-side check used by the base class: it accepts a feature class only if its
        /// name equals WW_CALCULATION character for character, so "WW_Calculation" fails.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Validates if a Feature is valid for this FeatureItem
        /// </summary>
        /// <param name="feature">Feature to validate</param>
        /// <returns>True if valid, false if not</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is rejected with a debug message rather than an exception.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }
            // Logs the feature's FID and its feature class before the comparison, at debug level
            // only.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Uses the same ordinal, case-sensitive name test as IsValidFeatureClass. Because this
            // method is static, callers can check a raw Feature before wrapping it in a
            // Calculation.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
        #endregion
    }
}
