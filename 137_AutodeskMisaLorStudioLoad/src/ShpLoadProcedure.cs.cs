using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.MdfModel;

namespace Autodesk.MisaLor.Studio.Load
{
    /// <summary>
    /// Loads one shapefile as a feature source, either packaging the .shp and its companion files
    /// directly or converting them to SDF first, and optionally adds a layer definition.
    /// </summary>
    public class ShpLoadProcedure: LoadProcedure
    {
        private const string ShapeFileExtensionLower = ".shp";
        private const string CoordSysFileExtensionLower = ".prj";
        private const string DatabaseFileExtensionLower = ".dbf";
        private const string ShxFileExtensionLower = ".shx";
        private const string SbxFileExtensionLower = ".sbx";
        private const string SbnFileExtensionLower = ".sbn";
        private const string FbxFileExtensionLower = ".fbx";
        private const string FbnFileExtensionLower = ".fbn";
        private const string AinFileExtensionLower = ".ain";
        private const string AihFileExtensionLower = ".aih";
        private const string AtxFileExtensionLower = ".atx";
        private const string IxsFileExtensionLower = ".ixs";
        private const string MxsFileExtensionLower = ".mxs";
        private const string XmlFileExtensionLower = ".shp.xml";
        private const string IdxFileExtensionLower = ".idx";

        private double generalization;
        private bool convertToSdf;

        /// <summary>
        /// Companion files copied or packaged with the .shp, matched by exact lower-case extension.
        /// .idx is only checked for existence and is never copied.
        /// </summary>
        private string[] CoreShpDataFileExtensionsLower = new string[]   { ShapeFileExtensionLower, CoordSysFileExtensionLower, DatabaseFileExtensionLower,
                                                                          ShxFileExtensionLower, SbxFileExtensionLower, SbnFileExtensionLower,
                                                                          FbxFileExtensionLower, FbnFileExtensionLower, AinFileExtensionLower,
                                                                          AihFileExtensionLower, AtxFileExtensionLower, IxsFileExtensionLower,
                                                                          MxsFileExtensionLower, XmlFileExtensionLower};

        /// <summary>
        /// Constructor
        /// </summary>
        public ShpLoadProcedure()
        {
            // 100 means no generalization, because ProcessSourceFile only generalizes for values
            // strictly between 0 and 100.
            this.generalization = 100.0;
            this.convertToSdf = true;  
        }

        /// <summary>
        /// Generalization control
        /// </summary>
        public double Generalization
        {
            get
            {
                return generalization;
            }
            set
            {
                if (this.generalization != value)
                    generalization = value;
            }
        }

        /// <summary>
        /// ConvertToSdf control.
        /// </summary>
        public bool ConvertToSdf
        {
            get
            {
                return convertToSdf;
            }
            set
            {
                if (this.convertToSdf != value)
                    convertToSdf = value;
            }
        }

