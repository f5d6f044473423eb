using System;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// Contains constants for the SDK
/// </summary>
public static class Constants
{
    /// <summary>
    /// Key of the settings thema of the module waste water module
    /// </summary>
    public const string SettingsThema = "Autodesk.Map.IM.Modules.WasteWater";

    /// <summary>
    /// Name of the utility
    /// </summary>
    public const string UtilityName = "WW";

    /// <summary>
    /// Name of the key attribute of every feature class
    /// </summary>
    public const string ATTRIBUTE_FID = "FID";

    /// <summary>
    /// name of the network topology.
    /// </summary>
    [Obsolete("Renamed to LogicalTopologyName.", true)]
    public const string NetworkTopologyName = "WW";

    /// <summary>
    /// Name of the logical topology
    /// </summary>
    public const string LogicalTopologyName = "WW";

    /// <summary>
    /// name of the feature class which contains network points and vertices
    /// </summary>
    public const string NetworkPointFClassName = "WW_POINT";

    /// <summary>
    /// name of the feature class which contains network edges.
    /// </summary>
    public const string NetworkLineFClassName = "WW_LINE";
   
    /// <summary>
    /// Name of the feature class that contains covers
    /// </summary>
    public const string CoverFClassName = "WW_COVER";

    /// <summary>
    /// Name of the feature class that contains discharges
    /// </summary>
    public const string DischargeFClassName = "WW_DISCHARGE";

    /// <summary>
    /// Name of the feature class containing disposal tank
    /// </summary>
    public const string DisposalTankFCName = "WW_DISPOSAL_TANK";

    /// <summary>
    /// Name of the fitting feature class
    /// </summary>
    public const string FittingFClassName = "WW_FITTING";

    /// <summary>
    /// Name of the feature class containing grease traps 
    /// </summary>
    public const string GreaseTrapFClassName = "WW_GREASE_TRAP";

    /// <summary>
    /// Name of the feature class containing grit chambers
    /// </summary>
    public const string GritChamberFClassName = "WW_GRIT_CHAMBER";

    /// <summary>
    /// Name of the feature class containing house connections.
    /// </summary>
    public const string HouseConnectoreFClassName = "WW_HOUSE_CONNECTOR";

    /// <summary>
    /// Name of the feature class containing intermediate points.
    /// </summary>
    public const string IntermediatePointFClassName = "WW_INTERMEDIATE_POINT";

    /// <summary>
    /// Name of the feature class containing lagoons
    /// </summary>
    public const string LagoonFClassName = "WW_LAGOON";

    /// <summary>
    /// Name of the feature class containing manholes
    /// </summary>
    public const string ManholeFClassName = "WW_MANHOLE";

    /// <summary>
    /// Name of the feature class containing meters
    /// </summary>
    public const string MeterFClassName = "WW_METER";

    /// <summary>
    /// Name of the feature class containing neutralizers
    /// </summary>
    public const string NeutralizerFClassName = "WW_NEUTRALIZER";

    /// <summary>
    /// Name of the feature class containing oil water separators
    /// </summary>
    public const string OilWaterSepFClassName = "WW_OIL_WATER_SEP";

    /// <summary>
    /// Name of the feature class containing outfalls
    /// </summary>
    public const string OutfallFClassName = "WW_OUTFALL";

    /// <summary>
    /// Name of the features class containing pumps
    /// </summary>
    public const string PumpFClassName = "WW_PUMP";

    /// <summary>
    /// Name of the feature class containing septic tanks
    /// </summary>
    public const string SepticTankFClassName = "WW_SEPTIC_TANK";

    /// <summary>
    /// Name of the feature class containing treatment plants
    /// </summary>
    public const string TreatmentPlantFClassName = "WW_TREATMENT_PLANT";

    /// <summary>
    /// Name of the feature class containing valves.
    /// </summary>
    public const string ValveFClassName = "WW_VALVE";

    /// <summary>
    /// Name of the feature class containing structural part anode.
    /// </summary>
    public const string AnodeFClassName = "WW_ANODE";

    /// <summary>
    /// Name of the feature class containing structural part casing.
    /// </summary>
    public const string CasingFClassName = "WW_CASING";

