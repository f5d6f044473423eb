/*
 * Upgrades a document to structure version 1.0.10 by resetting label definition 831 when it still
 * uses the old geometry query against EL_LOCATION. In that case the query is cleared, automatic
 * labelling is switched off, the user is made to choose the label position, and the change is
 * saved. A definition with any other query is left unchanged.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10010 : DocumentStructureUpdateVersionBase
    {
        #region Versionning
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(1, 0, 10);
            }
        }

        public override string Commentary
        {
            get
            {
                return Properties.Resources.Version10010Description;
            }
        }

        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        public override void UpdateStructure()
        {
            LabelDef plaqueLabelDef = TBConnection.LabelDefs[831L];
            // The "is object" pattern is a null test, so a document without this label definition
            // is skipped.
            if (plaqueLabelDef is object)
            {
                // Builds "SELECT fid, geom FROM EL_LOCATION WHERE FID = ?" to compare against the
                // stored statement.
                string oldGeomSelectStatement = String.Format("SELECT fid, geom FROM {0} WHERE {1} = ?", 
                    "EL_LOCATION", "FID");
                // The match ignores case under the invariant culture, so "select FID, GEOM from
                // el_location where fid = ?" also qualifies; a null statement never matches.
                if (plaqueLabelDef.GeomSelectStatement != null && plaqueLabelDef.GeomSelectStatement.Equals(oldGeomSelectStatement, StringComparison.InvariantCultureIgnoreCase))
                {
                    plaqueLabelDef.GeomSelectStatement = "";
                    plaqueLabelDef.AutoLabel = false;
                    plaqueLabelDef.UserSelectsPosition = true;
                    plaqueLabelDef.Update();
                }
            }
        }

        #endregion
    }
}
