using System;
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
            // The raster feature source document is built by the studio's FeatureSource
            // (CreateDocumentForRFP), which waits for 111_Autodesk.
            throw new NotSupportedException("Raster feature sources wait for FeatureSource.CreateDocumentForRFP.");
        }
    }
}
