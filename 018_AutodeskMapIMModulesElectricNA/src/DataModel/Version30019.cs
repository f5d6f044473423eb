/*
 * Adds an electric feeder device to the data model. It creates the point feature class EL_FEEDER,
 * registers it in the Electric logical topology with connections to EL_CONDUCTOR, gives it
 * attributes, relations, domain links, a label class and a default label definition. It then
 * creates the attribute class EL_FEEDER_MODEL as the feeder's model class and records a voltage
 * attribute entry for the feeder. UpdateStructure runs as one ordered sequence: the topology check
 * comes before anything is created, each column is added before a relation or domain is attached
 * to it, and the feeder's ID is read only after the class exists. Every caption and description
 * comes through GetString, which builds one ResourceManager on first use and keeps it in
 * _resourcesManager.
 */
using System;
using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class Version30019 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Lazily created resource manager for the DBResources table; null until the first
        /// GetString call, then reused for every later lookup on this instance.
        /// </summary>
        private ResourceManager _resourcesManager;

        /// <summary>
        /// Identifies this update step as 3.0.19.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(3, 0, 19); }
        }

        /// <summary>
        /// Text comes from the module's Resources class, not from the DBResources table that
        /// GetString reads.
        /// </summary>
        public override string Commentary
        {
            get { return Resources.Version30019Description; }
        }

        /// <summary>
        /// Returns true unconditionally, so this property never holds the step back.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        /// <summary>
        /// Retrieve localized string by its name
        /// </summary>
        /// <param name="englishName">name of string to retrieve</param>
        /// <returns>localized string</returns>
        private string GetString(string englishName)
        {
            // Built on first use only, so the many GetString calls in UpdateStructure share one
            // manager instead of creating one per caption.
            if (_resourcesManager == null)
            {
                var type = GetType();
                // The base name is the runtime type's namespace plus ".DBResources"; for this
                // class that is "Autodesk.Map.IM.Modules.ElectricNA.DataModel.DBResources", looked
                // up in the assembly that holds the type.
                _resourcesManager = new ResourceManager(
                     type.Namespace + ".DBResources",
                     type.Assembly);
            }

            // Resources.Culture picks the language; when it is null, ResourceManager falls back to
            // the current UI culture, and a key missing from the table yields null.
            return _resourcesManager.GetString(englishName, Resources.Culture);
        }

        public override void UpdateStructure()
        {
            // The topology is looked up by the fixed name "Electric"; every later topology call in
            // this method works on that one object.
            var topology = this.TBConnection.Topologies.Get("Electric");
            // A safe cast, so a topology of any other kind gives null here instead of throwing.
            var logicalTopology = topology as LogicalTopology;
            if (logicalTopology == null)
            {
                // Thrown before any feature class is created, so a non-logical Electric topology
                // stops the step without adding EL_FEEDER.
                throw new StructureUpdateException(
                    string.Format(Resources.exception_Topology0IsNotALogicalTopology, topology.Name));
            }

            //create feature class electric feeder
            FeatureClass electricFeederClass = AddFeatureClass(
                "Device",
                "EL_FEEDER",
                GetString("fcEL_FEEDER"),
                FeatureClassType.Point
                );

            // The Maintainance service works on the same connection. It first registers the new
            // class in the topology and only then defines its allowed connections.
            Maintainance logicalTopologyService = new Maintainance(TBConnection);
            // Wraps the new feeder class as a simple topology feature class, the only entry in the
            // array passed below.
            Maintainance.SimpleTopologyFeatureClassInfo simpleTopologyFc =
                new Maintainance.SimpleTopologyFeatureClassInfo(electricFeederClass);

            // Adds the feeder class to the logical topology's feature class list, or updates its
            // entry if one is already there.
            logicalTopologyService.AddOrUpdateTopologyFeatureClassInfos(logicalTopology, new Maintainance.SimpleTopologyFeatureClassInfo[]
                                                                                             {
                                                                                                 simpleTopologyFc
                                                                                             });
            // EL_CONDUCTOR is looked up by name and must already exist for the rule to name it;
            // feeders may then connect to conductors in the Electric topology.
            logicalTopologyService.AllowConnectionsBetweenFeatureClasses
                    (logicalTopology, electricFeederClass, TBConnection.FeatureClasses.Get("EL_CONDUCTOR"));

            //--------------------------------------------------------------------------------
            // EL_FEEDER
            //--------------------------------------------------------------------------------

            AddFeatureClassAttributeVarchar2("EL_FEEDER",
                                  "CADASTRAL_INFO",
                                  255,
                                  GetString("attrCADASTRAL_INFOCaption"),
                                  GetString("attrCADASTRAL_INFODescription"));

            // Date columns take no size arguments, unlike the varchar and number columns.
            AddFeatureClassAttributeDate("EL_FEEDER",
                                  "DATE_ACQUIRED",
                                  GetString("attrDATE_ACQUIREDCaption"),
                                  GetString("attrDATE_ACQUIREDDescription"));

            AddFeatureClassAttributeDate("EL_FEEDER",
                                  "DATE_CREATION",
                                  GetString("attrDATE_CREATIONCaption"),
                                  GetString("attrDATE_CREATIONDescription"));

            AddFeatureClassAttributeDate("EL_FEEDER",
                                  "DATE_INSTALLATION",
                                  GetString("attrDATE_INSTALLATIONCaption"),
                                  GetString("attrDATE_INSTALLATIONDescription"));

            AddFeatureClassAttributeDate("EL_FEEDER",
                                  "DATE_STARTUP",
                                  GetString("attrDATE_STARTUPCaption"),
                                  GetString("attrDATE_STARTUPDescription"));

            // Number columns use precision 10 and scale 0, which holds whole numbers up to ten
            // digits, so they fit both row keys and domain codes.
            AddFeatureClassAttributeNumber("EL_FEEDER",
                                    "FID_CIRCUIT",
                                    10,
                                    0,
                                    GetString("attrFID_CIRCUITCaption"),
                                    GetString("attrFID_CIRCUITDescription"),
                                    MeasuringUnit.Unknown);

            // FID_EXTERNAL_STRUCTURE gets no relation in this step; Version30027 relates it to the
            // structural node classes.
            AddFeatureClassAttributeNumber("EL_FEEDER",
                                    "FID_EXTERNAL_STRUCTURE",
                                    10,
                                    0,
                                    GetString("attrFID_EXTERNAL_STRUCTURECaption"),
                                    GetString("attrFID_EXTERNAL_STRUCTUREDescription"),
                                    MeasuringUnit.Unknown);

            AddFeatureClassAttributeNumber("EL_FEEDER",
                                    "FID_MANUFACTURER",
                                    10,
                                    0,
                                    GetString("attrFID_MANUFACTURERCaption"),
                                    GetString("attrFID_MANUFACTURERDescription"),
                                    MeasuringUnit.Unknown);

            // FID_STRUCTURE also stays unrelated here; Version30027 relates it to every structural
            // class.
            AddFeatureClassAttributeNumber("EL_FEEDER",
                                    "FID_STRUCTURE",
                                    10,
                                    0,
                                    GetString("attrFID_STRUCTURECaption"),
                                    GetString("attrFID_STRUCTUREDescription"),
                                    MeasuringUnit.Unknown);

            // ID_ columns hold codes whose allowed values come from the domain tables linked by
            // AddRelationToDomain below.
            AddFeatureClassAttributeNumber("EL_FEEDER",
                                    "ID_CURRENT",
                                    10,
                                    0,
                                    GetString("attrID_CURRENTCaption"),
                                    GetString("attrID_CURRENTDescription"),
                                    MeasuringUnit.Unknown);

            AddFeatureClassAttributeNumber("EL_FEEDER",
                                    "ID_MATERIAL",
                                    10,
                                    0,
                                    GetString("attrID_MATERIALCaption"),
                                    GetString("attrID_MATERIALDescription"),
                                    MeasuringUnit.Unknown);

            // ID_NOMINAL_VOLTAGE and ID_VOLTAGE both draw on EL_VOLTAGE_TBD; ID_VOLTAGE is also
            // named as the primary voltage column at the end of this method.
            AddFeatureClassAttributeNumber("EL_FEEDER",
                                    "ID_NOMINAL_VOLTAGE",
                                    10,
                                    0,
                                    GetString("attrID_NOMINAL_VOLTAGECaption"),
                                    GetString("attrID_NOMINAL_VOLTAGEDescription"),
                                    MeasuringUnit.Unknown);

            AddFeatureClassAttributeNumber("EL_FEEDER",
                                    "ID_NORMAL_STATE",
                                    10,
                                    0,
                                    GetString("attrID_NORMAL_STATECaption"),
                                    GetString("attrID_NORMAL_STATEDescription"),
                                    MeasuringUnit.Unknown);

            AddFeatureClassAttributeNumber("EL_FEEDER",
                                    "ID_PHASE",
                                    10,
                                    0,
                                    GetString("attrID_PHASECaption"),
                                    GetString("attrID_PHASEDescription"),
                                    MeasuringUnit.Unknown);

            AddFeatureClassAttributeNumber("EL_FEEDER",
                                    "ID_STATE",
                                    10,
                                    0,
                                    GetString("attrID_STATECaption"),
                                    GetString("attrID_STATEDescription"),
                                    MeasuringUnit.Unknown);

            AddFeatureClassAttributeNumber("EL_FEEDER",
                                    "ID_VOLTAGE",
                                    10,
                                    0,
                                    GetString("attrID_VOLTAGECaption"),
                                    GetString("attrID_VOLTAGEDescription"),
                                    MeasuringUnit.Unknown);

            // Free-text columns use length 255, except NARRATIVE below.
            AddFeatureClassAttributeVarchar2("EL_FEEDER",
                                  "NAME_NUMBER",
                                  255,
                                  GetString("attrNAME_NUMBERCaption"),
                                  GetString("attrNAME_NUMBERDescription"));

            // NARRATIVE is the one wider text column, at 2000 characters.
            AddFeatureClassAttributeVarchar2("EL_FEEDER",
                                  "NARRATIVE",
                                  2000,
                                  GetString("attrNARRATIVECaption"),
                                  GetString("attrNARRATIVEDescription"));

            AddFeatureClassAttributeVarchar2("EL_FEEDER",
                                  "SERIAL_NUMBER",
                                  255,
                                  GetString("attrSERIAL_NUMBERCaption"),
                                  GetString("attrSERIAL_NUMBERDescription"));

            AddFeatureClassAttributeVarchar2("EL_FEEDER",
                                  "USER_FLAG",
                                  255,
                                  GetString("attrUSER_FLAGCaption"),
                                  GetString("attrUSER_FLAGDescription"));

            AddFeatureClassAttributeVarchar2("EL_FEEDER",
                                  "VALUE",
                                  255,
                                  GetString("attrVALUECaption"),
                                  GetString("attrVALUEDescription"));

            // Points FID_CIRCUIT at EL_CIRCUIT.FID with the extra "N" argument. Version30020 calls
            // this again for Feeder-type classes without that argument.
            AddAttributeRelation("EL_FEEDER",
                          "FID_CIRCUIT",
                          "EL_CIRCUIT", "FID", "N");

            // FID_MANUFACTURER references EL_MANUFACTURER.FID; FID_EXTERNAL_STRUCTURE and
            // FID_STRUCTURE are left without a relation here.
            AddAttributeRelation("EL_FEEDER",
                          "FID_MANUFACTURER",
                          "EL_MANUFACTURER", "FID", "N");

            // Each call ties one existing column to a domain table, so these calls must follow the
            // attribute calls that create the columns.
            AddRelationToDomain("EL_MATERIAL_TBD", "EL_FEEDER", "ID_MATERIAL");
            // One domain table can serve several columns: EL_VOLTAGE_TBD covers both voltage
            // columns here.
            AddRelationToDomain("EL_VOLTAGE_TBD", "EL_FEEDER", "ID_NOMINAL_VOLTAGE");
            AddRelationToDomain("EL_VOLTAGE_TBD", "EL_FEEDER", "ID_VOLTAGE");
            // EL_STATE_TBD likewise covers both ID_NORMAL_STATE and ID_STATE.
            AddRelationToDomain("EL_STATE_TBD", "EL_FEEDER", "ID_NORMAL_STATE");
            AddRelationToDomain("EL_STATE_TBD", "EL_FEEDER", "ID_STATE");
            AddRelationToDomain("EL_PHASE_TBD", "EL_FEEDER", "ID_PHASE");
            AddRelationToDomain("EL_CURRENT_TBD", "EL_FEEDER", "ID_CURRENT");

            //add the label feature class EL_FEEDER_TBL
            AddLabelFeatureClass("EL_FEEDER", "EL_FEEDER_TBL", GetString("fcEL_FEEDER_TBL"));

            //add the default label definition
            AddDefaultLabelDef(864, "EL_FEEDER", "EL_FEEDER_TBL");

            //--------------------------------------------------------------------------------
            // EL_FEEDER_MODEL
            //--------------------------------------------------------------------------------

            FeatureClass electricFeederModelClass = AddFeatureClass(
                "Device",
                "EL_FEEDER_MODEL",
                GetString("fcEL_FEEDER_MODEL"),
                FeatureClassType.Attribute,
                "EL_FEEDER"
                );

            // EL_FEEDER_MODEL was created as an Attribute-type class, with "EL_FEEDER" passed as
            // the last argument. It holds shared model data rather than geometry.
            AddFeatureClassAttributeVarchar2("EL_FEEDER_MODEL",
                                  "CHARACTERISTIC",
                                  255,
                                  GetString("attrCHARACTERISTICCaption"),
                                  GetString("attrCHARACTERISTICDescription"));

            // The model class repeats FID_MANUFACTURER and ID_MATERIAL with the same captions as
            // EL_FEEDER, so both share one resource key.
            AddFeatureClassAttributeNumber("EL_FEEDER_MODEL",
                                    "FID_MANUFACTURER",
                                    10,
                                    0,
                                    GetString("attrFID_MANUFACTURERCaption"),
                                    GetString("attrFID_MANUFACTURERDescription"),
                    MeasuringUnit.Unknown);

            AddFeatureClassAttributeNumber("EL_FEEDER_MODEL",
                                    "ID_MATERIAL",
                                    10,
                                    0,
                                    GetString("attrID_MATERIALCaption"),
                                    GetString("attrID_MATERIALDescription"),
                    MeasuringUnit.Unknown);

            // MODEL_GROUP and MODEL_NAME exist only on the model class, not on EL_FEEDER.
            AddFeatureClassAttributeVarchar2("EL_FEEDER_MODEL",
                                  "MODEL_GROUP",
                                  255,
                                  GetString("attrMODEL_GROUPCaption"),
                                  GetString("attrMODEL_GROUPDescription"));

            AddFeatureClassAttributeVarchar2("EL_FEEDER_MODEL",
                                  "MODEL_NAME",
                                  255,
                                  GetString("attrMODEL_NAMECaption"),
                                  GetString("attrMODEL_NAMEDescription"));

            AddFeatureClassAttributeVarchar2("EL_FEEDER_MODEL",
                                  "VALUE",
                                  255,
                                  GetString("attrVALUECaption"),
                                  GetString("attrVALUEDescription"));

            // Same manufacturer relation as on EL_FEEDER, so a model row and a feeder row point to
            // the same EL_MANUFACTURER table.
            AddAttributeRelation("EL_FEEDER_MODEL",
                         "FID_MANUFACTURER",
                         "EL_MANUFACTURER", "FID", "N");

            // Only ID_MATERIAL on the model class gets a domain; the model class has no other ID_
            // column.
            AddRelationToDomain("EL_MATERIAL_TBD", "EL_FEEDER_MODEL", "ID_MATERIAL");

            // Links the feeder class to its model class once the model class has all its
            // attributes, relations and its domain link.
            electricFeederClass.ModelFeatureClass = electricFeederModelClass;

            //--------------------------------------------------------------------------------
            // EL_VOLTAGE_ATTRIBUTES
            //--------------------------------------------------------------------------------
            VoltageAttributes voltageAttributes = VoltageAttributesExtension.GetVoltageAttributes(TBConnection);
            // Voltage attributes are indexed by feature class ID, so this lookup works only after
            // the feeder class has been created and has an ID.
            VoltageAttribute voltageAttr = voltageAttributes[electricFeederClass.ID];

            // A null entry means the feeder has no voltage record yet. An existing record is left
            // as it is, even if it names a different primary voltage column.
            if (voltageAttr == null)
            {
                // A new record is built on the same connection and filled in before it is
                // inserted.
                voltageAttr = new VoltageAttribute(TBConnection);
                voltageAttr.FeatureClassId = electricFeederClass.ID;
                // Names the ID_VOLTAGE column added to EL_FEEDER above; it is not the
                // ID_NOMINAL_VOLTAGE column.
                voltageAttr.PrimaryVoltageName = "ID_VOLTAGE";

                voltageAttributes.Insert(voltageAttr);
            }
        }
    }
}