        protected override void ProcessSourceFile(PackageWriter package, string filePath, SiteConnection connection, bool useEnhancedStyle)
        {
            //Can't determine at this point if the CS needs to be updated, just 
            //stick with default and determine later
            string wkt = (this.CoordinateSystem != null && this.CoordinateSystem.Length > 0) ? this.CoordinateSystem : CoordSysArbXYMeters;

            //Create a temporary working folder to store any converted/generated metadata
            string workingFolderPath = "";
            Exception exception = null;
            try
            {
                //Determine what work may need to be done first:
                //   1) Check if files should be copied to a different working folder
                //   2) Check if any files need to be generated or converted
                string shpTempFileName = Path.GetFileNameWithoutExtension(filePath);
                string sourceFilePath = Path.GetDirectoryName(filePath);
                string safeResourceName = this.GetUniqueValidResourceBaseName(filePath);

                // Names are compared with the original further down, so any change made here or
                // below sends the files through the working folder under the new name.
                string shpTempDestFileName = FixInvalidName(shpTempFileName);

                //Fix .SHP filename char that are invalid for MGOS (to account for MDF package script processing)
                shpTempDestFileName = shpTempDestFileName.Replace('.', '_');
                shpTempDestFileName = shpTempDestFileName.Replace(':', '_');
                shpTempDestFileName = shpTempDestFileName.Replace(';', '_');

                //Fix additional invalid .SDF chars (to account for SDF conversion)
                if (convertToSdf)
                {
                    shpTempDestFileName = shpTempDestFileName.Replace('^', '_');
                    shpTempDestFileName = shpTempDestFileName.Replace('}', '_');
                    shpTempDestFileName = shpTempDestFileName.Replace('{', '_');
                }

                bool isFileNameValid = false;
                // The comparison is case-sensitive, so a name is valid only if no replacement
                // changed it.
                if (shpTempDestFileName == shpTempFileName)
                {
                    isFileNameValid = true;
                }

                bool isInvalidMdf = GenerateLayers || convertToSdf;
                // Companion files are looked up by the original base name followed by the
                // lower-case extension.
                bool missingPrj = !File.Exists(Path.Combine(sourceFilePath, shpTempFileName + CoordSysFileExtensionLower));
                bool missingSidecarIndexes = !File.Exists(Path.Combine(sourceFilePath, shpTempFileName + IdxFileExtensionLower)) || !File.Exists(Path.Combine(sourceFilePath, shpTempFileName + ShxFileExtensionLower));
                bool missingDbf = !File.Exists(Path.Combine(sourceFilePath, shpTempFileName + DatabaseFileExtensionLower));

                // Conversion and layer generation both write output (SDF, schema.xml, .prj), so
                // they need the working folder even when nothing is copied.
                bool useWorkingFolder = !isFileNameValid || GenerateLayers || convertToSdf || missingSidecarIndexes || missingPrj;
                // Files are only regenerated in place when the name is unchanged. A renamed set is
                // copied instead.
                bool generateFiles = (missingDbf || missingSidecarIndexes) && isFileNameValid;

                bool sourceFileIsReadOnly = this.isReadOnly(sourceFilePath);

                //Copy if there is work that needs to be done, or if source file is read-only
                bool copyFiles = !isFileNameValid || (generateFiles && sourceFileIsReadOnly);

                //Always copy to a working folder if converting to Sdf for an LDF
                copyFiles |= isInvalidMdf && (sourceFilePath.IndexOf(";") >= 0);

                //Create a working folder if work will be done to the files (fix invalid name, generate dbf or indexes, create layer definition, convert to Sdf)
                //If files are to be copied, they are copied to this folder
                if (useWorkingFolder || copyFiles)
                {
                    // Tries the type name first and then appends _0, _1, and so on, so a folder
                    // left behind by an earlier run is never reused. For example, if
                    // ShpLoadProcedure and ShpLoadProcedure_0 exist, ShpLoadProcedure_1 is used.
                    int i = 0;
                    workingFolderPath = Path.Combine(Path.GetTempPath(), this.GetType().Name);
                    while (Directory.Exists(workingFolderPath))
                    {
                        workingFolderPath = Path.Combine(Path.GetTempPath(), this.GetType().Name + "_" + (i++).ToString());
                    }
                    Directory.CreateDirectory(workingFolderPath);
                }

                //Build a list of the SHP-related files that exist on disk.
                //This list is used to package the individual source files
                //for the shape data. When a copy is required, the files are
                //copied to the working folder first.

                List<string> files = new List<string>();
                string destShapePath = null;
                string destPrjFilePath = null;

                // copy .shp .prj .dbf .shx .sbx .sbn .fbx /.fbn .ain .aih .atx .ixs .mxs .shp.xml
                foreach (string shpExtLower in CoreShpDataFileExtensionsLower)
                {
                    string sourceFilePath1 = Path.Combine(sourceFilePath, shpTempFileName + shpExtLower);

                    // Without a copy, the destination is the source folder, and
                    // shpTempDestFileName equals the original name because copyFiles is set
                    // whenever they differ.
                    string destPath = copyFiles ? workingFolderPath : sourceFilePath;

                    string destFilePath = Path.Combine(destPath, shpTempDestFileName + shpExtLower);

                    bool fileExists = File.Exists(sourceFilePath1);

                    switch (shpExtLower)
                    {
                        case ShapeFileExtensionLower:
                            // The .shp path is recorded even if the file is missing, because
                            // conversion and schema reading rely on it.
                            destShapePath = destFilePath;
                            break;
                        case DatabaseFileExtensionLower:
                            if (!fileExists)
                                continue;
                            break;
                        case CoordSysFileExtensionLower:
                            // A missing .prj is never copied. When packaging as SHP, it is written
                            // later from wkt into the working folder, which was created because
                            // missingPrj forces useWorkingFolder.
                            if (missingPrj)
                            {
                                //Don't bother to generate it if we can't generate the jump table
                                if (convertToSdf)
                                    continue;

                                //Should only be generated in the destination folder
                                destPrjFilePath = Path.Combine(workingFolderPath, shpTempDestFileName + shpExtLower);
                                //Add the PRJ file to the final file collection
                                files.Add(destPrjFilePath);
                                // Skips the copy and the existence-based add below, because the
                                // file does not exist yet at this point.
                                continue;
                            }
                            destPrjFilePath = destFilePath;
                            break;
                        default:
                            break;                            
                    }

                    if (copyFiles)
                    {
                        if (fileExists)
                        {
                            File.Copy(sourceFilePath1, destFilePath);
                            // Copies keep the source attributes, so read-only is cleared to let
                            // the working folder be deleted in the finally block.
                            File.SetAttributes(destFilePath, FileAttributes.Normal);
                        }
                    }

                    // Only files that exist are packaged. A missing .shp is never added to the
                    // list.
                    if (fileExists)
                        files.Add(destFilePath);   
                }

                // Package the resource and update the package manifest
                string fsParentPath = Autodesk.MisaLor.Studio.Site.ResourcePath.Combine(this.EffectiveSpatialDataSourcesPath, SpatialDataSourcesFolder);
                string fsPath = Autodesk.MisaLor.Studio.Site.ResourcePath.Combine(fsParentPath, safeResourceName);
                string fsId = fsPath + "." + ResourceType.FeatureSource.ToString();

                // Enhance Existing Extensions
                List<Extension> extensions = this.FindExistingExtensions(fsId, connection);

                string sdfDestFilePath = null;

                if (convertToSdf)
                {          
                    //Convert the data into SDF and create properties mapping to the new file

                    // Get CoordinateSystem from the PRJ file
                    sdfDestFilePath = Path.Combine(workingFolderPath, shpTempDestFileName + SdfFileExtensionLower);

                    // Only the first line of the .prj is used as the WKT. Without a .prj, the
                    // configured or arbitrary XY system stays in effect.
                    if (File.Exists(destPrjFilePath))
                    {
                        FileInfo fi = new FileInfo(destPrjFilePath);
                        StreamReader sr = new StreamReader(fi.OpenRead());
                        wkt = sr.ReadLine();  
                        sr.Close();
                    }
                    // Generalization if it is not 100% and greater than 0
                    if (this.Generalization > 0.0 && this.Generalization < 100.0)
                    {
                        Autodesk.MisaLor.Studio.Fdo.FdoUtil.ConvertShpToGeneralizedSdf(destShapePath, sdfDestFilePath, wkt, Generalization, false);
                    }
                    else
                    {
                        Autodesk.MisaLor.Studio.Fdo.FdoUtil.ConvertShpToSdf(destShapePath, sdfDestFilePath, wkt);
                    }
                    package.AddSdfFeatureSource(fsPath, FeatureSource.CreateDocumentForSDF(Path.GetFileName(sdfDestFilePath), connection, extensions), null, sdfDestFilePath);
                }
                else // Generate shape file
                {                   
                    // An existing .prj is left untouched, and a missing one is filled with the
                    // default or configured WKT.
                    if (!File.Exists(destPrjFilePath))
                    {
                        StreamWriter sw = new StreamWriter(destPrjFilePath);
                        sw.WriteLine(wkt);
                        sw.Close();
                    }
                    package.AddFeatureSource(fsPath, FeatureSource.CreateDocumentForSHP(connection, extensions), null, null, null, files.ToArray(), null, null, null, null, null, null);
                }

                // Cache resource ID
                ResourceIds.Add(fsId);

                // Generate layers
                if (GenerateLayers)
                {
                    //Check to make sure that it is necessary to create the layer definition?
                    //The code needs to preserve existing layer defintion(s), if this method
                    //is called again, for the same source, the layer definition may already
                    //exist. If so no layer definition is created.
                    //Generate SCHEMA.xml and layer definition
                    string schemaPath = Path.Combine(workingFolderPath, "schema.xml");
                    // The schema is read from whichever file is packaged, the SDF or the SHP, so
                    // the layer matches the feature source.
                    bool bSchemaRetrieved = false;
                    if (convertToSdf)
                        bSchemaRetrieved = FdoUtil.GetSdfSchema(sdfDestFilePath, schemaPath);
                    else
                        bSchemaRetrieved = FdoUtil.GetShpSchema(destShapePath, schemaPath);

                    if (!bSchemaRetrieved)
                        throw new ApplicationException(string.Format("READ_SCHEMA_FAILED {0}",(convertToSdf)? sdfDestFilePath: destShapePath));

                    string layerParentPath = Autodesk.MisaLor.Studio.Site.ResourcePath.Combine(this.EffectiveLayersPath, LayersFolder);
                    string layerPath = Autodesk.MisaLor.Studio.Site.ResourcePath.Combine(layerParentPath, safeResourceName);

                    // Skips layer creation when a layer already exists at this path, preserving it
                    // across repeated loads.
                    bool createLayer = ShouldCreateLayer(connection, layerPath);

                    if (createLayer)
                    {                        
                        //Use 1.0.0 version for pre-2008 Servers
                        // < 2008 Servers
                        MdfVersion version = null;
                        // Without a connection the server version is unknown, so version stays
                        // null.
                        if ((connection != null) && this.IsConnectedToPre2008Server(connection))
                            version = new MdfVersion(1, 0, 0);

                        CreateFeatureSourceLayer(package, fsId, schemaPath, layerPath, version, useEnhancedStyle);
                    } 
                }
            }
            catch (Exception ex)
            {
                // The error is held until the working folder has been deleted, then rethrown
                // below. Rethrowing with throw exception replaces the original stack trace.
                exception = ex;
            }
            finally
            {
                //Delete the temporary working folder
                if (Directory.Exists(workingFolderPath))
                {
                    try
                    {
                        Directory.Delete(workingFolderPath, true);
                    }
                    catch (Exception)
                    {
                        //silent fail, leave orphaned folder
                    }
                }
            }

            if (exception != null)
                throw exception;
        }

