/*
 * Plugs the plotting data model into the XML-based document structure update. The model is read
 * from an embedded resource, the numbered version step classes are listed in ascending order, and
 * post-version hooks are attached through VersionUtils. Init wires the AfterVersionUpdated handler
 * and calls PlotPlugInsHelper.Setup on the connection, and Dispose balances that with
 * PlotPlugInsHelper.Release. Once an update reaches the latest version, the handler imports the
 * default form layouts and the default plot template.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Plot.Data.Properties;
using Version = System.Version;


namespace Autodesk.Map.IM.Plot.Data
{
    public class PlotUpdatePlugIn : XmlBasedDocumentStructureUpdatePlugIn
    {
        /// <summary>
        /// Resource file name that GetXmlStructurePath appends to the class namespace to locate the
        /// embedded data model.
        /// </summary>
        private const string dataModelFileName = "PlotDataModel.genx.gz";

        public override string CaptionPrefixFallback => "PLT ";

        /// <summary>
        /// Gets the category this Plug-In belongs to.
        /// </summary>
        /// <returns>Returns the category of the Plug-In.</returns>
        public override CategoryType Category()
        {
            return CategoryType.GreenPack;
        }

        /// <summary>
        /// Initializes the DocumentStructureUpdatePlugIn.
        /// </summary>
        public override void Init()
        {
            base.Init();

            AfterVersionUpdated += PlotUpdatePlugIn_AfterVersionUpdated;

            PlotPlugInsHelper.Setup(TBConnection);
        }

        /// <summary>
        /// Checks if the plotting module is available
        /// </summary>
        public override bool IsModuleAvailable(Autodesk.Map.IM.Data.Provider.ConnectionIdentifier connectionIdentifier)
        {
            // The module is offered only for connections in enterprise mode; any other connection
            // reports it unavailable.
            return connectionIdentifier.EnterpriseMode;
        }

        #region Version Step Handling

        private void PlotUpdatePlugIn_AfterVersionUpdated(object sender, UpdateVersionEventArgs e)
        {
            /* 
             * Here we install default sheets and it-s templates. But this is done
             * only for latest version and only if connection is not null.
             */
            var latestVersion = GetLatestVersion();
            // The handler runs after every version step, so the imports are limited to the step
            // that reaches the latest version; earlier steps return without touching the database.
            if (e.NewVersion != latestVersion)
            {
                return;
            }
            var connection = TBConnection;
            if (connection == null)
            {
                return;
            }

            // Both imports receive the first entry of GetVersionSteps, and the form layout import
            // also gets the assembly's directory path.
            var conventionalVersion = GetVersionSteps().First();

            VersionUtils.ImportDefaultFormLayouts(AssemblyDirectory.FullName, connection, conventionalVersion);
            VersionUtils.ImportDefaultPlotTemplate(connection, conventionalVersion);
        }

        #endregion

        #region DocumentStructureUpdatePlugIn Implementation

        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile, out string fullQualifiedXmlStructureUpdateResourceName)
        {
            // No file on disk is used; for this class's namespace the resource name resolves to
            // Autodesk.Map.IM.Plot.Data.PlotDataModel.genx.gz.
            xmlStructureUpdateFile = null;
            fullQualifiedXmlStructureUpdateResourceName = GetType().Namespace + "." + dataModelFileName;
        }

        protected override void AttachVersionEvents(IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            VersionUtils.AttachPostVersionUpdates(this, versionEvents);
        }

        protected override ICollection<DocumentStructureUpdateVersionBase> GetConventionalStructureVersions()
        {
            // Entries are in ascending version order; keep new steps in that sequence.
            var conventionalStructureVersions = new List<DocumentStructureUpdateVersionBase>
            {
                new Version10001(),
                new Version10002(),
                new Version10003(),
                new Version10004(),
                new Version10005(),
                new Version10007(),
                new Version10008(),
                new Version20000(),
                new Version30003(),
                new Version30005(),
                new Version30007(),
                new Version30010(),
                new Version30011(),
                new Version40002(),
            };

            return conventionalStructureVersions;
        }

        #endregion

        #region IDisposable Implementation

        protected override void Dispose(Boolean disposing)
        {
            // Release runs only on explicit disposal, pairing the Setup call made in Init for the
            // same connection.
            if (disposing)
            {
                PlotPlugInsHelper.Release(TBConnection);
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