    /// <summary>
    /// Name of the feature class containing manhole model.
    /// </summary>
    public const string ManholeModelFClassName = "WW_MANHOLE_MODEL";

    /// <summary>
    /// Name of the feature class containing sub drain area model.
    /// </summary>
    public const string SubDrainAreaModelFClassName = "WW_SUB_DRAIN_AREA_MODEL";

    /// <summary>
    /// Name of the feature class containing sections
    /// </summary>
    public const string SectionFClassName = "WW_SECTION";

    /// <summary>
    /// Name of the feature class containing drain area
    /// </summary>
    public const string DrainAreaFClassName = "WW_DRAIN_AREA";

    /// <summary>
    /// Name of the feature class containing sub drain area
    /// </summary>
    public const string SubDrainAreaFClassName = "WW_SUB_DRAIN_AREA";

    /// <summary>
    /// Name of the feature class containing detail survey points.
    /// </summary>
    public const string DetailPointFClassName = "WW_POINT_DETAIL_POINT";

    /// <summary>
    /// Name of the feature class containing detail survery lines.
    /// </summary>

    public const string DetailLineFClassName = "WW_POINT_DETAIL_LINE";

    /// <summary>
    /// Name of the feature class containing detail survey polygon.
    /// </summary>
    public const string DetailPolygonFClassName = "WW_POINT_DETAIL_POLYGON";

    /// <summary>
    /// Name of the feature class containing sites.    
    /// </summary>
    public const string SiteFClassName = "WW_SITE";

    /// <summary>
    /// Name of the feature class containing site points.
    /// </summary>
    public const string SitePointFClassName = "WW_SITE_POINT";

    /// <summary>
    /// Name of the feature class containing site lines.
    /// </summary>
    public const string SiteLineFClassName = "WW_SITE_LINE";

    /// <summary>
    /// Name of the feature class containing site polygons.
    /// </summary>
    public const string SitePolygonFClassName = "WW_SITE_POLYGON";

    /// <summary>
    /// Name of the feature class containing administrative areas.
    /// </summary>
    public const string AdminAreaFClassName = "WW_ADMIN_AREA";

    /// <summary>
    /// Name of the feature class containing washing area.
    /// </summary>
    public const string WashingAreaFClassName = "WW_WASHING_AREA";

    /// <summary>
    /// Name of the feature class containing protection areas.
    /// </summary>
    public const string ProtectionAreaFClassName = "WW_PROTECTION_AREA";

    /// <summary>
    /// Name of the feature class containing contacts.
    /// </summary>
    public const string ContactFClassName = "WW_CONTACT";

    /// <summary>
    /// Name of the feature class containing locations.
    /// </summary>
    public const string LocationFClassName = "WW_LOCATION";

    /// <summary>
    /// Name of the feature class containing manufacturers
    /// </summary>
    public const string ManufacturerFClassName = "WW_MANUFACTURER";

    /// <summary>
    /// Name of the feature class containing maintenance tasks
    /// </summary>
    public const string MaintenanceFClassName = "WW_MAINTENANCE";

    /// <summary>
    /// Name of the feature class containing markers.
    /// </summary>
    public const string MarkerFClassName = "WW_MARKER";

    /// <summary>
    /// Name of the feature Class containing filtration beds
    /// </summary>
    public const string FiltrationBedFClassName = "WW_FILTRATION_BED";

    /// <summary>
    /// Name of the feature class containing the sludge beds
    /// </summary>
    public const string SludgeBedFClassName = "WW_SLUDGE_BED";

    /// <summary>
    /// name of the feature class which contains section text labels.
    /// </summary>
    public const string SectionLabelFClassName = "WW_SECTION_TBL";

    /// <summary>
    /// name of the feature class which contains discharge text labels.
    /// </summary>
    public const string DischargeLabelFClassName = "WW_DISCHARGE_TBL";

    /// <summary>
    /// name of the feature class which contains disposal tank text labels.
    /// </summary>
    public const string DisposalTankLabelFClassName = "WW_DISPOSAL_TANK_TBL";

    /// <summary>
    /// name of the feature class which contains fitting text labels.
    /// </summary>
    public const string FittingLabelFClassName = "WW_FITTING_TBL";

