/*
 * Converts electric feature classes to the 2.0.5 structure, each against its paired model table.
 * UpdateStructure runs a fixed sequence. For each pair it obtains a converter with
 * GetModelTableConverter, adds DATE_CREATION, NAME_NUMBER, NARRATIVE and USER_FLAG to its drop
 * list, sets NAME_NUMBER as the old and MODEL_NAME as the new model name attribute, and calls
 * Convert. EL_CS_DUCT instead only loses its MODEL_NAME column, and EL_SECTIONALIZER may get an
 * attribute relation just before its conversion. The version number, the resource description and
 * an always-true condition come from base class overrides.
 */
using System;
using System.Text;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Supplies one update step through four overrides of DocumentStructureUpdateVersionBase: a
    /// fixed version number, a description read from resources, a gate that is always open, and the
    /// structural work in UpdateStructure.
    /// </summary>
    public class Version20005 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Reports the step as 2.0.5, and each read constructs a new VersionNumber from the three
        /// literal parts, so no instance is cached or shared between calls.
        /// </summary>
        public override Autodesk.Map.IM.Data.VersionNumber Version
        {
            get { return new Autodesk.Map.IM.Data.VersionNumber(2, 0, 5); }
        }

        /// <summary>
        /// Reads the text from the Version20005Description resource on every get, so changing the
        /// wording means editing that resource entry, not this class.
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version20005Description;
            }
        }

        /// <summary>
        /// Returns true unconditionally, so this class never inspects the data before deciding
        /// whether UpdateStructure may run.
        /// </summary>
        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The work is straight-line code with no loop or shared table list: 53 converter blocks,
        /// one DropColumn for EL_CS_DUCT and one conditional AddAttributeRelation for
        /// EL_SECTIONALIZER. The blocks follow the ordinal order of feature class names. Nothing
        /// here catches exceptions, so a failure in any call stops every step after it. Adding a
        /// table means copying a whole block with all six settings, because no block inherits
        /// anything from another.
        /// </summary>
        public override void UpdateStructure()
        {
            //"EL_ACCESS_POINT"
            ModelTableConverter converter = GetModelTableConverter("EL_ACCESS_POINT", "EL_ACCESS_POINT_MODEL");
            // Each block adds its drop names to the converter it has just obtained. A table that
            // needed a different set of dropped attributes would need its own lines here, since no
            // list is shared between blocks.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            // NAME_NUMBER is given as the old model name attribute while it also sits in the drop
            // list above. Both settings reach the converter together when Convert runs, and
            // MODEL_NAME is the new model name attribute for every one of the 53 conversions.
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            // All settings for this pair are made before this call, which is the only point where
            // the pair is converted. The variable is then reassigned by the next
            // GetModelTableConverter call, and each later block sets every property again instead
            // of relying on earlier values.
            converter.Convert();

            //"EL_BREAKER"
            converter = GetModelTableConverter("EL_BREAKER", "EL_BREAKER_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_BUS_BAR"
            converter = GetModelTableConverter("EL_BUS_BAR", "EL_BUS_BAR_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_CAPACITOR"
            converter = GetModelTableConverter("EL_CAPACITOR", "EL_CAPACITOR_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_CAPACITOR_BANK"
            converter = GetModelTableConverter("EL_CAPACITOR_BANK", "EL_CAPACITOR_BANK_MODEL");
            // EL_CAPACITOR_BANK has its own model table, separate from EL_CAPACITOR_MODEL in the
            // block just above. The same split between single and bank tables repeats for elbows,
            // fuses, reclosers, regulators, sectionalizers, switches and transformers.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_CONDUCTOR"
            converter = GetModelTableConverter("EL_CONDUCTOR", "EL_CONDUCTOR_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_CONNECTION_BOX"
            converter = GetModelTableConverter("EL_CONNECTION_BOX", "EL_CONNECTION_BOX_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_CONNECTOR"
            converter = GetModelTableConverter("EL_CONNECTOR", "EL_CONNECTOR_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_CS_DUCT"
            DropColumn("EL_CS_DUCT", "MODEL_NAME");
            
            //"EL_CURRENT_REGULATOR"
            converter = GetModelTableConverter("EL_CURRENT_REGULATOR", "EL_CRT_REGULATOR_MODEL");
            // EL_CS_DUCT, just above, gets no converter: its MODEL_NAME column is simply dropped.
            // EL_CURRENT_REGULATOR pairs with EL_CRT_REGULATOR_MODEL rather than its own name plus
            // _MODEL. Model table names here must therefore match the schema exactly; they cannot
            // be built from a pattern.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_DUCT"
            converter = GetModelTableConverter("EL_DUCT", "EL_DUCT_MODEL");
            // EL_DUCT gets the full conversion with MODEL_NAME as its new model name attribute,
            // while EL_CS_DUCT two steps earlier only loses MODEL_NAME. The two duct classes
            // therefore end up treated differently.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_ELBOW"
            converter = GetModelTableConverter("EL_ELBOW", "EL_ELBOW_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_ELBOW_BANK"
            converter = GetModelTableConverter("EL_ELBOW_BANK", "EL_ELBOW_BANK_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_ENCLOSURE"
            converter = GetModelTableConverter("EL_ENCLOSURE", "EL_ENCLOSURE_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_FAULT_THROWER"
            converter = GetModelTableConverter("EL_FAULT_THROWER", "EL_FAULT_THROWER_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_FEEDER_PILLAR"
            converter = GetModelTableConverter("EL_FEEDER_PILLAR", "EL_FEEDER_PILLAR_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_FUSE"
            converter = GetModelTableConverter("EL_FUSE", "EL_FUSE_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_FUSE_BANK"
            converter = GetModelTableConverter("EL_FUSE_BANK", "EL_FUSE_BANK_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

             //"EL_GENERATOR"
            converter = GetModelTableConverter("EL_GENERATOR", "EL_GENERATOR_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_HANDHOLE"
            converter = GetModelTableConverter("EL_HANDHOLE", "EL_HANDHOLE_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_HEAD_BOLT_OUTLET"
            converter = GetModelTableConverter("EL_HEAD_BOLT_OUTLET", "EL_HD_BOLT_OUTLET_MODEL");
            // Like EL_CRT_REGULATOR_MODEL, this pair uses a model table name that does not repeat
            // the feature class name in full. The same holds further down for the junction
            // cabinet, lightning arrester, load tap changer, sectionalizer bank and transformer
            // bank blocks.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_ISOLATOR"
            converter = GetModelTableConverter("EL_ISOLATOR", "EL_ISOLATOR_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_JUNCTION_CABINET"
            converter = GetModelTableConverter("EL_JUNCTION_CABINET", "EL_JUNCTION_CAB_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_LIGHTNING_ARRESTER"
            converter = GetModelTableConverter("EL_LIGHTNING_ARRESTER", "EL_LIGHTNING_ARRE_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_LINK_BOX"
            converter = GetModelTableConverter("EL_LINK_BOX", "EL_LINK_BOX_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_LOAD_TAP_CHANGER"
            converter = GetModelTableConverter("EL_LOAD_TAP_CHANGER", "EL_LOAD_TAP_CHAN_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_LV_BOARD"
            converter = GetModelTableConverter("EL_LV_BOARD", "EL_LV_BOARD_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_MANHOLE"
            converter = GetModelTableConverter("EL_MANHOLE", "EL_MANHOLE_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_MARKER"
            converter = GetModelTableConverter("EL_MARKER", "EL_MARKER_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_METER"
            converter = GetModelTableConverter("EL_METER", "EL_METER_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_MOTOR"
            converter = GetModelTableConverter("EL_MOTOR", "EL_MOTOR_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_PAD"
            converter = GetModelTableConverter("EL_PAD", "EL_PAD_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_PEDESTAL"
            converter = GetModelTableConverter("EL_PEDESTAL", "EL_PEDESTAL_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_POLE"
            converter = GetModelTableConverter("EL_POLE", "EL_POLE_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_RECLOSER"
            converter = GetModelTableConverter("EL_RECLOSER", "EL_RECLOSER_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_RECLOSER_BANK"
            converter = GetModelTableConverter("EL_RECLOSER_BANK", "EL_RECLOSER_BANK_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_REGULATOR"
            converter = GetModelTableConverter("EL_REGULATOR", "EL_REGULATOR_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_REGULATOR_BANK"
            converter = GetModelTableConverter("EL_REGULATOR_BANK", "EL_REGULATOR_BANK_MODEL");
            // EL_REGULATOR and EL_REGULATOR_BANK use model tables of their own, distinct from
            // EL_CRT_REGULATOR_MODEL, which serves EL_CURRENT_REGULATOR.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_RISER"
            converter = GetModelTableConverter("EL_RISER", "EL_RISER_MODEL");
            // EL_RISER is the last block before the sectionalizer special case. Every block from
            // EL_ACCESS_POINT to here has the same shape, with EL_CS_DUCT as the only exception.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();


            // The sectionalizer feature class is fetched at this point in the sequence, after all
            // earlier conversions and before its own. The attribute check below therefore sees its
            // structure as it stands just before conversion.
            FeatureClass sectionalizerFC = TBConnection.FeatureClasses["EL_SECTIONALIZER"];
            // The relation is built on FID_MODEL, so it is added only when that attribute exists.
            // When the attribute is missing, the relation is skipped and the sectionalizer
            // conversion below still runs.
            if (sectionalizerFC.Attributes.Contains("FID_MODEL"))
            {
                // Links EL_SECTIONALIZER.FID_MODEL to EL_SECTIONALIZER_MODEL.FID before the
                // converter for that same pair runs, so the relation already exists when Convert
                // handles these two tables. No other table in this method gets a relation added.
                AddAttributeRelation("EL_SECTIONALIZER", "FID_MODEL", "EL_SECTIONALIZER_MODEL", "FID");
            }

            //"EL_SECTIONALIZER"
            converter = GetModelTableConverter("EL_SECTIONALIZER", "EL_SECTIONALIZER_MODEL");
            // The relation added just above does not change how this converter is set up. It gets
            // the same drop list and name attributes as every other block.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_SECTIONALIZER_BANK"
            converter = GetModelTableConverter("EL_SECTIONALIZER_BANK", "EL_SECT_BANK_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_SEGMENT"
            converter = GetModelTableConverter("EL_SEGMENT", "EL_SEGMENT_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();


            //"EL_SLEEVE"
            converter = GetModelTableConverter("EL_SLEEVE", "EL_SLEEVE_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert(); 

            //"EL_SUBSTATION"
            converter = GetModelTableConverter("EL_SUBSTATION", "EL_SUBSTATION_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_SWITCH"
            converter = GetModelTableConverter("EL_SWITCH", "EL_SWITCH_MODEL");
            // The switch family runs as four separate pairs, each with its own model table:
            // EL_SWITCH, EL_SWITCHGEAR, EL_SWITCH_BANK and EL_SWITCH_BOARD. EL_SWITCHGEAR sorts
            // before the underscore names in ordinal order.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_SWITCHGEAR"
            converter = GetModelTableConverter("EL_SWITCHGEAR", "EL_SWITCHGEAR_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_SWITCH_BANK"
            converter = GetModelTableConverter("EL_SWITCH_BANK", "EL_SWITCH_BANK_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_SWITCH_BOARD"
            converter = GetModelTableConverter("EL_SWITCH_BOARD", "EL_SWITCH_BOARD_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_TERMINATION"
            converter = GetModelTableConverter("EL_TERMINATION", "EL_TERMINATION_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_TOWER"
            converter = GetModelTableConverter("EL_TOWER", "EL_TOWER_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_TRANSFORMER"
            converter = GetModelTableConverter("EL_TRANSFORMER", "EL_TRANSFORMER_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_TRANSFORMER_BANK"
            converter = GetModelTableConverter("EL_TRANSFORMER_BANK", "EL_TS_BANK_MODEL");
            // EL_TRANSFORMER_BANK pairs with EL_TS_BANK_MODEL, while the next block pairs
            // EL_TS_STATION with EL_TS_STATION_MODEL. Model tables with a TS prefix therefore do
            // not all belong to feature classes with a TS prefix.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();

            //"EL_TS_STATION"
            converter = GetModelTableConverter("EL_TS_STATION", "EL_TS_STATION_MODEL");
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();
 
            //"EL_VAULT"
            converter = GetModelTableConverter("EL_VAULT", "EL_VAULT_MODEL");
            // EL_VAULT is the final conversion, and nothing runs after its Convert call.
            converter.AttributesToDrop.Add("DATE_CREATION");
            converter.AttributesToDrop.Add("NAME_NUMBER");
            converter.AttributesToDrop.Add("NARRATIVE");
            converter.AttributesToDrop.Add("USER_FLAG");
            converter.OldModelNameAttribute = "NAME_NUMBER";
            converter.NewModelNameAttribute = "MODEL_NAME";
            converter.Convert();
        }
    }
}
