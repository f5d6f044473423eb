using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;

using JetBrains.Annotations;

using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.Update
{
    /// <summary>
    /// File XML document structure update PlugIn
    /// </summary>
    public class FileXMLDocumentStructureUpdatePlugIn : XmlBasedDocumentStructureUpdatePlugIn
    {
        #region Private classes

        /// <summary>
        /// A resource manager for using .resx files instead of compiled .resources files.
        /// </summary>
        private class ResxResourceManager : ResourceManager
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ResxResourceManager" /> class.
            /// </summary>
            /// <param name="baseName">Name of the base.</param>
            /// <param name="resourceDir">The resource dir.</param>
            /// <exception cref="System.ArgumentNullException">
            /// baseName
            /// or
            /// resourceDir
            /// </exception>
            public ResxResourceManager([JetBrains.Annotations.NotNull] string baseName, [JetBrains.Annotations.NotNull] string resourceDir)
            {
                if (baseName == null)
                {
                    throw new System.ArgumentNullException("baseName");
                }
                if (resourceDir == null)
                {
                    throw new System.ArgumentNullException("resourceDir");
                }

                // change the resource set type to our ResxResourceSet
                System.Type t = this.GetType().BaseType;
                // Looks up the base type's non-public (baseName, resourceDir, resource set type)
                // constructor. This depends on ResourceManager exposing that constructor.
                ConstructorInfo ci = t.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new System.Type[] { typeof(string), typeof(string), typeof(System.Type) }, null);
                // Runs that constructor on this instance, so lookups read files from resourceDir
                // through ResXResourceSet instead of embedded assembly resources.
                ci.Invoke(this, new object[] { baseName, resourceDir, typeof(System.Resources.ResXResourceSet) });
            }

            /// <summary>
            /// Returns the name of the resource file for the satellite assembly for the given culture.
            /// </summary>
            /// <param name="culture">The culture.</param>
            /// <returns>The resulting resource file name.</returns>
            [JetBrains.Annotations.NotNull]
            protected override string GetResourceFileName([JetBrains.Annotations.NotNull] CultureInfo culture)
            {
                string ret = base.GetResourceFileName(culture);
                // The base builds compiled-resource names, e.g. "Texts.de.resources" for culture
                // "de". Swapping the extension gives "Texts.de.resx", so plain .resx files on disk
                // are found.
                return ret.Replace(".resources", ".resx");
            }
        }

        #endregion

        #region public constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileXMLDocumentStructureUpdatePlugIn" /> class.
        /// </summary>
        /// <param name="dataModelInfo">The data model information.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <exception cref="System.ArgumentNullException">fileName</exception>
        public FileXMLDocumentStructureUpdatePlugIn([JetBrains.Annotations.NotNull] IDataModelInfo dataModelInfo, [JetBrains.Annotations.NotNull] string fileName)
            : this(dataModelInfo, fileName, true)
        {
        }

        #endregion

        #region internal constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileXMLDocumentStructureUpdatePlugIn" /> class.
        /// </summary>
        /// <param name="dataModelInfo">The data model information.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="rememberFileName"><c>true</c> to remember the name of the file.</param>
        /// <exception cref="System.ArgumentNullException">fileName</exception>
        internal FileXMLDocumentStructureUpdatePlugIn([JetBrains.Annotations.NotNull] IDataModelInfo dataModelInfo, [JetBrains.Annotations.NotNull] string fileName, bool rememberFileName)
            : base(dataModelInfo)
        {
            // An empty name is rejected here as well, with the same exception type as null.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new System.ArgumentNullException("fileName");
            }

            this.FileName = fileName;
            this.RememberFileName = rememberFileName;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        [JetBrains.Annotations.NotNull]
        public string FileName { get; private set; }

        #endregion

        #region internal properties

        /// <summary>
        /// Gets a value indicating whether to remember the name of the file.
        /// </summary>
        /// <value>
        ///   <c>true</c> if to remember the name of the file; otherwise, <c>false</c>.
        /// </value>
        internal bool RememberFileName { get; private set; }

        #endregion

        #region protected methods

        /// <summary>
        /// Gets the XML structure path.
        /// </summary>
        /// <param name="xmlStructureUpdateFile">The XML structure update file.</param>
        /// <param name="fullQualifiedXmlStructureUpdateResourceName">Full name of the qualified XML structure update resource.</param>
        /// <exception cref="System.InvalidOperationException">Always, since the data model information already provides everything needed.</exception>
        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile, out string fullQualifiedXmlStructureUpdateResourceName)
        {
            // This plug-in always takes its structure from DataModelInfo, so this path always
            // throws.
            throw new System.InvalidOperationException("This method shouldn't be called since we provide already a IDataModelInfo instance which contains all information to get a VersionGraph.");
        }

        /// <summary>
        /// Gets the data model resource manager.
        /// </summary>
        /// <param name="resourceCulture">The resource culture.</param>
        /// <returns>
        /// A resource manager.
        /// </returns>
        protected override System.Resources.ResourceManager GetDataModelResourceManager(out System.Globalization.CultureInfo resourceCulture)
        {
            // No specific culture is ever reported, including when a manager is returned.
            resourceCulture = null;

            string resxFile = this.DataModelInfo.LocalizationResourceFileName;
            // Only names ending in lower-case ".resx" qualify, because the ordinal comparison is
            // case-sensitive. Anything else means no localization.
            if (string.IsNullOrEmpty(resxFile) || !resxFile.EndsWith(".resx", System.StringComparison.Ordinal))
            {
                return null;
            }

            // A relative name is resolved against the XML file's folder, not the working
            // directory. With FileName "models\m.xml", "Texts.resx" becomes "models\Texts.resx".
            if (!System.IO.Path.IsPathRooted(resxFile))
            {
                resxFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.FileName), resxFile);
            }

            // A missing file only skips localization and is not an error.
            if (!System.IO.File.Exists(resxFile))
            {
                // this is okay so we do not need to localize the data store with MapIt, just return null and we go on
                return null;
            }

            // The base name is the file name without ".resx" and the lookup folder is the file's
            // own folder. For "Texts.resx", culture files such as "Texts.de.resx" are looked up
            // beside it.
            ResxResourceManager m = new ResxResourceManager(System.IO.Path.GetFileNameWithoutExtension(resxFile), System.IO.Path.GetDirectoryName(resxFile));

            return m;
        }

        #endregion
    }
}
