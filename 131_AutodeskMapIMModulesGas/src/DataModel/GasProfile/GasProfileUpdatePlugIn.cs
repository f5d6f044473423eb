using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Update;


namespace Autodesk.Map.IM.Modules.Gas.DataModel.GasProfile
{
    /// <summary>
    /// Schema upgrader for the gas profile; it is offered only on Oracle connections.
    /// </summary>
    public class GasProfileUpdatePlugIn : XmlBasedDocumentStructureUpdatePlugIn
    {
        private const string dataModelFileName = "GasProfileDataModel.genx.gz";

        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile, out string fullQualifiedXmlStructureUpdateResourceName)
        {
            // With no file given, the schema is read from the embedded resource named after this
            // class's namespace plus the file name; moving the class to another namespace breaks
            // the lookup.
            xmlStructureUpdateFile = null;
            fullQualifiedXmlStructureUpdateResourceName = this.GetType().Namespace + "." + dataModelFileName;
        }


        #region IModulePlugIn Members

        public override CategoryType Category()
        {
            return CategoryType.Others;
        }

        public override bool IsModuleAvailable(ConnectionIdentifier connectionIdentifier)
        {
            // The database type is compared without regard to case.
            return String.Equals(connectionIdentifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        protected override ICollection<DocumentStructureUpdateVersionBase> GetConventionalStructureVersions()
        {
            List<DocumentStructureUpdateVersionBase> conventionalStructureVersions;

            conventionalStructureVersions = new List<DocumentStructureUpdateVersionBase>
            {
                new Version10013() 
            };

            return conventionalStructureVersions;
        }

        public override void UpdateDocumentStructure(IStatusDisplay status)
        {
            // IMP-2122 - GasHP data model upgrade
            // Upgrade (silently) the Gas profile to the same data model version as IM Gas HP (Gas 2.8.10)
            DMCodeNumber gasHPDMVersion = new DMCodeNumber(2, 8, 10);
            Versions versions = TBConnection.Versions;
            // When the connection has no version list yet, a new one is built for the same
            // connection.
            if (versions == null)
            {
                versions = new Versions(TBConnection);
            }

            // Only need to upgrade if the profile is a previous version that is close to IM Gas HP
            //
            // Note: Gas DM version 2.8.0 introduced a data model change that broke the gas profile, so we need to
            // apply that change and then upgrade to the version we can support (2.8.10)
            if (versions[gasHPDMVersion] == null)
            {
                var gas280DMVersion = versions[new DMCodeNumber(2, 8, 0)];
                if (gas280DMVersion != null)
                {
                    // Associate the data model version with the update plug-in version so we only run the upgrade once
                    DocumentStructure.AddDataModelCodeInformation(gas280DMVersion.VersionNumber, gasHPDMVersion, null);

                    // Upgrade the gas profile (silently) to the latest gas data model, matching IM Gas HP
                    using (UpdatePlugInHandler handler = new UpdatePlugInHandler(TBConnection, null))
                    {
                        // The gas model upgrade must finish before the profile's own schema is
                        // applied below, because that schema expects the 2.8.10 model.
                        handler.PerformUpdateSilently(gasHPDMVersion);
                    }
                }
            }

            base.UpdateDocumentStructure(status);
        }
    }
}