        /// <summary>
        /// Determines if the folder is read-only by trying to create a temporary file in it
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        private bool isReadOnly(string folderPath)
        {
            // A folder that does not exist counts as read-only.
            bool bRet = true;

            if (Directory.Exists(folderPath))
            {
                string FileSuffix = ".tmp";

                //Account for multiple primary sources, generate a unique file name
                //for each source directory
                string fileName = this.GetType().Name + FileSuffix;
                string tempFileName = fileName;
                int i = 1;
                string tempPath = Path.Combine(folderPath, tempFileName);
                // Picks a probe name that does not clash with existing files, for example
                // ShpLoadProcedure.tmp, then ShpLoadProcedure.tmp2, and so on.
                while (File.Exists(tempPath))
                {
                    i++;
                    tempFileName = fileName + i.ToString();
                    tempPath = Path.Combine(folderPath, tempFileName);
                }

                try
                {
                    // Any failure to create the probe file, not just a permissions error, marks
                    // the folder read-only.
                    File.Create(tempPath).Close();
                    bRet = false;
                }
                catch (Exception) 
                {
                    bRet = true;
                }
                finally
                {   
                    // The probe is removed whether creation succeeded or not, so no temporary file
                    // is left in the source folder.
                    if (File.Exists(tempPath))
                    {
                        File.Delete(tempPath);
                    }
                }
                return bRet;
            }
            return bRet;
        }
    }
}
