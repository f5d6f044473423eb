/*
 * Brings a document to structure version 3.0.12 by making sure WW_MANHOLE has an IS_COVERPLATE
 * attribute and moving any values held in an attribute named IS_COVERLATE into it. UpdateStructure
 * adds IS_COVERPLATE first if it is absent, labelling it with texts from GetString. Only then, if
 * IS_COVERLATE exists, an SQL UPDATE copies its values and the old attribute is removed. This
 * order is required because the UPDATE writes into the new column. GetString creates a single
 * ResourceManager on first use and keeps it in a field for later calls.
 */
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data.Provider;
using System.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Version 3.0.12 documentupdate.
    /// </summary>
    public class Version30012 : DocumentStructureUpdateVersionBase
    {
        #region public update methods

        /// <summary>
        /// Gets version number.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(3, 0, 12); }
        }

        /// <summary>
        /// Gets commentary for update structure.
        /// </summary>
        public override string Commentary
        {
            get { return Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Version30012Description; }
        }

        /// <summary>
        /// Gets condition for update structure.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        /// <summary>
        /// Update the structure to correct database error for cover plate. 
        /// </summary>
        public override void UpdateStructure()
        {
            Autodesk.Map.IM.Data.Attribute fmfAttr;
            FeatureClass fmsFeatureClass;
            // The indexer result is used straight away with no null check, so the document must
            // already contain a WW_MANHOLE feature class.
            fmsFeatureClass = TBConnection.FeatureClasses["WW_MANHOLE"];
            if (!fmsFeatureClass.Attributes.Contains("IS_COVERPLATE"))
            {
                fmfAttr = new Autodesk.Map.IM.Data.Attribute(fmsFeatureClass, "IS_COVERPLATE", Autodesk.Map.IM.Data.DataType.Double);
                // Precision 1 with scale 0 gives a one-digit whole-number column, so values run
                // from -9 to 9.
                fmfAttr.Precision = 1;
                fmfAttr.Scale = 0;
                fmfAttr.Caption = GetString("attrIS_COVERPLATECaption");
                fmfAttr.Description = GetString("attrIS_COVERPLATEDescription");
                fmsFeatureClass.Attributes.Add(fmfAttr);
            }
            // If the document has no IS_COVERLATE attribute, this lookup gives null and the method
            // ends after the add step.
            fmfAttr = fmsFeatureClass.Attributes["IS_COVERLATE"];
            if (fmfAttr != null)
            {
                string sqlStatement;
                // The copy runs on the job connection when jobs are enabled, otherwise on the
                // document connection.
                Autodesk.Map.IM.Data.Provider.Connection fmConnection = TBConnection.IsJobEnabled ? TBConnection.Jobs.JobConnection : TBConnection;
                // The statement has no WHERE clause, so every row is copied. For a class named
                // WW_MANHOLE it reads "UPDATE WW_MANHOLE set IS_COVERPLATE = IS_COVERLATE".
                sqlStatement = string.Format("UPDATE {0} set {1} = {2}", fmsFeatureClass.Name, "IS_COVERPLATE", fmfAttr.Name);
                using (Command fmsCommand = new Command(sqlStatement, fmConnection))
                {
                    fmsCommand.ExecuteNonQuery();
                    // The old attribute is removed only after ExecuteNonQuery returns. If the copy
                    // throws, the source column stays in place.
                    fmsFeatureClass.Attributes.Remove(fmfAttr);
                }
            }
        }

        #endregion
        #region private methods
        /// <summary>
        /// Looks up a key in the DBResources resource set of this assembly, using the culture set
        /// on the module's Resources class.
        /// </summary>
        private string GetString(string englishName)
        {
            if (this._resourcesManager == null)
            {
                _resourcesManager = new ResourceManager("Autodesk.Map.IM.Modules.WasteWater.DataModel.DBResources", this.GetType().Assembly);
            }
            string res = _resourcesManager.GetString(englishName,
                Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.Culture);
            return res;
        }
        #endregion
        #region private variables
        /// <summary>
        /// Stays null until the first GetString call, which fills it.
        /// </summary>
        private ResourceManager _resourcesManager = null;
        #endregion
    }
}
