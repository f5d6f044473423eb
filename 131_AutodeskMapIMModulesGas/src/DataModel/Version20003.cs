using System;
using System.Text;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.Gas.Properties;
using Autodesk.Map.IM.Modules.Gas.Tracing;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.Modules.Gas.DataModel
{
    /// <summary>
    /// Moves equipment descriptions out of each GA_ feature class into its paired _MODEL table, one
    /// converter per class, run in the order listed.
    /// </summary>
    public class Version20003 : DocumentStructureUpdateVersionBase
    {
        #region DocumentStructureUpdateVersionBase Members

        #region Properties
        public override VersionNumber Version
        {
            get
            {
                // Step 2.0.3 of the gas data model; the updater orders steps by this number, so it
                // must stay unique among the gas versions.
                return new VersionNumber(2, 0, 3);
            }
        }

        public override string Commentary
        {
            get
            {
                return Resources.Version20003Description;
            }
        }

        public override bool UpdateCondition
        {
            get
            {
                // Runs on every database that has not yet reached 2.0.3; there is no per-database
                // precondition.
                return true;
            }
        }
        #endregion

        /// <summary>
        /// Each block configures a fresh converter for one feature class and runs it before the
        /// next class is touched, so a failure leaves earlier classes already converted.
        /// </summary>
        public override void UpdateStructure()
        {
            /////////////////////////////////////////////////////////////////////////////////////
            // ASP-1019277: proper value of name_number pasted to new attribute MODEL_NAME and //
            // deleted from table GA_ANODE.                                                    //
            /////////////////////////////////////////////////////////////////////////////////////
            ModelTableConverter modelConverter = GetModelTableConverter("GA_ANODE", "GA_ANODE_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_ANODE.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            // Setting the old and new names is what preserves the equipment name; dropping
            // NAME_NUMBER without them would lose the value.
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_ARMATURE", "GA_ARMATURE_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_ARMATURE.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_BLOW_OFF_VALVE", "GA_BLOW_OFF_VALVE_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_BLOW_OFF_VALVE.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_CASING", "GA_CASING_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");    //delete NAME_NUMBER from GA_CASING.ATT
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_C_CABLE", "GA_C_CABLE_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");    //delete NAME_NUMBER from GA_C_CABLE.ATT
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert();    //delete and add attributes

            modelConverter = GetModelTableConverter("GA_C_CONTROL_CABINET", "GA_C_CONTROL_CAB_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_C_CONTROL_CABINET.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            // GA_FACILITY drops only NAME_NUMBER and NARRATIVE; DATE_CREATION and USER_FLAG stay
            // on this class.
            modelConverter = GetModelTableConverter("GA_FACILITY", "GA_FACILITY_MODEL");
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");    //delete NAME_NUMBER from GA_FACILITY.ATT
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_FILL", "GA_FILL_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_FILL.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_FILTER", "GA_FILTER_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");    //delete NAME_NUMBER from GA_FILTER.ATT
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_FITTING", "GA_FITTING_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");    //delete NAME_NUMBER from GA_FITTING.ATT
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_LIGHT", "GA_LIGHT_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");    //delete NAME_NUMBER from GA_LIGHT.ATT
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            // A null model feature class id means GA_MARKER has no model link yet, so the column,
            // the relation and the conversion are made only then; if a link already exists the
            // whole block is skipped.
            if (this.TBConnection.FeatureClasses["GA_MARKER"].ModelFeatureClassID == null)   //if NULL, no conversion has been done
            {
                // Delete column FID_MODEL from features class management in system table and create/add column
                // in data table
                base.AddColumn("GA_MARKER", "FID_MODEL", DataType.Number, 10, 0);

                // Create attribute relation
                base.AddAttributeRelation("GA_MARKER", "FID_MODEL", "GA_MARKER_MODEL", "FID", "N");

                modelConverter = GetModelTableConverter("GA_MARKER", "GA_MARKER_MODEL");
                modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_MARKER.ATT
                modelConverter.AttributesToDrop.Add("NAME_NUMBER");
                modelConverter.AttributesToDrop.Add("NARRATIVE");
                modelConverter.AttributesToDrop.Add("USER_FLAG");
                modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
                modelConverter.NewModelNameAttribute = "MODEL_NAME";
                modelConverter.Convert(); //delete and add attributes
            }

            modelConverter = GetModelTableConverter("GA_METER", "GA_METER_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_METER.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_ODOUR_EQUIPMENT", "GA_ODOUR_EQUIPMENT_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_ODOUR_EQUIPMENT.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_PIG_LAUNCH", "GA_PIG_LAUNCH_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_PIG_LAUNCH.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_PIPE", "GA_PIPE_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_PIPE.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_PUMP", "GA_PUMP_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_PUMP.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_REGULATOR", "GA_REGULATOR_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_REGULATOR.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";    //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_SAMPLE", "GA_SAMPLE_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");    //delete NAME_NUMBER from GA_SAMPLE.ATT
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_SHUT_OFF_VALVE", "GA_SHUT_OFF_VALVE_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");    //delete NAME_NUMBER from GA_SHUT_OFF_VALVE.ATT
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_SIPHON", "GA_SIPHON_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_SIPHON.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_TANK", "GA_TANK_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_TANK.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes

            modelConverter = GetModelTableConverter("GA_VALVE", "GA_VALVE_MODEL");
            modelConverter.AttributesToDrop.Add("DATE_CREATION");    //delete NAME_NUMBER from GA_VALVE.ATT
            modelConverter.AttributesToDrop.Add("NAME_NUMBER");
            modelConverter.AttributesToDrop.Add("NARRATIVE");
            modelConverter.AttributesToDrop.Add("USER_FLAG");
            modelConverter.OldModelNameAttribute = "NAME_NUMBER";  //copy original value of NAME_NUMBER attribute to MODEL_NAME
            modelConverter.NewModelNameAttribute = "MODEL_NAME";
            modelConverter.Convert(); //delete and add attributes
        }
        #endregion
    }
}
