/*
 * Builds the two logical topologies of the electric data model, one over the network device tables
 * and one over the structure tables. The plug-in's after-structure handler for 1.0.0 creates this
 * step, binds it to the plug-in with Init and then calls UpdateStructure. Each topology comes from
 * a single base-class call that takes a name, a tolerance value, a flow direction, a list of node
 * tables and a two-column array of table pairs.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Services;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.ElectricNA.DataModel;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Version, Commentary and UpdateCondition describe the step, and UpdateStructure does all of
    /// the work; the class holds no fields, so nothing carries over between calls.
    /// </summary>
    public class Version10000 : DocumentStructureUpdateVersionBase
    {
        #region IDocumentStructureUpdateVersion Members

        /// <summary>
        /// 1.0.0 is also the version the plug-in uses as the key when it attaches the
        /// after-structure handler that runs this step.
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 0);
            }
        }

        public override string Commentary
        {
            get
            {
                // The description is read from the module's resources rather than built here.
                return Resources.Version10000Description;
            }
        }

        public override bool UpdateCondition
        {
            get
            {
                // This always returns true, so the step sets no condition of its own before
                // UpdateStructure runs.
                return true;
            }
        }

        /// <summary>
        /// Both topologies use the same 0.001 value and forward flow. Only the name, the node list
        /// and the pair list differ between the two calls.
        /// </summary>
        public override void UpdateStructure()
        {
            // create the electric network topology
            string[] electricNodes = new string[]
            {
                "EL_BREAKER",
                "EL_BUS_BAR",
                "EL_CAPACITOR",
                "EL_CONDUCTOR",
                "EL_CURRENT_REGULATOR",
                "EL_ELBOW",
                "EL_FAULT_THROWER",
                "EL_FUSE",
                "EL_GENERATOR",
                "EL_GROUND",
                "EL_HEAD_BOLT_OUTLET",
                "EL_ISOLATOR",
                "EL_JUNCTION",
                "EL_LIGHT",
                "EL_LIGHTNING_ARRESTER",
                "EL_LOAD_TAP_CHANGER",
                "EL_METER",
                "EL_MOTOR",
                "EL_RECLOSER",
                "EL_REGULATOR",
                "EL_RISER",
                "EL_SECTIONALIZER",
                "EL_SERVICE_POINT",
                "EL_SLEEVE",
                "EL_SWITCH",
                "EL_TERMINATION",
                "EL_TRANSFORMER",
                "EL_WAY"
            };
            // There are 27 rows, one for each of the 28 nodes except EL_CONDUCTOR, so every device
            // table is paired only with the conductor table. The first three rows name
            // EL_CONDUCTOR first and the others name it second. The rows are passed in the order
            // written.
            string[,] connections = new string[,]
            {
                { "EL_CONDUCTOR", "EL_BREAKER" },
                { "EL_CONDUCTOR", "EL_BUS_BAR" },
                { "EL_CONDUCTOR", "EL_CAPACITOR" },
                { "EL_CURRENT_REGULATOR", "EL_CONDUCTOR" },
                { "EL_ELBOW", "EL_CONDUCTOR" },
                { "EL_FAULT_THROWER", "EL_CONDUCTOR" },
                { "EL_FUSE", "EL_CONDUCTOR" },
                { "EL_GENERATOR", "EL_CONDUCTOR" },
                { "EL_GROUND", "EL_CONDUCTOR" },
                { "EL_HEAD_BOLT_OUTLET", "EL_CONDUCTOR" },
                { "EL_ISOLATOR", "EL_CONDUCTOR" },
                { "EL_JUNCTION", "EL_CONDUCTOR" },
                { "EL_LIGHT", "EL_CONDUCTOR" },
                { "EL_LIGHTNING_ARRESTER", "EL_CONDUCTOR" },
                { "EL_LOAD_TAP_CHANGER", "EL_CONDUCTOR" },
                { "EL_METER", "EL_CONDUCTOR" },
                { "EL_MOTOR", "EL_CONDUCTOR" },
                { "EL_RECLOSER", "EL_CONDUCTOR" },
                { "EL_REGULATOR", "EL_CONDUCTOR" },
                { "EL_RISER", "EL_CONDUCTOR" },
                { "EL_SECTIONALIZER", "EL_CONDUCTOR" },
                { "EL_SERVICE_POINT", "EL_CONDUCTOR" },
                { "EL_SLEEVE", "EL_CONDUCTOR" },
                { "EL_SWITCH", "EL_CONDUCTOR" },
                { "EL_TERMINATION", "EL_CONDUCTOR" },
                { "EL_TRANSFORMER", "EL_CONDUCTOR" },
                { "EL_WAY", "EL_CONDUCTOR" }
            };
            // Every table named in a pair also appears in electricNodes. A table added to the node
            // list without its own row in connections would be the only node not paired with
            // EL_CONDUCTOR.
            LogicalTopology electricTopology = CreateLogicalTopology("Electric", 0.001, LogicalTopology.Flow.Forward, electricNodes, connections);

            // create the structural topology
            string[] structuralNodes = new string[]
            {
				"EL_ACCESS_POINT",
				"EL_CAPACITOR_BANK",
				"EL_CONNECTION_BOX",
				"EL_CONNECTOR",
				"EL_ELBOW_BANK",
				"EL_ENCLOSURE",
				"EL_FEEDER_PILLAR",
				"EL_FUSE_BANK",
                "EL_HANDHOLE",
				"EL_JUNCTION_CABINET",
				"EL_LINK_BOX",
				"EL_LV_BOARD",
				"EL_MANHOLE",
				"EL_PAD",
				"EL_PEDESTAL",
				"EL_POLE",
				"EL_RECLOSER_BANK",
				"EL_REGULATOR_BANK",
				"EL_SECTIONALIZER_BANK",
				"EL_SUBSTATION",
				"EL_SWITCH_BANK",
				"EL_SWITCH_BOARD",
				"EL_SWITCHGEAR",
				"EL_TOWER",
				"EL_TRANSFORMER_BANK",
				"EL_TS_STATION",
				"EL_VAULT",
                "EL_SEGMENT"
            };
            // As in the electric set, the 27 rows pair each of the 28 nodes other than EL_SEGMENT
            // with EL_SEGMENT exactly once. The first 19 rows name EL_SEGMENT first, and the last
            // 8, starting at EL_SUBSTATION, name it second.
            string[,] structuralConnections = new string[,]
            {
                { "EL_SEGMENT", "EL_ACCESS_POINT" },
                { "EL_SEGMENT", "EL_CAPACITOR_BANK" },
                { "EL_SEGMENT", "EL_CONNECTION_BOX" },
                { "EL_SEGMENT", "EL_CONNECTOR" },
                { "EL_SEGMENT", "EL_ELBOW_BANK" },
                { "EL_SEGMENT", "EL_ENCLOSURE" },
                { "EL_SEGMENT", "EL_FEEDER_PILLAR" },
                { "EL_SEGMENT", "EL_FUSE_BANK" },
                { "EL_SEGMENT", "EL_HANDHOLE" },
                { "EL_SEGMENT", "EL_JUNCTION_CABINET" },
                { "EL_SEGMENT", "EL_LINK_BOX" },
                { "EL_SEGMENT", "EL_LV_BOARD" },
                { "EL_SEGMENT", "EL_MANHOLE" },
                { "EL_SEGMENT", "EL_PAD" },
                { "EL_SEGMENT", "EL_PEDESTAL" },
                { "EL_SEGMENT", "EL_POLE" },
                { "EL_SEGMENT", "EL_RECLOSER_BANK" },
                { "EL_SEGMENT", "EL_REGULATOR_BANK" },
                { "EL_SEGMENT", "EL_SECTIONALIZER_BANK" },
                { "EL_SUBSTATION", "EL_SEGMENT" },
                { "EL_SWITCH_BANK", "EL_SEGMENT" },
                { "EL_SWITCH_BOARD", "EL_SEGMENT" },
                { "EL_SWITCHGEAR", "EL_SEGMENT" },
                { "EL_TOWER", "EL_SEGMENT" },
                { "EL_TRANSFORMER_BANK", "EL_SEGMENT" },
                { "EL_TS_STATION", "EL_SEGMENT" },
                { "EL_VAULT", "EL_SEGMENT" }
            };
            // The "Structural" topology is separate from "Electric", and the two node lists share
            // no table names, so no table is a node in both.
            LogicalTopology structuralTopology = CreateLogicalTopology("Structural", 0.001, LogicalTopology.Flow.Forward, structuralNodes, structuralConnections);
        }
        #endregion IDocumentStructureUpdateVersion Members
    }
}
