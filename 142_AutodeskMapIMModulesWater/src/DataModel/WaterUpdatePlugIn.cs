/*
 * Update plug-in for the Water module data model, driven by an XML structure description read from
 * an embedded resource. It supplies the conventional version steps and hooks extra work onto the
 * events of particular XML versions. Before 3.0.3 it runs the Version30003 step. Before 6.0.3 it
 * turns WA_V_PIPE into a view. After 5.0.0 it runs the version 5.0.0 step from the Water factory
 * registered for this connection, which adjusts label definition 100.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.Water.DataModel.DAL;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class WaterUpdatePlugIn : XmlBasedDocumentStructureUpdatePlugIn
    {
        private const string dataModelFileName = "WaterDataModel.genx.gz";

        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile, out string fullQualifiedXmlStructureUpdateResourceName)
        {
            // No file on disk is used. The resource name is this type's namespace plus the file
            // name, e.g. Autodesk.Map.IM.Modules.Water.DataModel.WaterDataModel.genx.gz for this
            // class.
            xmlStructureUpdateFile = null;
            fullQualifiedXmlStructureUpdateResourceName = GetType().Namespace + "." + dataModelFileName;
        }

        public override CategoryType Category()
        {
            return CategoryType.Module;
        }

        protected override ICollection<DocumentStructureUpdateVersionBase> GetConventionalStructureVersions()
        {
            // The steps are listed in ascending version order, from 1.0.2 to 4.0.2.
            var documentStructureUpdateVersions = new List<DocumentStructureUpdateVersionBase>
            {
                new Version10002(),
                new Version10007(),
                new Version10008(),
                new Version10010(),
                new Version10012(),
                new Version10014(),
                new Version10017(),
                new Version10018(),
                new Version10020(),
                new Version10022(),
                new Version20001(),
                new Version20002(),
                new Version20004(),
                new Version30001(),
                new Version30004(),
                new Version40001(),
                new Version40002()
            };
            return documentStructureUpdateVersions;
        }

        protected override void AttachVersionEvents(IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            var v303 = new Version(3, 0, 3);
            // Reading a key from an IDictionary throws KeyNotFoundException if that key is absent,
            // so entries for 3.0.3, 6.0.3 and 5.0.0 must be present.
            versionEvents[v303].BeforeStructureUpdate += Version30003_BeforeStructureUpdate;

            // The 6.0.3 handler is subscribed only while WA_V_PIPE exists and is not yet a view.
            Data.FeatureClass fc = TBConnection.FeatureClasses["WA_V_PIPE"];
            if (fc is { } && fc.Type != Data.FeatureClassType.View)
            {
                versionEvents[new Version(6, 0, 3)].BeforeStructureUpdate += Version60003_BeforeStructureUpdate;
            }

            // Special step: Run UpdateStructure of class CommonVersion50000 if not exist on specific data model or perform individual implementation
            versionEvents[new Version(5, 0, 0)].AfterStructureUpdate += AfterVersion050000;
        }

        private void Version30003_BeforeStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // Runs the conventional 3.0.3 step, initialised with this plug-in, ahead of the XML
            // changes for that version.
            var v30003 = new Version30003(); v30003.Init(this); v30003.UpdateStructure();
        }

        private void AfterVersion050000([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // If no factory is found, or it returns no step, nothing further happens after 5.0.0.
            var dataModelFactory = ModulesDataModelFactory.GetInstance<WaterDataModelFactory>(TBConnection, WaterDataModelFactory.WaterModulName);

            if (dataModelFactory != null)
            {
                var version50000 = dataModelFactory.GetVersion50000();

                version50000?.UpdateStructure(this);
            }
        }

        private void Version60003_BeforeStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            Data.FeatureClass fc = TBConnection.FeatureClasses["WA_V_PIPE"];
            // The condition is checked again when the handler runs, so a WA_V_PIPE that is already
            // a view is left alone.
            if (fc is { } && fc.Type != Data.FeatureClassType.View)
            {
                fc.Type = Data.FeatureClassType.View;
                // After the type change, the feature class is saved and then ViewUpdated is
                // called.
                fc.Update();
                fc.ViewUpdated();
            }
        }
    }
}
