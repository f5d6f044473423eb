using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.MdfModel;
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
        /// <summary>The arbitrary X-Y coordinate system in metres, for data that names none.</summary>
        protected const string CoordSysArbXYMeters = "LOCAL_CS[\"Non-Earth (Meter)\",LOCAL_DATUM[\"Local Datum\",0],UNIT[\"Meter\", 1],AXIS[\"X\",EAST],AXIS[\"Y\",NORTH]]";
        protected const string SdfFileExtensionLower = ".sdf";
        protected const string IdxFileExtensionLower = ".idx";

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

        /// <summary>Releases what a load procedure holds (the drawing loader overrides it); the base holds nothing.</summary>
        public virtual void Dispose()
        {
        }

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

        /// <summary>
        /// The extensions of the feature source that a site already holds under resourceId, so a
        /// reload keeps them; none without a connection or when there is no such source.
        /// </summary>
        protected List<Extension> FindExistingExtensions(string resourceId, SiteConnection connection)
        {
            if (connection != null)
            {
                FeatureSourceInfo existing = connection.NewResourceInfo(resourceId) as FeatureSourceInfo;
                if (existing != null && existing.Exists)
                    return FeatureSource.Open(existing, connection).GetExtensions();
            }
            return new List<Extension>();
        }

        /// <summary>
        /// Writes a layer over the first feature class of the feature schema at schemaFilePath that
        /// has a geometry: a style for each kind of geometry the class holds, composite styles of the
        /// default symbols when useEnhancedStyle is set. A version writes the document at that
        /// version.
        /// </summary>
        protected void CreateFeatureSourceLayer(PackageWriter package, string featureSourceId, string schemaFilePath,
            string fullLayerName, MdfVersion version, bool useEnhancedStyle)
        {
            XmlDocument schema = new XmlDocument();
            schema.Load(schemaFilePath);
            XmlNamespaceManager ns = new XmlNamespaceManager(schema.NameTable);
            ns.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
            ns.AddNamespace("fdo", "http://fdo.osgeo.org/schemas");
            XmlElement type = schema.SelectSingleNode("//xs:complexType[@fdo:geometryName]", ns) as XmlElement;
            if (type == null)
                throw new ApplicationException("READ_SCHEMA_FAILED " + schemaFilePath);
            XmlElement schemaElement = (XmlElement)type.SelectSingleNode("ancestor::xs:schema", ns);
            string target = schemaElement.GetAttribute("targetNamespace");
            string schemaName = target.Substring(target.LastIndexOf('/') + 1);
            string className = type.GetAttribute("name");
            if (className.EndsWith("Type"))
                className = className.Substring(0, className.Length - 4);
            string geometryName = type.GetAttribute("geometryName", "http://fdo.osgeo.org/schemas");
            XmlElement geometry = type.SelectSingleNode(".//xs:element[@name='" + geometryName + "']", ns) as XmlElement;
            string geometricTypes = geometry == null ? "" : geometry.GetAttribute("geometricTypes", "http://fdo.osgeo.org/schemas");

            VectorLayerDefinition vld = new VectorLayerDefinition();
            vld.ResourceId = featureSourceId;
            vld.FeatureName = schemaName + ":" + className;
            vld.Geometry = geometryName;
            VectorScaleRange vsr = new VectorScaleRange();
            vld.VectorScaleRanges.Add(vsr);
            foreach (string geometricType in geometricTypes.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (useEnhancedStyle)
                    vsr.FeatureTypeStyles.Add(CreateCompositeStyle(geometricType));
                else
                    vsr.FeatureTypeStyles.Add(CreateBasicStyle(geometricType));
            }
            Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition layerDefinition = new Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition();
            layerDefinition.BaseLayerDefinition = vld;

            XmlDocument document = new XmlDocument();
            document.LoadXml(layerDefinition.Serialize(true));
            if (version != null)
                document.DocumentElement.SetAttribute("version", version.ToString());
            using (MemoryStream stream = new MemoryStream())
            {
                document.Save(stream);
                stream.Position = 0;
                package.AddLayer(fullLayerName, stream, null);
            }
            ResourceIds.Add(fullLayerName + "." + ResourceType.LayerDefinition);
        }

        private static FeatureTypeStyle CreateBasicStyle(string geometricType)
        {
            switch (geometricType)
            {
                case "point":
                    MarkSymbol mark = new MarkSymbol();
                    mark.Fill = new Fill();
                    mark.Edge = new Stroke();
                    mark.SizeX = "0.1";
                    mark.SizeY = "0.1";
                    mark.Fill.ForegroundColor = "FF000000";
                    PointSymbolization2D point = new PointSymbolization2D();
                    point.Symbol = mark;
                    PointRule pointRule = new PointRule();
                    pointRule.PointSymbolization2D = point;
                    PointTypeStyle pointStyle = new PointTypeStyle();
                    pointStyle.PointRules.Add(pointRule);
                    return pointStyle;
                case "curve":
                    LineRule lineRule = new LineRule();
                    lineRule.LineSymbolization2Ds.Add(new Stroke());
                    LineTypeStyle lineStyle = new LineTypeStyle();
                    lineStyle.LineRules.Add(lineRule);
                    return lineStyle;
                default:
                    AreaSymbolizationFill fill = new AreaSymbolizationFill();
                    fill.Stroke = new Stroke();
                    fill.Fill = new Fill();
                    AreaRule areaRule = new AreaRule();
                    areaRule.AreaSymbolization2D = fill;
                    AreaTypeStyle areaStyle = new AreaTypeStyle();
                    areaStyle.AreaRules.Add(areaRule);
                    return areaStyle;
            }
        }

        private static FeatureTypeStyle CreateCompositeStyle(string geometricType)
        {
            CompositeSymbolization symbolization = new CompositeSymbolization();
            switch (geometricType)
            {
                case "point":
                    Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition pointSymbol = DefaultSymbolizations.CreatePointSymbol();
                    DefaultSymbolizations.AddPointUsage(pointSymbol);
                    symbolization.SymbolInstances.Add(DefaultSymbolizations.CreateInstance(pointSymbol, GeometryContextType.Point));
                    break;
                case "curve":
                    Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition lineSymbol = DefaultSymbolizations.CreateLineSymbol();
                    DefaultSymbolizations.AddLineUsage(lineSymbol);
                    symbolization.SymbolInstances.Add(DefaultSymbolizations.CreateInstance(lineSymbol, GeometryContextType.Line));
                    break;
                default:
                    Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition areaSymbol = DefaultSymbolizations.CreateAreaSymbol();
                    DefaultSymbolizations.AddAreaUsage(areaSymbol);
                    symbolization.SymbolInstances.Add(DefaultSymbolizations.CreateInstance(areaSymbol, GeometryContextType.Area));
                    Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition edgeSymbol = DefaultSymbolizations.CreateLineSymbol();
                    DefaultSymbolizations.AddLineUsage(edgeSymbol);
                    symbolization.SymbolInstances.Add(DefaultSymbolizations.CreateInstance(edgeSymbol, GeometryContextType.Line));
                    break;
            }
            CompositeRule rule = new CompositeRule();
            rule.CompositeSymbolization = symbolization;
            CompositeTypeStyle style = new CompositeTypeStyle();
            style.CompositeRules.Add(rule);
            return style;
        }
    }
}