    /// <summary>
    /// name of the feature class which contains grease trap text labels.
    /// </summary>
    public const string GreaseTrapLabelFClassName = "WW_GREASE_TRAP_TBL";

    /// <summary>
    /// name of the feature class which contains grit chamber text labels.
    /// </summary>
    public const string GritChamberLabelFClassName = "WW_GRIT_CHAMBER_TBL";

    /// <summary>
    /// name of the feature class which contains house connector text labels.
    /// </summary>
    public const string HouseConnectorLabelFClassName = "WW_HOUSE_CONNECTOR_TBL";

    /// <summary>
    /// name of the feature class which contains intermediate point text labels.
    /// </summary>
    public const string IntermediatePointLabelFClassName = "WW_INTERMEDIATE_POINT_TBL";

    /// <summary>
    /// name of the feature class which contains lagoon text labels.
    /// </summary>
    public const string LagoonLabelFClassName = "WW_LAGOON_TBL";

    /// <summary>
    /// name of the feature class which contains manhole text labels.
    /// </summary>
    public const string ManholeLabelFClassName = "WW_MANHOLE_TBL";

    /// <summary>
    /// name of the feature class which contains meter text labels.
    /// </summary>
    public const string MeterLabelFClassName = "WW_METER_TBL";

    /// <summary>
    /// name of the feature class which contains neutralizer text labels.
    /// </summary>
    public const string NeutralizerLabelFClassName = "WW_NEUTRALIZER_TBL";

    /// <summary>
    /// name of the feature class which contains oil water separator text labels.
    /// </summary>
    public const string OilWaterSepLabelFClassName = "WW_OIL_WATER_SEP_TBL";

    /// <summary>
    /// name of the feature class which contains outfall text labels.
    /// </summary>
    public const string OutfallLabelFClassName = "WW_OUTFALL_TBL";

    /// <summary>
    /// name of the feature class which contains pump text labels.
    /// </summary>
    public const string PumpLabelFClassName = "WW_PUMP_TBL";

    /// <summary>
    /// name of the feature class which contains septic tank text labels.
    /// </summary>
    public const string SepticTankLabelFClassName = "WW_SEPTIC_TANK_TBL";

    /// <summary>
    /// name of the feature class which contains treatment plant text labels.
    /// </summary>
    public const string TreatmentPlantLabelFClassName = "WW_TREATMENT_PLANT_TBL";

    /// <summary>
    /// name of the feature class which contains valve text labels.
    /// </summary>
    public const string ValveLabelFClassName = "WW_VALVE_TBL";

    /// <summary>
    /// name of the feature class which contains cover text labels.
    /// </summary>
    public const string CoverLabelFClassName = "WW_COVER_TBL";

    /// <summary>
    /// name of the feature class which contains marker text labels.
    /// </summary>
    public const string MarkerLabelFClassName = "WW_MARKER_TBL";

    /// <summary>
    /// name of the feature class which contains site text labels.
    /// </summary>
    public const string SiteLabelFClassName = "WW_SITE_TBL";

    /// <summary>
    /// name of the feature class which contains administrative area text labels.
    /// </summary>
    public const string AdminAreaLabelFClassName = "WW_ADMIN_AREA_TBL";

    /// <summary>
    /// name of the feature class which contains wasing area text labels.
    /// </summary>
    public const string WashingAreaLabelFClassName = "WW_WASHING_AREA_TBL";

    /// <summary>
    /// name of the feature class which contains drain area text labels.
    /// </summary>
    public const string DrainAreaLabelFClassName = "WW_DRAIN_AREA_TBL";

    /// <summary>
    /// name of the feature class which contains sub drain area text labels.
    /// </summary>
    public const string SubDrainAreaLabelFClassName = "WW_SUB_DRAIN_AREA_TBL";

    /// <summary>
    /// name of the feature class which contains filtration bed text labels.
    /// </summary>
    public const string FiltrationBedLabelFClassName = "WW_FILTRATION_BED_TBL";
    
    /// <summary>
    /// name of the feature class which contains sludge bed text labels.
    /// </summary>
    public const string SludgeBedLabelFClassName = "WW_SLUDGE_BED_TBL";

