/*
 * Configures one ModelTableConverter for each of nine WW classes and its matching _MODEL class,
 * then calls Convert on it before moving to the next class. Each converter gets a list of
 * attributes to drop. All but WW_CASING also name NAME_NUMBER as the old and MODEL_NAME as the new
 * model-name attribute. Two extra steps are placed between conversions: a FID_SECTION_MODEL
 * attribute is removed before the section converter is built, and a rule definition is dropped
 * after the sub drain area conversion.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
  [StructureUpdateDocument(StructureUpdateDocumentType.None)]
  /// <summary>
  /// Automatically generating documents structure version
  /// </summary>
  public class Version30010 : DocumentStructureUpdateVersionBase
  {
    /// <summary>
    /// Version identification for a automatically generated document structure already in use (current document structure)
    /// </summary>
    public override VersionNumber Version => new VersionNumber(3, 0, 10);

    /// <summary>
    /// Version description
    /// </summary>
    public override string Commentary => Properties.Resources.Version30010Description;

    /// <summary>
    /// Returns whether the update is to be applied
    /// </summary>
    public override bool UpdateCondition => true;

      /// <summary>
      /// Remove old attributes from model tables e.g. narrative, dateCreation, nameNumber, userFlag
      /// </summary>
      public override void UpdateStructure()
    {
      // Casing sets no OldModelNameAttribute or NewModelNameAttribute, unlike every later
      // converter, and its drop list holds only NARRATIVE and USER_FLAG.
      ModelTableConverter casingConverter = GetModelTableConverter("WW_CASING", "WW_CASING_MODEL");
      casingConverter.AttributesToDrop.Add("NARRATIVE");
      casingConverter.AttributesToDrop.Add("USER_FLAG");
      // Each converter is fully configured before its own Convert call, and the next class is
      // started only after Convert returns.
      casingConverter.Convert();
      ModelTableConverter coverConverter = GetModelTableConverter("WW_COVER", "WW_COVER_MODEL");
      coverConverter.AttributesToDrop.Add("DATE_CREATION");
      coverConverter.AttributesToDrop.Add("NAME_NUMBER");
      coverConverter.AttributesToDrop.Add("NARRATIVE");
      coverConverter.AttributesToDrop.Add("USER_FLAG");
      // NAME_NUMBER is passed both in the drop list and as OldModelNameAttribute, with MODEL_NAME
      // as NewModelNameAttribute. This same pairing is repeated for meter, pump, section, sub
      // drain area and valve.
      coverConverter.OldModelNameAttribute = "NAME_NUMBER";
      coverConverter.NewModelNameAttribute = "MODEL_NAME";
      coverConverter.Convert();
      ModelTableConverter manHoleConverter = GetModelTableConverter("WW_MANHOLE", "WW_MANHOLE_MODEL");
      manHoleConverter.AttributesToDrop.Add("DATE_CREATION");
      manHoleConverter.AttributesToDrop.Add("NAME_NUMBER");
      manHoleConverter.AttributesToDrop.Add("NARRATIVE");
      manHoleConverter.AttributesToDrop.Add("USER_FLAG");
      manHoleConverter.OldModelNameAttribute = "NAME_NUMBER";
      manHoleConverter.NewModelNameAttribute = "MODEL_NAME";
      manHoleConverter.Convert();
      ModelTableConverter markerConverter = GetModelTableConverter("WW_MARKER", "WW_MARKER_MODEL");
      markerConverter.AttributesToDrop.Add("DATE_CREATION");
      markerConverter.AttributesToDrop.Add("NAME_NUMBER");
      markerConverter.AttributesToDrop.Add("NARRATIVE");
      markerConverter.AttributesToDrop.Add("USER_FLAG");
      markerConverter.OldModelNameAttribute = "NAME_NUMBER";
      markerConverter.NewModelNameAttribute = "MODEL_NAME";
      markerConverter.Convert();
      // Meter's drop list leaves out DATE_CREATION, so that attribute is not passed to this
      // converter to drop.
      ModelTableConverter meterConverter = GetModelTableConverter("WW_METER", "WW_METER_MODEL");
      meterConverter.AttributesToDrop.Add("NAME_NUMBER");
      meterConverter.AttributesToDrop.Add("NARRATIVE");
      meterConverter.AttributesToDrop.Add("USER_FLAG");
      meterConverter.OldModelNameAttribute = "NAME_NUMBER";
      meterConverter.NewModelNameAttribute = "MODEL_NAME";
      meterConverter.Convert();
      // Pump's drop list leaves out USER_FLAG, so that attribute is not passed to this converter
      // to drop.
      ModelTableConverter pumpConverter = GetModelTableConverter("WW_PUMP", "WW_PUMP_MODEL");
      pumpConverter.AttributesToDrop.Add("DATE_CREATION");
      pumpConverter.AttributesToDrop.Add("NAME_NUMBER");
      pumpConverter.AttributesToDrop.Add("NARRATIVE");
      pumpConverter.OldModelNameAttribute = "NAME_NUMBER";
      pumpConverter.NewModelNameAttribute = "MODEL_NAME";
      pumpConverter.Convert();
      // Pre-cleanup before convert of SECTION
      var sectionModel = TBConnection.FeatureClasses["WW_SECTION_MODEL"];
      // The lookup is null-checked, so when WW_SECTION_MODEL has no FID_SECTION_MODEL attribute
      // nothing is removed and the section conversion proceeds unchanged.
      var fidModelAttribute = sectionModel.Attributes["FID_SECTION_MODEL"];
      if (fidModelAttribute != null)
      {
        sectionModel.Attributes.Remove(fidModelAttribute);
      }
      // Built only after the FID_SECTION_MODEL cleanup above, with the same four-attribute drop
      // list as cover, manhole and marker.
      ModelTableConverter sectionConverter = GetModelTableConverter("WW_SECTION", "WW_SECTION_MODEL");
      sectionConverter.AttributesToDrop.Add("DATE_CREATION");
      sectionConverter.AttributesToDrop.Add("NAME_NUMBER");
      sectionConverter.AttributesToDrop.Add("NARRATIVE");
      sectionConverter.AttributesToDrop.Add("USER_FLAG");      
      sectionConverter.OldModelNameAttribute = "NAME_NUMBER";
      sectionConverter.NewModelNameAttribute = "MODEL_NAME";
      sectionConverter.Convert();

      ModelTableConverter subDrainAreaConverter = GetModelTableConverter("WW_SUB_DRAIN_AREA", "WW_SUB_DRAIN_AREA_MODEL");
      subDrainAreaConverter.AttributesToDrop.Add("DATE_CREATION");
      subDrainAreaConverter.AttributesToDrop.Add("NAME_NUMBER");
      subDrainAreaConverter.AttributesToDrop.Add("NARRATIVE");
      subDrainAreaConverter.AttributesToDrop.Add("USER_FLAG");
      // AttributesToNotCopy is used only for sub drain area. These eight attributes are kept in a
      // separate list from AttributesToDrop, which holds the usual four.
      subDrainAreaConverter.AttributesToNotCopy.Add("DISCHARGE_COEFFICIENT");
      subDrainAreaConverter.AttributesToNotCopy.Add("FOUL_WATER_INFLOW");
      subDrainAreaConverter.AttributesToNotCopy.Add("INFILTRATION_INFLOW");
      subDrainAreaConverter.AttributesToNotCopy.Add("INFILTRATION_WATER_COEFFICIENT");
      subDrainAreaConverter.AttributesToNotCopy.Add("INHABITANT_DENSITY");
      subDrainAreaConverter.AttributesToNotCopy.Add("SLOPE_CLASS");
      subDrainAreaConverter.AttributesToNotCopy.Add("USAGE_TIME_PER_DAY");
      subDrainAreaConverter.AttributesToNotCopy.Add("WATER_USAGE");
      subDrainAreaConverter.OldModelNameAttribute = "NAME_NUMBER";
      subDrainAreaConverter.NewModelNameAttribute = "MODEL_NAME";
      subDrainAreaConverter.Convert();
      // The rule definition WW_TransferValuesFromModel_BIU, identified together with the
      // FeatureRules type, is dropped after the sub drain area conversion and before the valve
      // converter is created.
      DropRuleDef("WW_TransferValuesFromModel_BIU", typeof(FeatureRules));
      // Valve gets the same drop list and model-name pair as cover, manhole, marker and section,
      // and is the last class converted.
      ModelTableConverter valveConverter = GetModelTableConverter("WW_VALVE", "WW_VALVE_MODEL");
      valveConverter.AttributesToDrop.Add("DATE_CREATION");
      valveConverter.AttributesToDrop.Add("NAME_NUMBER");
      valveConverter.AttributesToDrop.Add("NARRATIVE");
      valveConverter.AttributesToDrop.Add("USER_FLAG");
      valveConverter.OldModelNameAttribute = "NAME_NUMBER";
      valveConverter.NewModelNameAttribute = "MODEL_NAME";
      valveConverter.Convert();
    }
  }
}
