using OSGeo.FDO.Connections;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Schema;

using System;
using System.Runtime.CompilerServices;

using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Serializer;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy
{
	/// <summary>
	/// An adapter that exposes a proxy for a Load Procedure object.
	/// </summary>
	public abstract class LoadProcedureProxy
    {
        #region PropertyNames

        /// <summary>
        /// The name of the RootPath property.
        /// </summary>
        public const string PROP_ROOTPATH = "RootPath";

        /// <summary>
        /// The name of the CoordinateSystem property.
        /// </summary>
        public const string PROP_COORDINATESYSTEM = "CoordinateSystem";

        /// <summary>
        /// The name of the GenerateSpatialDataSources property.
        /// </summary>
        public const string PROP_GENERATESPATIALDATASOURCES = "GenerateSpatialDataSources";

        /// <summary>
        /// The name of the SpatialDataSourcesPath property.
        /// </summary>
        public const string PROP_SPATIALDATASOURCESPATH = "SpatialDataSourcesPath";

        /// <summary>
        /// The name of the SpatialDataSourcesFolder property.
        /// </summary>
        public const string PROP_SPATIALDATASOURCESFOLDER = "SpatialDataSourcesFolder";
        
        /// <summary>
        /// The name of the GenerateLayers property.
        /// </summary>
        public const string PROP_GENERATELAYERS = "GenerateLayers";

        /// <summary>
        /// The name of the LayersPath property.
        /// </summary>
        public const string PROP_LAYERSPATH = "LayersPath";

        /// <summary>
        /// The name of the LayersFolder property.
        /// </summary>
        public const string PROP_LAYERSFOLDER = "LayersFolder";
        
        /// <summary>
        /// The name of the GenerateMaps property.
        /// </summary>
        public const string PROP_GENERATEMAPS = "GenerateMaps";

        /// <summary>
        /// The name of the MapsPath property.
        /// </summary>
        public const string PROP_MAPSPATH = "MapsPath";

        /// <summary>
        /// The name of the MapsFolder property.
        /// </summary>
        public const string PROP_MAPSFOLDER = "MapsFolder";

        /// <summary>
        /// The name of the GenerateSymbolLibraries property.
        /// </summary>
        public const string PROP_GENERATESYMBOLLIBRARIES = "GenerateSymbolLibraries";

        /// <summary>
        /// The name of the SymbolLibrariesPath property.
        /// </summary>
        public const string PROP_SYMBOLLIBRARIESPATH = "SymbolLibrariesPath";

        /// <summary>
        /// The name of the SymbolLibrariesFolder property.
        /// </summary>
        public const string PROP_SYMBOLLIBRARIESFOLDER = "SymbolLibrariesFolder";

        #endregion

        #region ChangeEvents

        /// <summary>
        /// Occurs when one of the proxy's properties has changed.
        /// </summary>
        public event EventHandler PropertyChanged;

        /// <summary>
        /// Occurs when the collection of source files has changed.
        /// </summary>
        public event EventHandler SourceFilesChanged;

        #endregion
        
        #region SourceFiles Methods

        /// <summary>
        /// Appends a file to the collection.
        /// </summary>
        /// <param name="fileName">The file path.</param>
        public void SourceFilesAdd(string fileName)
        {
            // The index returned by Add is the one reported to listeners, so they see the real
            // position even if the collection does not append at the end.
            int index = LoadProcedure.SourceFiles.Add(fileName);
            OnSourceFilesChanged(CollectionChange.Added, fileName, index);
        }

        /// <summary>
        /// Inserts a file into the collection at a specific index.
        /// </summary>
        /// <param name="index">The zero-based index of the file.</param>
        /// <param name="fileName">The file path.</param>
        /// <exception cref="ArgumentOutOfRangeException">The specified index is negative.</exception>
        public void SourceFilesInsert(int index, string fileName)
        {
            // The collection is changed before the event fires, so handlers that read the
            // collection back already see the new file at this index.
            LoadProcedure.SourceFiles.Insert(index, fileName);
            OnSourceFilesChanged(CollectionChange.Added, fileName, index);
        }

        /// <summary>
        /// Removes a file from the collection.
        /// </summary>
        /// <param name="fileName">The file path.</param>
        /// <exception cref="ArgumentException">The specified file cannot be found.</exception>
        public void SourceFilesRemove(string fileName)
        {
            // The index is taken before removal because afterwards the file can no longer be
            // found; a missing file yields -1 here.
            int index = LoadProcedure.SourceFiles.IndexOf(fileName);
            LoadProcedure.SourceFiles.Remove(fileName);
            OnSourceFilesChanged(CollectionChange.Removed, fileName, index);
        }

        /// <summary>
        /// Removes a file from the collection at a specific index.
        /// </summary>
        /// <param name="index">The zero-based index.</param>
        /// <exception cref="ArgumentOutOfRangeException">The specified index is out of bounds of the collection.</exception>
        public void SourceFilesRemoveAt(int index)
        {
            // The name is read before removal so the event can still report which file left that
            // index.
            string fileName = LoadProcedure.SourceFiles[index];
            LoadProcedure.SourceFiles.RemoveAt(index);
            OnSourceFilesChanged(CollectionChange.Removed, fileName, index);
        }
        
        /// <summary>
        /// Gets the number of files in the collection.
        /// </summary>
        /// <returns> The number of files in the collection.</returns>
        public int SourceFilesCount()
        {
            return LoadProcedure.SourceFiles.Count;
        }

        /// <summary>
        /// Gets the index of a file.
        /// </summary>
        /// <param name="fileName">The file path.</param>
        /// <returns>The zero-based index of the file or -1 if the file cannot be found.</returns>
        public int SourceFilesIndexOf(string fileName)
        {
            return LoadProcedure.SourceFiles.IndexOf(fileName);
        }
        
        /// <summary>
        /// Gets the file at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index.</param>
        /// <returns>The file path.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The specified index is out of bounds of the collection.</exception>
        public string SourceFilesGetItem(int index)
        {
            return LoadProcedure.SourceFiles[index];
        }

        #endregion

        #region Properties

        #region RootPath Property

        /// <summary>
		/// Gets or sets the root path.
		/// </summary>
		public string RootPath
		{
			get
			{
				return LoadProcedure.RootPath;
			}
            set
            {
                // The event fires only when the value really changes, so assigning the same path
                // twice raises no PropertyChanged.
                if (LoadProcedure.RootPath != value)
                {
                    LoadProcedure.RootPath = value;
                    OnPropertyChanged(PROP_ROOTPATH, value);
                }
            }
		}

        #endregion
        #region CoordinateSystem Property

        /// <summary>
		/// Gets or sets the coordinate system.
		/// </summary>
		public string CoordinateSystem
        {
            get
            {
                return LoadProcedure.CoordinateSystem;
            }
            set
            {
                // Assigning the current coordinate system again is ignored, so listeners are not
                // asked to refresh the description for no change.
                if (LoadProcedure.CoordinateSystem != value)
                {
                    LoadProcedure.CoordinateSystem = value;
                    OnPropertyChanged(PROP_COORDINATESYSTEM, value);
                }
            }
        }

        #endregion
        #region GenerateSpatialDataSources Property

        /// <summary>
        /// Gets or sets whether or not to generate Feature Sources.
        /// </summary>
        public bool GenerateSpatialDataSources
		{
			get
			{
				return LoadProcedure.GenerateSpatialDataSources;
			}
			set
			{
				// Unlike the path setters, this flag is stored and announced on every assignment,
				// even when the value is unchanged.
				LoadProcedure.GenerateSpatialDataSources = value;
                OnPropertyChanged(PROP_GENERATESPATIALDATASOURCES, value);
			}
		}
        
        #endregion
        #region SpatialDataSourcesPath Property

        /// <summary>
		/// Gets or sets the path of the Feature Sources resource folder.
		/// </summary>
		public string SpatialDataSourcesPath
		{
			get
			{
				return LoadProcedure.SpatialDataSourcesPath;
			}
			set
			{
                // An empty string is always accepted, even if unchanged, and resets the path; any
                // other value must differ from the current one and be a valid resource folder, or
                // it is dropped without an error. A null value that passes neither check throws on
                // Equals.
                if ((LoadProcedure.SpatialDataSourcesPath != value && ResourcePath.IsValidFolder(value)) || value.Equals(""))
                {
                    LoadProcedure.SpatialDataSourcesPath = value;
                    OnPropertyChanged(PROP_SPATIALDATASOURCESPATH, value);
                }
			}
		}

        /// <summary>
        /// Gets the effective path of the Feature Sources resource folder.
        /// </summary>
        public string EffectiveSpatialDataSourcesPath
        {
            get
            {
                return LoadProcedure.EffectiveSpatialDataSourcesPath;
            }
        }

        #endregion
        #region SpatialDataSourcesFolder

        /// <summary>
        /// Gets or sets the Feature Sources folder name.
        /// </summary>
        public string SpatialDataSourcesFolder
        {
            get
            {
                return LoadProcedure.SpatialDataSourcesFolder;
            }
            set
            {
                if (LoadProcedure.SpatialDataSourcesFolder != value)
                {
                    LoadProcedure.SpatialDataSourcesFolder = value;
                    OnPropertyChanged(PROP_SPATIALDATASOURCESFOLDER, value);
                }
            }
        }

        #endregion
        #region GenerateLayers Property

        /// <summary>
        /// Gets or sets whether or not to generate layers.
        /// </summary>
        public bool GenerateLayers
		{
			get
			{
				return LoadProcedure.GenerateLayers;
			}
			set
			{
				LoadProcedure.GenerateLayers = value;
                OnPropertyChanged(PROP_GENERATELAYERS, value);
			}
		}

        #endregion
        #region LayersPath Property

        /// <summary>
		/// Gets or sets the path of the Layers resource folder.
		/// </summary>
		public string LayersPath
		{
			get
			{
				return LoadProcedure.LayersPath;
			}
			set
			{
                // Same rule as the other path setters: empty always resets, other values need to
                // differ and be a valid folder, and invalid ones are ignored silently.
                if ((LoadProcedure.LayersPath != value && ResourcePath.IsValidFolder(value)) || value.Equals(""))
                {
                    LoadProcedure.LayersPath = value;
                    OnPropertyChanged(PROP_LAYERSPATH, value);
                }
			}
		}

        /// <summary>
        /// Gets the effective path of the Layers resource folder.
        /// </summary>
        public string EffectiveLayersPath
        {
            get
            {
                return LoadProcedure.EffectiveLayersPath;
            }
        }

        #endregion
        #region LayersFolder

        /// <summary>
        /// Gets or sets the Layers folder name.
        /// </summary>
        public string LayersFolder
        {
            get
            {
                return LoadProcedure.LayersFolder;
            }
            set
            {
                if (LoadProcedure.LayersFolder != value)
                {
                    LoadProcedure.LayersFolder = value;
                    OnPropertyChanged(PROP_LAYERSFOLDER, value);
                }
            }
        }

        #endregion
        #region GenerateMaps Property
        
        /// <summary>
        /// Gets a value indicating whether to generate maps.
        /// </summary>
        public virtual bool CanGenerateMaps
        {
            get
            {
                return LoadProcedure.CanGenerateMaps;
            }
        }

        /// <summary>
        /// Gets or sets whether or not to generate maps.
        /// </summary>
		public bool GenerateMaps
        {
            get
            {
                return LoadProcedure.GenerateMaps;
            }
            set
            {
                LoadProcedure.GenerateMaps = value;
                OnPropertyChanged(PROP_GENERATEMAPS, value);
            }
        }
        
        #endregion
        #region MapsPath Property
        
        /// <summary>
        /// Gets or sets the Maps resource folder path.
        /// </summary>
		public string MapsPath
		{
			get
			{
				return LoadProcedure.MapsPath;
			}
			set
			{
                // Empty always clears the path and re-raises the event; a non-empty value is kept
                // only if it is new and a valid resource folder.
                if ((LoadProcedure.MapsPath != value && ResourcePath.IsValidFolder(value)) || value.Equals(""))
                {
                    LoadProcedure.MapsPath = value;
                    OnPropertyChanged(PROP_MAPSPATH, value);
                }
			}
		}

        /// <summary>
        /// Gets the effective path of the Maps resource folder.
        /// </summary>
        public string EffectiveMapsPath
        {
            get
            {
                return LoadProcedure.EffectiveMapsPath;
            }
        }

        #endregion
        #region MapsFolder Property
        
        /// <summary>
        /// Gets or sets the Maps folder name.
        /// </summary>
        public string MapsFolder
        {
            get
            {
                return LoadProcedure.MapsFolder;
            }
            set
            {
                if (LoadProcedure.MapsFolder != value)
                {
                    LoadProcedure.MapsFolder = value;
                    OnPropertyChanged(PROP_MAPSFOLDER, value);
                }
            }
        }

        #endregion
        #region GenerateSymbolLibraries Property

        /// <summary>
        /// Gets a value indicating whether to generate symbol libraries.
        /// </summary>
        public virtual bool CanGenerateSymbolLibraries
        {
            get
            {
                return LoadProcedure.CanGenerateSymbolLibraries;
            }
        }

        /// <summary>
        /// Gets or sets whether or not to generate symbol libraries.
        /// </summary>
		public bool GenerateSymbolLibraries
		{
			get
			{
                return LoadProcedure.GenerateSymbolLibraries;
			}
			set
			{
				LoadProcedure.GenerateSymbolLibraries = value;
                OnPropertyChanged(PROP_GENERATESYMBOLLIBRARIES, value);
			}
		}
        
        #endregion
        #region SymbolLibrariesPath Property
        
        /// <summary>
        /// Gets or sets the Symbol Libraries resource folder path.
        /// </summary>
		public string SymbolLibrariesPath
		{
			get
			{
				return LoadProcedure.SymbolLibrariesPath;
			}
			set
			{
                // Empty always clears the path; a non-empty value must be new and a valid folder,
                // otherwise the assignment is discarded with no event.
                if ((LoadProcedure.SymbolLibrariesPath != value && ResourcePath.IsValidFolder(value)) || value.Equals(""))
                {
                    LoadProcedure.SymbolLibrariesPath = value;
                    OnPropertyChanged(PROP_SYMBOLLIBRARIESPATH, value);
                }
			}
		}

        /// <summary>
        /// Gets the effective path of the Symbol Libraries resource folder.
        /// </summary>
        public string EffectiveSymbolLibrariesPath
        {
            get
            {
                return LoadProcedure.EffectiveSymbolLibrariesPath;
            }
        }

        #endregion
        #region SymbolLibrariesFolder Property

        /// <summary>
        /// Gets or sets the Symbol Libraries folder name.
        /// </summary>
        public string SymbolLibrariesFolder
        {
            get
            {
                return LoadProcedure.SymbolLibrariesFolder;
            }
            set
            {
                // This folder setter has no equality check, so every assignment raises
                // PropertyChanged, unlike the other folder names.
                LoadProcedure.SymbolLibrariesFolder = value;
                OnPropertyChanged(PROP_SYMBOLLIBRARIESFOLDER, value);
            }
        }

        #endregion

        /// <summary>
        /// Gets the underlying load procedure object.
        /// </summary>
        protected abstract LoadProcedure LoadProcedure { get; }
		#endregion

        #region Methods

        /// <summary>
        /// Executes the load procedure.
        /// </summary>
        /// <param name="connection">The active connection.</param>
		public void Execute(SiteConnection connection, bool useEnhancedStyle)
        {
            LoadProcedure.Execute(connection, useEnhancedStyle);
        }

        /// <summary>
        /// Executes the load procedure that generates content into a package.
        /// </summary>
        /// <param name="packageFilePath">The path of the package file.</param>
        /// <param name="connection">The active connection.</param>
        public void Execute(string packageFilePath, SiteConnection connection, bool useEnhancedStyle)
        {
            LoadProcedure.Execute(packageFilePath, connection, useEnhancedStyle);
        }

        /// <summary>
        /// Checks whether the Load Procedure can be saved to XML.
        /// </summary>
        /// <param name="serializer">The LoadProcedureSerializer object to use.</param>
        /// <returns><see langword="true"/> if the load procedure can be saved; <see langword="false"/> otherwise.</returns>
		public bool CanSave(LoadProcedureSerializer serializer)
		{
			return serializer.CanSave(LoadProcedure);
		}

        /// <summary>
        /// Saves the load procedure to a load procedure resource.
        /// </summary>
        /// <param name="serializer">The LoadProcedureSerializer object to use.</param>
        /// <param name="destination">The destination.</param>
		public void Save(LoadProcedureSerializer serializer, LoadProcedureInfo destination)
        {
            serializer.Save(LoadProcedure, destination);
		}

        /// <summary>
        /// Writes the load procedure to an XML file with the specified file path.
        /// </summary>
        /// <param name="serializer">The LoadProcedureSerializer object to use.</param>
        /// <param name="filePath">The path to the XML file to be written.</param>
        public void WriteXmlToFile(LoadProcedureSerializer serializer, string filePath)
        {
            serializer.SetModel(LoadProcedure);
            // The serializer writes from the model set on the line above, so SetModel has to run
            // before WriteXml.
            System.IO.StreamReader reader = new System.IO.StreamReader(serializer.WriteXml());
            System.IO.StreamWriter writer = new System.IO.StreamWriter(filePath);
            // The whole XML is read into memory and written out in one call; an existing file at
            // filePath is overwritten.
            writer.Write(reader.ReadToEnd());
            reader.Close();
            writer.Close();
        }

        /// <summary>
        /// Fires the PropertyChanged event for the specified property and value.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="val">The value of the property.</param>
        protected void OnPropertyChanged(string property, object val)
        {
            // The args object is built even with no subscribers; the null check keeps the event
            // from throwing when nobody listens.
            PropertyChangeEventArgs e = new PropertyChangeEventArgs(property, val);
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Fires the SourceFilesChanged event for the specified file.
        /// </summary>
        /// <param name="change">The collection change type.</param>
        /// <param name="fileName">The file involved in the collection change.</param>
        /// <param name="index">The index in the collection.</param>
        protected void OnSourceFilesChanged(CollectionChange change, string fileName, int index)
        {
            // The proxy itself is passed as the collection owner, so handlers can read the files
            // back through it.
            CollectionChangedEventArgs e = new CollectionChangedEventArgs(this, change, fileName, index);
            if (SourceFilesChanged != null)
            {
                SourceFilesChanged(this, e);
            }
        }

        #endregion
    }
}
