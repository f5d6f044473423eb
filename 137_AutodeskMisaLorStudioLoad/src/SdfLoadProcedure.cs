using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.MisaLor.Studio.Load
{
	/// <summary>
	/// Loads SDF files as feature sources into a package.
	/// </summary>
	public class SdfLoadProcedure : LoadProcedure
	{
        private double generalization;
        private SdfKeyTreatment sdfKeyTreatment;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SdfLoadProcedure()
		{
            // default value
            generalization = 100.0; // off
        }

        /// <summary>
        /// Generalization percentage for SDF.
        /// </summary>
        public double Generalization
        {
            get { return this.generalization; }
            set
            {
                if (generalization != value)
                {
                    generalization = value;
                }
            }
        }

        /// <summary>
        /// Whether or not the FIDs of SDF features can be altered.
        /// </summary>
        public SdfKeyTreatment SdfKeyTreatment
        {
            get { return this.sdfKeyTreatment; }
            set
            {
                if (sdfKeyTreatment != value)
                {
                    sdfKeyTreatment = value;
                }
            }
        }

        protected override void ProcessSourceFile(PackageWriter package, string filePath, SiteConnection connection, bool useEnhancedStyle)
        {
            string initialCoordSysWkt;
            // Without an explicit coordinate system, converted or repaired files get the arbitrary
            // XY metres system.
            if ((CoordinateSystem != null) && (CoordinateSystem.Trim().Length > 0))
                initialCoordSysWkt = CoordinateSystem;
            else // generic cartesian 
                initialCoordSysWkt = CoordSysArbXYMeters;

            string workingFolder = "";

            try
            {
                string OriginalSdfName = Path.GetFileNameWithoutExtension(filePath);
                string newName = FixInvalidName(OriginalSdfName);
                newName = newName.Replace(';', '_');

                // If file has a semi-colon in either folder or SDF, must copy it to a temp folder as semi-colon breaks
                // SDF connection strings
                // Also, if extracting one layer out of a VPF and generating a feature source, then the old file name (consisting of library-coverage-full catalog path)
                // will map to the same layer definition as another layer extracted from the same coverage (with the appropriate content path suffix given)
                // So whenever we extract from a VPF we should always make a copy with a UNIQUE feature source name/coverage name
                string original = filePath;
                // A semicolon in the folder breaks SDF connection strings, and a fixed name means
                // the copy must carry a unique name, so both cases work on a temp copy rather than
                // the source.
                if (Path.GetDirectoryName(filePath).IndexOf(";") >= 0 || newName != OriginalSdfName) // for clarity...
                {
                    // Counter suffix used until a folder name that does not yet exist is found,
                    // e.g. Type, Type_0, Type_1.
                    int i = 0; // count of number of attempts to create a temp folder with this name
                    workingFolder = Path.Combine(Path.GetTempPath(), GetType().Name);
                    while (Directory.Exists(workingFolder))
                    {
                        workingFolder = Path.Combine(Path.GetTempPath(), GetType().Name + "_" + i++);
                    }
                    Directory.CreateDirectory(workingFolder);

                    if (newName == OriginalSdfName)
                        original = Path.Combine(workingFolder, "orig_" + OriginalSdfName + SdfFileExtensionLower);
                    else
                        original = Path.Combine(workingFolder, "orig_" + newName + SdfFileExtensionLower); // the old layer name will come due to the extraction process
                    
                    File.Copy(filePath, original);
                    // The copy keeps the source attributes; clearing read-only lets later steps
                    // and the final delete succeed.
                    File.SetAttributes(original, FileAttributes.Normal); // in case it is read-only
                }

                // Files without the SDF extension report version 0 and so are also treated as v1
                // and converted.
                bool v1SDF = (GetSdfVersion(original) < 3);
                bool generalized = (Generalization > 0.0) && (Generalization < 100.0);
                // Only checked for version 3 and later; v1 files get their coordinate system
                // during conversion.
                bool isMissingCoordSys = !v1SDF && !FdoUtil.SdfHasSpatialContextsWithWKTs(original);
                // A temp folder is made only if none exists yet and some step will write into it;
                // otherwise workingFolder stays empty and nothing is deleted.
                if (!Directory.Exists(workingFolder))
                    if (v1SDF || generalized || isMissingCoordSys || this.GenerateLayers)
                    {
                        int i = 0; // count of number of attempts to create a temp folder with this name
                        workingFolder = Path.Combine(Path.GetTempPath(), GetType().Name);
                        while (Directory.Exists(workingFolder))
                        {
                            workingFolder = Path.Combine(Path.GetTempPath(), GetType().Name + "_" + i++);
                        }
                        Directory.CreateDirectory(workingFolder);
                    }

                string current = original;
                if (v1SDF) // handle rtree index for v1 SDF
                {
                    // convert SDF for handling by FDO
                    string converted = Path.Combine(workingFolder, "converted" + "_" + Path.GetFileName(current));
                    // KeepAll converts without altering keys; the other treatments allow key
                    // changes, merging duplicates only for MergeDuplicates.
                    if (this.SdfKeyTreatment == SdfKeyTreatment.KeepAll)
                    {
                        SdfConverter.Convert(current, converted, initialCoordSysWkt, false);
                    }
                    else
                    {
                        SdfConverter.Convert(current, converted, initialCoordSysWkt, true, this.SdfKeyTreatment == SdfKeyTreatment.MergeDuplicates);
                    }

                    current = converted;
                }

                // generalization
                if (generalized || isMissingCoordSys)
                {
                    // Prefixes record each step, e.g.
                    // "generalized_coordSysUpdated_converted_orig_x.sdf".
                    string infix = generalized ? "generalized_" : "";
                    infix += isMissingCoordSys ? "coordSysUpdated_" : "";
                    string destination = Path.Combine(workingFolder, infix + Path.GetFileName(current));
                    
                    // Generalizing also writes the coordinate system when it is missing, so one
                    // pass covers both.
                    if (generalized && (isMissingCoordSys != false))
                    {
                        FdoUtil.GeneralizeSdf(current, destination, Generalization, false, initialCoordSysWkt);
                    }
                    else if (generalized)
                    {
                        FdoUtil.GeneralizeSdf(current, destination, Generalization, false);
                    }
                    else if (isMissingCoordSys)
                    {
                        FdoUtil.FixSdfMissingWkt(current, destination, initialCoordSysWkt);
                    }

                    current = destination;
                }

                // make sure the source file has the right name
                if (Path.GetFileNameWithoutExtension(current) != newName)
                {
                    string rename = Path.Combine(workingFolder, newName + SdfFileExtensionLower);
                    File.Move(current, rename);
                    current = rename;
                }

                // Get the spatial data source path:
                string path = ResourcePath.Combine(EffectiveSpatialDataSourcesPath, SpatialDataSourcesFolder);

                // Set resource name using SDF name:
                string resourceBaseName = GetUniqueValidResourceBaseName(filePath);
                string fullResourceName = ResourcePath.Combine(path, resourceBaseName);
                
                // Prepare resource ID and add to the list of resource ids if not there:
                string resourceId = fullResourceName + "." + ResourceType.FeatureSource;

                // get any preexisting data extensions for the feature source
                List<Extension> extensions = FindExistingExtensions(resourceId, connection);

                string fileName = Path.GetFileName(current);
                // Add data package element--always stream as it could be large:
                System.IO.Stream fileContent = Autodesk.MisaLor.Studio.Feature.FeatureSource.CreateDocumentForSDF(fileName, connection, extensions);
                package.AddSdfFeatureSource(fullResourceName, fileContent, null, current);
                ResourceIds.Add(resourceId);

                // The schema is read from the final processed file, so generated layers match what
                // was packaged.
                if (GenerateLayers)
                {
                    string tempFileName = Path.Combine(workingFolder, "schema.xml");
                    FdoUtil.GetSdfSchema(current, tempFileName);
                    string layerPath = ResourcePath.Combine(EffectiveLayersPath, LayersFolder);
                    string fullLayerName = ResourcePath.Combine(layerPath, resourceBaseName);
                    bool tryLayerGeneration = ShouldCreateLayer(connection, fullLayerName);
                    if (tryLayerGeneration)
                    {
                        MdfVersion version = null;
                        if (connection != null)
                        {
                            // Older servers get layer definitions written at version 1.0.0; null
                            // leaves the version to the writer default.
                            if (IsConnectedToPre2008Server(connection))
                            {
                                int major = 1;
                                int minor = 0;
                                int revision = 0;
                                version = new MdfVersion(major, minor, revision);
                            }
                        }
                        CreateFeatureSourceLayer(package, resourceId, tempFileName, fullLayerName, version, useEnhancedStyle);
                    }
                }
            }
            finally
            {
                // Runs on failure too, removing every intermediate file; the original source file
                // is never touched.
                if (Directory.Exists(workingFolder))
                {
                    Directory.Delete(workingFolder, true);
                }
            }
        }

        private static int GetSdfVersion(string filePath)
        {
            int sdfVersion = 0;
            // Only files ending in the SDF extension are probed; any other returns 0.
            if (filePath.ToLower(CultureInfo.InvariantCulture).EndsWith(SdfFileExtensionLower))
            {
                sdfVersion = SdfConverter.GetSdfFileVersion(filePath);
                // -1 means the version could not be read, and the import fails.
                if (sdfVersion == -1)
                    throw new Exception();
            }

            return sdfVersion;
        }
	}
}
