/*
 * Central name table for the water module: utility and topology names, network point and line
 * classes, attribute feature classes, zone classes with their foreign-key attributes, and label
 * classes with fixed label definition ids. Its only behaviour is a switch that maps a label class
 * name to its label definition id and returns -1 for any other input. Two arrays group the
 * attribute classes by geometry kind, and a nested class holds a separate set of cable network
 * names. The analysis workflows and the dialog plug-in use these values as keys into the
 * connection's utilities, feature classes and settings.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Water
{
    /// <summary>
    /// Repository for statically known strings relevant for this module
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal static class Constants
    {
        /// <summary>
        /// Settings theme that the analysis workflows use for both the tracing settings and the
        /// non-split-point settings.
        /// </summary>
        internal const string SettingsThema              = "Autodesk.Map.IM.Modules.Water";
        
        /// <summary>
        /// Used as the index into Document.Connection.Utilities in the analysis workflows. It has
        /// the same value as the logical topology name but is a separate constant, so changing one
        /// leaves the other unchanged.
        /// </summary>
        internal const string UtilityName               = "WA";
        internal const string LogicalTopologyName       = "WA";

        /// <summary>
        /// Network geometry classes. The zone association in the dialog plug-in searches these for
        /// rows inside a zone polygon, then loads the feature each row points to by class id and
        /// FID.
        /// </summary>
        internal const string NetworkPointFClassName    = "WA_POINT";
        internal const string NetworkLineFClassName     = "WA_LINE";

        internal const string ArmatureFClassName        = "WA_ARMATURE";
        internal const string EmitterFClassName         = "WA_EMITTER";
        internal const string FittingFClassName         = "WA_FITTING";
        internal const string HouseConnectorFClassName  = "WA_HOUSE_CONNECTOR";
        internal const string HydrantFClassName         = "WA_HYDRANT";
        internal const string MarkerFClassName          = "WA_MARKER";
        internal const string MeterFClassName           = "WA_METER";
        internal const string PigLaunchFClassName       = "WA_PIG_LAUNCH";
        internal const string PressureReductionFClassName = "WA_PRESSURE_REDUCTION";
        internal const string PumpFClassName            = "WA_PUMP";
        internal const string ReservoirFClassName       = "WA_RESERVOIR";
        internal const string SampleFClassName          = "WA_SAMPLE";
        internal const string VentFClassName            = "WA_VENT";
        internal const string SourceFClassName          = "WA_SOURCE";
        internal const string ValveFClassName           = "WA_VALVE";
        internal const string TankFClassName            = "WA_TANK";
        internal const string PipeFClassName            = "WA_PIPE";
        internal const string CasingFClassName          = "WA_CASING";
        internal const string AnodeFClassName           = "WA_ANODE";
        internal const string DamageFClassName          = "WA_DAMAGE";
        internal const string SiteFClassName            = "WA_SITE";
        internal const string SitePointFClassName       = "WA_SITE_POINT";
        internal const string SiteLineFClassName        = "WA_SITE_LINE";
        internal const string SitePolygonFClassName     = "WA_SITE_POLYGON";
        internal const string FacilityFClassName        = "WA_FACILITY";
        internal const string FacilityPointFClassName   = "WA_FACILITY_POINT";
        internal const string FacilityLineFClassName    = "WA_FACILITY_LINE";
        internal const string FacilityPolygonFClassName = "WA_FACILITY_POLYGON";
		internal const string StructureFClassName       = "WA_STRUCTURE";

        internal const string AttrFidPipe = "FID_PIPE";
        internal const string AttrNameNumber = "NAME_NUMBER";

        /// <summary>
        /// Zone classes and the attributes that hold a network feature's zone FID. The dialog
        /// plug-in writes the zone FID into FID_PRESSUREZONE or FID_SUPPLYZONE; the protection zone
        /// has no such attribute here.
        /// </summary>
        internal const string PressureZoneFClassName = "WA_PRESSUREZONE";
        internal const string AttrNameToPressureZone = "FID_PRESSUREZONE";
        internal const string ProtectionZoneFClassName = "WA_PROTECTIONZONE";
        internal const string SupplyZoneFClassName = "WA_SUPPLYZONE";
        internal const string AttrNameToSupplyZone = "FID_SUPPLYZONE";

        /// <summary>
        /// One label class for each labelled feature class, named with a _TBL suffix; each of these
        /// 19 names is matched by exactly one case in GetLabelDefIdForLabelFeatureClassName.
        /// </summary>
        internal const string PipeLabelFClassName                 = "WA_PIPE_TBL";
        internal const string ArmatureLabelFClassName             = "WA_ARMATURE_TBL";
        internal const string SampleLabelFClassName               = "WA_SAMPLE_TBL";
        internal const string EmitterLabelFClassName              = "WA_EMITTER_TBL";
        internal const string VentLabelFClassName                 = "WA_VENT_TBL";
        internal const string MeterLabelFClassName                = "WA_METER_TBL";
        internal const string PressureReductionLabelFClassName    = "WA_PRESSURE_REDUCTION_TBL";
        internal const string SourceLabelFClassName               = "WA_SOURCE_TBL";
        internal const string ReservoirLabelFClassName            = "WA_RESERVOIR_TBL";
        internal const string TankLabelFClassName                 = "WA_TANK_TBL";
        internal const string PumpLabelFClassName                 = "WA_PUMP_TBL";
        internal const string ValveLabelFClassName                = "WA_VALVE_TBL";
        internal const string HydrantLabelFClassName              = "WA_HYDRANT_TBL";
        internal const string HouseConnectorLabelFClassName       = "WA_HOUSE_CONNECTOR_TBL";
        internal const string FittingLabelFClassName              = "WA_FITTING_TBL";
        internal const string PigLaunchLabelFClassName            = "WA_PIG_LAUNCH_TBL";
        internal const string MarkerLabelFClassName               = "WA_MARKER_TBL";
        internal const string SiteLabelFClassName                 = "WA_SITE_TBL";
        internal const string FacilityLabelFClassName             = "WA_FACILITY_TBL";

        /// <summary>
        /// Fixed label definition ids, consecutive from 100 to 118 in the same order as the label
        /// class names above. The pairing between names and ids exists only in the switch below, so
        /// a new label class needs both a constant here and a case there.
        /// </summary>
        internal const long PipeLabelDefId                 = 100L;
        internal const long ArmatureLabelDefId             = 101L;
        internal const long SampleLabelDefId               = 102L;
        internal const long EmitterLabelDefId              = 103L;
        internal const long VentLabelDefId                 = 104L;
        internal const long MeterLabelDefId                = 105L;
        internal const long PressureReductionLabelDefId    = 106L;
        internal const long SourceLabelDefId               = 107L;
        internal const long ReservoirLabelDefId            = 108L;
        internal const long TankLabelDefId                 = 109L;
        internal const long PumpLabelDefId                 = 110L;
        internal const long ValveLabelDefId                = 111L;
        internal const long HydrantLabelDefId              = 112L;
        internal const long HouseConnectorLabelDefId       = 113L;
        internal const long FittingLabelDefId              = 114L;
        internal const long PigLaunchLabelDefId            = 115L;
        internal const long MarkerLabelDefId               = 116L;
        internal const long SiteLabelDefId                 = 117L;
        internal const long FacilityLabelDefId             = 118L;


        /// <summary>
        /// Das mitgelieferte Labeling ist nicht an die Objektklassen gekoppelt, sondern hat feste Ids.
        /// Diese Methode liefert diese LabelDefIds
        /// </summary>
        /// <param name="featureClassName"></param>
        /// <returns></returns>
        internal static long GetLabelDefIdForLabelFeatureClassName(string featureClassName)
        {
            // Exact, case-sensitive match on the whole name. For example, WA_PUMP_TBL returns 110,
            // while WA_PUMP (the feature class rather than its label class) or null match no case
            // and fall through to -1.
            switch (featureClassName)
            {
                case PipeLabelFClassName:
                    return Constants.PipeLabelDefId;
                case ArmatureLabelFClassName:
                    return ArmatureLabelDefId;
                case SampleLabelFClassName:
                    return SampleLabelDefId;
                case EmitterLabelFClassName:
                    return EmitterLabelDefId;
                case VentLabelFClassName:
                    return VentLabelDefId;
                case MeterLabelFClassName:
                    return MeterLabelDefId;
                case PressureReductionLabelFClassName:
                    return PressureReductionLabelDefId;
                case SourceLabelFClassName:
                    return SourceLabelDefId;
                case ReservoirLabelFClassName:
                    return ReservoirLabelDefId;
                case TankLabelFClassName:
                    return TankLabelDefId;
                case PumpLabelFClassName:
                    return PumpLabelDefId;
                case ValveLabelFClassName:
                    return ValveLabelDefId;
                case HydrantLabelFClassName:
                    return HydrantLabelDefId;
                case HouseConnectorLabelFClassName:
                    return HouseConnectorLabelDefId;
                case FittingLabelFClassName:
                    return FittingLabelDefId;
                case PigLaunchLabelFClassName:
                    return PigLaunchLabelDefId;
                case MarkerLabelFClassName:
                    return MarkerLabelDefId;
                case SiteLabelFClassName:
                    return SiteLabelDefId;
                case FacilityLabelFClassName:
                    return FacilityLabelDefId;
            }

            // Result for unknown names; every id in the table is positive, so -1 cannot collide
            // with a real one.
            return -1L;
        }


        /// <summary>
        /// Point attribute classes, 15 entries. The marker class has a label definition but is not
        /// in this list, and neither are the site, facility, structure, casing, anode or damage
        /// classes.
        /// </summary>
        internal static readonly string[] PointAttrFCNames =
        {
            ArmatureFClassName,
            EmitterFClassName,
            FittingFClassName,
            HouseConnectorFClassName,
            HydrantFClassName,
            MeterFClassName,
            PigLaunchFClassName,
            PressureReductionFClassName,
            PumpFClassName,
            ReservoirFClassName,
            SampleFClassName,
            VentFClassName,
			SourceFClassName,
			ValveFClassName,
			TankFClassName,
        };

        /// <summary>
        /// Line attribute classes; the pipe class is the only entry.
        /// </summary>
        internal static readonly string[] LineAttrFCNames =
        {
            PipeFClassName,
        };


		/// <summary>
		/// Nested so that its names can reuse NetworkLineFClassName and NetworkPointFClassName
		/// without clashing with the outer constants; callers write
		/// Constants.Cable.NetworkLineFClassName. All of its names carry the WA_C_ prefix.
		/// </summary>
		internal static class Cable
        {
            internal const string NetworkLineFClassName = "WA_C_LINE";
            internal const string NetworkPointFClassName = "WA_C_POINT";
            internal const string CableFClassName = "WA_C_CABLE";
            internal const string CablePointFClassName = "WA_C_CABLE_POINT";
            internal const string ControlCabinetFClassName = "WA_C_CONTROL_CABINET";
        }
    }
}
