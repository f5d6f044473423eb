using System;
using System.Globalization;
using System.IO;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Load
{
    /// <summary>
    /// Loads raster images into one feature source, with per-file georeference overrides.
    /// </summary>
    public class RasterLoadProcedure : LoadProcedure
    {
        private readonly GeoReferenceOverrideCollection geoReferenceOverrides = new GeoReferenceOverrideCollection();

        public RasterLoadProcedure()
        {
            FeatureSourceName = "";
            SubsampleFactor = 1.0;
            OverlapTreatment = OverlapTreatment.None;
        }

        public string FeatureSourceName { get; set; }

        public double SubsampleFactor { get; set; }

        public OverlapTreatment OverlapTreatment { get; set; }

        public GeoReferenceOverrideCollection GeoReferenceOverrides { get { return geoReferenceOverrides; } }

        protected override void ProcessSourceFile(PackageWriter package, string filePath, SiteConnection connection, bool useEnhancedStyle)
        {
            // Each image gets a feature source of its own, under FeatureSourceName when one is
            // set; its configuration names the image with its georeference: the override given for
            // the file, else its world file, else none.
            string resourceBaseName = GetUniqueValidResourceBaseName(string.IsNullOrEmpty(FeatureSourceName) ? filePath : FeatureSourceName);
            string worldFile = FindWorldFile(filePath);
            GeoReferenceOverride geoOverride = geoReferenceOverrides[filePath];

            RfpConfiguration config = new RfpConfiguration();
            SpatialContextConfiguration spatialContext = new SpatialContextConfiguration();
            spatialContext.Name = "Default";
            spatialContext.CoordinateSystemWkt = CoordinateSystem;
            config.SpatialContextsConfiguration.SpatialContexts.Add(spatialContext);
            RasterImageConfig image = new RasterImageConfig();
            image.Name = Path.GetFileName(filePath);
            if (geoOverride != null)
                image.GeoReference.GeoRefString = new GeoReference(geoOverride.LocationX, geoOverride.LocationY, geoOverride.ScaleX, geoOverride.ScaleY, 0).GeoRefString;
            else if (worldFile != null)
                image.GeoReference.GeoRefString = ReadWorldFile(worldFile).GeoRefString;
            config.Images.Add(image);

            string configFile = Path.GetTempFileName();
            try
            {
                using (Stream stream = File.Create(configFile))
                    config.WriteConfig(stream);
                string path = ResourcePath.Combine(EffectiveSpatialDataSourcesPath, SpatialDataSourcesFolder);
                string fullResourceName = ResourcePath.Combine(path, resourceBaseName);
                using (Stream document = FeatureSource.CreateDocumentForRFP(ConfigurationDocumentName, connection))
                    package.AddRasterFeatureSource(fullResourceName, document, configFile, new string[] { filePath }, new string[] { worldFile });
                ResourceIds.Add(fullResourceName + "." + ResourceType.FeatureSource);
            }
            finally
            {
                File.Delete(configFile);
            }
        }

        private const string ConfigurationDocumentName = "config.xml";

        /// <summary>
        /// The world file beside an image: the extension's first and last letters and a "w"
        /// (roads.tif: roads.tfw), or ".wld".
        /// </summary>
        private static string FindWorldFile(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            if (extension.Length >= 3)
            {
                string candidate = Path.ChangeExtension(filePath, extension.Substring(0, 2) + extension.Substring(extension.Length - 1) + "w");
                if (File.Exists(candidate))
                    return candidate;
            }
            string wld = Path.ChangeExtension(filePath, ".wld");
            return File.Exists(wld) ? wld : null;
        }

        /// <summary>
        /// A world file's six lines: x scale, the two rotation terms, y scale, then the location of
        /// the upper left pixel.
        /// </summary>
        private static GeoReference ReadWorldFile(string worldFile)
        {
            string[] lines = File.ReadAllLines(worldFile);
            double[] values = new double[6];
            for (int i = 0; i < values.Length; i++)
                values[i] = double.Parse(lines[i].Trim(), CultureInfo.InvariantCulture);
            double rotation = Math.Atan2(values[1], values[0]) * 180.0 / Math.PI;
            return new GeoReference(values[4], values[5], values[0], values[3], rotation);
        }
    }
}
