/*
 * Wraps one feature of the WW_LOCATION feature class. Its database columns are exposed as typed
 * properties, and its related wastewater features as child collections loaded on demand. Each
 * scalar property reads or writes a named attribute of the wrapped Feature on every access, so no
 * column value is held in this object. Each collection property runs its child-table query once,
 * on first read, and keeps the result in a private field. In memory mode no query runs; an empty
 * collection bound to the same Connection is created instead. The FEATURE_CLASS_NAME constant
 * links the class mapping, the validation rules and the two checks that accept a feature only when
 * its class name matches exactly.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using log4net;
using System;
using Feature = Autodesk.Map.IM.Data.Feature;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Binds this type to WW_LOCATION through FEATURE_CLASS_NAME. Every attribute and child-table
    /// name used below is a fixed string literal, so renaming a column or table in the data model
    /// means changing the matching constant or literal here as well.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class Location : FeatureItem
    {
        #region Properties
        /// <summary>
        /// Child accumulation basins. The backing field stays null until the first read and then
        /// holds one collection instance for the life of this object. Rows added to WW_ACC_BASIN in
        /// the database afterwards are not seen through this property unless the field goes back to
        /// null.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ACC_BASIN", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<AccumulationBasin> AccBasins { get { 
				// A null field is the only sign that loading has not happened. An empty collection
				// returned by the loader counts as loaded and is not fetched again on later reads.
				if (collectionAccBasins == null) {
					// IsMemoryMode is checked only on this first read. Whichever kind of
					// collection is created here stays cached, even if the mode changes later.
					if (IsMemoryMode) {
						// In memory mode nothing is fetched. The caller gets an empty collection
						// tied to Connection and fills it itself.
						collectionAccBasins = new FeatureItemCollection<AccumulationBasin>(Connection);;
					} else {
						// Passes the child table name, the key column FID_LOCATION and this
						// location's FID to UtilityFeatureItem.Get. For a location with FID 42,
						// the request is for WW_ACC_BASIN rows whose FID_LOCATION holds 42.
						collectionAccBasins = UtilityFeatureItem.Get<AccumulationBasin, FeatureItemCollection<AccumulationBasin>>(Connection, "WW_ACC_BASIN", "FID_LOCATION", FID);
					}
				}
				// Returns whatever the first read stored in the field, so repeated reads hand back
				// the same collection object and any changes made to it.
				return collectionAccBasins; } }
        /// <summary>
        /// Child basins from WW_BASIN, keyed by FID_LOCATION and loaded through
        /// UtilityFeatureItem.Get. They follow the same first-read-then-cache steps as AccBasins.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_BASIN", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Basin> Basins { get { 
				if (collectionBasins == null) {
					if (IsMemoryMode) {
						collectionBasins = new FeatureItemCollection<Basin>(Connection);;
					} else {
						collectionBasins = UtilityFeatureItem.Get<Basin, FeatureItemCollection<Basin>>(Connection, "WW_BASIN", "FID_LOCATION", FID);
					}
				}
				return collectionBasins; } }
        /// <summary>
        /// Child coalescence separators from WW_COALESCENCE_SEP. In memory mode this starts as an
        /// empty collection; otherwise it is loaded once by FID_LOCATION.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COALESCENCE_SEP", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<CoalescenceSep> CoalescenceSeps { get { 
				if (collectionCoalescenceSeps == null) {
					if (IsMemoryMode) {
						collectionCoalescenceSeps = new FeatureItemCollection<CoalescenceSep>(Connection);;
					} else {
						collectionCoalescenceSeps = UtilityFeatureItem.Get<CoalescenceSep, FeatureItemCollection<CoalescenceSep>>(Connection, "WW_COALESCENCE_SEP", "FID_LOCATION", FID);
					}
				}
				return collectionCoalescenceSeps; } }
        /// <summary>
        /// Child discharges from WW_DISCHARGE. The loaded collection is kept in
        /// collectionDischarges and is not refreshed by later reads.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISCHARGE", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Discharge> Discharges { get { 
				if (collectionDischarges == null) {
					if (IsMemoryMode) {
						collectionDischarges = new FeatureItemCollection<Discharge>(Connection);;
					} else {
						collectionDischarges = UtilityFeatureItem.Get<Discharge, FeatureItemCollection<Discharge>>(Connection, "WW_DISCHARGE", "FID_LOCATION", FID);
					}
				}
				return collectionDischarges; } }
        /// <summary>
        /// Child disposal tanks from WW_DISPOSAL_TANK, fetched by FID_LOCATION on first access.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISPOSAL_TANK", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<DisposalTank> DisposalTanks { get { 
				if (collectionDisposalTanks == null) {
					if (IsMemoryMode) {
						collectionDisposalTanks = new FeatureItemCollection<DisposalTank>(Connection);;
					} else {
						collectionDisposalTanks = UtilityFeatureItem.Get<DisposalTank, FeatureItemCollection<DisposalTank>>(Connection, "WW_DISPOSAL_TANK", "FID_LOCATION", FID);
					}
				}
				return collectionDisposalTanks; } }
        /// <summary>
        /// Child emulsion splits from WW_EMULSION_SPLIT, with the same lazy loading and memory-mode
        /// fallback as the properties above.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_EMULSION_SPLIT", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<EmulsionSplit> EmulsionSplits { get { 
				if (collectionEmulsionSplits == null) {
					if (IsMemoryMode) {
						collectionEmulsionSplits = new FeatureItemCollection<EmulsionSplit>(Connection);;
					} else {
						collectionEmulsionSplits = UtilityFeatureItem.Get<EmulsionSplit, FeatureItemCollection<EmulsionSplit>>(Connection, "WW_EMULSION_SPLIT", "FID_LOCATION", FID);
					}
				}
				return collectionEmulsionSplits; } }
        /// <summary>
        /// Child fittings from WW_FITTING, matched on FID_LOCATION against this feature's FID.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FITTING", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Fitting> Fittings { get { 
				if (collectionFittings == null) {
					if (IsMemoryMode) {
						collectionFittings = new FeatureItemCollection<Fitting>(Connection);;
					} else {
						collectionFittings = UtilityFeatureItem.Get<Fitting, FeatureItemCollection<Fitting>>(Connection, "WW_FITTING", "FID_LOCATION", FID);
					}
				}
				return collectionFittings; } }
        /// <summary>
        /// Child French drains from WW_FRENCH_DRAINS. The property and field keep the doubled
        /// plural, FrenchDrainss, so any code that refers to them must use that spelling.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FRENCH_DRAINS", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<FrenchDrains> FrenchDrainss { get { 
				if (collectionFrenchDrainss == null) {
					if (IsMemoryMode) {
						collectionFrenchDrainss = new FeatureItemCollection<FrenchDrains>(Connection);;
					} else {
						collectionFrenchDrainss = UtilityFeatureItem.Get<FrenchDrains, FeatureItemCollection<FrenchDrains>>(Connection, "WW_FRENCH_DRAINS", "FID_LOCATION", FID);
					}
				}
				return collectionFrenchDrainss; } }
        /// <summary>
        /// Child grease traps from WW_GREASE_TRAP, loaded once through UtilityFeatureItem.Get and
        /// then cached.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GREASE_TRAP", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<GreaseTrap> GreaseTraps { get { 
				if (collectionGreaseTraps == null) {
					if (IsMemoryMode) {
						collectionGreaseTraps = new FeatureItemCollection<GreaseTrap>(Connection);;
					} else {
						collectionGreaseTraps = UtilityFeatureItem.Get<GreaseTrap, FeatureItemCollection<GreaseTrap>>(Connection, "WW_GREASE_TRAP", "FID_LOCATION", FID);
					}
				}
				return collectionGreaseTraps; } }
        /// <summary>
        /// Child grit chambers from WW_GRIT_CHAMBER, keyed by FID_LOCATION.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GRIT_CHAMBER", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<GritChamber> GritChambers { get { 
				if (collectionGritChambers == null) {
					if (IsMemoryMode) {
						collectionGritChambers = new FeatureItemCollection<GritChamber>(Connection);;
					} else {
						collectionGritChambers = UtilityFeatureItem.Get<GritChamber, FeatureItemCollection<GritChamber>>(Connection, "WW_GRIT_CHAMBER", "FID_LOCATION", FID);
					}
				}
				return collectionGritChambers; } }
        /// <summary>
        /// Child house connectors from WW_HOUSE_CONNECTOR, with the same cache-on-first-read
        /// behaviour.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HOUSE_CONNECTOR", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<HouseConnector> HouseConnectors { get { 
				if (collectionHouseConnectors == null) {
					if (IsMemoryMode) {
						collectionHouseConnectors = new FeatureItemCollection<HouseConnector>(Connection);;
					} else {
						collectionHouseConnectors = UtilityFeatureItem.Get<HouseConnector, FeatureItemCollection<HouseConnector>>(Connection, "WW_HOUSE_CONNECTOR", "FID_LOCATION", FID);
					}
				}
				return collectionHouseConnectors; } }
        /// <summary>
        /// Imports are loaded through FeatureItem.Get rather than UtilityFeatureItem.Get, unlike
        /// most collections here. The arguments keep the same shape: table WW_IMPORT, column
        /// FID_LOCATION and this FID.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORT", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Import> Imports { get { 
				if (collectionImports == null) {
					if (IsMemoryMode) {
						collectionImports = new FeatureItemCollection<Import>(Connection);;
					} else {
						// The loader differs, but the result type is still
						// FeatureItemCollection<Import>, so callers see no difference from the
						// other collection properties.
						collectionImports = FeatureItem.Get<Import, FeatureItemCollection<Import>>(Connection, "WW_IMPORT", "FID_LOCATION", FID);
					}
				}
				return collectionImports; } }
        /// <summary>
        /// Inspections also go through FeatureItem.Get, reading WW_INSPECTION rows whose
        /// FID_LOCATION equals this FID.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_INSPECTION", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Inspection> Inspections { get { 
				if (collectionInspections == null) {
					if (IsMemoryMode) {
						collectionInspections = new FeatureItemCollection<Inspection>(Connection);;
					} else {
						collectionInspections = FeatureItem.Get<Inspection, FeatureItemCollection<Inspection>>(Connection, "WW_INSPECTION", "FID_LOCATION", FID);
					}
				}
				return collectionInspections; } }
        /// <summary>
        /// Child manholes from WW_MANHOLE, loaded through UtilityFeatureItem.Get on first read.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MANHOLE", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Manhole> Manholes { get { 
				if (collectionManholes == null) {
					if (IsMemoryMode) {
						collectionManholes = new FeatureItemCollection<Manhole>(Connection);;
					} else {
						collectionManholes = UtilityFeatureItem.Get<Manhole, FeatureItemCollection<Manhole>>(Connection, "WW_MANHOLE", "FID_LOCATION", FID);
					}
				}
				return collectionManholes; } }
        /// <summary>
        /// Markers are the third collection here fetched with FeatureItem.Get instead of
        /// UtilityFeatureItem.Get, from WW_MARKER by FID_LOCATION.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Marker> Markers { get { 
				if (collectionMarkers == null) {
					if (IsMemoryMode) {
						collectionMarkers = new FeatureItemCollection<Marker>(Connection);;
					} else {
						collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_LOCATION", FID);
					}
				}
				return collectionMarkers; } }
        /// <summary>
        /// Child miscellaneous plants from WW_MISC_PLANT, fetched once and then reused.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MISC_PLANT", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<MiscPlant> MiscPlants { get { 
				if (collectionMiscPlants == null) {
					if (IsMemoryMode) {
						collectionMiscPlants = new FeatureItemCollection<MiscPlant>(Connection);;
					} else {
						collectionMiscPlants = UtilityFeatureItem.Get<MiscPlant, FeatureItemCollection<MiscPlant>>(Connection, "WW_MISC_PLANT", "FID_LOCATION", FID);
					}
				}
				return collectionMiscPlants; } }
        /// <summary>
        /// Child neutralizers from WW_NEUTRALIZER, keyed by FID_LOCATION.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_NEUTRALIZER", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Neutralizer> Neutralizers { get { 
				if (collectionNeutralizers == null) {
					if (IsMemoryMode) {
						collectionNeutralizers = new FeatureItemCollection<Neutralizer>(Connection);;
					} else {
						collectionNeutralizers = UtilityFeatureItem.Get<Neutralizer, FeatureItemCollection<Neutralizer>>(Connection, "WW_NEUTRALIZER", "FID_LOCATION", FID);
					}
				}
				return collectionNeutralizers; } }
        /// <summary>
        /// Child oil-water separators from WW_OIL_WATER_SEP, with the same lazy load and
        /// memory-mode fallback.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OIL_WATER_SEP", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<OilWaterSep> OilWaterSeps { get { 
				if (collectionOilWaterSeps == null) {
					if (IsMemoryMode) {
						collectionOilWaterSeps = new FeatureItemCollection<OilWaterSep>(Connection);;
					} else {
						collectionOilWaterSeps = UtilityFeatureItem.Get<OilWaterSep, FeatureItemCollection<OilWaterSep>>(Connection, "WW_OIL_WATER_SEP", "FID_LOCATION", FID);
					}
				}
				return collectionOilWaterSeps; } }
        /// <summary>
        /// Child outfalls from WW_OUTFALL, loaded through UtilityFeatureItem.Get.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OUTFALL", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Outfall> Outfalls { get { 
				if (collectionOutfalls == null) {
					if (IsMemoryMode) {
						collectionOutfalls = new FeatureItemCollection<Outfall>(Connection);;
					} else {
						collectionOutfalls = UtilityFeatureItem.Get<Outfall, FeatureItemCollection<Outfall>>(Connection, "WW_OUTFALL", "FID_LOCATION", FID);
					}
				}
				return collectionOutfalls; } }
        /// <summary>
        /// Child pumps from WW_PUMP. The collection is cached after the first read.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_PUMP", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Pump> Pumps { get { 
				if (collectionPumps == null) {
					if (IsMemoryMode) {
						collectionPumps = new FeatureItemCollection<Pump>(Connection);;
					} else {
						collectionPumps = UtilityFeatureItem.Get<Pump, FeatureItemCollection<Pump>>(Connection, "WW_PUMP", "FID_LOCATION", FID);
					}
				}
				return collectionPumps; } }
        /// <summary>
        /// Child restrictors from WW_RESTRICTOR, matched on FID_LOCATION.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_RESTRICTOR", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Restrictor> Restrictors { get { 
				if (collectionRestrictors == null) {
					if (IsMemoryMode) {
						collectionRestrictors = new FeatureItemCollection<Restrictor>(Connection);;
					} else {
						collectionRestrictors = UtilityFeatureItem.Get<Restrictor, FeatureItemCollection<Restrictor>>(Connection, "WW_RESTRICTOR", "FID_LOCATION", FID);
					}
				}
				return collectionRestrictors; } }
        /// <summary>
        /// Child screens from WW_SCREEN, loaded once per Location instance.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SCREEN", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Screen> Screens { get { 
				if (collectionScreens == null) {
					if (IsMemoryMode) {
						collectionScreens = new FeatureItemCollection<Screen>(Connection);;
					} else {
						collectionScreens = UtilityFeatureItem.Get<Screen, FeatureItemCollection<Screen>>(Connection, "WW_SCREEN", "FID_LOCATION", FID);
					}
				}
				return collectionScreens; } }
        /// <summary>
        /// Sections are the one collection loaded through SoftSplitUtilityLineFeatureItem.Get. The
        /// arguments are still WW_SECTION, FID_LOCATION and this FID.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SECTION", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Section> Sections { get { 
				if (collectionSections == null) {
					if (IsMemoryMode) {
						collectionSections = new FeatureItemCollection<Section>(Connection);;
					} else {
						collectionSections = SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(Connection, "WW_SECTION", "FID_LOCATION", FID);
					}
				}
				return collectionSections; } }
        /// <summary>
        /// Sites come from WW_SITE through FeatureItem.Get and are typed as WWSite, not Site.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<WWSite> Sites { get { 
				if (collectionSites == null) {
					if (IsMemoryMode) {
						collectionSites = new FeatureItemCollection<WWSite>(Connection);;
					} else {
						collectionSites = FeatureItem.Get<WWSite, FeatureItemCollection<WWSite>>(Connection, "WW_SITE", "FID_LOCATION", FID);
					}
				}
				return collectionSites; } }
        /// <summary>
        /// Child starch entries from WW_STARCH. The property name Starchs is spelled as shown.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_STARCH", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Starch> Starchs { get { 
				if (collectionStarchs == null) {
					if (IsMemoryMode) {
						collectionStarchs = new FeatureItemCollection<Starch>(Connection);;
					} else {
						collectionStarchs = UtilityFeatureItem.Get<Starch, FeatureItemCollection<Starch>>(Connection, "WW_STARCH", "FID_LOCATION", FID);
					}
				}
				return collectionStarchs; } }
        /// <summary>
        /// Child strainers from WW_STRAINER, keyed by FID_LOCATION.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_STRAINER", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Strainer> Strainers { get { 
				if (collectionStrainers == null) {
					if (IsMemoryMode) {
						collectionStrainers = new FeatureItemCollection<Strainer>(Connection);;
					} else {
						collectionStrainers = UtilityFeatureItem.Get<Strainer, FeatureItemCollection<Strainer>>(Connection, "WW_STRAINER", "FID_LOCATION", FID);
					}
				}
				return collectionStrainers; } }
        /// <summary>
        /// Child treatment plants from WW_TREATMENT_PLANT, cached after the first load.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_TREATMENT_PLANT", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<TreatmentPlant> TreatmentPlants { get { 
				if (collectionTreatmentPlants == null) {
					if (IsMemoryMode) {
						collectionTreatmentPlants = new FeatureItemCollection<TreatmentPlant>(Connection);;
					} else {
						collectionTreatmentPlants = UtilityFeatureItem.Get<TreatmentPlant, FeatureItemCollection<TreatmentPlant>>(Connection, "WW_TREATMENT_PLANT", "FID_LOCATION", FID);
					}
				}
				return collectionTreatmentPlants; } }
        /// <summary>
        /// Child valves from WW_VALVE, the last of the child collections, with the same first-read
        /// caching as the rest.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_VALVE", "FID", "FID", RelationType.OneToMany)] public FeatureItemCollection<Valve> Valves { get { 
				if (collectionValves == null) {
					if (IsMemoryMode) {
						collectionValves = new FeatureItemCollection<Valve>(Connection);;
					} else {
						collectionValves = UtilityFeatureItem.Get<Valve, FeatureItemCollection<Valve>>(Connection, "WW_VALVE", "FID_LOCATION", FID);
					}
				}
				return collectionValves; } }
        #endregion
        #region Attributes
        /// <summary>
        /// Feature class name used by the FeatureItem attribute on the class, by every
        /// AttributeValidationRule below and by both validity checks at the end. Changing it
        /// changes which features this wrapper accepts.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_LOCATION";
        /// <summary>
        /// Column names in the WW_LOCATION feature class. Each property below passes its constant
        /// to Feature.Attributes.Get on every read and every write.
        /// </summary>
        public const string ATTRIBUTE_CITY = "CITY";
        public const string ATTRIBUTE_DESIGNATION = "DESIGNATION";
        public const string ATTRIBUTE_DISTRICTCODE = "DISTRICTCODE";
        public const string ATTRIBUTE_DISTRICTNAME = "DISTRICTNAME";
        /// <summary>
        /// Backs PositionTypeID. The property name orders the words differently from the column
        /// name.
        /// </summary>
        public const string ATTRIBUTE_ID_POSITION_TYPE = "ID_POSITION_TYPE";
        /// <summary>
        /// Backs IsFloodArea, the only boolean property in this class.
        /// </summary>
        public const string ATTRIBUTE_IS_FLOOD_AREA = "IS_FLOOD_AREA";
        public const string ATTRIBUTE_NAME = "NAME";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_POSTALCODE = "POSTALCODE";
        public const string ATTRIBUTE_PROPERTY_NUMBER = "PROPERTY_NUMBER";
        public const string ATTRIBUTE_STREET = "STREET";
        public const string ATTRIBUTE_STREETCODE = "STREETCODE";
        public const string ATTRIBUTE_STREETNAME = "STREETNAME";
        /// <summary>
        /// Backs UserFlag, which is stored as a string and not as a boolean.
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
        public const string ATTRIBUTE_UTILIZATION = "UTILIZATION";
        /// <summary>
        /// Cache for AccBasins. Null means not yet loaded. Every collection field here carries the
        /// ClearFeatureCacheField attribute, and each is written only by its own property getter.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<AccumulationBasin> collectionAccBasins;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Basin> collectionBasins;
        [ClearFeatureCacheField]
        private FeatureItemCollection<CoalescenceSep> collectionCoalescenceSeps;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Discharge> collectionDischarges;
        [ClearFeatureCacheField]
        private FeatureItemCollection<DisposalTank> collectionDisposalTanks;
        [ClearFeatureCacheField]
        private FeatureItemCollection<EmulsionSplit> collectionEmulsionSplits;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Fitting> collectionFittings;
        [ClearFeatureCacheField]
        private FeatureItemCollection<FrenchDrains> collectionFrenchDrainss;
        [ClearFeatureCacheField]
        private FeatureItemCollection<GreaseTrap> collectionGreaseTraps;
        [ClearFeatureCacheField]
        private FeatureItemCollection<GritChamber> collectionGritChambers;
        [ClearFeatureCacheField]
        private FeatureItemCollection<HouseConnector> collectionHouseConnectors;
        /// <summary>
        /// Cache for Imports, which is filled through FeatureItem.Get rather than the utility
        /// loader.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Import> collectionImports;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Inspection> collectionInspections;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Manhole> collectionManholes;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;
        [ClearFeatureCacheField]
        private FeatureItemCollection<MiscPlant> collectionMiscPlants;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Neutralizer> collectionNeutralizers;
        [ClearFeatureCacheField]
        private FeatureItemCollection<OilWaterSep> collectionOilWaterSeps;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Outfall> collectionOutfalls;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Pump> collectionPumps;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Restrictor> collectionRestrictors;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Screen> collectionScreens;
        /// <summary>
        /// Cache for Sections, which is filled through SoftSplitUtilityLineFeatureItem.Get.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Section> collectionSections;
        /// <summary>
        /// Cache for Sites, typed as WWSite to match its property.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSite> collectionSites;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Starch> collectionStarchs;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Strainer> collectionStrainers;
        [ClearFeatureCacheField]
        private FeatureItemCollection<TreatmentPlant> collectionTreatmentPlants;
        [ClearFeatureCacheField]
        private FeatureItemCollection<Valve> collectionValves;
        /// <summary>
        /// The getter turns a database null into an empty string. The setter writes an empty string
        /// for both null and empty input, so assigning null stores an empty string rather than a
        /// database null. For example, City = null followed by a read gives back an empty string.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_CITY), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CITY)]
        public string City { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_CITY); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_CITY); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        /// <summary>
        /// Same string rules as City. A cleared designation is stored as an empty string, not as a
        /// database null.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_DESIGNATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DESIGNATION)]
        public string Designation { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_DESIGNATION); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_DESIGNATION); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        /// <summary>
        /// Nullable numeric column. Unlike the string properties, assigning null writes null to the
        /// attribute, and the getter returns ValueNullableLong without substitution, so no zero or
        /// empty default is applied here.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DISTRICTCODE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DISTRICTCODE)]
        public long? DistrictCode { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_DISTRICTCODE); return dataAttribute.ValueNullableLong; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_DISTRICTCODE); if (value != null) { dataAttribute.Value = value.Value; } else { dataAttribute.Value = null; } } }
        /// <summary>
        /// String rules as for City: DBNull reads as empty, and null or empty input writes an empty
        /// string.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_DISTRICTNAME), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DISTRICTNAME)]
        public string DistrictName { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_DISTRICTNAME); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_DISTRICTNAME); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        /// <summary>
        /// Holds the ID_POSITION_TYPE value as a long. This property does no lookup or range check;
        /// it only moves the raw value to and from the attribute.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_POSITION_TYPE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_POSITION_TYPE)]
        public long? PositionTypeID { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_ID_POSITION_TYPE); return dataAttribute.ValueNullableLong; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_ID_POSITION_TYPE); if (value != null) { dataAttribute.Value = value.Value; } else { dataAttribute.Value = null; } } }
        /// <summary>
        /// Three-state flag: true, false, or null when unset. Assigning null writes null and does
        /// not fall back to false.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_FLOOD_AREA), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_FLOOD_AREA)]
        public bool? IsFloodArea { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_IS_FLOOD_AREA); return dataAttribute.ValueNullableBool; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_IS_FLOOD_AREA); if (value != null) { dataAttribute.Value = value.Value; } else { dataAttribute.Value = null; } } }
        /// <summary>
        /// The getter never looks at the child collections or other attributes; it reads only the
        /// NAME column of the wrapped feature.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_NAME), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME)]
        public string Name { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_NAME); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_NAME); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        /// <summary>
        /// NAME_NUMBER is a text column, so values with letters or leading zeros are kept as
        /// written.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_NAME_NUMBER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        /// <summary>
        /// Free-text column with the same empty-string handling on read and write as the other
        /// string properties.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_NARRATIVE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        /// <summary>
        /// Postal code is kept as text, so a value such as 01234 keeps its leading zero.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_POSTALCODE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSTALCODE)]
        public string PostalCode { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_POSTALCODE); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_POSTALCODE); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        /// <summary>
        /// Property number is text as well, and is written as an empty string when cleared.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_PROPERTY_NUMBER), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_PROPERTY_NUMBER)]
        public string PropertyNumber { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_PROPERTY_NUMBER); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_PROPERTY_NUMBER); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        /// <summary>
        /// STREET sits next to STREETCODE and STREETNAME. Each of the three properties reads and
        /// writes only its own column, and none is derived from another.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_STREET), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_STREET)]
        public string Street { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_STREET); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_STREET); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        /// <summary>
        /// Numeric street code with the same null-passing behaviour as DistrictCode.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_STREETCODE), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_STREETCODE)]
        public long? StreetCode { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_STREETCODE); return dataAttribute.ValueNullableLong; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_STREETCODE); if (value != null) { dataAttribute.Value = value.Value; } else { dataAttribute.Value = null; } } }
        /// <summary>
        /// Street name with the usual mapping: DBNull becomes empty on read, and null becomes empty
        /// on write.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_STREETNAME), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_STREETNAME)]
        public string StreetName { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_STREETNAME); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_STREETNAME); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        /// <summary>
        /// Text flag column. It is not converted to a boolean, so any string value is kept as
        /// given.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_USER_FLAG), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        /// <summary>
        /// Last attribute property. It follows the same empty-string handling as the other string
        /// columns.
        /// </summary>
        [CanBeNull, FeatureAttribute(ATTRIBUTE_UTILIZATION), AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_UTILIZATION)]
        public string Utilization { get { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_UTILIZATION); if (dataAttribute.IsDBNull) return string.Empty; return dataAttribute.ValueString; } set { Autodesk.Map.IM.Data.Attribute dataAttribute = Feature.Attributes.Get(ATTRIBUTE_UTILIZATION); if (!string.IsNullOrEmpty(value)) { dataAttribute.Value = value; } else { dataAttribute.Value = string.Empty; } } }
        #endregion
        // Top level constructor
        public Location([NotNull] Feature feature): base(feature) { }
        /// <summary>
        /// One static logger shared by all instances. Only IsValidFeature writes to it, and only at
        /// debug level.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Location));
        #region Overrides
        /// <summary>
        /// Accepts a feature class only when its name equals WW_LOCATION under ordinal comparison,
        /// which is case-sensitive and ignores culture. A class named ww_location is therefore
        /// rejected.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // FEATURE_CLASS_NAME comes first in string.Equals, so the comparison itself runs
            // without an instance method on featureClass.Name.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }
        /// <summary>
        /// Static check that can run before a Location is built, for example to filter a set of
        /// features. Null input gives false; otherwise the same exact-name comparison decides.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
                // Logs the rejected null input at debug level and returns false instead of
                // throwing.
                logger.Debug("argument is null");
                return false;
            }
            // Writes the FID and feature class of each checked feature to the debug log before the
            // comparison.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // A feature whose class is named WW_MANHOLE returns false, and one named WW_LOCATION
            // returns true.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
        #endregion
    }
}
