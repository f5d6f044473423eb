/*
 * Reads and writes load procedures as XML, using a per-format subclass to handle the fields only
 * that format has. Open deserializes the stored XML and picks a model and serializer from the type
 * of its Item. It then gives the wrapper to the serializer, sets the model and calls Restore,
 * which copies the shared fields and then calls RestoreCustomProperties. Save goes the other way:
 * WriteXml builds a new wrapper around the subclass's CreateLoadProcedureType, copies the shared
 * fields, lets SaveCustomProperties add its own and serializes the result to a memory stream. Dwg
 * support comes from assemblies loaded by reflection, looked up once and kept in static fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Xml;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Load.Serializer
{
    /// <summary>
    /// In the base class the virtual hooks do nothing and CreateLoadProcedureType returns null, so
    /// writing XML needs a subclass that supplies the Xml item type.
    /// </summary>
    public class LoadProcedureSerializer
    {
        #region Constructors

        #endregion

        #region Public Properties and Methods
        /// <summary>
        /// Returns null for a Dwg procedure when the Dwg assembly cannot be loaded. An Item of any
        /// type not tested below raises ArgumentException.
        /// </summary>
        public static LoadProcedure Open(LoadProcedureInfo info)
        {
            Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure wrapper = GetWrapper(info);
            FileType fileType;
            if (wrapper.Item is Autodesk.MisaLor.Studio.Load.Xml.DwfLoadProcedureType)
            {
                fileType = FileType.Dwf;
            }
            else if (wrapper.Item is Autodesk.MisaLor.Studio.Load.Xml.SdfLoadProcedureType)
            {
                fileType = FileType.Sdf;
            }
            else if (wrapper.Item is Autodesk.MisaLor.Studio.Load.Xml.ShpLoadProcedureType)
            {
                fileType = FileType.Shp;
            }
            else if (wrapper.Item is Autodesk.MisaLor.Studio.Load.Xml.SQLiteLoadProcedureType)
            {
                fileType = FileType.SQLite;
            }
            else if (wrapper.Item is Autodesk.MisaLor.Studio.Load.Xml.DwgLoadProcedureType)
            {
                fileType = FileType.Dwg;
            }
            else if (wrapper.Item is Autodesk.MisaLor.Studio.Load.Xml.RasterLoadProcedureType)
            {
                fileType = FileType.Raster;
            }
            else
            {
                throw new ArgumentException();
            }

            // Both stay null unless a case below sets them; if either is still null, the restore
            // step is skipped.
            LoadProcedure loadProcedure = null;
            LoadProcedureSerializer serializer = null;

            // Only Dwf, Sdf, Shp, SQLite, Dwg or Raster can reach this switch, so the Ddf and
            // image cases here never match; Raster goes with the image cases.
            switch (fileType)
            {
                case FileType.Dwf:
                    loadProcedure = new DwfLoadProcedure();
                    serializer = new DwfSerializer();
                    break;
                case FileType.Sdf:
                    loadProcedure = new SdfLoadProcedure();
                    serializer = new SdfSerializer();
                    break;
                case FileType.Shp:
                    loadProcedure = new ShpLoadProcedure();
                    serializer = new ShpSerializer();
                    break;
                case FileType.SQLite:
                    loadProcedure = new SQLiteLoadProcedure();
                    serializer = new SQLiteSerializer();
                    break;
                case FileType.Dwg:
                case FileType.Ddf:
                    if (IsSupportedType(fileType))
                    {
                        // IsSupportedType has already cached the assembly, so DwgLoadAssembly
                        // returns it here without loading it again.
                        Type type = DwgLoadAssembly().GetType(DWGLOADPROCEDURE);
                        loadProcedure = Activator.CreateInstance(type) as LoadProcedure;

                        // The Dwg serializer assembly is looked up only beside the executable,
                        // unlike the procedure assembly, which has fallbacks; if the file is not
                        // there, LoadFrom throws out of Open.
                        string currentFolder = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

                        System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(System.IO.Path.Combine(currentFolder, "Autodesk.MisaLor.Studio.Dwg.Load.Serializer.dll"));
                        Type typeSerializer = assembly.GetType("Autodesk.MisaLor.Studio.Load.Serializer.DwgSerializer");
                        serializer = Activator.CreateInstance(typeSerializer) as LoadProcedureSerializer;

                    }
                    break;
                case FileType.Bmp:
                case FileType.Jpg:
                case FileType.Gif:
                case FileType.Png:
                case FileType.Tga:
                case FileType.Tif:
                case FileType.Ecw:
                case FileType.Sid:
                case FileType.Raster:
                    loadProcedure = new RasterLoadProcedure();
                    serializer = new RasterSerializer();
                    break;

            }


            if (loadProcedure != null && serializer != null)
            {
                // Order matters: Restore reads the wrapper and writes into the model, so both must
                // be set first, and Restore clears the wrapper when it is done.
                serializer.wrapper = wrapper;
                serializer.SetModel(loadProcedure);
                serializer.Restore();
            }

            return loadProcedure;
        }

        /// <summary>
        /// Returns true for every model here; a subclass can override it to refuse a model.
        /// </summary>
        public virtual bool CanSave(LoadProcedure model)
        {
            return true;
        }

        /// <summary>
        /// The model passed in replaces any model set earlier and stays on the serializer after the
        /// call. The stream is closed in the finally block even if WriteXml or destination.Save
        /// throws.
        /// </summary>
        public void Save(LoadProcedure model, LoadProcedureInfo destination)
        {
            System.IO.Stream stream = null;
            try
            {
                this.model = model;

                stream = WriteXml();
                destination.Save(stream);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        public void SetModel(LoadProcedure mdl)
        {
            model = mdl;
        }

        /// <summary>
        /// Builds an empty model without a serializer. FileType.Raster and any other value not
        /// listed give null, as do Dwg and Ddf when the Dwg assembly is unavailable.
        /// </summary>
        public static LoadProcedure Create(FileType fileType)
        {

            LoadProcedure loadProcedure = null;

            switch (fileType)
            {
                case FileType.Dwf:
                    loadProcedure = new DwfLoadProcedure();
                    break;
                case FileType.Sdf:
                    loadProcedure = new SdfLoadProcedure();
                    break;
                case FileType.Shp:
                    loadProcedure = new ShpLoadProcedure();
                    break;
                case FileType.SQLite:
                    loadProcedure = new SQLiteLoadProcedure();
                    break;
                case FileType.Dwg:
                case FileType.Ddf:
                    if (IsSupportedType(fileType))
                    {
                        Type type = DwgLoadAssembly().GetType(DWGLOADPROCEDURE);
                        loadProcedure = Activator.CreateInstance(type) as LoadProcedure;
                    }
                    break;
                case FileType.Bmp:
                case FileType.Jpg:
                case FileType.Gif:
                case FileType.Png:
                case FileType.Tga:
                case FileType.Tif:
                case FileType.Ecw:
                case FileType.Sid:
                    RasterLoadProcedure raster = new RasterLoadProcedure();
                    loadProcedure = raster;
                    break;
            }

            return loadProcedure;
        }
        #endregion

        #region Public Static Methods

        /// <summary>
        /// Set after the first lookup whether or not it succeeded, so a failed load is remembered
        /// and not retried for the rest of the process.
        /// </summary>
        private static bool dwgLoadedCheck = false;
        private static string DWGASSEMBLY = "Autodesk.MisaLor.Studio.Dwg.Load.dll";
        private static string DWGLOADPROCEDURE = "Autodesk.MisaLor.Studio.Load.DwgLoadProcedure";
        private static System.Reflection.Assembly dwgLoadAssembly = null;
        /// <summary>
        /// Tries three places in turn: the executable's folder, the folder of the assembly holding
        /// this code, then the bare file name, which LoadFrom resolves against the current working
        /// directory. Any failure falls through to the next attempt, and if all three fail the
        /// cached result is null.
        /// </summary>
        private static System.Reflection.Assembly DwgLoadAssembly()
        {
            if (!dwgLoadedCheck)
            {
                try
                {
                    string currentFolder = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                    dwgLoadAssembly = System.Reflection.Assembly.LoadFrom(System.IO.Path.Combine(currentFolder, DWGASSEMBLY));
                }
                catch
                {
                    try
                    {
                        string executingFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                        dwgLoadAssembly = System.Reflection.Assembly.LoadFrom(System.IO.Path.Combine(executingFolder, DWGASSEMBLY));
                    }
                    catch
                    {
                        try
                        {
                            dwgLoadAssembly = System.Reflection.Assembly.LoadFrom(DWGASSEMBLY);
                        }
                        catch
                        {
                            dwgLoadAssembly = null;
                        }
                    }
                }
                dwgLoadedCheck = true;
            }
            return dwgLoadAssembly;
        }

        /// <summary>
        /// Reads the static field directly. The IsSupportedType call before it runs
        /// DwgLoadAssembly, which fills that field, so the field is never read before the lookup
        /// has happened.
        /// </summary>
        public static Type DwgLoadProcedureType()
        {
            Type type = null;
            if (IsSupportedType(FileType.Dwg))
            {
                type = dwgLoadAssembly.GetType(DWGLOADPROCEDURE);
            }
            return type;
        }

        /// <summary>
        /// Only Dwg and Ddf depend on the optional assembly; every other value counts as supported.
        /// The first call for Dwg or Ddf triggers the assembly load.
        /// </summary>
        public static bool IsSupportedType(Autodesk.MisaLor.Studio.Load.FileType fileType)
        {
            bool supported = true;

            switch (fileType)
            {
                case FileType.Dwg:
                case FileType.Ddf:
                    supported = (DwgLoadAssembly() != null);
                    break;

            }
            return supported;
        }

        /// <summary>
        /// Deserializes the source only when Dwg support is missing, and then returns false only
        /// for a stored Dwg procedure. Example: with no Dwg assembly, an Sdf procedure gives true
        /// and a Dwg procedure gives false.
        /// </summary>
        public static bool IsSupportedType(LoadProcedureInfo source)
        {
            bool supported = true;
            if (!IsSupportedType(FileType.Dwg))
            {
                supported = ! ( GetWrapper(source).Item is Autodesk.MisaLor.Studio.Load.Xml.DwgLoadProcedureType);

            }
            return supported;
        }


        /// <summary>
        /// Restore custom properties from the loaded XML
        /// </summary>
        public void Restore()
        {
            // If no wrapper was set, this only clears it. The model must be set beforehand, as
            // Open does through SetModel.
            if (wrapper != null)
            {
                if (wrapper.Item.SourceFile != null)
                {
                    // Adds to the model's existing lists rather than replacing them, so entries
                    // already in the model are kept.
                    foreach (string sourceFile in wrapper.Item.SourceFile)
                    {
                        model.SourceFiles.Add(sourceFile);
                    }
                }
                model.CoordinateSystem = wrapper.Item.CoordinateSystem;

                if (wrapper.Item.ResourceId != null)
                {
                    foreach (string resourceid in wrapper.Item.ResourceId)
                    {
                        model.ResourceIds.Add(resourceid);
                    }
                }
                model.GenerateSpatialDataSources = wrapper.Item.GenerateSpatialDataSources;
                model.SpatialDataSourcesPath = wrapper.Item.SpatialDataSourcesPath;
                model.SpatialDataSourcesFolder = wrapper.Item.SpatialDataSourcesFolder;

                model.GenerateLayers = wrapper.Item.GenerateLayers;
                model.LayersPath = wrapper.Item.LayersPath;
                model.LayersFolder = wrapper.Item.LayersFolder;
                // Map and symbol library settings are copied only when the model supports them.
                // This mirrors WriteXml, which marks those fields as specified only in the same
                // case.
                if (model.CanGenerateMaps)
                {
                    model.GenerateMaps = wrapper.Item.GenerateMaps;
                    model.MapsPath = wrapper.Item.MapsPath;
                    model.MapsFolder = wrapper.Item.MapsFolder;
                }
                if (model.CanGenerateSymbolLibraries)
                {
                    model.GenerateSymbolLibraries = wrapper.Item.GenerateSymbolLibraries;
                    model.SymbolLibrariesPath = wrapper.Item.SymbolLibrariesPath;
                    model.SymbolLibrariesFolder = wrapper.Item.SymbolLibrariesFolder;
                }
                // Runs while the wrapper is still set, because subclass overrides read
                // wrapper.Item; moving it after the reset below would leave them nothing to read.
                RestoreCustomProperties();

                // An empty root path in the XML leaves the model's current RootPath in place.
                if (wrapper.Item.RootPath != string.Empty)
                {
                    model.RootPath = wrapper.Item.RootPath;
                }
            }

            // Cleared so that a second Restore on the same serializer does nothing until a new
            // wrapper is assigned.
            wrapper = null;
        }

        /// <summary>
        /// Write XML for this LoadProcedure to a memory stream
        /// </summary>
        /// <returns>A stream containing the LoadProcedure XML</returns>
        public System.IO.Stream WriteXml()
        {
            System.IO.Stream stream = new System.IO.MemoryStream();
            Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure wrapper = new Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure();
            // The subclass supplies the concrete Xml item, and everything below fills in its
            // shared fields.
            wrapper.Item = this.CreateLoadProcedureType();

            // Arrays are sized to the list counts and filled by CopyTo, so an empty list is
            // written as a zero-length array.
            wrapper.Item.SourceFile = new string[model.SourceFiles.Count];
            model.SourceFiles.CopyTo(wrapper.Item.SourceFile, 0);
            wrapper.Item.RootPath = model.RootPath;
            wrapper.Item.CoordinateSystem = model.CoordinateSystem;

            wrapper.Item.ResourceId = new string[model.ResourceIds.Count];
            model.ResourceIds.CopyTo(wrapper.Item.ResourceId, 0);
            wrapper.Item.GenerateSpatialDataSources = model.GenerateSpatialDataSources;
            wrapper.Item.SpatialDataSourcesPath = model.SpatialDataSourcesPath;
            wrapper.Item.SpatialDataSourcesFolder = model.SpatialDataSourcesFolder;

            wrapper.Item.GenerateLayers = model.GenerateLayers;
            wrapper.Item.LayersPath = model.LayersPath;
            wrapper.Item.LayersFolder = model.LayersFolder;
            if (model.CanGenerateMaps)
            {
                // With XmlSerializer, a true XSpecified flag makes the matching value be written;
                // if it stays false, GenerateMaps is left out of the output.
                wrapper.Item.GenerateMapsSpecified = true;
                wrapper.Item.GenerateMaps = model.GenerateMaps;
                wrapper.Item.MapsPath = model.MapsPath;
                wrapper.Item.MapsFolder = model.MapsFolder;
            }
            if (model.CanGenerateSymbolLibraries)
            {
                wrapper.Item.GenerateSymbolLibrariesSpecified = true;
                wrapper.Item.GenerateSymbolLibraries = model.GenerateSymbolLibraries;
                wrapper.Item.SymbolLibrariesPath = model.SymbolLibrariesPath;
                wrapper.Item.SymbolLibrariesFolder = model.SymbolLibrariesFolder;
            }
            // Called last so that subclass overrides see the shared fields already set and can
            // overwrite them, as the Raster serializer does for RootPath.
            SaveCustomProperties(wrapper);

            XmlSerializer xs = new XmlSerializer(wrapper.GetType());
            stream = new System.IO.MemoryStream();
            // The writer is flushed but not disposed, because disposing a StreamWriter also closes
            // the stream being returned. Position is reset so the caller reads from the start.
            System.IO.TextWriter writer = new System.IO.StreamWriter(stream);
            xs.Serialize(writer, wrapper);
            writer.Flush();
            stream.Position = 0;

            return stream;
        }

        /// <summary>
        /// Creates the LoadProcedureTypeType specific to this Load Type.  For instance, 
        /// DwgLoadProcedureType
        /// </summary>
        public virtual LoadProcedureType CreateLoadProcedureType()
        {
            return null;
        }

        /// <summary>
        /// restore any properties that are specific to this type of load procedure.
        /// </summary>
        public virtual void RestoreCustomProperties()
        {
        }

        /// <summary>
        /// save any properies that are specific to this load type.
        /// </summary>
        public virtual void SaveCustomProperties(Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure wrapper)
        {
        }

        /// <summary>
        /// Set by Save or SetModel; subclasses cast it to their own procedure type.
        /// </summary>
        protected LoadProcedure model;

        /// <summary>
        /// Holds the deserialized XML from the time Open assigns it until Restore clears it.
        /// </summary>
        protected Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure wrapper;
        public Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure Wrapper
        {
            get 
            { 
                return wrapper;
            }
            set
            {
                wrapper = value;
            }
        }

        /// <summary>
        /// Reads the whole source into a memory stream and deserializes it. Any element or
        /// attribute that the Xml classes do not know makes the handlers below throw, so loading
        /// fails instead of silently dropping data.
        /// </summary>
        public static Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure GetWrapper(LoadProcedureInfo source)
        {
            System.IO.MemoryStream memstream = new System.IO.MemoryStream();
            source.Open(memstream);

            XmlSerializer slzer = new XmlSerializer(typeof(Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure));
            slzer.UnknownNode += new XmlNodeEventHandler(HandleUnknownNode);
            slzer.UnknownAttribute += new XmlAttributeEventHandler(HandleUnknownAttribute);
            Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure loadProcedureWrapper = 
                (Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure)slzer.Deserialize(memstream);

            memstream.Close();

            return loadProcedureWrapper;
        }

        static void HandleUnknownNode(object sender, XmlNodeEventArgs e)
        {
            // The exception carries the line and position of the unknown node, taken from the
            // event arguments.
            throw new System.Xml.XmlException(null, null, e.LineNumber, e.LinePosition);
        }

        static void HandleUnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            throw new System.Xml.XmlException(null, null, e.LineNumber, e.LinePosition);
        }

        #endregion
    }
}
