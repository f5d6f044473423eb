/*
 * Runs the cross-section issue repair as the 2.0.15 structure step through
 * CrossSectionIssuesUpdate, which is given this step and a log file name built from the current
 * UTC date.
 */
using System;
using Autodesk.Map.IM.Modules.Electric.Common.DataModel;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel

{
    public class Version20015 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 15); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20015Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            string logFileNameFormat = "{0}_Structure_Update.log";
            DateTime now = DateTime.Now;
            now = now.ToUniversalTime();
            // The log name starts with the UTC date as yyyyMMdd, so every run on the same UTC day
            // gets the same file name ending in _Structure_Update.log.
            string logFileName = string.Format(logFileNameFormat, now.ToString("yyyyMMdd"));

            CrossSectionIssuesUpdate crossSectionUpdate = new CrossSectionIssuesUpdate(this, logFileName);
            // The calls run in a fixed sequence: the job configuration is validated, then the TB
            // data and the EL data are updated, the latter with the FixCsIssues argument, and the
            // log file is opened in an editor last.
            crossSectionUpdate.ValidateJobConfiguration();
            crossSectionUpdate.UpdateTBData();
            crossSectionUpdate.UpdateELData("FixCsIssues");
            crossSectionUpdate.OpenLogfileInEditor();
        }
    }
}
