/*
 * Collects the GA names the module uses: settings theme, utility and topology names, feature class
 * and attribute names, label feature class names with their label definition ids, and one
 * DMCodeNumber. Every value is a compile-time constant except ProfileDMCode, which is an object
 * built at run time. GetLabelDefIdForLabelFeatureClassName is the only method. It maps each _TBL
 * label class name to its id in the range 400 to 434 and returns -1 for any other string.
 */
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Gas
{
    /// <summary>
    /// Static and internal, so it has no instances and is visible only inside this assembly.
    /// UtilityName and LogicalTopologyName both hold "GA" but are separate constants, so either can
    /// change without the other.
    /// </summary>
    internal static class Constants
    {
        // the settings theme shared by all settings related to GA
        internal const string SettingsThema = "Autodesk.Map.IM.Modules.Gas";

        // utility name
        internal const string UtilityName = "GA";

        // logical topology name
        internal const string LogicalTopologyName = "GA";
        
        // names of the feature classes

        // --- Core Feature Classes ---
        internal const string NetworkPointFClassName = "GA_POINT";
        /// <summary>
        /// GA_POINT and GA_LINE are the two core network classes; every specific point and line
        /// class that follows carries the same GA_ prefix.
        /// </summary>
        internal const string NetworkLineFClassName = "GA_LINE";
        // ---- End Core Feature Classes ---
        

        // --- Feature Classes for NetworkPoints ---
        internal const string ArmatureFClassName = "GA_ARMATURE";
        /// <summary>
        /// Each of the twenty point classes in this block, from GA_ARMATURE to GA_VALVE, has a
        /// label class named by appending _TBL, for example GA_VALVE becomes GA_VALVE_TBL with id
        /// 419.
        /// </summary>
        internal const string BlowOffValveFClassName = "GA_BLOW_OFF_VALVE";
        internal const string DamageFClassName = "GA_DAMAGE";
        internal const string FilterFClassName = "GA_FILTER";
        internal const string FillFClassName = "GA_FILL";
        internal const string FittingFClassName = "GA_FITTING";
        internal const string HouseConnectorFClassName = "GA_HOUSE_CONNECTOR";
        internal const string LightFClassName = "GA_LIGHT";
        internal const string MeterFClassName = "GA_METER";
        internal const string OdourEquipmentFClassName = "GA_ODOUR_EQUIPMENT";
        internal const string PigLaunchFClassName = "GA_PIG_LAUNCH";
        internal const string PumpFClassName = "GA_PUMP";
        internal const string RegulatorFClassName = "GA_REGULATOR";
        internal const string ReservoirFClassName = "GA_RESERVOIR";
        internal const string SampleFClassName = "GA_SAMPLE";
        internal const string ShutOffValveFClassName = "GA_SHUT_OFF_VALVE";
        internal const string SiphonFClassName = "GA_SIPHON";
        internal const string SourceFClassName = "GA_SOURCE";
        internal const string TankFClassName = "GA_TANK";
        /// <summary>
        /// GA_VALVE, GA_SHUT_OFF_VALVE and GA_BLOW_OFF_VALVE are three distinct classes with three
        /// distinct label ids: 419, 415 and 402.
        /// </summary>
        internal const string ValveFClassName = "GA_VALVE";
        // --- End Feature Classes for NetworkPoints ---

        // --- Feature Classes for NetworkLines ---
        internal const string PipeFClassName = "GA_PIPE";
        // --- End Feature Classes for NetworkLines ---
        

        // --- Feature Classes for ControlLines ---
        internal const string ControlCablePointFClassName = "GA_C_CABLE_POINT";
        // ---- End Feature Classes for ControlLines ---


        // --- Feature Classes for ControlPoints ---
        internal const string ControlCabinetFClassName = "GA_C_CONTROL_CABINET";
        // --- Feature Classes for ControlPoints ---

        // --- Feature Classes for ControlLines ---
        internal const string ControlCableFClassName = "GA_C_CABLE";
        // --- Feature Classes for ControlLines ---

        // --- Feature Classes for FacilityLines ---
        internal const string CasingFClassName = "GA_CASING";
        /// <summary>
        /// Both classes here have label classes: GA_CASING_TBL maps to 427 and GA_ANODE_TBL maps to
        /// 428.
        /// </summary>
        internal const string AnodeFClassName = "GA_ANODE";
        // --- Feature Classes for FacilityLines ---


        // --- Feature Classes for FacilityPoints ---
        internal const string FacilityPointFClassName = "GA_FACILITY_POINT";
        /// <summary>
        /// GA_FACILITY_POINT, GA_FACILITY_LINE and GA_FACILITY_POLYGON differ only by geometry
        /// suffix; none of them has a _TBL label class in this file, while GA_FACILITY has one,
        /// GA_FACILITY_TBL with id 422.
        /// </summary>
        internal const string FacilityLineFClassName = "GA_FACILITY_LINE";
        internal const string FacilityPolygonFClassName = "GA_FACILITY_POLYGON";

        // --- Feature Classes for FacilityLines ---


        // --- Feature Classes for SitePoints ---
        internal const string SiteFClassName = "GA_SITE";
        /// <summary>
        /// Likewise only GA_SITE has a label class, GA_SITE_TBL with id 421; the point, line and
        /// polygon site classes have none here.
        /// </summary>
        internal const string SitePointFClassName = "GA_SITE_POINT";
        internal const string SiteLineFClassName = "GA_SITE_LINE";
        internal const string SitePolygonFClassName = "GA_SITE_POLYGON";
        // --- Feature Classes for SitePoints ---

        // --- Feature Classes for StructurePoints ---
        internal const string StructureFClassName = "GA_STRUCTURE";
        /// <summary>
        /// GA_STRUCTURE and GA_EQUIPMENT have no label class in this file; GA_FACILITY does.
        /// </summary>
        internal const string FacilityFClassName = "GA_FACILITY";
        internal const string EquipmentFClassName = "GA_EQUIPMENT";

        // Attributes
        internal const string AttrFidPipe = "FID_PIPE";
        // --- End Feature Classes for StructurePoints ---

        #region SEL Features
        internal const string AttrNameNumber = "NAME_NUMBER";
        /// <summary>
        /// Like FID_PIPE above, these are attribute names rather than feature class names; they are
        /// named after the pressure zone and supply zone classes declared further down.
        /// </summary>
        internal const string AttrNameToPressureZone = "FID_PRESSUREZONE";
        internal const string AttrNameToSupplyZone = "FID_SUPPLYZONE";

        /// <summary>
        /// AttrNameMaintenanceToFeatures and AttrNameMarkerToFeatures hold the same string,
        /// FID_FEATURE, but are separate constants, so changing one leaves the other untouched.
        /// </summary>
        internal const string AttrNameMaintenanceToFeatures = "FID_FEATURE";

        internal const string AttrNameMarkerToFeatures = "FID_FEATURE";

        // Maintenance plan features
        internal const string MaintenanceFClassName = "GA_MAINTENANCE";

        // Marker layer features
        internal const string MarkerFClassName = "GA_MARKER";

        // Manufactuer features
        internal const string ManufacturerFClassName = "GA_MANUFACTURER";

        // Contact features
        internal const string ContactFClassName = "GA_CONTACT";

        // Location features
        internal const string LocationFClassName = "GA_LOCATION";

        // Meter area features
        internal const string MeterAreaFClassName = "GA_METERAREA";

        // Supply zone features
        internal const string SupplyZoneFClassName = "GA_SUPPLYZONE";

        // Pressure zone features
        internal const string PressureZoneFClassName = "GA_PRESSUREZONE";

        // Anode model features
        internal const string AnodeModelFClassName = "GA_ANODE_MODEL";

        // Armature model features
        internal const string ArmatureModelFClassName = "GA_ARMATURE_MODEL";

        // Casing model features
        internal const string CasingModelFClassName = "GA_CASING_MODEL";

        // Facility model features
        internal const string FacilityModelFClassName = "GA_FACILITY_MODEL";

        // Filter model features
        internal const string FilterModelFClassName = "GA_FILTER_MODEL";

        // Pipe model features
        internal const string PipeModelFClassName = "GA_PIPE_MODEL";

        // Fitting model features
        internal const string FittingModelFClassName = "GA_FITTING_MODEL";

        // Marker model features
        internal const string MarkerModelFClassName = "GA_MARKER_MODEL";

        // Meter model features
        internal const string MeterModelFClassName = "GA_METER_MODEL";

        // Pig launch model features
        internal const string PigLaunchModelFClassName = "GA_PIG_LAUNCH_MODEL";

        // Valve model features
        internal const string ValveModelFClassName = "GA_VALVE_MODEL";

        // Odour equipment model features
        internal const string OdourEquipmentModelFClassName = "GA_ODOUR_EQUIPMENT_MODEL";

        // Pump model features
        internal const string PumpModelFClassName = "GA_PUMP_MODEL";

        // Regulator model features
        internal const string RegulatorModelFClassName = "GA_REGULATOR_MODEL";

        // Sample model features
        internal const string SampleModelFClassName = "GA_SAMPLE_MODEL";

        // Siphon model features
        internal const string SiphonModelFClassName = "GA_SIPHON_MODEL";

        // Tank model features
        internal const string TankModelFClassName = "GA_TANK_MODEL";

        // Shut off valve model features
        internal const string ShutOffValveModelFClassName = "GA_SHUT_OFF_VALVE_MODEL";

        #endregion

        #region GP Features
        // Detail points
        internal const string ProfileDetailPointFClassName = "GA_DETAIL_POINT_PRO";

        // Lines
        internal const string ProfileLineFClassName = "GA_LINE_PRO";

        // Terrain points
        internal const string ProfileTerrainPointFClassName = "GA_TERRAIN_POINT_PRO";

        #endregion

        #region label features

        // Pipe
        internal const string PipeLabelFClassName = "GA_PIPE_TBL";

        // Armature
        internal const string ArmatureLabelFClassName = "GA_ARMATURE_TBL";

        // Blow-off valve
        internal const string BlowOffValveLabelFClassName = "GA_BLOW_OFF_VALVE_TBL";

        // Fill
        internal const string FillLabelFClassName = "GA_FILL_TBL";

        // Filter
        internal const string FilterLabelFClassName = "GA_FILTER_TBL";

        // Fitting
        internal const string FittingLabelFClassName = "GA_FITTING_TBL";

        // House connector
        internal const string HouseConnectorLabelFClassName = "GA_HOUSE_CONNECTOR_TBL";

        // Light
        internal const string LightLabelFClassName = "GA_LIGHT_TBL";

        // Meter
        internal const string MeterLabelFClassName = "GA_METER_TBL";

        // Odour equipment
        internal const string OdourEquipmentLabelFClassName = "GA_ODOUR_EQUIPMENT_TBL";

        // Pig launch
        internal const string PigLaunchLabelFClassName = "GA_PIG_LAUNCH_TBL";

        // Pump
        internal const string PumpLabelFClassName = "GA_PUMP_TBL";

        // Regulator
        internal const string RegulatorLabelFClassName = "GA_REGULATOR_TBL";

        // Reservoir
        internal const string ReservoirLabelFClassName = "GA_RESERVOIR_TBL";

        // Sample
        internal const string SampleLabelFClassName = "GA_SAMPLE_TBL";

        // Shut off valve
        internal const string ShutOffValveLabelFClassName = "GA_SHUT_OFF_VALVE_TBL";

        // Siphon
        internal const string SiphonLabelFClassName = "GA_SIPHON_TBL";

        // Source
        internal const string SourceLabelFClassName = "GA_SOURCE_TBL";

        // Tank
        internal const string TankLabelFClassName = "GA_TANK_TBL";

        // Valve
        internal const string ValveLabelFClassName = "GA_VALVE_TBL";

        // Marker
        internal const string MarkerLabelFClassName = "GA_MARKER_TBL";

        // Site
        internal const string SiteLabelFClassName = "GA_SITE_TBL";

        // Facility
        internal const string FacilityLabelFClassName = "GA_FACILITY_TBL";

        // Meter Area
        internal const string MeterAreaLabelFClassName = "GA_METERAREA_TBL";

        // Supply Zone
        internal const string SupplyZoneLabelFClassName = "GA_SUPPLYZONE_TBL";

        // Pressure Zone
        internal const string PressureZoneLabelFClassName = "GA_PRESSUREZONE_TBL";

        // Damage
        internal const string DamageLabelFClassName = "GA_DAMAGE_TBL";

        // Casing
        internal const string CasingLabelFClassName = "GA_CASING_TBL";

        // Anode
        internal const string AnodeLabelFClassName = "GA_ANODE_TBL";

        // Control Cable Point
        internal const string ControlCablePointLabelFClassName = "GA_C_CABLE_POINT_TBL";

        // Control Cable
        internal const string ControlCableLabelFClassName = "GA_C_CABLE_TBL";

        // Control Cabinet
        internal const string ControlCabinetLabelFClassName = "GA_C_CONTROL_CABINET_TBL";

        // Profile Detail Point
        internal const string ProfileDetailPointLabelFClassName = "GA_DETAIL_POINT_PRO_TBL";

        // Profile Line
        internal const string ProfileLineLabelFClassName = "GA_LINE_PRO_TBL";

        // Profile Terrain Point
        internal const string ProfileTerrainPointLabelFClassName = "GA_TERRAIN_POINT_PRO_TBL";

        /// <summary>
        /// Label definition ids, one per _TBL class above and in the same order, running without
        /// gaps from 400 for GA_PIPE_TBL to 434 for GA_TERRAIN_POINT_PRO_TBL: 35 ids for 35 names.
        /// They are long to match the lookup's return type. A new label class needs both an id here
        /// and a case in the switch below; without the case, the lookup returns -1 for it.
        /// </summary>
        internal const long PipeLabelDefId = 400;
        internal const long ArmatureLabelDefId = 401;
        internal const long BlowOffValveLabelDefId = 402;
        internal const long FillLabelDefId = 403;
        internal const long FilterLabelDefId = 404;
        internal const long FittingLabelDefId = 405;
        internal const long HouseConnectorLabelDefId = 406;
        internal const long LightLabelDefId = 407;
        internal const long MeterLabelDefId = 408;
        internal const long OdourEquipmentLabelDefId = 409;
        internal const long PigLaunchLabelDefId = 410;
        internal const long PumpLabelDefId = 411;
        internal const long RegulatorLabelDefId = 412;
        internal const long ReservoirLabelDefId = 413;
        internal const long SampleLabelDefId = 414;
        internal const long ShutOffValveLabelDefId = 415;
        internal const long SiphonLabelDefId = 416;
        internal const long SourceLabelDefId = 417;
        internal const long TankLabelDefId = 418;
        internal const long ValveLabelDefId = 419;
        internal const long MarkerLabelDefId = 420;
        internal const long SiteLabelDefId = 421;
        internal const long FacilityLabelDefId = 422;
        internal const long MeterAreaLabelDefId = 423;
        internal const long SupplyZoneLabelDefId = 424;
        internal const long PressureZoneLabelDefId = 425;
        /// <summary>
        /// Damage gets 426 although GA_DAMAGE is declared among the network point classes, because
        /// the ids follow the order of the label class names, not of the feature classes.
        /// </summary>
        internal const long DamageLabelDefId = 426;
        internal const long CasingLabelDefId = 427;
        internal const long AnodeLabelDefId = 428;
        internal const long ControlCablePointLabelDefId = 429;
        internal const long ControlCableLabelDefId = 430;
        internal const long ControlCabinetLabelDefId = 431;
        internal const long ProfileDetailPointLabelDefId = 432;
        internal const long ProfileLineLabelDefId = 433;
        /// <summary>
        /// 434 is the highest id here, 400 plus 34 for the 35th label class.
        /// </summary>
        internal const long ProfileTerrainPointLabelDefId = 434;

        /// <summary>
        /// Maps a label feature class name to its label definition id by exact, case-sensitive
        /// string comparison. A name with no case falls through and yields -1; this covers a base
        /// class name such as GA_PIPE, a lower-case variant, or null. Examples: GA_PIPE_TBL gives
        /// 400, GA_METERAREA_TBL gives 423 and GA_PIPE gives -1.
        /// </summary>
        internal static long GetLabelDefIdForLabelFeatureClassName(string featureClassName)
        {
            // -1 is the not-found result; it lies outside 400 to 434, so any negative result marks
            // a miss.
            long labelDefinitionId = -1;

            // Every case label is a constant declared above, so the compiler rejects two cases
            // with equal strings; because all _TBL names differ, each matching name reaches
            // exactly one id.
            switch (featureClassName)
            {
                // Cases follow the order of the constants, so case n yields 399 + n; the third
                // case, GA_BLOW_OFF_VALVE_TBL, yields 402.
                case PipeLabelFClassName:
                    // Each case assigns and breaks instead of returning, so every path leaves
                    // through the single return at the end.
                    labelDefinitionId = PipeLabelDefId;
                    break;
                case ArmatureLabelFClassName:
                    labelDefinitionId = ArmatureLabelDefId;
                    break;
                case BlowOffValveLabelFClassName:
                    labelDefinitionId = BlowOffValveLabelDefId;
                    break;
                case FillLabelFClassName:
                    labelDefinitionId = FillLabelDefId;
                    break;
                case FilterLabelFClassName:
                    labelDefinitionId = FilterLabelDefId;
                    break;
                case FittingLabelFClassName:
                    labelDefinitionId = FittingLabelDefId;
                    break;
                case HouseConnectorLabelFClassName:
                    labelDefinitionId = HouseConnectorLabelDefId;
                    break;
                case LightLabelFClassName:
                    labelDefinitionId = LightLabelDefId;
                    break;
                case MeterLabelFClassName:
                    labelDefinitionId = MeterLabelDefId;
                    break;
                case OdourEquipmentLabelFClassName:
                    labelDefinitionId = OdourEquipmentLabelDefId;
                    break;
                case PigLaunchLabelFClassName:
                    labelDefinitionId = PigLaunchLabelDefId;
                    break;
                case PumpLabelFClassName:
                    labelDefinitionId = PumpLabelDefId;
                    break;
                case RegulatorLabelFClassName:
                    labelDefinitionId = RegulatorLabelDefId;
                    break;
                case ReservoirLabelFClassName:
                    labelDefinitionId = ReservoirLabelDefId;
                    break;
                case SampleLabelFClassName:
                    labelDefinitionId = SampleLabelDefId;
                    break;
                case ShutOffValveLabelFClassName:
                    labelDefinitionId = ShutOffValveLabelDefId;
                    break;
                case SiphonLabelFClassName:
                    labelDefinitionId = SiphonLabelDefId;
                    break;
                case SourceLabelFClassName:
                    labelDefinitionId = SourceLabelDefId;
                    break;
                case TankLabelFClassName:
                    labelDefinitionId = TankLabelDefId;
                    break;
                case ValveLabelFClassName:
                    labelDefinitionId = ValveLabelDefId;
                    break;
                // The 21st case, so 399 + 21 = 420.
                case MarkerLabelFClassName:
                    labelDefinitionId = MarkerLabelDefId;
                    break;
                case SiteLabelFClassName:
                    labelDefinitionId = SiteLabelDefId;
                    break;
                case FacilityLabelFClassName:
                    labelDefinitionId = FacilityLabelDefId;
                    break;
                case MeterAreaLabelFClassName:
                    labelDefinitionId = MeterAreaLabelDefId;
                    break;
                case SupplyZoneLabelFClassName:
                    labelDefinitionId = SupplyZoneLabelDefId;
                    break;
                case PressureZoneLabelFClassName:
                    labelDefinitionId = PressureZoneLabelDefId;
                    break;
                case DamageLabelFClassName:
                    labelDefinitionId = DamageLabelDefId;
                    break;
                case CasingLabelFClassName:
                    labelDefinitionId = CasingLabelDefId;
                    break;
                // The 29th case, giving 428.
                case AnodeLabelFClassName:
                    labelDefinitionId = AnodeLabelDefId;
                    break;
                case ControlCablePointLabelFClassName:
                    labelDefinitionId = ControlCablePointLabelDefId;
                    break;
                case ControlCableLabelFClassName:
                    labelDefinitionId = ControlCableLabelDefId;
                    break;
                case ControlCabinetLabelFClassName:
                    labelDefinitionId = ControlCabinetLabelDefId;
                    break;
                // The three profile label classes come last, 432 to 434, matching the GP classes
                // GA_DETAIL_POINT_PRO, GA_LINE_PRO and GA_TERRAIN_POINT_PRO.
                case ProfileDetailPointLabelFClassName:
                    labelDefinitionId = ProfileDetailPointLabelDefId;
                    break;
                case ProfileLineLabelFClassName:
                    labelDefinitionId = ProfileLineLabelDefId;
                    break;
                case ProfileTerrainPointLabelFClassName:
                    labelDefinitionId = ProfileTerrainPointLabelDefId;
                    break;
            }

            // The result is either one of the 35 ids or the initial -1; with no default branch,
            // unknown input returns -1 rather than throwing.
            return labelDefinitionId;
        }

        #endregion

        /// <summary>
        /// Static readonly rather than const because a DMCodeNumber is constructed at run time,
        /// which const does not allow; one instance is created when Constants is initialized and
        /// shared by every reader.
        /// </summary>
        internal static readonly DMCodeNumber ProfileDMCode = new DMCodeNumber("2.10.0");
    }
}
