using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Templates.Properties;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Templates.DataModel
{
    /// <summary>
    /// The template update plug-in
    /// </summary>
    public class TemplateUpdatePlugin : XmlBasedDocumentStructureUpdatePlugIn
    {
        /// <summary>
        /// The Document Management Code for Company
        /// </summary>
        internal const int DMCodeCompany = 2;

        /// <summary>
        /// The Document Management Code for the Plug In
        /// </summary>
        internal const int DMCodeCode = 15;

        /// <summary>
        /// The Document Management Code for the Sub Code (always 0)
        /// </summary>
        internal const int DMCodeSubCode = 0;

        /// <summary>
        ///  The Datamodel Code constant indentifying this plug in. Use to find plug in for exception messages.
        /// </summary>
        public static readonly IM.Data.DMCodeNumber DMCode = new IM.Data.DMCodeNumber(DMCodeCompany, DMCodeCode, DMCodeSubCode);
        /// <summary>
        /// The category
        /// </summary>
        /// <returns></returns>
        public override CategoryType Category()
        {
            return CategoryType.Extension;
        }

        const String dataModelFileName = "TemplatesDataModel.genx.gz";

        /// <summary>
        /// Determine whether the specific plug in must be applied on version 0.
        /// </summary>
        public override bool IsAppliedByDefault
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Get the xml structure path
        /// </summary>
        /// <param name="xmlStructureUpdateFile">The xml structure update file</param>
        /// <param name="fullQualifiedXmlStructureUpdateResourceName">The full qualified xml structure update resource name</param>
        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile, out string fullQualifiedXmlStructureUpdateResourceName)
        {
            xmlStructureUpdateFile = null;
            fullQualifiedXmlStructureUpdateResourceName = GetType().Namespace + "." + dataModelFileName;
        }


        /// <summary>
        /// Attach version events
        /// </summary>
        /// <param name="versionEvents">The version events</param>
        protected override void AttachVersionEvents(IDictionary<System.Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            // Before 1.0.0 is applied, the old TB_FEATURE_GROUP table receives its
            // geometry-related columns and its feature class type is set to NONE.
            System.Version version10000 = new System.Version(1, 0, 0);
            versionEvents[version10000].BeforeStructureUpdate += Version10000_BeforeStructureUpdate;

            System.Version version10002 = new System.Version(1, 0, 2);
            versionEvents[version10002].AfterStructureUpdate += Version10002_AfterStructureUpdate;
        }

        /// <summary>
        /// Get the conventional structure versions
        /// </summary>
        /// <returns></returns>
        protected override ICollection<DocumentStructureUpdateVersionBase> GetConventionalStructureVersions()
        {
            var versions = new List<DocumentStructureUpdateVersionBase>
                {
                    new Version20002()
                };
            return versions;
        }

        #region Version callback functions

        private void Version10000_BeforeStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // This version used TB_TEMPLATE_FEATURE to store the templates. The job tables have been updated in version 2.0.2.
            // This is the last version to insert 4D columns into the job tables. 
            // Version 2.0 also preserves geometry, which we don't want in existing jobs.
            // Thus we switch off geometry here. If the plug-in is applied the first time during create, the switch-off is done after the die creation, so no harm is done.

            FeatureClass fc = TBConnection.FeatureClasses[DMConst.TB_FEATURE_GROUP._Name];
            // Only an existing feature class with a type other than 0 is changed; otherwise there
            // is nothing to switch off.
            if (null != fc && 0 != fc.Type)
            {
                if (null == fc.Attributes[DMConst.TB_FEATURE_GROUP._Geometry])
                {
                    // Each column is added only when missing, so running this more than once gives
                    // the same result.
                    fc.Attributes.Add(DMConst.TB_FEATURE_GROUP._Geometry, Autodesk.Map.IM.Data.DataType.Geometry);
                }
                if (null == fc.Attributes[DMConst.TB_FEATURE_GROUP._Orientation])
                {
                    fc.Attributes.Add(DMConst.TB_FEATURE_GROUP._Orientation, Autodesk.Map.IM.Data.DataType.Float, 6, 3, false, 90);
                }
                if (null == fc.Attributes[DMConst.TB_FEATURE_GROUP._Quality])
                {
                    fc.Attributes.Add(DMConst.TB_FEATURE_GROUP._Quality, Autodesk.Map.IM.Data.DataType.Float, 10, 0);
                }
                if (null == fc.Attributes[DMConst.TB_FEATURE_GROUP._Z])
                {
                    fc.Attributes.Add(DMConst.TB_FEATURE_GROUP._Z, Autodesk.Map.IM.Data.DataType.Float, 20, 8);
                }
                // Setting the type to NONE switches off geometry for existing jobs; Update writes
                // the change.
                fc.Type = FeatureClassType.Attribute;
                fc.Update();
            }
        }

        /// <summary>
        /// Copies the value from the column named in usColumnName into DATE_CREATION where
        /// DATE_CREATION is null or older, then runs the update on the job connection.
        /// </summary>
        private void Version10002_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            FeatureClass fc = TBConnection.FeatureClasses[DMConst.TB_FEATURE_GROUP_FEATURE._Name];
            if (null != fc)
            {
                string usColumnName = "DATE_CREATON";
                // The statement runs only when that column exists in the table.
                if (fc.Attributes.Contains(usColumnName))
                {
                    string sql = "UPDATE TB_FEATURE_GROUP_FEATURE SET DATE_CREATION = " + usColumnName + " " +
                                 "WHERE DATE_CREATION IS NULL OR (" + usColumnName + " IS NOT NULL AND " + usColumnName + " > DATE_CREATION)";
                    using (Command cmd = new Command(sql, TBConnection.Jobs.JobConnection))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }
        #endregion Version callback functions
    }
}
