/*
 * Runs a model table conversion for twenty Water feature classes, each paired with its model
 * table. For each pair it gets a converter from GetModelTableConverter, lists the attributes to
 * drop, and calls Convert. The conversions run one after another in the order written. Nineteen
 * pairs drop DATE_CREATION, NARRATIVE and USER_FLAG, while the facility pair drops only NARRATIVE.
 */
using System;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version30003 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(3, 0, 3);
        public override string Commentary => Properties.Resources.Version30003Description;
        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            // Each feature class constant is followed by the name of its model table. The two
            // names are passed as a pair to GetModelTableConverter below.
            const string fcANODE = "WA_ANODE";
            const string fcANODE_MODEL = "WA_ANODE_MODEL";

            const string fcARMATURE = "WA_ARMATURE";
            const string fcARMATURE_MODEL = "WA_ARMATURE_MODEL";

            const string fcCASING = "WA_CASING";
            const string fcCASING_MODEL = "WA_CASING_MODEL";

            const string fcCONTROL_CABLE = "WA_C_CABLE";
            const string fcCONTROL_CABLE_MODEL = "WA_C_CABLE_MODEL";

            // Most model table names are the class name plus _MODEL. This pair breaks that pattern
            // by shortening CONTROL_CABINET to CONTROL_CAB, so the model name cannot be derived
            // from the class name.
            const string fcCONTROL_CAB = "WA_C_CONTROL_CABINET";
            const string fcCONTROL_CAB_MODEL = "WA_C_CONTROL_CAB_MODEL";

            const string fcEMITTER = "WA_EMITTER";
            const string fcEMITTER_MODEL = "WA_EMITTER_MODEL";

            const string fcFITTING = "WA_FITTING";
            const string fcFITTING_MODEL = "WA_FITTING_MODEL";

            const string fcFACILITY = "WA_FACILITY";
            const string fcFACILITY_MODEL = "WA_FACILITY_MODEL";

            const string fcHOUSE_CONNECTION = "WA_HOUSE_CONNECTOR";
            const string fcHOUSE_CONNECTION_MODEL = "WA_HOUSE_CONNECTOR_MODEL";

            const string fcHYDRANT = "WA_HYDRANT";
            const string fcHYDRANT_MODEL = "WA_HYDRANT_MODEL";

            const string fcMARKER = "WA_MARKER";
            const string fcMARKER_MODEL = "WA_MARKER_MODEL";

            const string fcMETER = "WA_METER";
            const string fcMETER_MODEL = "WA_METER_MODEL";

            const string fcPIG_LAUNCH = "WA_PIG_LAUNCH";
            const string fcPIG_LAUNCH_MODEL = "WA_PIG_LAUNCH_MODEL";

            const string fcPIPE = "WA_PIPE";
            const string fcPIPE_MODEL = "WA_PIPE_MODEL";

            // This model table name is shortened as well, to WA_PRESS_REDUCT_MODEL, instead of
            // following the class name.
            const string fcPRESSURE_REDUCTION = "WA_PRESSURE_REDUCTION";
            const string fcPRESSURE_REDUCTION_MODEL = "WA_PRESS_REDUCT_MODEL";

            const string fcPUMP = "WA_PUMP";
            const string fcPUMP_MODEL = "WA_PUMP_MODEL";

            const string fcSAMPLE = "WA_SAMPLE";
            const string fcSAMPLE_MODEL = "WA_SAMPLE_MODEL";

            const string fcTANK = "WA_TANK";
            const string fcTANK_MODEL = "WA_TANK_MODEL";

            const string fcVALVE = "WA_VALVE";
            const string fcVALVE_MODEL = "WA_VALVE_MODEL";

            const string fcVENT = "WA_VENT";
            const string fcVENT_MODEL = "WA_VENT_MODEL";

            // Model Classes
            // Anode
            var converter = GetModelTableConverter(fcANODE, fcANODE_MODEL);
            // The attributes to drop are added to AttributesToDrop before Convert, which is the
            // call that performs the conversion for this pair.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            // Convert finishes for this pair before the next converter is requested, so the pairs
            // are converted strictly in sequence.
            converter.Convert();

            // Armature
            converter = GetModelTableConverter(fcARMATURE, fcARMATURE_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Isolierung
            converter = GetModelTableConverter(fcCASING, fcCASING_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Steuerkabel
            converter = GetModelTableConverter(fcCONTROL_CABLE, fcCONTROL_CABLE_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Steuerschränke
            converter = GetModelTableConverter(fcCONTROL_CAB, fcCONTROL_CAB_MODEL);
            // This converter is built from the shortened model table name declared above, not from
            // the class name plus _MODEL.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Emitter
            converter = GetModelTableConverter(fcEMITTER, fcEMITTER_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Bauelement
            converter = GetModelTableConverter(fcFACILITY, fcFACILITY_MODEL);
            // Only NARRATIVE is listed for the facility pair, so DATE_CREATION and USER_FLAG are
            // not dropped here, unlike every other pair in this step.
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.Convert();

            // Fitting
            converter = GetModelTableConverter(fcFITTING, fcFITTING_MODEL);
            // Fitting is converted after facility even though its constant is declared first. The
            // order of the Convert calls, not of the declarations, sets the sequence.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Hausanschluss
            converter = GetModelTableConverter(fcHOUSE_CONNECTION, fcHOUSE_CONNECTION_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Hydrant
            converter = GetModelTableConverter(fcHYDRANT, fcHYDRANT_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Marker
            converter = GetModelTableConverter(fcMARKER, fcMARKER_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Wasserzähler
            converter = GetModelTableConverter(fcMETER, fcMETER_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Molchschleusen
            converter = GetModelTableConverter(fcPIG_LAUNCH, fcPIG_LAUNCH_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Pipe
            converter = GetModelTableConverter(fcPIPE, fcPIPE_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Druckminderung
            converter = GetModelTableConverter(fcPRESSURE_REDUCTION, fcPRESSURE_REDUCTION_MODEL);
            // The pressure reduction converter uses the shortened model table name
            // WA_PRESS_REDUCT_MODEL declared above.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Pump
            converter = GetModelTableConverter(fcPUMP, fcPUMP_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Probenahmestellen
            converter = GetModelTableConverter(fcSAMPLE, fcSAMPLE_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Behälter
            converter = GetModelTableConverter(fcTANK, fcTANK_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Ventil
            converter = GetModelTableConverter(fcVALVE, fcVALVE_MODEL);
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();

            // Luftventil
            converter = GetModelTableConverter(fcVENT, fcVENT_MODEL);
            // The vent pair is the last conversion. The step ends after this Convert call, and no
            // further save or reload is done here.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.Convert();
        }
    }
}
