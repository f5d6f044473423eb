/*
 * Turns one DWF file into a drawing-source resource in the package and, when layer generation is
 * on, a matching drawing layer definition. ProcessSourceFile builds a DrawingSource document that
 * lists every section of the DWF with its extent. It streams that XML together with the raw file
 * into the package and records the resource id. Layer generation reuses the same base name and
 * points the layer at the first sheet. The layer XML goes through a temp file before being copied
 * into the package.
 */
using System.IO;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.Gis.DwfToolkit;

namespace Autodesk.MisaLor.Studio.Load
{
    /// <summary>
    /// Extracts content out of a DWF file.
    /// </summary>
    public class DwfLoadProcedure : LoadProcedure
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DwfLoadProcedure()
        {
        }

        protected override void ProcessSourceFile(PackageWriter package, string filePath, SiteConnection connection, bool useEnhancedStyle)
        {
            // Declared outside the try so the finally block can close whichever of the two streams
            // had been opened before a failure.
            Stream origFileStream = null;
            Stream resourceIdStream = null;
            try
            {
                // Get the spatial data source path:
                string path = ResourcePath.Combine(EffectiveSpatialDataSourcesPath, SpatialDataSourcesFolder);

                // Obtain a resource name:
                FileInfo fi = new FileInfo(filePath);
                // The same base name serves the drawing source and the layer, so their paths
                // differ only in folder and type suffix.
                string resourceBaseName = GetUniqueValidResourceBaseName(filePath); // it will fix any invalidity and convert dash to underscore for us
                string extension = Path.GetExtension(filePath);

                string fullResourceName = ResourcePath.Combine(path, resourceBaseName);
                // The resource id is the full path with the drawing source type appended; the
                // layer definition later points at this id.
                string resourceId = fullResourceName + "." + ResourceType.DrawingSource;
                // Combines the cleaned base name with the original extension, e.g. "site_plan" and
                // ".dwf" give "site_plan.dwf".
                string resourceIdName = resourceBaseName + extension;

                DrawingSource resourceIdDocument = new DrawingSource();
                resourceIdDocument.CoordinateSpace = this.CoordinateSystem;
                resourceIdDocument.SourceName = resourceIdName;

                string[] sheets = DwfUtilities.GetDwfSections(filePath);
                // Sized to the section count; sheetNum fills it in the order GetDwfSections
                // returns the names.
                resourceIdDocument.Sheet = new DrawingSource.DrawingSourceSheet[sheets.Length];
                int sheetNum = 0;
                foreach (string layout in sheets)
                {
                    // Each section's extent is fetched by its name and copied into the sheet as
                    // min/max X and Y.
                    DwfExtent tmpExtent = DwfUtilities.GetDwfExtents(filePath, layout);
                    DrawingSource.DrawingSourceSheetExtent sheetExtent = 
                        new DrawingSource.DrawingSourceSheetExtent(tmpExtent.MinX, tmpExtent.MinY, tmpExtent.MaxX, tmpExtent.MaxY);
                    DrawingSource.DrawingSourceSheet sheet = new DrawingSource.DrawingSourceSheet();
                    sheet.Name = layout;
                    sheet.Extent = sheetExtent;
                    resourceIdDocument.Sheet[sheetNum++] = sheet;
                }

                // Add resources and data package element--always stream as it could be large:
                resourceIdStream = resourceIdDocument.WriteXml();
                // The original file is opened only after the XML is built, and both streams are
                // handed to the package together.
                origFileStream = fi.OpenRead();
                package.AddDrawingSource(fullResourceName, resourceIdStream, resourceIdName, origFileStream);
                ResourceIds.Add(resourceId);
                
                if (GenerateLayers)
                {
                    // Get the layer path:
                    string layerPath = ResourcePath.Combine(EffectiveLayersPath, LayersFolder);
                    string fullLayerName = ResourcePath.Combine(layerPath, resourceBaseName); // layer name is the same as the resource
                    
                    // ShouldCreateLayer decides, given the connection and target path, whether
                    // this layer is written at all.
                    bool tryLayerGeneration = ShouldCreateLayer(connection, fullLayerName);
                    if (tryLayerGeneration)
                    {
                        string simpleName = fullLayerName + "." + ResourceType.LayerDefinition;
                        MdfSax2Parser parser = new MdfSax2Parser();
                        string tempFileName = Path.GetTempFileName();
                        MdfDrawingLayerDefinition layerDefinition = new MdfDrawingLayerDefinition(simpleName, "");
                        layerDefinition.ResourceID = resourceId;
                        // The layer displays only the first sheet returned by GetDwfSections.
                        layerDefinition.Sheet = resourceIdDocument.Sheet[0].Name;

                        // Stays null unless there is a connection to a pre-2008 server, in which
                        // case the layer is written as version 1.0.0.
                        MdfVersion version = null;
                        if (connection != null)
                        {
                            if (IsConnectedToPre2008Server(connection))
                            {
                                int major = 1;
                                int minor = 0;
                                int revision = 0;
                                version = new MdfVersion(major, minor, revision);
                            }
                        }

                        parser.WriteToFile(tempFileName, layerDefinition, version);
                        Stream s = File.OpenRead(tempFileName);
                        package.AddLayer(fullLayerName, s, null);
                        // The read stream is closed before File.Delete so the temp file is not
                        // held open while it is removed.
                        s.Close();
                        File.Delete(tempFileName);
                        // The layer id is recorded only after the layer has been added to the
                        // package.
                        ResourceIds.Add(simpleName);
                    }
                }
            }
            finally
            {
                if (origFileStream != null)
                    origFileStream.Close();
                if (resourceIdStream != null)
                    resourceIdStream.Close();
            }
        }
    }
}
