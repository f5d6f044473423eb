/*
 * Schema update for version 1.0.12 that adds table relations to the water schema. For each of 24
 * classes, the four contact columns FID_INSTALLER, FID_MAINTENANCE, FID_OPERATOR and FID_OWNER are
 * related to the FID column of WA_CONTACT, all with the same final argument "D". For 14 model
 * tables, the ID_COATING_OUTSIDE column is also related to the WA_COATING_TBD domain. The work is
 * done by the inherited AddAttributeRelation and AddRelationToDomain helpers, called in a fixed
 * sequence with literal table and column names.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Water.Properties;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version10012 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 12); }
        }

        public override string Commentary
        {
            get { return Resources.Version10012Description; }
        }

        public override bool UpdateCondition
        {
            // Returns true unconditionally, as in the other steps here except Version10007, which
            // does not override it.
            get { return true; }
        }

        /// <summary>
        /// All work goes through the two inherited helpers. Whether a repeated run, or a table or
        /// column that is not present, is tolerated depends on those helpers, not on this method.
        /// </summary>
        public override void UpdateStructure()
        {
            #region WA_ANODE
            // The arguments are source table, source column, target table and target column, then
            // "D". This same four-call block repeats for every class below with only the source
            // table name changed, 96 calls in all.
            AddAttributeRelation("WA_ANODE", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_ANODE", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_ANODE", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            // WA_ANODE gets only the contact relations and no coating domain relation.
            AddAttributeRelation("WA_ANODE", "FID_OWNER", "WA_CONTACT", "FID", "D");
            #endregion

            #region WA_ARMATURE
            AddAttributeRelation("WA_ARMATURE", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_ARMATURE", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_ARMATURE", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_ARMATURE", "FID_OWNER", "WA_CONTACT", "FID", "D");
            // AddRelationToDomain takes the domain table first and then the related table and
            // column, the reverse of AddAttributeRelation's source-first order. The related table
            // is the class's model table, WA_ARMATURE_MODEL, not WA_ARMATURE itself.
            AddRelationToDomain("WA_COATING_TBD", "WA_ARMATURE_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_C_CABLE
            // The three control classes WA_C_CABLE, WA_C_CABLE_POINT and WA_C_CONTROL_CABINET get
            // only the contact relations and no coating domain relation.
            AddAttributeRelation("WA_C_CABLE", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_C_CABLE", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_C_CABLE", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_C_CABLE", "FID_OWNER", "WA_CONTACT", "FID", "D");
            #endregion

            #region WA_C_CABLE_POINT
            // Contact relations only, like WA_C_CABLE above.
            AddAttributeRelation("WA_C_CABLE_POINT", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_C_CABLE_POINT", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_C_CABLE_POINT", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_C_CABLE_POINT", "FID_OWNER", "WA_CONTACT", "FID", "D");
            #endregion

            #region WA_C_CONTROL_CABINET
            // Contact relations only, the last of the three control classes.
            AddAttributeRelation("WA_C_CONTROL_CABINET", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_C_CONTROL_CABINET", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_C_CONTROL_CABINET", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_C_CONTROL_CABINET", "FID_OWNER", "WA_CONTACT", "FID", "D");
            #endregion

            #region WA_CASING
            // WA_CASING follows the armature pattern: contact relations on the class itself, plus
            // the coating domain on WA_CASING_MODEL.
            AddAttributeRelation("WA_CASING", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_CASING", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_CASING", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_CASING", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_CASING_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_EMITTER
            // Contact relations, plus the coating domain on WA_EMITTER_MODEL.
            AddAttributeRelation("WA_EMITTER", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_EMITTER", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_EMITTER", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_EMITTER", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_EMITTER_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_FACILITY
            // WA_FACILITY gets only the contact relations and has no coating domain relation.
            AddAttributeRelation("WA_FACILITY", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_FACILITY", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_FACILITY", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_FACILITY", "FID_OWNER", "WA_CONTACT", "FID", "D");
            #endregion

            #region WA_FITTING
            // WA_FITTING gets both kinds of relation, and its model table is WA_FITTING_MODEL.
            AddAttributeRelation("WA_FITTING", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_FITTING", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_FITTING", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_FITTING", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_FITTING_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_HOUSE_CONNECTOR
            // Both kinds of relation, with the coating domain on WA_HOUSE_CONNECTOR_MODEL.
            AddAttributeRelation("WA_HOUSE_CONNECTOR", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_HOUSE_CONNECTOR", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_HOUSE_CONNECTOR", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_HOUSE_CONNECTOR", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_HOUSE_CONNECTOR_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_HYDRANT
            // Both kinds of relation, with the coating domain on WA_HYDRANT_MODEL.
            AddAttributeRelation("WA_HYDRANT", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_HYDRANT", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_HYDRANT", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_HYDRANT", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_HYDRANT_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_MARKER
            // WA_MARKER gets only the contact relations.
            AddAttributeRelation("WA_MARKER", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_MARKER", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_MARKER", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_MARKER", "FID_OWNER", "WA_CONTACT", "FID", "D");
            #endregion

            #region WA_METER
            // WA_METER likewise gets only the contact relations.
            AddAttributeRelation("WA_METER", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_METER", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_METER", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_METER", "FID_OWNER", "WA_CONTACT", "FID", "D");
            #endregion

            #region WA_PIG_LAUNCH
            // Both kinds of relation, with the coating domain on WA_PIG_LAUNCH_MODEL.
            AddAttributeRelation("WA_PIG_LAUNCH", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PIG_LAUNCH", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PIG_LAUNCH", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PIG_LAUNCH", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_PIG_LAUNCH_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_PIPE
            // Both kinds of relation, with the coating domain on WA_PIPE_MODEL.
            AddAttributeRelation("WA_PIPE", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PIPE", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PIPE", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PIPE", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_PIPE_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_PRESSURE_REDUCTION
            // For pressure reduction, the model table is named WA_PRESS_REDUCT_MODEL rather than
            // following the class-name-plus-_MODEL pattern. Its domain relation sits in its own
            // region, ahead of the contact relations.
            AddRelationToDomain("WA_COATING_TBD", "WA_PRESS_REDUCT_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_PRESSURE_REDUCTION
            // Contact relations for WA_PRESSURE_REDUCTION itself, under a second region with the
            // same name.
            AddAttributeRelation("WA_PRESSURE_REDUCTION", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PRESSURE_REDUCTION", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PRESSURE_REDUCTION", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PRESSURE_REDUCTION", "FID_OWNER", "WA_CONTACT", "FID", "D");
            #endregion

            #region WA_PUMP
            // Both kinds of relation, with the coating domain on WA_PUMP_MODEL.
            AddAttributeRelation("WA_PUMP", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PUMP", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PUMP", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_PUMP", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_PUMP_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_RESERVOIR
            // WA_RESERVOIR gets only the contact relations.
            AddAttributeRelation("WA_RESERVOIR", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_RESERVOIR", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_RESERVOIR", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_RESERVOIR", "FID_OWNER", "WA_CONTACT", "FID", "D");
            #endregion

            #region WA_SAMPLE
            // Both kinds of relation, with the coating domain on WA_SAMPLE_MODEL.
            AddAttributeRelation("WA_SAMPLE", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_SAMPLE", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_SAMPLE", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_SAMPLE", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_SAMPLE_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_SITE
            // WA_SITE gets only the contact relations.
            AddAttributeRelation("WA_SITE", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_SITE", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_SITE", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_SITE", "FID_OWNER", "WA_CONTACT", "FID", "D");
            #endregion

            #region WA_SOURCE
            // WA_SOURCE gets only the contact relations.
            AddAttributeRelation("WA_SOURCE", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_SOURCE", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_SOURCE", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_SOURCE", "FID_OWNER", "WA_CONTACT", "FID", "D");
            #endregion

            #region WA_TANK
            // Both kinds of relation, with the coating domain on WA_TANK_MODEL.
            AddAttributeRelation("WA_TANK", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_TANK", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_TANK", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_TANK", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_TANK_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_VALVE
            // Both kinds of relation, with the coating domain on WA_VALVE_MODEL.
            AddAttributeRelation("WA_VALVE", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_VALVE", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_VALVE", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_VALVE", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_VALVE_MODEL", "ID_COATING_OUTSIDE");
            #endregion

            #region WA_VENT
            // Both kinds of relation, with the coating domain on WA_VENT_MODEL; this is the last
            // class in the sequence.
            AddAttributeRelation("WA_VENT", "FID_INSTALLER", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_VENT", "FID_MAINTENANCE", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_VENT", "FID_OPERATOR", "WA_CONTACT", "FID", "D");
            AddAttributeRelation("WA_VENT", "FID_OWNER", "WA_CONTACT", "FID", "D");
            AddRelationToDomain("WA_COATING_TBD", "WA_VENT_MODEL", "ID_COATING_OUTSIDE");
            #endregion
        }
    }
}
