using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Construct.DataModel
{
    /// <summary>
    /// Class to perform the actual Data Model Updates
    /// </summary>
    public class CogoUpdatePlugIn : XmlBasedDocumentStructureUpdatePlugIn
    {
        /// <summary>
        /// Embedded resource name is built from the namespace plus this file name, so the namespace
        /// and the resource must stay in step.
        /// </summary>
        private const string dataModelFileName = "CogoDataModel.genx.gz";

        /// <summary>
        /// Get the Cogo xml path.
        /// </summary>
        /// <param name="xmlStructureUpdateFile"></param>
        /// <param name="fullQualifiedXmlStructureUpdateResourceName"></param>
        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile,
            out string fullQualifiedXmlStructureUpdateResourceName)
        {
            xmlStructureUpdateFile = null;
            fullQualifiedXmlStructureUpdateResourceName = GetType().Namespace + '.' + dataModelFileName;
        }

        /// <summary>
        /// Define Cogo Code
        /// </summary>
        public new static readonly DMCodeNumber DMCode = new DMCodeNumber(2, 14, 0);

        /// <summary>
        /// Category
        /// </summary>
        /// <returns></returns>
        public override CategoryType Category()
        {
            return CategoryType.Extension;
        }

        /// <summary>
        /// Whether the plugin is applied by default.
        /// </summary>
        /// <value>
        ///   <c>true</c> if applied by default; otherwise, <c>false</c>.
        /// </value>
        public override bool IsAppliedByDefault => true;

        /// <summary>
        /// Tests whether a feature class or one of its ancestors is suitable as a CoGo feature class.
        /// </summary>
        /// <param name="fc"></param>
        /// <returns></returns>
        public static bool IsCoGoFeatureClass(FeatureClass fc)
        {
            // Only connections that carry the CoGo data model code can have CoGo feature classes.
            if (fc.Connection.DataModelCodes.ContainsKey(DMCode))
            {
                // A polygon class counts only through its parent chain; recursion stops at a class
                // with no parent.
                if (fc.Type == FeatureClassType.Polygon)
                {
                    FeatureClass parentFC = fc.ParentFeatureClass;
                    return parentFC != null && IsCoGoFeatureClass(parentFC);
                }
                else
                {
                    // The reason why checking the name is active is that when planning queue feature class do not inherit data model plug-ins.
                    return String.Equals(DMConst.CONSTRUCT._Name, fc.Name, StringComparison.InvariantCultureIgnoreCase) ||
                           String.Equals(DMConst.CONSTRUCT_LINES._Name, fc.Name, StringComparison.InvariantCultureIgnoreCase) ||
                           String.Equals(DMConst.CONSTRUCT_MARKERS._Name, fc.Name, StringComparison.InvariantCultureIgnoreCase) ||
                           String.Equals(DMConst.CONSTRUCT_POINTS._Name, fc.Name, StringComparison.InvariantCultureIgnoreCase);
                } 
            }

            return false;
        }

        /// <summary>
        /// Get Cogo Versions perform version updater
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
            // The first manifest resource ending in this suffix is used, matched without regard to
            // case.
            foreach (String s in assembly.GetManifestResourceNames())
            {
                if (s.EndsWith(".DBResourcesCOGO.resources", StringComparison.OrdinalIgnoreCase))
                {
                    // Drops ".resources" so the result is the base name ResourceManager needs.
                    string resourceName = s.Substring(0,
                        s.LastIndexOf(".resources", StringComparison.OrdinalIgnoreCase));
                    return new ResourceManager(resourceName, assembly);
                }
            }

            // Null when the assembly embeds no CoGo resources.
            return null;
        }

        /// <summary>
        /// Initialisation
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Set up after the base initialisation; it is paired with the release in Dispose for
            // the same connection.
            CogoPlugInsHelper.Setup(TBConnection);
        }

        /// <summary>
        /// Frees up resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Released only on explicit disposal, and before the base class disposes.
                CogoPlugInsHelper.Release(TBConnection);
            }
            base.Dispose(disposing);
        }
    }
}
