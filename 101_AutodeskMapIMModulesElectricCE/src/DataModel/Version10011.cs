/*
 * Adds the 1.0.11 structure update for the electric feature classes, which moves model naming into
 * separate model tables. UpdateStructure goes through pairs made of a feature class table and its
 * model table, in alphabetical order of the feature class. For each pair it takes a converter from
 * GetModelTableConverter, lists attributes to drop, names NAME_NUMBER as the old model-name
 * attribute and MODEL_NAME as the new one, and then calls Convert. Two steps differ from this
 * pattern: a conditional attribute relation set up before the sectionalizer pair, and a shorter
 * drop list for the luminaire pair. Version, Commentary and UpdateCondition override members of
 * DocumentStructureUpdateVersionBase to describe this step.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// Version 1.0.11
    /// </summary>
    public class Version10011 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public override VersionNumber Version
        {
            // A new VersionNumber is built on every read rather than cached in a field, so each
            // call returns a separate instance holding the same three parts.
            get
            {
                // The parts 1, 0 and 11 match the class name and summary, so changing them here
                // without renaming the class would make the reported version disagree with the
                // name.
                return new VersionNumber(1, 0, 11);
            }
        }

        /// <summary>
        /// Gets description of the document structure update.
        /// </summary>
        /// <value>The commentary.</value>
        public override string Commentary
        {
            // The description is not written inline; it lives in the module's resource strings.
            get
            {
                // Version10011Description is a generated resource property, so the text is edited
                // in the resource file rather than in this class.
                return Resources.Version10011Description;
            }
        }

        /// <summary>
        /// Gets the condition the document structure must be in to need this update version.
        /// </summary>
        /// <value>The condition.</value>
        public override bool UpdateCondition
        {
            // The getter makes no check against the tables or attributes of the connected
            // document.
            get 
            {                
                // The condition is true whatever state the structure is in, so nothing in this
                // class limits the step to documents that still hold the old model columns.
                return true;
            }
        }

        /// <summary>
        /// Updates the structure.
        /// </summary>
        public override void UpdateStructure()
        {            
            // Each block configures one pair in the same order: get the converter for the feature
            // class (first argument) and its model table (second argument), add the attributes to
            // drop, set the old and new model-name attributes, then call Convert. All settings are
            // given before Convert is called on them.
            ModelTableConverter mtc = GetModelTableConverter("EL_ACCESS_POINT", "EL_ACCESS_POINT_MODEL");
            // DATE_CREATION, NAME_NUMBER, NARRATIVE and USER_FLAG are the four names used for the
            // drop list in almost every block below, so a new pair would need the same four lines
            // copied.
            mtc.AttributesToDrop.Add("DATE_CREATION");
            // NAME_NUMBER is listed for dropping and is also named below as OldModelNameAttribute,
            // so the converter receives one attribute in two roles; when editing a block, change
            // these two lines together.
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            // The old model-name attribute is set after the drop list is filled, but both are
            // settings on the converter, and only the Convert call acts on them.
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            // MODEL_NAME is the same target attribute for every pair, so all converted model
            // tables use one attribute name for the model name.
            mtc.NewModelNameAttribute = "MODEL_NAME";
            // Convert runs at once for this pair, before the next pair is configured, so the
            // conversions take place one after another in the written order.
            mtc.Convert();
            // The mtc variable is reassigned to whatever GetModelTableConverter returns for the
            // next pair, and the settings that follow are applied to that returned object.
            // EL_ATTACHMENT_DEV_MODEL is not the feature class name followed by _MODEL, so the
            // second argument cannot be built from the first; it has to be copied exactly.
            mtc = GetModelTableConverter("EL_ATTACHMENT_DEVICE", "EL_ATTACHMENT_DEV_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // From here on, most pairs do follow the feature class name plus _MODEL pattern, for
            // example EL_BREAKER with EL_BREAKER_MODEL.
            mtc = GetModelTableConverter("EL_BREAKER", "EL_BREAKER_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_BUS_BAR", "EL_BUS_BAR_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_CAPACITOR", "EL_CAPACITOR_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_CONDUCTOR", "EL_CONDUCTOR_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_CONNECTOR", "EL_CONNECTOR_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // EL_CURRENT_CONV_MODEL is another model-table name that is shorter than its feature
            // class name, so it is passed as written.
            mtc = GetModelTableConverter("EL_CURRENT_CONVERTER", "EL_CURRENT_CONV_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // The model table for EL_CURRENT_REGULATOR is EL_CRT_REGULATOR_MODEL, which again is
            // not the feature class name plus _MODEL.
            mtc = GetModelTableConverter("EL_CURRENT_REGULATOR", "EL_CRT_REGULATOR_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_DISCHARGER", "EL_DISCHARGER_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // The duct pair is converted with the same drop list and model-name attributes as its
            // neighbours, and has no extra relation step.
            mtc = GetModelTableConverter("EL_DUCT", "EL_DUCT_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_FAULT_THROWER", "EL_FAULT_THROWER_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_FEEDER_PILLAR", "EL_FEEDER_PILLAR_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // EL_FUSE and the EL_FUSE_BANK block that follows are separate pairs, each with its
            // own model table and its own Convert call.
            mtc = GetModelTableConverter("EL_FUSE", "EL_FUSE_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_FUSE_BANK", "EL_FUSE_BANK_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_GENERATOR", "EL_GENERATOR_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_GROUND", "EL_GROUND_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_HANDHOLE", "EL_HANDHOLE_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_ISOLATOR", "EL_ISOLATOR_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // The junction block is the same as the others apart from trailing whitespace after
            // the MODEL_NAME setting, which has no effect.
            mtc = GetModelTableConverter("EL_JUNCTION", "EL_JUNCTION_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";            
            mtc.Convert();
            // EL_LAMP and the EL_LIGHT block after it are separate feature classes with separate
            // model tables.
            mtc = GetModelTableConverter("EL_LAMP", "EL_LAMP_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_LIGHT", "EL_LIGHT_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // EL_LIGHTNING_ARRE_MODEL is another shortened model-table name, so it has to be
            // copied exactly and not derived from the feature class.
            mtc = GetModelTableConverter("EL_LIGHTNING_ARRESTER", "EL_LIGHTNING_ARRE_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_LINK_BOX", "EL_LINK_BOX_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // Unlike the other blocks, this one adds only NAME_NUMBER, NARRATIVE and USER_FLAG to
            // the drop list; DATE_CREATION is not named for EL_LUMINAIRE. Whatever Convert does
            // with dropped attributes therefore covers three names for this pair instead of four.
            mtc = GetModelTableConverter("EL_LUMINAIRE", "EL_LUMINAIRE_MODEL");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            // The model-name settings for the luminaire pair are the same as for every other pair,
            // even though its drop list is shorter.
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_LV_BOARD", "EL_LV_BOARD_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_MANHOLE", "EL_MANHOLE_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_MARKER", "EL_MARKER_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_METER", "EL_METER_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            // No value from one conversion is passed to the next in this method; the only thing
            // the blocks share is the reused mtc variable.
            mtc.Convert();
            mtc = GetModelTableConverter("EL_MINOR_CONSUMER", "EL_MINOR_CONSUMER_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_MOTOR", "EL_MOTOR_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_PAD", "EL_PAD_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_PEDESTAL", "EL_PEDESTAL_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_POLE", "EL_POLE_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_RECLOSER", "EL_RECLOSER_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_REGULATOR", "EL_REGULATOR_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_RISER", "EL_RISER_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // EL_SEC_RELAY_MODEL is the model table for EL_SECONDARY_RELAY, a shortened name
            // passed as written.
            mtc = GetModelTableConverter("EL_SECONDARY_RELAY", "EL_SEC_RELAY_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // Only the sectionalizer pair has this guard. The relation is added only when
            // EL_SECTIONALIZER already has an FID_MODEL attribute; if it has none, the step is
            // skipped and the pair is converted as usual.
            if (TBConnection.FeatureClasses["EL_SECTIONALIZER"].Attributes.Contains("FID_MODEL"))
            {
                // The call names EL_SECTIONALIZER with FID_MODEL and EL_SECTIONALIZER_MODEL with
                // FID as the two ends of the relation.
                AddAttributeRelation("EL_SECTIONALIZER", "FID_MODEL", "EL_SECTIONALIZER_MODEL", "FID");
            }

            // The relation step comes before this conversion in the written order; moving it after
            // Convert would change the order in which the two operations touch the sectionalizer
            // tables.
            mtc = GetModelTableConverter("EL_SECTIONALIZER", "EL_SECTIONALIZER_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_SEGMENT", "EL_SEGMENT_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // EL_SERVICE_PT_MODEL is the shortened model-table name for EL_SERVICE_POINT.
            mtc = GetModelTableConverter("EL_SERVICE_POINT", "EL_SERVICE_PT_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_SLEEVE", "EL_SLEEVE_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_SUBSTATION", "EL_SUBSTATION_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_SWITCH", "EL_SWITCH_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_TERMINATION", "EL_TERMINATION_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_TOWER", "EL_TOWER_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // EL_TRAFO_STATION and the EL_TRANSFORMER pair after it are separate feature classes,
            // each with its own model table.
            mtc = GetModelTableConverter("EL_TRAFO_STATION", "EL_TRAFO_STATION_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_TRANSFORMER", "EL_TRANSFORMER_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // EL_TRANSFORMER_BANK uses the model table EL_TS_BANK_MODEL, another name that cannot
            // be derived from the feature class name.
            mtc = GetModelTableConverter("EL_TRANSFORMER_BANK", "EL_TS_BANK_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            mtc = GetModelTableConverter("EL_VAULT", "EL_VAULT_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            mtc.Convert();
            // This is the last pair, and EL_VOLTAGE_CONV_MODEL is one more shortened model-table
            // name; no summary or cleanup step follows it.
            mtc = GetModelTableConverter("EL_VOLTAGE_CONVERTER", "EL_VOLTAGE_CONV_MODEL");
            mtc.AttributesToDrop.Add("DATE_CREATION");
            mtc.AttributesToDrop.Add("NAME_NUMBER");
            mtc.AttributesToDrop.Add("NARRATIVE");
            mtc.AttributesToDrop.Add("USER_FLAG");
            mtc.OldModelNameAttribute = "NAME_NUMBER";
            mtc.NewModelNameAttribute = "MODEL_NAME";
            // No try block surrounds any of the Convert calls, so an exception from an earlier
            // pair ends the method before later pairs, such as this one, are converted.
            mtc.Convert();
        }
    }
}
