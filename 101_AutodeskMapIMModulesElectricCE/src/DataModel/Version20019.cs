/*
 * Moves the document structure to 2.0.19 by adding the EL_FEEDER point device class with its
 * attributes, relations, domains and label class. It also adds EL_FEEDER_MODEL and links it as the
 * feeder's model class. UpdateStructure first requires the EL utility and registers the new feeder
 * class in that utility's dictionary. It finally makes ID_VOLTAGE the primary voltage attribute of
 * EL_FEEDER. Columns are added through base class helpers, with captions and descriptions read by
 * GetString from a lazily created resource manager.
 */
using System;
using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// Update step for version 2.0.19; UpdateCondition is constant true, so the step does not
    /// decline to run on its own.
    /// </summary>
    public class Version20019 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Null until the first GetString call builds it, then reused for every lookup.
        /// </summary>
        private ResourceManager _resourcesManager;

        /// <summary>
        /// Returns document structure version number
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(2, 0, 19);
            }
        }

        /// <summary>
        /// Returns version commentary
        /// </summary>
        public override string Commentary
        {
            get
            {
                return ElectricCE.Properties.Resources.Version20019Description;
            }
        }

        /// <summary>
        /// Returns true.
        /// </summary>
        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the string corresponding to an english name name (used to identify the object whose string is retrieved)
        /// </summary>
        /// <param name="englishName">English name of the base object we get the string from</param>
        /// <returns></returns>
        private string GetString(string englishName)
        {
            if (_resourcesManager == null)
            {
                Type currentType = this.GetType();
                // The base name is the runtime type's namespace plus ".DBResources", searched in
                // that type's assembly.
                _resourcesManager = new ResourceManager(currentType.Namespace + ".DBResources", currentType.Assembly);
            }
            // Looked up in the culture set on the module's Resources class;
            // ResourceManager.GetString gives null for an unknown key.
            return _resourcesManager.GetString(englishName, ElectricCE.Properties.Resources.Culture);
        }

        /// <summary>
        /// Updates the structure
        /// </summary>
        public override void UpdateStructure()
        {
            // The EL utility is checked before any change, so a structure without it fails with
            // StructureUpdateException and nothing below runs.
            Data.Utility elUtility = TBConnection.Utilities["EL"];
            if (elUtility == null)
            {
                throw new StructureUpdateException(ElectricCE.Properties.Resources.exception_UtilityELNotFound);
            }

            #region EL_FEEDER

            // Created in the "Device" group as a point class; the returned class is kept for the
            // dictionary entry, the model link and the voltage registration below.
            FeatureClass elFeederFeatureClass = AddFeatureClass("Device", "EL_FEEDER", GetString("fcEL_FEEDER"), FeatureClassType.Point);
            // Registers the feeder class in the EL utility's dictionary only when absent, so a
            // rerun adds no second entry; the stored value is the default of FeatureClassType.
            if (!elUtility.Dictionary.Contains(elFeederFeatureClass))
            {
                elUtility.Dictionary.Add(elFeederFeatureClass.ID, default(FeatureClassType));
            }
            // Column pattern: text as Varchar2 of 255 characters (NARRATIVE 2000), dates as Date,
            // IDs as numbers with precision 10, scale 0 and no measuring unit.
            this.AddFeatureClassAttributeVarchar2("EL_FEEDER", "CADASTRAL_INFO", 255, this.GetString("attrCADASTRAL_INFOCaption"), this.GetString("attrCADASTRAL_INFODescription"));
            this.AddFeatureClassAttributeDate("EL_FEEDER", "DATE_ACQUIRED", this.GetString("attrDATE_ACQUIREDCaption"), this.GetString("attrDATE_ACQUIREDDescription"));
            this.AddFeatureClassAttributeDate("EL_FEEDER", "DATE_CREATION", this.GetString("attrDATE_CREATIONCaption"), this.GetString("attrDATE_CREATIONDescription"));
            this.AddFeatureClassAttributeDate("EL_FEEDER", "DATE_INSTALLATION", this.GetString("attrDATE_INSTALLATIONCaption"), this.GetString("attrDATE_INSTALLATIONDescription"));
            this.AddFeatureClassAttributeDate("EL_FEEDER", "DATE_STARTUP", this.GetString("attrDATE_STARTUPCaption"), this.GetString("attrDATE_STARTUPDescription"));
            this.AddFeatureClassAttributeNumber("EL_FEEDER", "FID_CIRCUIT", 10, 0, this.GetString("attrFID_CIRCUITCaption"), this.GetString("attrFID_CIRCUITDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeNumber("EL_FEEDER", "FID_EXTERNAL_STRUCTURE", 10, 0, this.GetString("attrFID_EXTERNAL_STRUCTURECaption"), this.GetString("attrFID_EXTERNAL_STRUCTUREDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeNumber("EL_FEEDER", "FID_MANUFACTURER", 10, 0, this.GetString("attrFID_MANUFACTURERCaption"), this.GetString("attrFID_MANUFACTURERDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeNumber("EL_FEEDER", "FID_STRUCTURE", 10, 0, this.GetString("attrFID_STRUCTURECaption"), this.GetString("attrFID_STRUCTUREDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeNumber("EL_FEEDER", "ID_CURRENT", 10, 0, this.GetString("attrID_CURRENTCaption"), this.GetString("attrID_CURRENTDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeNumber("EL_FEEDER", "ID_MATERIAL", 10, 0, this.GetString("attrID_MATERIALCaption"), this.GetString("attrID_MATERIALDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeNumber("EL_FEEDER", "ID_NOMINAL_VOLTAGE", 10, 0, this.GetString("attrID_NOMINAL_VOLTAGECaption"), this.GetString("attrID_NOMINAL_VOLTAGEDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeNumber("EL_FEEDER", "ID_NORMAL_STATE", 10, 0, this.GetString("attrID_NORMAL_STATECaption"), this.GetString("attrID_NORMAL_STATEDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeNumber("EL_FEEDER", "ID_PHASE", 10, 0, this.GetString("attrID_PHASECaption"), this.GetString("attrID_PHASEDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeNumber("EL_FEEDER", "ID_STATE", 10, 0, this.GetString("attrID_STATECaption"), this.GetString("attrID_STATEDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeNumber("EL_FEEDER", "ID_VOLTAGE", 10, 0, this.GetString("attrID_VOLTAGECaption"), this.GetString("attrID_VOLTAGEDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeVarchar2("EL_FEEDER", "NAME_NUMBER", 255, this.GetString("attrNAME_NUMBERCaption"), this.GetString("attrNAME_NUMBERDescription"));
            this.AddFeatureClassAttributeVarchar2("EL_FEEDER", "NARRATIVE", 2000, this.GetString("attrNARRATIVECaption"), this.GetString("attrNARRATIVEDescription"));
            this.AddFeatureClassAttributeVarchar2("EL_FEEDER", "SERIAL_NUMBER", 255, this.GetString("attrSERIAL_NUMBERCaption"), this.GetString("attrSERIAL_NUMBERDescription"));
            this.AddFeatureClassAttributeVarchar2("EL_FEEDER", "USER_FLAG", 255, this.GetString("attrUSER_FLAGCaption"), this.GetString("attrUSER_FLAGDescription"));
            this.AddFeatureClassAttributeVarchar2("EL_FEEDER", "VALUE", 255, this.GetString("attrVALUECaption"), this.GetString("attrVALUEDescription"));
            // FID_CIRCUIT and FID_MANUFACTURER point at the FID of EL_CIRCUIT and EL_MANUFACTURER.
            // The ID_ columns are bound to their domain tables, with EL_VOLTAGE_TBD and
            // EL_STATE_TBD each serving two columns.
            this.AddAttributeRelation("EL_FEEDER", "FID_CIRCUIT", "EL_CIRCUIT", "FID", "N");
            this.AddAttributeRelation("EL_FEEDER", "FID_MANUFACTURER", "EL_MANUFACTURER", "FID", "N");
            this.AddRelationToDomain("EL_MATERIAL_TBD", "EL_FEEDER", "ID_MATERIAL");
            this.AddRelationToDomain("EL_VOLTAGE_TBD", "EL_FEEDER", "ID_NOMINAL_VOLTAGE");
            this.AddRelationToDomain("EL_VOLTAGE_TBD", "EL_FEEDER", "ID_VOLTAGE");
            this.AddRelationToDomain("EL_STATE_TBD", "EL_FEEDER", "ID_NORMAL_STATE");
            this.AddRelationToDomain("EL_STATE_TBD", "EL_FEEDER", "ID_STATE");
            this.AddRelationToDomain("EL_PHASE_TBD", "EL_FEEDER", "ID_PHASE");
            this.AddRelationToDomain("EL_CURRENT_TBD", "EL_FEEDER", "ID_CURRENT");

            // The label class EL_FEEDER_TBL is created before the default label definition that
            // names it.
            this.AddLabelFeatureClass("EL_FEEDER", "EL_FEEDER_TBL", GetString("fcEL_FEEDER_TBL"));
            // Binds EL_FEEDER to EL_FEEDER_TBL as its default label, once both classes exist.
            this.AddDefaultLabelDef(863, "EL_FEEDER", "EL_FEEDER_TBL");

            #endregion

            #region EL_FEEDER_MODEL

            // Created with "EL_FEEDER" as an extra argument. It holds MODEL_GROUP, MODEL_NAME and
            // CHARACTERISTIC plus manufacturer, material and value columns.
            FeatureClass elFeederModelFeatureClass = AddFeatureClass("Device", "EL_FEEDER_MODEL", GetString("fcEL_FEEDER_MODEL"), FeatureClassType.Point, "EL_FEEDER");
            this.AddFeatureClassAttributeVarchar2("EL_FEEDER_MODEL", "CHARACTERISTIC", 255, this.GetString("attrCHARACTERISTICCaption"), this.GetString("attrCHARACTERISTICDescription"));
            this.AddFeatureClassAttributeNumber("EL_FEEDER_MODEL", "FID_MANUFACTURER", 10, 0, this.GetString("attrFID_MANUFACTURERCaption"), this.GetString("attrFID_MANUFACTURERDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeNumber("EL_FEEDER_MODEL", "ID_MATERIAL", 10, 0, this.GetString("attrID_MATERIALCaption"), this.GetString("attrID_MATERIALDescription"), MeasuringUnit.Unknown);
            this.AddFeatureClassAttributeVarchar2("EL_FEEDER_MODEL", "MODEL_GROUP", 255, this.GetString("attrMODEL_GROUPCaption"), this.GetString("attrMODEL_GROUPDescription"));
            this.AddFeatureClassAttributeVarchar2("EL_FEEDER_MODEL", "MODEL_NAME", 255, this.GetString("attrMODEL_NAMECaption"), this.GetString("attrMODEL_NAMEDescription"));
            this.AddFeatureClassAttributeVarchar2("EL_FEEDER_MODEL", "VALUE", 255, this.GetString("attrVALUECaption"), this.GetString("attrVALUEDescription"));
            this.AddAttributeRelation("EL_FEEDER_MODEL", "FID_MANUFACTURER", "EL_MANUFACTURER", "FID", "N");
            this.AddRelationToDomain("EL_MATERIAL_TBD", "EL_FEEDER_MODEL", "ID_MATERIAL");

            // Links the feeder class to its model class; this needs both classes, so it follows
            // both regions.
            elFeederFeatureClass.ModelFeatureClass = elFeederModelFeatureClass;

            #endregion

            // The voltage attribute registrations for this connection are loaded, and the feeder's
            // entry is looked up by its class ID.
            VoltageAttributes elFeederVoltages =  VoltageAttributesExtension.GetVoltageAttributes(TBConnection);
            VoltageAttribute elFeederVoltage = elFeederVoltages[elFeederFeatureClass.ID];
            // A missing entry is created with ID_VOLTAGE as the primary voltage column and
            // inserted; an existing entry is left unchanged, so a rerun keeps any earlier setting.
            if (null == elFeederVoltage)
            {
                elFeederVoltage = new VoltageAttribute(TBConnection);
                elFeederVoltage.FeatureClassId = elFeederFeatureClass.ID;
                elFeederVoltage.PrimaryVoltageName = "ID_VOLTAGE";
                elFeederVoltages.Insert(elFeederVoltage);
            }
        }
    }
}
