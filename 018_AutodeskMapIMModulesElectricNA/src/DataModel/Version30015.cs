using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Modules.Electric.Common.DataModel;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Class Version file for Version 3.0.15.
    /// </summary>
    public class Version30015 : DocumentStructureUpdateVersionBase
    {
        #region DocumentStructureUpdateVersionBase members

        /// <summary>
        /// Gets version number (ID) of this version.
        /// </summary>
        /// <value></value>
        /// <remarks>
        /// <para>
        /// Required. This property should be implemented to return the version number of the update/upgrade process.
        /// </para>
        /// <para>
        /// Used by Upgrade Wizard to determine the version number of the update.
        /// If this method fails to return the version number, the user is informed and the update is not executed.
        /// </para>
        /// </remarks>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(3, 0, 15);
            }
        }

        /// <summary>
        /// Gets information about this structure version.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get
            {
                return Properties.Resources.Version30015Description;
            }
        }

        /// <summary>
        /// Update structure.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Required. This method should be implemented to perform all the necessary steps to update the document structure.
        /// </para>
        /// <para>
        /// Called by Upgrade Wizard when it is determined that document needs to be updated.
        /// This method should create version specific updates. If any error occurs this method should rise an exception.
        /// </para>
        /// </remarks>
        public override void UpdateStructure()
        {
            // The log name carries the UTC date, for example "20240115_Structure_Update.log"; runs
            // on the same day share one file name.
            string logFileNameFormat = "{0}_Structure_Update.log";
            string dateStr = DateTime.Now.ToUniversalTime().ToString("yyyyMMdd");
            string logFileName = string.Format(logFileNameFormat, dateStr);
            // The steps below run in a fixed order: validate the configuration, fix TB data, fix
            // EL data, then show the log.
            CrossSectionIssuesUpdate structUpd = new CrossSectionIssuesUpdate(this, logFileName);

            //validate configuration
            structUpd.ValidateJobConfiguration();

            //fixing issues in TB data
            structUpd.UpdateTBData();

            //fixing issues in EL data
            structUpd.UpdateELData("FixCsIssues");

            //show logfile
            structUpd.OpenLogfileInEditor();
        }
        #endregion
    }
}
