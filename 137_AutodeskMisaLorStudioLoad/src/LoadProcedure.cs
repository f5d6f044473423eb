using System;
using System.Collections.Specialized;
using System.IO;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Load
{
    /// <summary>
    /// A load procedure: the source files of one kind and where their spatial data sources,
    /// layers, maps and symbol libraries go. Execute writes them into a package, one source file
    /// at a time through ProcessSourceFile.
    /// </summary>
    public abstract class LoadProcedure
    {
        private readonly StringCollection sourceFiles = new StringCollection();
        private readonly StringCollection resourceIds = new StringCollection();
        private readonly StringCollection baseNames = new StringCollection();

        protected LoadProcedure()
        {
            RootPath = ResourcePath.LibraryRoot;
            CoordinateSystem = "";
            GenerateSpatialDataSources = true;
            SpatialDataSourcesPath = "";
            SpatialDataSourcesFolder = "";
            GenerateLayers = true;
            LayersPath = "";
            LayersFolder = "";
            MapsPath = "";
            MapsFolder = "";
            SymbolLibrariesPath = "";
            SymbolLibrariesFolder = "";
        }

        public StringCollection SourceFiles { get { return sourceFiles; } }

        /// <summary>The resources the last Execute wrote.</summary>
        public StringCollection ResourceIds { get { return resourceIds; } }

        /// <summary>The folder under which the resources go when their own path is empty.</summary>
        public string RootPath { get; set; }

        public string CoordinateSystem { get; set; }

        public bool GenerateSpatialDataSources { get; set; }
        public string SpatialDataSourcesPath { get; set; }
        public string SpatialDataSourcesFolder { get; set; }

        public bool GenerateLayers { get; set; }
        public string LayersPath { get; set; }
        public string LayersFolder { get; set; }

        public bool GenerateMaps { get; set; }
        public string MapsPath { get; set; }
        public string MapsFolder { get; set; }

        public bool GenerateSymbolLibraries { get; set; }
        public string SymbolLibrariesPath { get; set; }
        public string SymbolLibrariesFolder { get; set; }

        public virtual bool CanGenerateMaps { get { return false; } }
        public virtual bool CanGenerateSymbolLibraries { get { return false; } }

        public string EffectiveSpatialDataSourcesPath { get { return Effective(SpatialDataSourcesPath); } }
        public string EffectiveLayersPath { get { return Effective(LayersPath); } }
        public string EffectiveMapsPath { get { return Effective(MapsPath); } }
        public string EffectiveSymbolLibrariesPath { get { return Effective(SymbolLibrariesPath); } }

        private string Effective(string path)
        {
            return string.IsNullOrEmpty(path) ? RootPath : path;
        }

        /// <summary>
        /// Writes the resources of every source file into a new package at packageFilePath.
        /// </summary>
        public virtual void Execute(string packageFilePath, SiteConnection connection, bool useEnhancedStyle)
        {
            ResourceIds.Clear();
            baseNames.Clear();
            PackageWriter package = new PackageWriter(packageFilePath, string.Format("Created by {0}.Execute().", GetType().Name));
            try
            {
                if (GenerateSpatialDataSources)
                {
                    foreach (string sourceFile in SourceFiles)
                        ProcessSourceFile(package, sourceFile, connection, useEnhancedStyle);
                }
            }
            finally
            {
                package.Close();
            }
        }

        /// <summary>
        /// Loads the source files into the site: the package is written to a temp file and applied.
        /// </summary>
        public void Execute(SiteConnection connection, bool useEnhancedStyle)
        {
            string packageFilePath = Path.GetTempFileName();
            try
            {
                Execute(packageFilePath, connection, useEnhancedStyle);
                using (Stream package = File.OpenRead(packageFilePath))
                    connection.ApplyPackage(package);
            }
            finally
            {
                File.Delete(packageFilePath);
            }
        }

        protected abstract void ProcessSourceFile(PackageWriter package, string filePath, SiteConnection connection, bool useEnhancedStyle);

        /// <summary>
        /// Replaces the characters a resource name may not hold with underscores.
        /// </summary>
        protected static string FixInvalidName(string name)
        {
            foreach (char c in ResourcePath.InvalidPathComponentChars)
                name = name.Replace(c, '_');
            return name;
        }

        /// <summary>
        /// The file's name made a valid resource name, dashes as underscores, and unique within
        /// this Execute: a second file of the same name gets "_1", and so on.
        /// </summary>
        protected string GetUniqueValidResourceBaseName(string filePath)
        {
            string name = FixInvalidName(Path.GetFileNameWithoutExtension(filePath)).Replace('-', '_');
            string unique = name;
            for (int i = 1; baseNames.Contains(unique); i++)
                unique = name + "_" + i;
            baseNames.Add(unique);
            return unique;
        }

        /// <summary>
        /// A layer is written when there is no connection, when the site has none at that path, or
        /// when the one there was never edited since it was created.
        /// </summary>
        protected bool ShouldCreateLayer(SiteConnection connection, string fullLayerName)
        {
            if (connection == null)
                return true;
            ResourceInfo info = connection.NewResourceInfo(fullLayerName, ResourceType.LayerDefinition);
            return !info.Exists || info.ModifiedTime == info.CreationTime;
        }

        /// <summary>
        /// Sites before the 2008 release report a version below 2.
        /// </summary>
        protected bool IsConnectedToPre2008Server(SiteConnection connection)
        {
            Version version = new Version(connection.GetSiteProperties().Version);
            return version.Major < 2;
        }
    }
}