    /// <summary>
    /// name of the feature class which contains protection area text labels.
    /// </summary>
    public const string ProtectionAreaLabelFClassName = "WW_PROTECTION_AREA_TBL";

    #region LabelDefinitionIds

    /// <summary>
    /// Label-Definition-Ids for text feature classes.
    /// </summary>
    public const long
        //Section
        SectionLabelDefId = 200,
        //Discharge
        DischargeLabelDefId = 201,
        //DisposalTank
        DisposalTankLabelDefId = 202,
        //Fitting
        FittingLabelDefId = 203,
        //GreaseTrap
        GreaseTrapLabelDefId = 204,
        //GritChamber
        GritChamberLabelDefId = 205,
        //HouseConnection
        HouseConnectorLabelDefId = 206,
        //IntermediatePoint
        IntermediatePointLabelDefId = 207,
        //Lagoon
        LagoonLabelDefId = 208,
        //Manhole
        ManholeLabelDefId = 209,
        //Meter
        MeterLabelDefId = 210,
        //Neutralizer
        NeutralizerLabelDefId = 211,
        //OilWaterSeparator
        OilWaterSepLabelDefId = 212,
        //Outfall
        OutfallLabelDefId = 213,
        //Pump
        PumpLabelDefId = 214,
        //SepticTank
        SepticTankLabelDefId = 215,
        //TreatmentPlant
        TreatmentPlantLabelDefId = 216,
        //Valve
        ValveLabelDefId = 217,
        //Cover
        CoverLabelDefId = 218,
        //Marker
        MarkerLabelDefId = 219,
        //Site
        SiteLabelDefId = 220,
        //AdminArea
        AdminAreaLabelDefId = 221,
        //WashingArea
        WashingAreaLabelDefId = 222,
        //DrainArea
        DrainAreaLabelDefId = 223,
        //SubDrainArea
        SubDrainAreaLabelDefId = 224,
        //FiltrationBed
        FiltrationBedLabelDefId = 225,
        //SludgeBed
        SludgeBedLabelDefId = 226,
        //ProtectionArea
        ProtectionAreaLabelDefId = 227
        ;

    #endregion

    /// <summary>
    /// Name of the feature class containing section observation.
    /// </summary>
    public const string SectionObservationFClassName = "WW_SECTION_OBSERVE";

    /// <summary>
    /// Name of the number attribute
    /// </summary>
    public const string AttrNameNumber = "NAME_NUMBER";

    /// <summary>
    /// name of the FID attribute which contains the id from the controller
    /// </summary>
    public const string AttrNameMaintenanceToFeatures = "FID_FEATURE";

    /// <summary>
    /// name of the FID attribute which contains the id from the feature
    /// </summary>
    public const string AttrNameMarkerToFeatures = "FID_FEATURE";

    /// <summary>
    /// name of the FID attribute which contains the id from the utility feature point.
    /// </summary>
    public const string AttrNameDetailToUtilPoint = "FID_POINT";

    /// <summary>
    /// name of the FID attribute linking something to a site.
    /// </summary>
    public const string AttrNameToSite = "FID_SITE";

    /// <summary>
    /// name of the FID attribute which contains the id from the utility feature section
    /// </summary>
    public const string AttrNameProtectionToSection = "FID_SECTION";

    /// <summary>
    /// name of the control which contains the inspections editor
    /// </summary>
    public const string InspectionEditorControlName = "$INSPECTIONEDITORCONTROL";

