/*
 * Turns each SQLite source file into a feature source in the load package, and optionally into a
 * layer for it. ProcessSourceFile handles one file: it makes a working copy in a new temporary
 * folder (generalized, given a coordinate system, or copied as is), adds that copy to the package
 * under a unique resource name and records the resource id in ResourceIds. When GenerateLayers is
 * set, it then reads the copy's schema to build a layer. The working folder is removed in the
 * finally block whether or not these steps succeed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Load
{
    /// <summary>
    /// Loads SQLite files as feature sources, optionally generalized.
    /// </summary>
    public class SQLiteLoadProcedure : LoadProcedure
    {
        public SQLiteLoadProcedure()
        {
            // 100 is off, as for SDF and SHP.
            Generalization = 100.0;
        }

        /// <summary>
        /// A percentage taken as given; only values strictly between 0 and 100 generalize, so 0,
        /// negatives and 100 or more leave the geometry as it is.
        /// </summary>
        public double Generalization { get; set; }

        protected override void ProcessSourceFile(PackageWriter package, string filePath, SiteConnection connection, bool useEnhancedStyle)
        {
            // As for SDF: a generalized copy or one given the coordinate system it lacks is made in
            // a working folder under the resource's name; the source file is never touched.
            string initialCoordSysWkt = (CoordinateSystem != null && CoordinateSystem.Trim().Length > 0) ? CoordinateSystem : CoordSysArbXYMeters;
            string resourceBaseName = GetUniqueValidResourceBaseName(filePath);
            string workingFolder = Path.Combine(Path.GetTempPath(), GetType().Name);
            // While the folder exists, the suffixes _0, _1 and so on are tried until a free name
            // is found, so a folder that already exists is never used and then deleted by the
            // finally block.
            for (int i = 0; Directory.Exists(workingFolder); i++)
                workingFolder = Path.Combine(Path.GetTempPath(), GetType().Name + "_" + i);
            Directory.CreateDirectory(workingFolder);
            try
            {
                // The copy takes the resource name and keeps the source's extension, so the
                // document and the package point at this file and never at the source.
                string current = Path.Combine(workingFolder, resourceBaseName + Path.GetExtension(filePath));
                bool generalized = (Generalization > 0.0) && (Generalization < 100.0);
                // The SDF-named check is applied to the SQLite file as well; when no spatial
                // context carries a WKT, initialCoordSysWkt is used, which falls back to
                // CoordSysArbXYMeters when CoordinateSystem is null or blank.
                bool isMissingCoordSys = !FdoUtil.SdfHasSpatialContextsWithWKTs(filePath);
                // Generalization comes first and supplies the missing WKT in the same pass, with
                // null meaning that none is needed; only an ungeneralized file without a WKT goes
                // through FixSQLiteMissingWkt.
                if (generalized)
                    FdoUtil.GeneralizeSQLite(filePath, current, Generalization, false, isMissingCoordSys ? initialCoordSysWkt : null);
                else if (isMissingCoordSys)
                    FdoUtil.FixSQLiteMissingWkt(filePath, current, initialCoordSysWkt);
                else
                    File.Copy(filePath, current);

                string path = ResourcePath.Combine(EffectiveSpatialDataSourcesPath, SpatialDataSourcesFolder);
                string fullResourceName = ResourcePath.Combine(path, resourceBaseName);
                string resourceId = fullResourceName + "." + ResourceType.FeatureSource;
                // Extensions found on a feature source already stored under this id are passed
                // into the new document.
                List<Extension> extensions = FindExistingExtensions(resourceId, connection);

                // The document names the working copy by file name only, and the copy itself is
                // handed to the package as the data file.
                using (Stream document = FeatureSource.CreateDocumentForSQLite(Path.GetFileName(current), connection, extensions))
                    package.AddSQLiteFeatureSource(fullResourceName, document, null, current);
                ResourceIds.Add(resourceId);

                if (GenerateLayers)
                {
                    string schemaFileName = Path.Combine(workingFolder, "schema.xml");
                    // The schema is read from the working copy, so the layer follows the
                    // generalized or fixed file; a failed read throws and names the source path.
                    if (!FdoUtil.GetSdfSchema(current, schemaFileName))
                        throw new ApplicationException("READ_SCHEMA_FAILED " + filePath);
                    string fullLayerName = ResourcePath.Combine(ResourcePath.Combine(EffectiveLayersPath, LayersFolder), resourceBaseName);
                    if (ShouldCreateLayer(connection, fullLayerName))
                    {
                        // A pre-2008 server gets layer version 1.0.0; without a connection, or
                        // with a newer server, null is passed on to CreateFeatureSourceLayer.
                        MdfVersion version = (connection != null && IsConnectedToPre2008Server(connection)) ? new MdfVersion(1, 0, 0) : null;
                        CreateFeatureSourceLayer(package, resourceId, schemaFileName, fullLayerName, version, useEnhancedStyle);
                    }
                }
            }
            finally
            {
                // Recursive, so the copy and schema.xml go with the folder, even when a step above
                // has thrown.
                Directory.Delete(workingFolder, true);
            }
        }
    }
}
