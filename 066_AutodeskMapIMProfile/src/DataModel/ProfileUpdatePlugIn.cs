/*
 * An update plug-in that supplies the profile database structure from an embedded gzip XML
 * resource rather than a file. It classifies itself as an extension and is offered only on Oracle
 * connections. After the structure update for version 1.0.1, it sets AUTO_CREATED to 0 on every
 * TB_PROFILE_AXIS row, if that feature class exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Profile.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Profile.DataModel
{
    /// <summary>
    /// Provides an UpdatePlugIn-class to create the database structure for the profiles
    /// </summary>
    public class ProfileUpdatePlugIn : XmlBasedDocumentStructureUpdatePlugIn
    {
        private const string dataModelFileName = "ProfileDataModel.genx.gz";

        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile, out string fullQualifiedXmlStructureUpdateResourceName)
        {
            xmlStructureUpdateFile = null;
            // The resource name is built from the runtime type's namespace; for this class it is
            // Autodesk.Map.IM.Profile.DataModel.ProfileDataModel.genx.gz.
            fullQualifiedXmlStructureUpdateResourceName = this.GetType().Namespace + "." + dataModelFileName;
        }

        public override CategoryType Category()
        {
            return CategoryType.Extension;
        }

        public override bool IsModuleAvailable(ConnectionIdentifier connectionIdentifier)
        {
            // Compared case-insensitively, so "oracle" and "ORACLE" both enable the module.
            return string.Equals(connectionIdentifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase);
        }

        protected override void AttachVersionEvents(IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            Version beforeVersion = new Version("1.0.1");
            // The handler is attached to the 1.0.1 entry, so it runs only after that version's
            // structure has been created.
            versionEvents[beforeVersion].AfterStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(Version10001_AfterStructureUpdate);
        }

        private void Version10001_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            //update DataStructure after new structure was created
            if (this.TBConnection.FeatureClasses["TB_PROFILE_AXIS"] != null)
            {
                // The statement has no WHERE clause, so it resets the flag on every existing axis
                // row.
                string sqlCommand = string.Format("UPDATE {0} SET {1} = 0", "TB_PROFILE_AXIS", "AUTO_CREATED");
                using (Command command = this.TBConnection.CreateCommand())
                {
                    command.CommandText = sqlCommand;
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
