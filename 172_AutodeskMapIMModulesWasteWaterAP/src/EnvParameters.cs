/*
 * Wraps one WW_ENV_PARAMETERS feature so that its five ID attributes can be read and written as
 * nullable longs, and its child features of 24 wastewater classes are exposed as collections.
 * Attribute accessors go to Feature.Attributes on every call and cache nothing. Each relation
 * getter builds its collection on first access and keeps it in a private field. In memory mode
 * that collection is a new, empty one bound to the connection. Otherwise it is loaded from the
 * child table by matching FID_ENV_PARAMETERS to this feature's FID. The two validation members
 * both accept only an exact, case-sensitive match on the class name.
 */
using System;
using Autodesk.Map.IM.Data;

using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Class describing the WW_ENV_PARAMETERS feature
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class EnvParameters : FeatureItem
    {
        /// <summary>
        /// The name constant for the native feature class WW_ENV_PARAMETERS
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_ENV_PARAMETERS";

        /// <summary>
        /// The attribute name constant for attribute ID_GROUND_WATER_DIST
        /// </summary>
        public const string ATTRIBUTE_ID_GROUND_WATER_DIST = "ID_GROUND_WATER_DIST";

        /// <summary>
        /// The attribute name constant for attribute ID_SOIL_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_SOIL_TYPE = "ID_SOIL_TYPE";

        /// <summary>
        /// The attribute name constant for attribute ID_WASTEWATER_SOL_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_WASTEWATER_SOL_TYPE = "ID_WASTEWATER_SOL_TYPE";

        /// <summary>
        /// The attribute name constant for attribute ID_WASTEWATER_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_WASTEWATER_TYPE = "ID_WASTEWATER_TYPE";

        /// <summary>
        /// The attribute name constant for attribute ID_WATER_PROT_AREA
        /// </summary>
        public const string ATTRIBUTE_ID_WATER_PROT_AREA = "ID_WATER_PROT_AREA";

        /// <summary>
        /// Shared by all instances and used only by IsValidFeature, which writes its debug messages
        /// here.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(EnvParameters));

        /// <summary>
        /// Cache for AccBasins. It stays null until that getter first runs. Within this class
        /// nothing sets it back to null, so the first collection built is returned on every later
        /// read. Every collection field below carries the same ClearFeatureCacheField attribute and
        /// follows the same lifecycle with its own getter.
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
        private FeatureItemCollection<Manhole> collectionManholes;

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
        /// Cache for Sections. Unlike its neighbours, it is filled through
        /// SoftSplitUtilityLineFeatureItem.Get rather than UtilityFeatureItem.Get, so a change to
        /// how sections load belongs there.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Section> collectionSections;

        /// <summary>
        /// Cache for Sites. It holds WWSite items and is filled through FeatureItem.Get, the only
        /// relation here that does not use a utility-specific loader.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<WWSite> collectionSites;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Starch> collectionStarchs;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Strainer> collectionStrainers;

        [ClearFeatureCacheField]
        private FeatureItemCollection<TreatmentPlant> collectionTreatmentPlants;

        /// <summary>
        /// Last of the 24 relation caches. Adding a new child relation means adding a field like
        /// this one plus a getter that follows the same null-check, memory-mode and loader pattern.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Valve> collectionValves;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="feature">WW_ENV_PARAMETERS Feature to use in the API</param>
        public EnvParameters([NotNull] Feature feature)
            : base(feature)
        {
        }

#pragma warning disable 1591

        #region Attributes

        /// <summary>
        /// Maps the ID_GROUND_WATER_DIST column to a nullable long. The validation-rule attribute
        /// ties the property to the rule registered for this class and attribute name pair. The
        /// four properties after it repeat this exact read/write path against their own column
        /// constants.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_GROUND_WATER_DIST)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_GROUND_WATER_DIST)]
        public long? GroundWaterDistID
        {
            get
            {
                // The attribute object is fetched again on each read rather than cached. A read
                // therefore reflects any value written to the underlying feature since the last
                // access, including writes made without this property.
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_GROUND_WATER_DIST);

                // ValueNullableLong performs the conversion, so a column holding no value comes
                // back as null rather than as 0.
                return attribute.ValueNullableLong;
            }

            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_GROUND_WATER_DIST);

                // A null argument and a value are handled in separate branches, so the attribute
                // never receives a boxed Nullable wrapper.
                if (value != null)
                {
                    // The unwrapped long is stored. For example, setting GroundWaterDistID = 3
                    // assigns 3L to the attribute, and the next get reads it back through
                    // ValueNullableLong.
                    attribute.Value = value.Value;
                }
                else
                {
                    // Assigning null clears the stored ID instead of writing a zero, so "no
                    // ground-water distance chosen" stays distinguishable from an ID of 0.
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Same get/set pattern as GroundWaterDistID, bound to ID_SOIL_TYPE. Null on read means no
        /// soil-type ID is stored, and null on write clears it.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_SOIL_TYPE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SOIL_TYPE)]
        public long? SoilTypeID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_TYPE);

                return attribute.ValueNullableLong;
            }

            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_SOIL_TYPE);

                if (value != null)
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
        /// Same pattern, bound to ID_WASTEWATER_SOL_TYPE. The property name keeps the column's
        /// abbreviation as it stands.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_WASTEWATER_SOL_TYPE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_WASTEWATER_SOL_TYPE)]
        public long? WastewaterSolTypeID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_WASTEWATER_SOL_TYPE);

                return attribute.ValueNullableLong;
            }

            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_WASTEWATER_SOL_TYPE);

                if (value != null)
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
        /// Same pattern, bound to ID_WASTEWATER_TYPE. This is a separate column from the SOL_TYPE
        /// one above, so the two IDs are set independently.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_WASTEWATER_TYPE)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_WASTEWATER_TYPE)]
        public long? WastewaterTypeID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_WASTEWATER_TYPE);

                return attribute.ValueNullableLong;
            }

            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_WASTEWATER_TYPE);

                if (value != null)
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
        /// Same pattern, bound to ID_WATER_PROT_AREA, and it is the last of the five attribute
        /// properties. A new attribute would add a name constant and a property shaped like this
        /// one.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_WATER_PROT_AREA)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_WATER_PROT_AREA)]
        public long? WaterProtAreaID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_WATER_PROT_AREA);

                return attribute.ValueNullableLong;
            }

            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_WATER_PROT_AREA);

                if (value != null)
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

        #region Relations

        /// <summary>
        /// Child relation to WW_ACC_BASIN. Every relation getter below has the same three-step
        /// shape: return the cached field if it is set; otherwise build an empty collection in
        /// memory mode or query the child table; then cache and return the result.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_ACC_BASIN", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<AccumulationBasin> AccBasins
        {
            get
            {
                // Laziness: no query runs until the property is read, and later reads skip
                // straight to the return. A child added in the database after the first read is
                // therefore not seen through this cached instance.
                if (collectionAccBasins == null)
                {
                    // IsMemoryMode is consulted only when the cache is empty. If the mode changes
                    // after the first read, the collection built under the earlier mode is still
                    // returned.
                    if (IsMemoryMode)
                    {
                        // In memory mode the collection starts empty and is only bound to the
                        // connection. No existing children are read, so callers see only what they
                        // add to it.
                        collectionAccBasins = new FeatureItemCollection<AccumulationBasin>(Connection);
                    }
                    else
                    {
                        // The loader receives the child table name, the foreign-key column and
                        // this feature's FID. For example, an instance with FID 42 gets the
                        // WW_ACC_BASIN rows whose FID_ENV_PARAMETERS equals 42.
                        collectionAccBasins = UtilityFeatureItem.Get<AccumulationBasin, FeatureItemCollection<AccumulationBasin>>(
                            Connection,
                            "WW_ACC_BASIN",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                // The same collection instance is handed out on every read, so items a caller adds
                // or removes stay visible to later callers of this property.
                return collectionAccBasins;
            }
        }

        /// <summary>
        /// Relation to WW_BASIN, built and cached through collectionBasins in the same way as
        /// AccBasins, with the same foreign key FID_ENV_PARAMETERS.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_BASIN", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Basin> Basins
        {
            get
            {
                if (collectionBasins == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionBasins = new FeatureItemCollection<Basin>(Connection);
                    }
                    else
                    {
                        collectionBasins = UtilityFeatureItem.Get<Basin, FeatureItemCollection<Basin>>(
                            Connection,
                            "WW_BASIN",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionBasins;
            }
        }

        /// <summary>
        /// Relation to WW_COALESCENCE_SEP. Only the element type, table name and cache field differ
        /// from AccBasins.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_COALESCENCE_SEP", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<CoalescenceSep> CoalescenceSeps
        {
            get
            {
                if (collectionCoalescenceSeps == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionCoalescenceSeps = new FeatureItemCollection<CoalescenceSep>(Connection);
                    }
                    else
                    {
                        collectionCoalescenceSeps = UtilityFeatureItem.Get<CoalescenceSep, FeatureItemCollection<CoalescenceSep>>(
                            Connection,
                            "WW_COALESCENCE_SEP",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionCoalescenceSeps;
            }
        }

        /// <summary>
        /// Relation to WW_DISCHARGE, loaded lazily through UtilityFeatureItem.Get and then held in
        /// collectionDischarges for reuse.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISCHARGE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Discharge> Discharges
        {
            get
            {
                if (collectionDischarges == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionDischarges = new FeatureItemCollection<Discharge>(Connection);
                    }
                    else
                    {
                        collectionDischarges = UtilityFeatureItem.Get<Discharge, FeatureItemCollection<Discharge>>(
                            Connection,
                            "WW_DISCHARGE",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionDischarges;
            }
        }

        /// <summary>
        /// Relation to WW_DISPOSAL_TANK. It follows the same memory-mode rule, so a memory-mode
        /// instance starts with no tanks even when the database holds some.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_DISPOSAL_TANK", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<DisposalTank> DisposalTanks
        {
            get
            {
                if (collectionDisposalTanks == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionDisposalTanks = new FeatureItemCollection<DisposalTank>(Connection);
                    }
                    else
                    {
                        collectionDisposalTanks = UtilityFeatureItem.Get<DisposalTank, FeatureItemCollection<DisposalTank>>(
                            Connection,
                            "WW_DISPOSAL_TANK",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionDisposalTanks;
            }
        }

        /// <summary>
        /// Relation to WW_EMULSION_SPLIT, cached in collectionEmulsionSplits after the first read.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_EMULSION_SPLIT", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<EmulsionSplit> EmulsionSplits
        {
            get
            {
                if (collectionEmulsionSplits == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionEmulsionSplits = new FeatureItemCollection<EmulsionSplit>(Connection);
                    }
                    else
                    {
                        collectionEmulsionSplits = UtilityFeatureItem.Get<EmulsionSplit, FeatureItemCollection<EmulsionSplit>>(
                            Connection,
                            "WW_EMULSION_SPLIT",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionEmulsionSplits;
            }
        }

        /// <summary>
        /// Relation to WW_FITTING, with the same FID_ENV_PARAMETERS foreign key and the same loader
        /// as the other utility-item relations.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FITTING", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Fitting> Fittings
        {
            get
            {
                if (collectionFittings == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionFittings = new FeatureItemCollection<Fitting>(Connection);
                    }
                    else
                    {
                        collectionFittings = UtilityFeatureItem.Get<Fitting, FeatureItemCollection<Fitting>>(
                            Connection,
                            "WW_FITTING",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionFittings;
            }
        }

        /// <summary>
        /// Relation to WW_FRENCH_DRAINS. The property and field names keep the doubled "ss" as they
        /// stand, so callers must use FrenchDrainss.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FRENCH_DRAINS", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<FrenchDrains> FrenchDrainss
        {
            get
            {
                if (collectionFrenchDrainss == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionFrenchDrainss = new FeatureItemCollection<FrenchDrains>(Connection);
                    }
                    else
                    {
                        collectionFrenchDrainss = UtilityFeatureItem.Get<FrenchDrains, FeatureItemCollection<FrenchDrains>>(
                            Connection,
                            "WW_FRENCH_DRAINS",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionFrenchDrainss;
            }
        }

        /// <summary>
        /// Relation to WW_GREASE_TRAP, built on first read and cached in collectionGreaseTraps.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GREASE_TRAP", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<GreaseTrap> GreaseTraps
        {
            get
            {
                if (collectionGreaseTraps == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionGreaseTraps = new FeatureItemCollection<GreaseTrap>(Connection);
                    }
                    else
                    {
                        collectionGreaseTraps = UtilityFeatureItem.Get<GreaseTrap, FeatureItemCollection<GreaseTrap>>(
                            Connection,
                            "WW_GREASE_TRAP",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionGreaseTraps;
            }
        }

        /// <summary>
        /// Relation to WW_GRIT_CHAMBER, following the same lazy pattern.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_GRIT_CHAMBER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<GritChamber> GritChambers
        {
            get
            {
                if (collectionGritChambers == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionGritChambers = new FeatureItemCollection<GritChamber>(Connection);
                    }
                    else
                    {
                        collectionGritChambers = UtilityFeatureItem.Get<GritChamber, FeatureItemCollection<GritChamber>>(
                            Connection,
                            "WW_GRIT_CHAMBER",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionGritChambers;
            }
        }

        /// <summary>
        /// Relation to WW_MANHOLE. Outside memory mode its rows are selected by FID_ENV_PARAMETERS
        /// = FID, like every other child table here.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MANHOLE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Manhole> Manholes
        {
            get
            {
                if (collectionManholes == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionManholes = new FeatureItemCollection<Manhole>(Connection);
                    }
                    else
                    {
                        collectionManholes = UtilityFeatureItem.Get<Manhole, FeatureItemCollection<Manhole>>(
                            Connection,
                            "WW_MANHOLE",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionManholes;
            }
        }

        /// <summary>
        /// Relation to WW_MISC_PLANT, cached after the first read in collectionMiscPlants.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_MISC_PLANT", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<MiscPlant> MiscPlants
        {
            get
            {
                if (collectionMiscPlants == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionMiscPlants = new FeatureItemCollection<MiscPlant>(Connection);
                    }
                    else
                    {
                        collectionMiscPlants = UtilityFeatureItem.Get<MiscPlant, FeatureItemCollection<MiscPlant>>(
                            Connection,
                            "WW_MISC_PLANT",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionMiscPlants;
            }
        }

        /// <summary>
        /// Relation to WW_NEUTRALIZER, using the same loader and foreign key as its neighbours.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_NEUTRALIZER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Neutralizer> Neutralizers
        {
            get
            {
                if (collectionNeutralizers == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionNeutralizers = new FeatureItemCollection<Neutralizer>(Connection);
                    }
                    else
                    {
                        collectionNeutralizers = UtilityFeatureItem.Get<Neutralizer, FeatureItemCollection<Neutralizer>>(
                            Connection,
                            "WW_NEUTRALIZER",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionNeutralizers;
            }
        }

        /// <summary>
        /// Relation to WW_OIL_WATER_SEP, built on demand and then reused.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OIL_WATER_SEP", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<OilWaterSep> OilWaterSeps
        {
            get
            {
                if (collectionOilWaterSeps == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionOilWaterSeps = new FeatureItemCollection<OilWaterSep>(Connection);
                    }
                    else
                    {
                        collectionOilWaterSeps = UtilityFeatureItem.Get<OilWaterSep, FeatureItemCollection<OilWaterSep>>(
                            Connection,
                            "WW_OIL_WATER_SEP",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionOilWaterSeps;
            }
        }

        /// <summary>
        /// Relation to WW_OUTFALL, built on demand and cached in collectionOutfalls.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Outfall> Outfalls
        {
            get
            {
                if (collectionOutfalls == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionOutfalls = new FeatureItemCollection<Outfall>(Connection);
                    }
                    else
                    {
                        collectionOutfalls = UtilityFeatureItem.Get<Outfall, FeatureItemCollection<Outfall>>(
                            Connection,
                            "WW_OUTFALL",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionOutfalls;
            }
        }

        /// <summary>
        /// Relation to WW_PUMP. The first read decides between an empty in-memory collection and a
        /// database-backed one.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_PUMP", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Pump> Pumps
        {
            get
            {
                if (collectionPumps == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionPumps = new FeatureItemCollection<Pump>(Connection);
                    }
                    else
                    {
                        collectionPumps = UtilityFeatureItem.Get<Pump, FeatureItemCollection<Pump>>(
                            Connection,
                            "WW_PUMP",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionPumps;
            }
        }

        /// <summary>
        /// Relation to WW_RESTRICTOR, following the same lazy pattern.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_RESTRICTOR", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Restrictor> Restrictors
        {
            get
            {
                if (collectionRestrictors == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionRestrictors = new FeatureItemCollection<Restrictor>(Connection);
                    }
                    else
                    {
                        collectionRestrictors = UtilityFeatureItem.Get<Restrictor, FeatureItemCollection<Restrictor>>(
                            Connection,
                            "WW_RESTRICTOR",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionRestrictors;
            }
        }

        /// <summary>
        /// Relation to WW_SCREEN, cached in collectionScreens after the first read.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SCREEN", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Screen> Screens
        {
            get
            {
                if (collectionScreens == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionScreens = new FeatureItemCollection<Screen>(Connection);
                    }
                    else
                    {
                        collectionScreens = UtilityFeatureItem.Get<Screen, FeatureItemCollection<Screen>>(
                            Connection,
                            "WW_SCREEN",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionScreens;
            }
        }

        /// <summary>
        /// Relation to WW_SECTION. It is the only relation loaded through
        /// SoftSplitUtilityLineFeatureItem.Get; in memory mode it still starts as a plain empty
        /// collection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SECTION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Section> Sections
        {
            get
            {
                if (collectionSections == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSections = new FeatureItemCollection<Section>(Connection);
                    }
                    else
                    {
                        // The soft-split line loader takes the same table, foreign-key and FID
                        // arguments as the other loaders. Only the helper class differs.
                        collectionSections = SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(
                            Connection,
                            "WW_SECTION",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionSections;
            }
        }

        /// <summary>
        /// Relation to WW_SITE. Its element type is WWSite, and it is loaded through
        /// FeatureItem.Get rather than a utility-item loader.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<WWSite> Sites
        {
            get
            {
                if (collectionSites == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSites = new FeatureItemCollection<WWSite>(Connection);
                    }
                    else
                    {
                        // The base FeatureItem.Get is called with the same argument order as the
                        // other loaders: connection, child table, foreign-key column, and this
                        // feature's FID.
                        collectionSites = FeatureItem.Get<WWSite, FeatureItemCollection<WWSite>>(
                            Connection,
                            "WW_SITE",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionSites;
            }
        }

        /// <summary>
        /// Relation to WW_STARCH. The property name keeps the "Starchs" spelling as it stands.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_STARCH", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Starch> Starchs
        {
            get
            {
                if (collectionStarchs == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionStarchs = new FeatureItemCollection<Starch>(Connection);
                    }
                    else
                    {
                        collectionStarchs = UtilityFeatureItem.Get<Starch, FeatureItemCollection<Starch>>(
                            Connection,
                            "WW_STARCH",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionStarchs;
            }
        }

        /// <summary>
        /// Relation to WW_STRAINER, cached in collectionStrainers after the first read.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_STRAINER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Strainer> Strainers
        {
            get
            {
                if (collectionStrainers == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionStrainers = new FeatureItemCollection<Strainer>(Connection);
                    }
                    else
                    {
                        collectionStrainers = UtilityFeatureItem.Get<Strainer, FeatureItemCollection<Strainer>>(
                            Connection,
                            "WW_STRAINER",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionStrainers;
            }
        }

        /// <summary>
        /// Relation to WW_TREATMENT_PLANT, using the same lazy build and cache.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_TREATMENT_PLANT", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<TreatmentPlant> TreatmentPlants
        {
            get
            {
                if (collectionTreatmentPlants == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionTreatmentPlants = new FeatureItemCollection<TreatmentPlant>(Connection);
                    }
                    else
                    {
                        collectionTreatmentPlants = UtilityFeatureItem.Get<TreatmentPlant, FeatureItemCollection<TreatmentPlant>>(
                            Connection,
                            "WW_TREATMENT_PLANT",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionTreatmentPlants;
            }
        }

        /// <summary>
        /// Relation to WW_VALVE, the last of the 24 child relations, built and cached like the
        /// rest.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_VALVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Valve> Valves
        {
            get
            {
                if (collectionValves == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionValves = new FeatureItemCollection<Valve>(Connection);
                    }
                    else
                    {
                        collectionValves = UtilityFeatureItem.Get<Valve, FeatureItemCollection<Valve>>(
                            Connection,
                            "WW_VALVE",
                            "FID_ENV_PARAMETERS",
                            FID);
                    }
                }

                return collectionValves;
            }
        }

        #endregion

        #region Functions

        /// <inheritdoc/>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal comparison makes the check exact and case-sensitive. For example, a class
            // named "ww_env_parameters" is rejected, and only "WW_ENV_PARAMETERS" passes.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Validate a feature.
        /// </summary>
        /// <param name="feature">The given <see cref="Feature"/>.</param>
        /// <returns><c>true</c>, if feature is valid, <c>false</c> otherwise.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is reported as invalid rather than dereferenced, so callers may pass
            // an unchecked value.
            if (feature == null)
            {
                // Logged at debug level only, so a null argument leaves no trace unless debug
                // logging is enabled for this type.
                logger.Debug("argument is null");
                return false;
            }

            // Records the FID and feature class before the decision, which helps trace which
            // feature a false result belonged to.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // Uses the same exact ordinal name test as IsValidFeatureClass, so the static check
            // and the instance check accept the same class names.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }

        #endregion

#pragma warning restore 1591
    }
}
