using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using Autodesk.Map.IM.Construct.DataModel;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Construct.DataStructureDimension
{
    /// <summary>
    /// Class to perform the Dimension Data Model Updates
    /// </summary>
    public class DimensionUpdatePlugIn : XmlBasedDocumentStructureUpdatePlugIn
    {
        /// <summary>
        /// The data model is read from an embedded resource whose name is this class's namespace
        /// plus this file name, so moving the class to another namespace breaks the lookup.
        /// </summary>
        private const string dataModelFileName = "DimensionDataModel.genx.gz";

        /// <summary>
        /// Define Dimension Code
        /// </summary>
        public new static readonly DMCodeNumber DMCode = new DMCodeNumber(2, 13, 0);

        /// <summary>
        /// Category
        /// </summary>
        /// <returns></returns>
        public override CategoryType Category()
        {
            return CategoryType.Extension;
        }

        /// <summary>
        /// Checks the license for the updater
        /// </summary>
        /// <returns></returns>
        public override bool LicenseAvailable()
        {
            return true;
        }

        /// <summary>
        /// Checks if the dimension updater is able to work with the provided updaters
        /// </summary>
        /// <param name="updatePlugIns">List of the plugins to use</param>
        /// <param name="errorMessage">out parameter for the error message if not compatible</param>
        /// <returns></returns>
        public override bool IsCompatible(List<DocumentStructureUpdatePlugIn> updatePlugIns, out string errorMessage)
        {
            if (updatePlugIns == null)
            {
                throw new ArgumentNullException(nameof(updatePlugIns));
            }

            foreach (DocumentStructureUpdatePlugIn plugIn in updatePlugIns)
            {
                // The dimension extension needs the CoGo extension in the same update set; any
                // plug-in carrying the CoGo data model code satisfies it, and the order in the
                // list does not matter.
                if (CogoUpdatePlugIn.DMCode.Equals(plugIn.DataModelCode))
                {
                    errorMessage = null;
                    return true;
                }
            }

            // Reached when the list is empty or holds no CoGo plug-in.
            errorMessage = Resources.DimensionExtensionRequiresCogoExtension;
            return false;
        }

        /// <summary>
        /// Get the Dimension xml path
        /// </summary>
        /// <param name="xmlStructureUpdateFile"></param>
        /// <param name="fullQualifiedXmlStructureUpdateResourceName"></param>
        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile,
            out string fullQualifiedXmlStructureUpdateResourceName)
        {
            // No file on disk is used; the structure comes only from the embedded resource named
            // below.
            xmlStructureUpdateFile = null;
            fullQualifiedXmlStructureUpdateResourceName = GetType().Namespace + '.' + dataModelFileName;
        }

        /// <summary>
        /// Update Version
        /// </summary>
        /// <returns></returns>
        protected override ICollection<DocumentStructureUpdateVersionBase> GetConventionalStructureVersions()
        {
            List<DocumentStructureUpdateVersionBase> versions = new List<DocumentStructureUpdateVersionBase>
                { new Version10001() };

            return versions;
        }

        /// <summary>
        /// Gets a ResourceManager object which retrieves the resources for the current plug-in. 
        /// </summary>
        /// <param name="resourceCulture">The culture to be used to retrieve resources.</param>
        /// <returns>A ResourceManager that retrieves the resources of this plug-in.</returns>
        [CanBeNull]
        protected override ResourceManager GetDataModelResourceManager(out CultureInfo resourceCulture)
        {
            resourceCulture = null;
            // we don't use the standard resource manager, so we need to build it manually 
            System.Reflection.Assembly assembly = GetType().Assembly;
            // The first manifest resource ending in this suffix wins; the suffix is matched
            // without regard to case.
            foreach (string s in assembly.GetManifestResourceNames())
            {
                if (s.EndsWith(".DBResourcesDimension.resources", StringComparison.OrdinalIgnoreCase))
                {
                    // Strips the trailing ".resources" to get the base name ResourceManager
                    // expects, e.g. "X.DBResourcesDimension.resources" becomes
                    // "X.DBResourcesDimension".
                    string resourceName = s.Substring(0,
                        s.LastIndexOf(".resources", StringComparison.OrdinalIgnoreCase));
                    return new ResourceManager(resourceName, assembly);
                }
            }

            // Null when no matching resource is embedded, as the CanBeNull annotation allows.
            return null;
        }
    }
}
