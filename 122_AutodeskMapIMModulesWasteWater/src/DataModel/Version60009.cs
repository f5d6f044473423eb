using System;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel {
  /// <summary>
  /// Adds the import conflict report feature class to all job templates that contain the imported features.
  /// </summary>
  public class Version60009 : DocumentStructureUpdateVersionBase {
    /// <summary>
    /// Idempotent: templates that already hold the report class are skipped, so running this again
    /// changes nothing.
    /// </summary>
    public override void UpdateStructure() {
      if (!this.TBConnection.IsJobEnabled) {
        // Job module not enabled -> nothing to do
        return;
      }

      FeatureClass importedFeaturesFC = this.TBConnection.FeatureClasses["WW_IMPORTED_FEATURE"];
      FeatureClass reportImportConflictFC = this.TBConnection.FeatureClasses["WW_REPORT_IMPORT_CONFLICT"];

      // Either class is missing when the wastewater import feature is not installed; then there is
      // nothing to add.
      if (importedFeaturesFC == null || reportImportConflictFC == null) {
        // Module not enabled
        return;
      }

      foreach (JobTemplate jobTemplate in this.TBConnection.JobTemplates) {
        bool containedInJobTemplate = jobTemplate.FeatureClasses.Any(t => t.ID == importedFeaturesFC.ID);
        bool containsLogEntries = jobTemplate.FeatureClasses.Any(t => t.ID == reportImportConflictFC.ID);

        if (containedInJobTemplate && !containsLogEntries) {
          // Template not yet updated
          jobTemplate.AddFeatureClass(reportImportConflictFC);

          // Each template is saved individually, only when it was changed.
          this.TBConnection.JobTemplates.Update(jobTemplate);
        }
      }

      // Reload connection (for enclosed job module)
      this.TBConnection.LoadMetaTables(new DummyStatusDisplay());
    }

    public override VersionNumber Version {
      get {
        return new VersionNumber(6, 0, 9);
      }
    }

    public override string Commentary {
      get {
        return Resources.Version60009Description;
      }
    }
  }
}