    /// <summary>
    /// Gets the label definition id for the label feature suffix
    /// </summary>
    /// <param name="featureClassName">name of the feature class</param>
    /// <returns>the label definition id or -1 if the suffix was nt found</returns>
    public static long GetLabelDefIdForLabelFeatureClassName(string featureClassName)
    {
        // The whole name is matched with ordinal, case-sensitive equality. No suffix is split off,
        // so "WW_MANHOLE_TBL" yields 209, while "ww_manhole_tbl", "WW_MANHOLE" or a name with
        // trailing spaces yields -1. A null argument matches no case and falls through to -1
        // instead of throwing.
        switch (featureClassName)
        {
            // Every case label is a const string, so two label classes with the same name would
            // not compile, which keeps this mapping one-to-one. A new label feature class needs
            // both a name constant and a case here. Without the case, its lookups return -1 and
            // nothing else signals the gap.
            case SectionLabelFClassName:
                return SectionLabelDefId;
            case DischargeLabelFClassName:
                return DischargeLabelDefId;
            case DisposalTankLabelFClassName:
                return DisposalTankLabelDefId;
            case FittingLabelFClassName:
                return FittingLabelDefId;
            case GreaseTrapLabelFClassName:
                return GreaseTrapLabelDefId;
            case GritChamberLabelFClassName:
                return GritChamberLabelDefId;
            case HouseConnectorLabelFClassName:
                return HouseConnectorLabelDefId;
            case IntermediatePointLabelFClassName:
                return IntermediatePointLabelDefId;
            case LagoonLabelFClassName:
                return LagoonLabelDefId;
            case ManholeLabelFClassName:
                return ManholeLabelDefId;
            case MeterLabelFClassName:
                return MeterLabelDefId;
            case NeutralizerLabelFClassName:
                return NeutralizerLabelDefId;
            case OilWaterSepLabelFClassName:
                return OilWaterSepLabelDefId;
            case OutfallLabelFClassName:
                return OutfallLabelDefId;
            case PumpLabelFClassName:
                return PumpLabelDefId;
            case SepticTankLabelFClassName:
                return SepticTankLabelDefId;
            case TreatmentPlantLabelFClassName:
                return TreatmentPlantLabelDefId;
            case ValveLabelFClassName:
                return ValveLabelDefId;
            // Cover and Marker get 218 and 219, after Valve, although their base classes come
            // early in the feature list. The ids follow the order of the label constants, not the
            // order of the feature constants.
            case CoverLabelFClassName:
                return CoverLabelDefId;
            case MarkerLabelFClassName:
                return MarkerLabelDefId;
            case SiteLabelFClassName:
                return SiteLabelDefId;
            case AdminAreaLabelFClassName:
                return AdminAreaLabelDefId;
            case WashingAreaLabelFClassName:
                return WashingAreaLabelDefId;
            case DrainAreaLabelFClassName:
                return DrainAreaLabelDefId;
            // Only WW_SUB_DRAIN_AREA_TBL maps to 224. The sub drain area model and manhole model
            // classes have no case, so their names return -1.
            case SubDrainAreaLabelFClassName:
                return SubDrainAreaLabelDefId;
            case FiltrationBedLabelFClassName:
                return FiltrationBedLabelDefId;
            case SludgeBedLabelFClassName:
                return SludgeBedLabelDefId;
            case ProtectionAreaLabelFClassName:
                return ProtectionAreaLabelDefId;
        }
        // -1 lies outside the returned range of 200 to 227, so callers can test for it before
        // using the id. It is returned for every base feature class name, for example
        // SectionFClassName ("WW_SECTION") gives -1 while "WW_SECTION_TBL" gives 200. It is also
        // returned for SectionObservationFClassName and for any label class without a case above.
        return -1;
    }

    /// <summary>
    /// Containts area type featureclass names
    /// </summary>
    public static readonly string[] AreaFCNames =
    [
        AdminAreaFClassName,
        WashingAreaFClassName,
        DrainAreaFClassName,
        SubDrainAreaFClassName,
        FiltrationBedFClassName,
        SludgeBedFClassName,
        ProtectionAreaFClassName,
    ];

    /// <summary>
    /// Contains transferable sub drain area model attributes.
    /// </summary>
    public static readonly string[] TransferableSubDrainAreaModelAttributes =
    [
        "DISCHARGE_COEFFICIENT",
        "FOUL_WATER_INFLOW",
        "INFILTRATION_INFLOW",
        "INFILTRATION_WATER_COEFFICIENT",
        "INHABITANT_DENSITY",
        "SLOPE_CLASS",
        "USAGE_TIME_PER_DAY",
        "WATER_USAGE",
    ];
  
    /// <summary>
    /// Containts administrative information type feature class names.
    /// </summary>
    public static readonly string[] AdministrativeInformationFCNames =
    [
        AdminAreaFClassName,
        ContactFClassName,
        LocationFClassName,
        ManufacturerFClassName,
        WashingAreaFClassName,
    ];
}
