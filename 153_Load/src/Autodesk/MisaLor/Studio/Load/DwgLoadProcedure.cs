/*
 * Converts DWG drawings into a resource package of SDF feature sources, layer definitions, map
 * definitions and symbol libraries. Execute drives the run: it makes a private temp folder and
 * opens a PackageWriter. When symbol libraries are wanted, it first turns blocks into symbols,
 * filling the block-to-symbol tables. Then, for each source file, BuildSdfFiles groups the
 * selected layers into SDF files, which feed WriteFeatureSource, WriteLayerDefinition and
 * WriteMapDefinition. Resource ids are made unique against m_writtenResourceIds, which is shared
 * by every writer, and listeners can cancel the run through the Errors event, which sets
 * m_cancelExecute.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Collections.Specialized;

using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.Load
{
	public partial class DwgLoadProcedure : LoadProcedure, IDisposable
	{
		/// <summary>
		/// Process-wide flag: the drawing platform is initialised once, by the first instance
		/// constructed, and never again.
		/// </summary>
		static bool realDwgStarted = false;
		/// <summary>
		/// Result of loading the MPolygon module during that one-time start-up; later instances
		/// keep the first result.
		/// </summary>
		static bool m_bMPolygonDBX_loaded = false;
		public event DwgLoadEventHandler Status;
		public event DwgLoadEventHandler Errors;

		/// <summary>
		/// Keyed by SDF file path, each value a StringCollection of the layer names stored in that
		/// SDF; cleared for every source file in Execute.
		/// </summary>
		private Hashtable m_sdfFileToLayerNames;
		/// <summary>
		/// Maps a layer name to the feature class name used for "Default:&lt;class&gt;" in its
		/// layer definition; cleared per source file like the table above.
		/// </summary>
		private Hashtable m_layerNameToClassName;
		/// <summary>
		/// Per-layer AcadLayerData for the open drawing, read by layer name to decide emptiness and
		/// block versus plain styling.
		/// </summary>
		private Hashtable m_acadLayerData;
		/// <summary>
		/// Keyed by "&lt;source file&gt;|&lt;block name&gt;"; gives the symbol name that
		/// WriteLayerDefinition uses in rule filters and parameter overrides.
		/// </summary>
		private Hashtable m_blockNameToSymbolName;
		private Hashtable m_symbolNameToBlockName;
		/// <summary>
		/// Symbol name to the resource id of its symbol definition, used as
		/// SymbolInstance.ResourceId for block references.
		/// </summary>
		private Hashtable m_symbolNameToResourceId;
		/// <summary>
		/// When true, every selected non-empty layer of a file goes into one SDF; when false, each
		/// layer gets its own SDF. Only the constructor sets it here, to true.
		/// </summary>
		private bool m_combineComponents;
		private double m_generalization;
		private bool m_closePolylinesToPolygons;
		private bool m_symbolLibraryOnly;
		/// <summary>
		/// Every resource id added to the package in the current run; GetUniqueValidResourceId
		/// checks against it, and Execute copies it into ResourceIds.
		/// </summary>
		private StringCollection m_writtenResourceIds;
		/// <summary>
		/// Per-run scratch folder under the system temp path; CreateTmpFile depends on it being
		/// set, and Execute's finally deletes it.
		/// </summary>
		private string m_tmpFolder;
		private DwgFileComponentCollection m_fileComponents;
		private DwgFileComponentCollection m_previousComponents;
		/// <summary>
		/// Names of the source files that already have an entry in m_fileComponents, so
		/// FileComponents can tell new and removed files apart.
		/// </summary>
		private StringCollection m_handledSourceFiles;
		/// <summary>
		/// Descriptions gathered during a run and reported together as one "Contents are empty."
		/// error at the end of Execute.
		/// </summary>
		private ArrayList m_EmptyContents;
		/// <summary>
		/// Set once a listener cancels through FireLoadErrorsEvent; Execute resets it, and the SDF
		/// and package steps check it to stop early.
		/// </summary>
		private bool m_cancelExecute;

		public unsafe DwgLoadProcedure()
		{
			// The static guard makes the platform start-up happen only once, however many
			// procedures are created.
			if (!realDwgStarted)
			{
				Module1.acdbPlatformInit();
				realDwgStarted = true;
				m_bMPolygonDBX_loaded = Module1.acrxLoadModule(Module1.mpolygonDbxPath, false, false);
			}
			// Defaults: a generalization of 100.0, closed polylines are not turned into polygons,
			// layers are combined, and a full run is made rather than symbols only.
			m_generalization = 100.0;
			m_closePolylinesToPolygons = false;
			m_combineComponents = true;
			m_symbolLibraryOnly = false;

			m_sdfFileToLayerNames = new Hashtable();
			m_layerNameToClassName = new Hashtable();
			m_writtenResourceIds = new StringCollection();
			m_fileComponents = new DwgFileComponentCollection();
			m_previousComponents = new DwgFileComponentCollection();
			m_handledSourceFiles = new StringCollection();
			m_EmptyContents = new ArrayList();
			m_blockNameToSymbolName = new Hashtable();
			m_symbolNameToBlockName = new Hashtable();
			m_symbolNameToResourceId = new Hashtable();
			this.GenerateMaps = true;
			this.MapsPath = "";
			this.MapsFolder = "";
			this.GenerateSymbolLibraries = true;
			this.SymbolLibrariesPath = "";
			this.SymbolLibrariesFolder = "";
		} //DwgLoadProcedure()





		protected void raise_Status(Object sender, DwgLoadEventArgs e)
		{
			// Copying the delegate to a local keeps a handler that unsubscribes between the null
			// test and the call from causing a null invocation.
			DwgLoadEventHandler temp = Status;
			if (temp != null)
			{
				temp(sender, e);
			}
		}





		protected void raise_Errors(Object sender, DwgLoadEventArgs e)
		{
			DwgLoadEventHandler temp = Errors;
			if (temp != null)
			{
				temp(sender, e);
			}
		}





		public override bool CanGenerateMaps
		{
			get
			{
				return true;
			} //get
		} //CanGenerateMaps





		public override bool CanGenerateSymbolLibraries
		{
			get
			{
				return true;
			} //get
		} //CanGenerateSymbolLibraries





		public double Generalization
		{
			get
			{
				return m_generalization;
			}
			set
			{
				m_generalization = value;
			}
		} //Generalization

		public bool ClosedPolylinesToPolygons
		{
			get
			{
				return m_closePolylinesToPolygons;
			}
			set
			{
				m_closePolylinesToPolygons = value;
			}
		} //ClosedPolylinesToPolygons

		/// <summary>
		/// Brings the cached component list in line with SourceFiles on every read. New files get
		/// their layers from GetLayers, and files no longer listed are dropped, so the same object
		/// is returned and updated in place.
		/// </summary>
		public DwgFileComponentCollection FileComponents
		{
			get
			{
				String absFileName;
				DwgLayerComponentCollection currentSourceFiles = null;
				StringCollection sourceFilesToRemove = null;
				absFileName = null;
				for (int i = 0; i < this.SourceFiles.Count; ++i)
				{
					absFileName = this.SourceFiles[i];
					if (!m_handledSourceFiles.Contains(absFileName))
					{
						// The layers are read only the first time a file is seen; later reads
						// reuse the cached component and keep its selections.
						currentSourceFiles = GetLayers(absFileName);
						//find corresponding DwgFileComponent from previous
						if (m_previousComponents != null && m_previousComponents.Count > 0)
						{
							// When earlier components exist, each layer takes its old selection;
							// layers that are not found there default to selected (see
							// PreviousLayerSelected).
							for (int j = 0; j < currentSourceFiles.Count; ++j)
							{
								DwgLayerComponent layerComponent = (DwgLayerComponent) currentSourceFiles[j];
								bool selected = this.PreviousLayerSelected(absFileName, layerComponent.LayerName);
								layerComponent.Selected = selected;
							}
						}
						DwgFileComponent fileComponent = new DwgFileComponent(absFileName, currentSourceFiles);
						m_fileComponents.AddInternal(fileComponent);
						m_handledSourceFiles.Add(absFileName);
					}
				} //for i
				// Removals are collected first, so m_handledSourceFiles is not changed while it is
				// being iterated.
				sourceFilesToRemove = new StringCollection();
				for (int j = 0; j < m_handledSourceFiles.Count; ++j)
				{
					absFileName = m_handledSourceFiles[j];
					if (!this.SourceFiles.Contains(absFileName))
					{
						sourceFilesToRemove.Add(absFileName);
					}
				}
				for (int j = 0; j < sourceFilesToRemove.Count; ++j)
				{
					string sourceFile = sourceFilesToRemove[j];
					for (int i = 0; i < m_fileComponents.Count; ++i)
					{
						DwgFileComponent fileComponent = (DwgFileComponent) m_fileComponents[i];
						if (sourceFile.Equals(fileComponent.FileName))
						{
							// Only the first component with a matching file name is removed, and
							// the file is also unmarked, so re-adding it later reloads its layers.
							m_fileComponents.RemoveInternal(fileComponent);
							m_handledSourceFiles.Remove(sourceFile);
							break;
						}
					}
				}
				return m_fileComponents;
			}
		} //FileComponents

		public DwgFileComponentCollection PreviousComponents
		{
			get
			{
				return m_previousComponents;
			}
		} //PreviousComponents

		/// <summary>
		/// The path for the whole run. Optional symbol generation comes first, then per file: SDFs,
		/// feature sources, layers and a map. The written ids are published, empty contents are
		/// reported, and on cancel the package is replaced by an empty one; the finally block
		/// always closes the package and removes the temp folder.
		/// </summary>
		public override void Execute(
			string packageFilePath,
			SiteConnection connection,
			bool useEnhancedStyle
		) //Execute

		{
			PackageWriter packageOut = null;
			m_cancelExecute = false;

			// With nothing requested to generate, the call does nothing at all, and no package
			// file is created.
			if (!(this.GenerateSpatialDataSources || this.GenerateSymbolLibraries || m_symbolLibraryOnly))
			{
			} //if
			else
			{
				// Symbol tables from an earlier run are cleared so block lookups only match
				// symbols written in this run.
				m_EmptyContents.Clear();
				m_blockNameToSymbolName.Clear();
				m_symbolNameToBlockName.Clear();
				m_symbolNameToResourceId.Clear();
				m_tmpFolder = null;
				packageOut = null;
				try
				{
					Int32 tmpFolderPostfix = 0;

					// Picks the first unused folder name; e.g. if DwgConverterRun1 and
					// DwgConverterRun2 exist, the run uses DwgConverterRun3.
					do
					{
						++tmpFolderPostfix;
						m_tmpFolder = Path.Combine(Path.GetTempPath(), string.Format("DwgConverterRun{0}", tmpFolderPostfix.ToString()));
					} while (Directory.Exists(m_tmpFolder));

					Directory.CreateDirectory(m_tmpFolder);
					string pkgDesc = string.Format("Created by {0}.Execute().", this.GetType().Name);
					packageOut = new PackageWriter(packageFilePath, pkgDesc);
					m_writtenResourceIds.Clear();

					// Symbols are written before any layer definition because block-reference
					// rules look up the symbol names and resource ids that this step records.
					if (this.GenerateSymbolLibraries || m_symbolLibraryOnly)
					{
						WriteSymbolsOnly(packageOut, connection);
						if (m_symbolLibraryOnly)
						{
							// The symbols-only path returns here, so ResourceIds is not refreshed
							// and empty contents are not reported; the finally block still closes
							// the package and deletes the temp folder.
							return;
						}
					}

					if (this.GenerateSpatialDataSources)
					{
						// FileComponents is a property that re-syncs with SourceFiles on each
						// evaluation, so the loop bound and the element fetch both go through that
						// sync.
						for (int i = 0; i < this.FileComponents.Count; ++i)
						{
							// Both per-file tables are cleared so that the lookups below see only
							// the SDFs built for this drawing.
							m_sdfFileToLayerNames.Clear();
							m_layerNameToClassName.Clear();
							DwgFileComponent fileComponent = (DwgFileComponent) this.FileComponents[i];
							string absFileName = fileComponent.FileName;
							StringCollection sdfFiles = BuildSdfFiles(fileComponent);
							// No SDFs means the file was skipped, or a listener cancelled;
							// cancelling stops all remaining files, while otherwise the next file
							// is tried.
							if (sdfFiles.Count == 0)
							{
								if (m_cancelExecute)
									break;
								else
									continue;
							}
							ValueType extents = null;
							if (this.GenerateMaps)
							{
								extents = CalculateSdfExtents(sdfFiles);
							}
							StringCollection writtenLayers = new StringCollection();
							for (int j = 0; j < sdfFiles.Count; ++j)
							{
								string sdfFile = sdfFiles[j];
								string featureSourceId = WriteFeatureSource(sdfFile, packageOut, connection);
								// The SDF is deleted from the temp folder right after it has been
								// handed to the package.
								File.Delete(sdfFile);
								if (this.GenerateLayers)
								{
									// Each layer stored in this SDF gets its own layer definition
									// that points at the same feature source id.
									StringCollection nestSdfLayerNames = (StringCollection) m_sdfFileToLayerNames[sdfFile];
									for (int k = 0; k < nestSdfLayerNames.Count; ++k)
									{
										String layerName = nestSdfLayerNames[k];
										string className = (string) m_layerNameToClassName[layerName];
										string uniqueValidResourceId;
										string path = ResourcePath.Combine(this.EffectiveLayersPath, this.LayersFolder);
										uniqueValidResourceId = GetUniqueValidResourceId(path, layerName, ResourceType.LayerDefinition);
										if (this.ShouldCreateResource(connection, uniqueValidResourceId))
										{
											this.WriteLayerDefinition(layerName, featureSourceId, uniqueValidResourceId, className, packageOut);
										}
										// The id is recorded even when an existing resource is
										// kept, so the map still references that layer.
										writtenLayers.Add(uniqueValidResourceId);
									}
								}
							}
							if (this.GenerateMaps)
							{
								string mapName = Path.GetFileNameWithoutExtension(
									absFileName
								);
								string path = ResourcePath.Combine(this.EffectiveMapsPath, this.MapsFolder);
								// This computes the same id that WriteMapDefinition computes
								// again, because no id is added to m_writtenResourceIds between
								// the two calls.
								string uniqueValidResourceId = GetUniqueValidResourceId(path, mapName, ResourceType.MapDefinition);
								if (this.ShouldCreateResource(connection, uniqueValidResourceId))
								{
									this.WriteMapDefinition(
										writtenLayers,
										mapName,
										extents,
										packageOut
									);
								}
							}
						} //for
					} //if

					// ResourceIds is replaced, not appended to, so after a run it lists exactly
					// the resources written by that run.
					this.ResourceIds.Clear();
					for (int i = 0; i < m_writtenResourceIds.Count; ++i)
					{
						this.ResourceIds.Add(m_writtenResourceIds[i]);
					}
					if (m_EmptyContents.Count > 0)
					{
						String emptyList = string.Empty;
						for (int i = 0; i < m_EmptyContents.Count; ++i)
						{
							String info = (String)m_EmptyContents[i];
							// Each entry goes on its own indented line, e.g. two entries give
							// "\r\n   a\r\n   b".
							emptyList += "\r\n   " + info;
						}
						ArrayList loadLists = new ArrayList();
						DwgLoadError error = new DwgLoadError(ErrorTypes.Error, ErrorCodes.DwgContentsEmpty, emptyList, "Contents are empty.");
						loadLists.Add(error);
						FireLoadErrorsEvent(new DwgLoadEventArgs(Tasks.CreatingResourceData, null, loadLists));
					}
					// On cancel, the partly written package is closed and then overwritten by a
					// freshly written empty package, so the caller's path never holds a partial
					// result.
					if (m_cancelExecute)
					{
						try
						{
							FileInfo temppackage = new FileInfo(System.IO.Path.GetTempFileName());
							string tempPkgDesc = string.Format("Created by {0}.Execute().", this.GetType().Name);
							PackageWriter temppackageOut = new PackageWriter(temppackage.FullName, tempPkgDesc);
							packageOut.Close();
							// Nulling it stops the finally block from closing the same writer a
							// second time.
							packageOut = null;
							temppackageOut.Close();
							File.Replace(temppackage.FullName, packageFilePath, null);
						}
						catch (IOException e)
						{
							Debug.WriteLine(e.Message);
						}
					}
				} //try
				finally
				{
					if (packageOut != null)
						packageOut.Close();
					try
					{
						// The field is cleared before the delete, so even if the delete throws, no
						// later call will reuse the folder.
						if (m_tmpFolder != null && m_tmpFolder != String.Empty)
						{
							String tmpF = m_tmpFolder;
							m_tmpFolder = null;
							Directory.Delete(tmpF, true);
						}
					}
					catch (Exception e)
					{
						Debug.Assert(false, e.Message);
					}
				}
			} // else
		} //Execute

		/// <summary>
		/// Runs Execute in symbols-only mode; the finally block resets the flag so later Execute
		/// calls do a full run even if this one throws.
		/// </summary>
		public void CreateSymbolLibrary(string packageFilePath, SiteConnection connection)
		{
			m_symbolLibraryOnly = true;
			try
			{
				Execute(packageFilePath, connection, false);
			}
			finally
			{
				m_symbolLibraryOnly = false;
			}
		} //CreateSymbolLibrary()

		/// <summary>
		/// Same as the overload above, but goes through the Execute overload that takes only a
		/// connection and the style flag.
		/// </summary>
		public void CreateSymbolLibrary(SiteConnection connection)
		{
			m_symbolLibraryOnly = true;
			try
			{
				Execute(connection, false);
			}
			finally
			{
				m_symbolLibraryOnly = false;
			}
		} //CreateSymbolLibrary()

		/// <summary>
		/// Left empty because this class overrides Execute and does its own per-file work.
		/// </summary>
		protected override void ProcessSourceFile(
			PackageWriter package,
			string filePath,
			SiteConnection connection,
			bool useEnhancedStyle
		) //ProcessSourceFile
		{
		} //ProcessSourceFile

		/// <summary>
		/// Opens one drawing, resolves and explodes its xrefs, and loads per-layer data. It then
		/// groups the selected, non-empty layers and builds one SDF per group, returning the paths
		/// that were built. A null database gives an empty list, and a cancel during SDF creation
		/// also returns an empty list.
		/// </summary>
		unsafe StringCollection BuildSdfFiles(DwgFileComponent fileComp)
		{
			AcDbDatabase* localDb = null;
			StringCollection sdfFiles = new StringCollection();
			ArrayList layerNameLists = null;
			StringCollection firstLayerNameList = null;
			string sdfFile = null;
			int i;
			StringCollection sdfLayerNames;
			string layerName;
			ArrayList loadLists;
			AcadLayerData acadLayerData;
			DwgLayerComponent layerComp;
			DwgLoadEventArgs emptyContentError = null;
			DwgLoadError error = null;

			try
			{
				String dwgFileName = (string)fileComp.FileName;
				localDb = OpenAcDb(dwgFileName);
				if ((IntPtr)(localDb) == IntPtr.Zero)
				{
					return sdfFiles;
				}
				// The drawing is made the working database before xref resolution and layer
				// scanning; the finally block resets it to null and releases the drawing on every
				// exit path.
				Module1.setWorkingDatabase(Module1.acdbHostApplicationServices(), localDb);
				Module1.acdbResolveCurrentXRefs(localDb, true, false);
				ExplodeXrefs(localDb);
				InitLayerData(dwgFileName, localDb, fileComp.Layers);
				layerNameLists = new ArrayList();
				firstLayerNameList = null;

				for (i = 0; i < fileComp.Layers.Count; ++i)
				{
					layerComp = (DwgLayerComponent)fileComp.Layers[i];
					if (!layerComp.Selected)
						continue;
					layerName = layerComp.LayerName;
					acadLayerData = (AcadLayerData)m_acadLayerData[layerName];
					// A layer with data but no content gets a warning and is left out. A layer
					// with no entry in the table is not treated as empty and stays in.
					if (acadLayerData != null && !acadLayerData.hasSomething)
					{
						loadLists = new ArrayList();
						error = new DwgLoadError(ErrorTypes.Warning, ErrorCodes.DwgContentsEmpty, null, layerName);
						loadLists.Add(error);
						emptyContentError = new DwgLoadEventArgs(Tasks.CreatingResourceData, null, loadLists);
						FireLoadErrorsEvent(emptyContentError);
						continue;
					} //if(acadLayerData!=null && !acadLayerData.hasSomething)
					// Grouping example: layers A, B and C are selected and B is empty. With
					// combining the groups are [[A, C]]; without it they are [[A], [C]].
					if (firstLayerNameList == null || !m_combineComponents)
					{
						firstLayerNameList = new StringCollection();
						layerNameLists.Add(firstLayerNameList);
					}
					firstLayerNameList.Add(layerName);
				} //for(i=0; i<fileComp.Layers.Count; i++)

				// Create a sdf file for each collection of layers that will be,
				// later, combined in a map.
				for (i = 0; i < layerNameLists.Count; ++i)
				{
					sdfLayerNames = (StringCollection)layerNameLists[i];
					sdfFile = CreateSdfFile(dwgFileName, sdfLayerNames);
					// A missing SDF name is reported as an error. The loop goes on to the next
					// group unless a listener cancelled in response, in which case nothing from
					// this file is returned.
					if (null == sdfFile || sdfFile.Equals(string.Empty))
					{
						loadLists = new ArrayList();
						string throwoffStr = string.Empty;

						error = new DwgLoadError(ErrorTypes.Error, ErrorCodes.CreateSdfError, throwoffStr, throwoffStr);
						loadLists.Add(error);
						FireLoadErrorsEvent(new DwgLoadEventArgs(Tasks.CreatingResourceData, null, loadLists));
						if (m_cancelExecute)
						{
							sdfFiles.Clear();
							return sdfFiles;
						}
					} //if(null==sdfFile || sdfFile.Equals(string.Empty))
					else if (BuildSdfFile(dwgFileName, localDb, sdfLayerNames, sdfFile))
					{
						sdfFiles.Add(sdfFile);
					}
					else if (m_cancelExecute)
					{
						sdfFiles.Clear();
						return sdfFiles;
					}
				} //for(i=0; i<layerNameLists.Count; i++)
			} //try

			finally
			{
				Module1.setWorkingDatabase(Module1.acdbHostApplicationServices(), null);
				if (localDb != null)
				{
					Module1.acdbReleaseHostDwg(localDb);
				}
			}
			return sdfFiles;
		} //BuildSdfFiles

		/// <summary>
		/// Adds one SDF to the package as a feature source. Its id comes from the SDF base name,
		/// made unique, and the id is recorded in m_writtenResourceIds; the document stream is
		/// closed even if adding fails.
		/// </summary>
		string WriteFeatureSource(
			string sdfFile,
			PackageWriter package,
			SiteConnection siteConn
		) //WriteFeatureSource
		{
			string outId = null;
			System.IO.Stream featSour = null;
			try
			{
				string path = ResourcePath.Combine(this.EffectiveSpatialDataSourcesPath, this.SpatialDataSourcesFolder);
				outId = GetUniqueValidResourceId(path, Path.GetFileNameWithoutExtension(sdfFile), ResourceType.FeatureSource);
				// The package entry folder is the id's folder plus its base name without the
				// resource-type extension.
				string resourceFolderPath = ResourcePath.Combine(ResourcePath.GetFolderPath(outId), ResourcePath.GetBaseNameWithoutExtension(outId));
				string sdfFileName = Path.GetFileName(sdfFile);
				featSour = FeatureSource.CreateDocumentForSDF(sdfFileName,siteConn);
				package.AddSdfFeatureSource(resourceFolderPath, featSour, null, sdfFile);
				m_writtenResourceIds.Add(outId);
			} //try
			finally
			{
				if (featSour != null)
					featSour.Close();
			}
			return outId;
		} //WriteFeatureSource

		/// <summary>
		/// Builds a layer definition for one layer of a feature source. It serializes the
		/// definition to a temp XML file, streams that file into the package and records the id.
		/// The layer must have an entry in m_acadLayerData, because the entry is used without a
		/// null test.
		/// </summary>
		void WriteLayerDefinition(
			string layerName,
			string featureSourceId,
			string resourceId,
			string className,
			PackageWriter package
		) //WriteLayerDefinition
		{
			VectorLayerDefinition vld = null;
			System.IO.Stream layStream = null;
			AcadLayerData acadLayerData;
			String resourceInFdo = null;
			String tempFile = null;
			SymbolInstance symInst;
			Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange vsr;
			Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition lineSymDef, areaSymDef;
			Autodesk.Gis.ObjectModels.LayerDefinition.CompositeTypeStyle blockCompTS, textCompTS;
			Autodesk.Gis.ObjectModels.LayerDefinition.PointTypeStyle pts;
			Autodesk.Gis.ObjectModels.LayerDefinition.LineTypeStyle lts;
			Autodesk.Gis.ObjectModels.LayerDefinition.AreaTypeStyle ats;
			Autodesk.Gis.ObjectModels.LayerDefinition.PointRule pr;
			Autodesk.Gis.ObjectModels.LayerDefinition.LineRule lr;
			Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition textSym;
			Autodesk.Gis.ObjectModels.LayerDefinition.Override over;
			Autodesk.Gis.ObjectModels.LayerDefinition.AreaRule ar;
			Autodesk.Gis.ObjectModels.LayerDefinition.CompositeRule blockRule, textRule;
			Autodesk.Gis.ObjectModels.LayerDefinition.CompositeSymbolization compSym, compSym2;
			Autodesk.Gis.ObjectModels.LayerDefinition.AreaSymbolizationFill asf;
			Autodesk.Gis.ObjectModels.LayerDefinition.MarkSymbol ms;
			Autodesk.Gis.ObjectModels.LayerDefinition.PointSymbolization2D ps;
			Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition lLayerDef = null;

			try
			{
				UpdateStatus(Tasks.CreatingResourceData, ResourcePath.GetBaseName(resourceId));
				lLayerDef = new Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition();
				vld = new VectorLayerDefinition();
				// The feature name is "Default:" followed by the layer's class name, e.g. class
				// "Roads" gives "Default:Roads".
				vld.FeatureName = "Default" + ":" + className;
				resourceInFdo = featureSourceId;
				vld.ResourceId = resourceInFdo;
				vld.Geometry = "Geometry";
				vsr = new Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange();
				lLayerDef.BaseLayerDefinition = vld;
				vld.VectorScaleRanges.Add(vsr);
				acadLayerData = (AcadLayerData)m_acadLayerData[layerName];
				// Block layers get composite styles: one rule per block, then a catch-all point
				// rule, then line and area styles. Other layers get the plain point, line and area
				// type styles.
				if (acadLayerData.hasBlockRefs)
				{
					blockCompTS = new CompositeTypeStyle();
					vsr.FeatureTypeStyles.Add(blockCompTS);
					for (int k = 0; k < acadLayerData.blockNames.Count; ++k)
					{
						string blockName = (string)acadLayerData.blockNames[k];
						string fileAndBlockName = acadLayerData.sourceFile + "|" + blockName;
						string symName = (string)this.m_blockNameToSymbolName[fileAndBlockName];
						string symResourceId = (string)m_symbolNameToResourceId[symName];
						blockRule = new CompositeRule();
						compSym2 = new CompositeSymbolization();
						symInst = new SymbolInstance();
						symInst.GeometryContext = GeometryContextType.Point;
						symInst.UsageContext = Autodesk.Gis.ObjectModels.LayerDefinition.UsageContextType.Point;
						symInst.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
						symInst.ResourceId = symResourceId;
						// Scale and rotation are taken from the BlockScaleX, BlockScaleY and
						// BlockRotation feature properties, so each insert draws with its own
						// transform.
						symInst.ScaleX = "BlockScaleX";
						symInst.ScaleY = "BlockScaleY";
						over = new Autodesk.Gis.ObjectModels.LayerDefinition.Override();
						over.SymbolName = symName;
						over.ParameterIdentifier = "ROTATION";
						over.ParameterValue = "BlockRotation";
						symInst.ParameterOverrides.Overrides.Add(over);

						compSym2.SymbolInstances.Add(symInst);
						blockRule.CompositeSymbolization = compSym2;
						// Each rule matches only features of its own block, e.g. symbol "Door"
						// gives the filter "BlockName" = 'Door'.
						blockRule.Filter = string.Format("\"{0}\" = '{1}'", "BlockName", symName);
						blockCompTS.CompositeRules.Add(blockRule);
					} //for
					// This rule has no filter and comes after the block rules, so it draws the
					// default point symbol, at half scale in map units, for points that no block
					// rule matched.
					textRule = new CompositeRule();
					compSym = new CompositeSymbolization();
					blockCompTS.CompositeRules.Add(textRule);
					textRule.CompositeSymbolization = compSym;
					textSym = CreateDefaultTextSymbol();
					symInst = Autodesk.Gis.Utility.DefaultSymbolizations.CreateInstance(textSym, GeometryContextType.Point);
					symInst.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.MapUnits;
					symInst.ScaleX = "0.5";
					symInst.ScaleY = "0.5";
					compSym.SymbolInstances.Add(symInst);
					textCompTS = new CompositeTypeStyle();
					vsr.FeatureTypeStyles.Add(textCompTS);
					textRule = new CompositeRule();
					compSym = new CompositeSymbolization();
					textCompTS.CompositeRules.Add(textRule);
					textRule.CompositeSymbolization = compSym;
					lineSymDef = Autodesk.Gis.Utility.DefaultSymbolizations.CreateLineSymbol();
					Autodesk.Gis.Utility.DefaultSymbolizations.AddLineUsage(lineSymDef);
					symInst = Autodesk.Gis.Utility.DefaultSymbolizations.CreateInstance(lineSymDef, GeometryContextType.Curve);
					compSym.SymbolInstances.Add(symInst);

					textCompTS = new CompositeTypeStyle();
					vsr.FeatureTypeStyles.Add(textCompTS);
					textRule = new CompositeRule();
					compSym = new CompositeSymbolization();
					textCompTS.CompositeRules.Add(textRule);
					textRule.CompositeSymbolization = compSym;
					areaSymDef = Autodesk.Gis.Utility.DefaultSymbolizations.CreateAreaSymbol();
					Autodesk.Gis.Utility.DefaultSymbolizations.AddAreaUsage(areaSymDef);
					symInst = Autodesk.Gis.Utility.DefaultSymbolizations.CreateInstance(areaSymDef, GeometryContextType.Area);
					compSym.SymbolInstances.Add(symInst);
					lineSymDef = Autodesk.Gis.Utility.DefaultSymbolizations.CreateLineSymbol();
					Autodesk.Gis.Utility.DefaultSymbolizations.AddLineUsage(lineSymDef);
					symInst = Autodesk.Gis.Utility.DefaultSymbolizations.CreateInstance(lineSymDef, GeometryContextType.Curve);
					symInst.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
					compSym.SymbolInstances.Add(symInst);
				} //if(acadLayerData.hasBlockRefs)
				else
				{
					// Plain layers get a 0.1-sized mark filled with FF000000 for points, a default
					// stroke for lines and a default stroke plus fill for areas.
					pr = new Autodesk.Gis.ObjectModels.LayerDefinition.PointRule();
					ps = new Autodesk.Gis.ObjectModels.LayerDefinition.PointSymbolization2D();
					ms = new Autodesk.Gis.ObjectModels.LayerDefinition.MarkSymbol();
					ms.Fill = new Autodesk.Gis.ObjectModels.LayerDefinition.Fill();
					ms.Edge = new Autodesk.Gis.ObjectModels.LayerDefinition.Stroke();
					ms.SizeX = "0.1";
					ms.SizeY = "0.1";
					ms.Fill.ForegroundColor = "FF000000";
					ps.Symbol = ms;
					pr.PointSymbolization2D = ps;

					pts = new Autodesk.Gis.ObjectModels.LayerDefinition.PointTypeStyle();
					pts.PointRules.Add(pr);
					vsr.FeatureTypeStyles.Add(pts);
					lr = new Autodesk.Gis.ObjectModels.LayerDefinition.LineRule();
					lr.LineSymbolization2Ds.Add(new Autodesk.Gis.ObjectModels.LayerDefinition.Stroke());
					lts = new Autodesk.Gis.ObjectModels.LayerDefinition.LineTypeStyle();
					lts.LineRules.Add(lr);
					vsr.FeatureTypeStyles.Add(lts);
					ar = new Autodesk.Gis.ObjectModels.LayerDefinition.AreaRule();
					asf = new Autodesk.Gis.ObjectModels.LayerDefinition.AreaSymbolizationFill();
					asf.Stroke = new Autodesk.Gis.ObjectModels.LayerDefinition.Stroke();
					asf.Fill = new Autodesk.Gis.ObjectModels.LayerDefinition.Fill();
					ar.AreaSymbolization2D = asf;
					ats = new Autodesk.Gis.ObjectModels.LayerDefinition.AreaTypeStyle();
					ats.AreaRules.Add(ar);
					vsr.FeatureTypeStyles.Add(ats);
				}
				// The definition goes to disk and is read back as a stream; the finally block
				// closes the stream and deletes the temp file.
				string serializedLayer = lLayerDef.Serialize(true);
				tempFile = CreateTmpFile();
				File.WriteAllText(tempFile, serializedLayer);

				String parentPath = ResourcePath.Combine(ResourcePath.GetFolderPath(
					resourceId
				), ResourcePath.GetBaseNameWithoutExtension(
					resourceId
				));
				layStream = File.OpenRead(tempFile);
				package.AddLayer(parentPath, layStream, null);
				m_writtenResourceIds.Add(resourceId);
			} //try

			finally
			{
				if (layStream != null)
					layStream.Close();
				if (tempFile != null && File.Exists(tempFile))
				{
					File.Delete(tempFile);
				}
			}
		} //WriteLayerDefinition

		/// <summary>
		/// Writes a map definition that lists the given layer ids in sorted order, sets the extents
		/// when they are given, adds the map to the package and returns its id.
		/// </summary>
		String WriteMapDefinition(
			StringCollection layerIdNames,
			string mapName,
			ValueType extents,
			PackageWriter package
		) //WriteMapDefinition
		{
			string outId = null;
			MdfMapDefinition mapDef = null;
			System.IO.Stream mapStream = null;
			ArrayList sortedLayers;
			String tempFile = null;
			try
			{
				string path = ResourcePath.Combine(this.EffectiveMapsPath, this.MapsFolder);
				outId = GetUniqueValidResourceId(path, mapName, ResourceType.MapDefinition);
				UpdateStatus(Tasks.CreatingResourceData, ResourcePath.GetBaseName(outId));
				mapDef = null;
				sortedLayers = new ArrayList(layerIdNames);
				// Sorting by full resource id makes the layer order independent of the order in
				// which layers were written.
				sortedLayers.Sort();
				for (int i = 0; i < sortedLayers.Count; ++i)
				{
					String layerName = (String)sortedLayers[i];
					// The map is created lazily by the first layer; an empty layer list gets an
					// empty map created after the loop.
					if (mapDef == null)
						mapDef = new MdfMapDefinition(mapName, this.CoordinateSystem);
					// Each map layer is named, and given a legend label, after the base name of
					// its layer id, without the extension.
					MdfMapLayer mapLayer = new MdfMapLayer(ResourcePath.GetBaseNameWithoutExtension(layerName), layerName);
					mapLayer.LegendLabel = ResourcePath.GetBaseNameWithoutExtension(layerName);
					mapDef.Layers.Add(mapLayer);
				}
				if (mapDef == null)
					mapDef = new MdfMapDefinition(mapName, this.CoordinateSystem);

				if (extents != null)
				{
					mapDef.Extents = (MdfBox2D)extents;
				}
				tempFile = CreateTmpFile();
				MdfSax2Parser writeParser = new MdfSax2Parser();
				writeParser.WriteToFile(tempFile, mapDef);

				string mapFolder = ResourcePath.Combine(
					ResourcePath.GetFolderPath(outId),
					ResourcePath.GetBaseNameWithoutExtension(outId)
				);
				mapStream = File.OpenRead(tempFile);
				package.AddMap(mapFolder, mapStream);
				m_writtenResourceIds.Add(outId);
			} //try

			finally
			{
				if (mapStream != null)
					mapStream.Close();
				if (tempFile != null && File.Exists(tempFile))
				{
					File.Delete(tempFile);
				}
			}
			return outId;
		} //WriteMapDefinition

		/// <summary>
		/// There is nothing to release here; the sealed Dispose calls this and suppresses
		/// finalization.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

		public sealed override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		Autodesk.Gis.ObjectModels.SymbolDefinition.Parameter CreateParameter(string id, Autodesk.Gis.ObjectModels.SymbolDefinition.DataType dataType, string defaultValue, string displayName, string description)
		{
			Autodesk.Gis.ObjectModels.SymbolDefinition.Parameter parameter = null;

			parameter = new Autodesk.Gis.ObjectModels.SymbolDefinition.Parameter();
			parameter.Identifier = id;
			parameter.DataType = dataType;
			parameter.DefaultValue = defaultValue;
			parameter.DisplayName = displayName;
			parameter.Description = description;

			return parameter;
		} //CreateParameter()

		/// <summary>
		/// Builds a point symbol named "Point" whose fill color, line color and line weight are
		/// placeholders (%FILLCOLOR% and so on), each backed by a parameter with a default:
		/// ff000000 for both colors and 0.0 for the weight.
		/// </summary>
		Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition CreateDefaultTextSymbol()
		{
			Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition textSym = null;
			Autodesk.Gis.ObjectModels.SymbolDefinition.Path path = null;

			path = new Autodesk.Gis.ObjectModels.SymbolDefinition.Path();
			path.Geometry = "M -1.0,0.0 A 1.0,1.0 0.0 1 1 1.0,0.0 A 1.0,1.0 0.0 1 1 -1.0,0.0";
			path.FillColor = "%FILLCOLOR%";
			path.LineColor = "%LINECOLOR%";
			path.LineWeight = "%LINEWEIGHT%";
			textSym = new Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition();
			textSym.Graphics.GraphicBases.Add(path);
			textSym.Description = "Default Dwg Point Symbol";
			textSym.Name = "Point";
			textSym.PointUsage = new Autodesk.Gis.ObjectModels.SymbolDefinition.PointUsage();
			Autodesk.Gis.ObjectModels.SymbolDefinition.ParameterCollection plist = textSym.ParameterDefinition.Parameters;
			plist.Add(CreateParameter("FILLCOLOR", Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.FillColor, "ff000000", "Fill Color", "Fill Color"));
			plist.Add(CreateParameter("LINECOLOR", Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.LineColor, "ff000000", "Line Color", "Line Color"));
			plist.Add(CreateParameter("LINEWEIGHT", Autodesk.Gis.ObjectModels.SymbolDefinition.DataType.LineWeight, "0.0", "Line Thickness", "Line Thickness"));
			return textSym;
		} //CreateDefaultTextSymbol

		/// <summary>
		/// Returns the first name not yet on disk from Temp.xml, Temp (1).xml, Temp (2).xml and so
		/// on inside m_tmpFolder. The file is not created here, and m_tmpFolder must already be set
		/// by Execute.
		/// </summary>
		string CreateTmpFile()
		{
			int duplicates = 0;
			String postfix;
			String outFile = null;
			String fileNameBase = Path.Combine(m_tmpFolder, "Temp");

			do
			{
				if (duplicates == 0)
					postfix = "";
				else
					postfix = string.Format(" ({0})", duplicates);
				// fileNameBase already includes m_tmpFolder, so combining it with that folder
				// again still gives a path inside the temp folder.
				outFile = Path.Combine(m_tmpFolder, string.Format("{0}{1}.xml", fileNameBase, postfix));
				++duplicates;
			} while (File.Exists(outFile));
			return outFile;
		} //CreateTmpFile

		/// <summary>
		/// Cleans the base name with FixInvalidName and then adds " (n)" until the id has not been
		/// written in this run. E.g. if "roads.LayerDefinition" was already written, the next id is
		/// "roads (1).LayerDefinition". Only this run's ids are checked, not the server.
		/// </summary>
		string GetUniqueValidResourceId(string folder, string baseName, ResourceType type)
		{
			int duplicates = 0;
			String nameWithNumber, outId;
			string name = FixInvalidName(baseName);
			outId = null;
			String pathname = ResourcePath.Combine(folder, name);
			do
			{
				if (duplicates == 0)
					nameWithNumber = "";
				else
					nameWithNumber = string.Format(" ({0})", duplicates);
				outId = string.Format("{0}{1}.{2}", pathname, nameWithNumber, type);
				++duplicates;
			} while (m_writtenResourceIds.Contains(outId));
			return outId;
		} //GetUniqueValidResourceId

		/// <summary>
		/// Returns true when there is no connection, when the resource does not exist, or when it
		/// exists but its modified time still equals its creation time. An existing resource that
		/// was edited after creation is kept.
		/// </summary>
		bool ShouldCreateResource(
			SiteConnection connection,
			string fullName
		) //ShouldCreateResource
		{
			ResourceInfo rInfo = null;
			bool create = false;
			if (connection != null)
			{
				rInfo = connection.NewResourceInfo(
					fullName
				);
				if (rInfo.Exists)
				{
					DateTime zeroTime = rInfo.CreationTime;
					if (rInfo.ModifiedTime == zeroTime)
						create = true;
				}
				else
					create = true;
			}
			else
				create = true;
			return create;
		} //ShouldCreateResource

		void FireLoadStatusEvent(DwgLoadEventArgs args)
		{
			raise_Status(this, args);
		}

		/// <summary>
		/// Listeners may cancel through the event arguments; the flag, once set, stays set until
		/// the next Execute.
		/// </summary>
		void FireLoadErrorsEvent(DwgLoadEventArgs args)
		{
			raise_Errors(this, args);
			if (args.Cancelled())
				m_cancelExecute = true;
		}

		void UpdateStatus(Tasks task, String id)
		{
			FireLoadStatusEvent(new DwgLoadEventArgs(task, id));
		}

		/// <summary>
		/// Looks up a layer's selection in the earlier components by file name and then layer name.
		/// If no earlier entry matches, the layer defaults to selected.
		/// </summary>
		bool PreviousLayerSelected(string fileName, string layerName)
		{
			int i, j;
			DwgFileComponent fileComponent = null;
			DwgLayerComponent layerComponent = null;

			for (j = 0; j < m_previousComponents.Count; ++j)
			{
				fileComponent = (DwgFileComponent)m_previousComponents[j];
				if (fileComponent.FileName.Equals(fileName))
				{
					for (i = 0; i < fileComponent.Layers.Count; ++i)
					{
						layerComponent = (DwgLayerComponent)fileComponent.Layers[i];
						if (layerComponent.LayerName.Equals(layerName))
						{
							return layerComponent.Selected;
						}
					} //for
				} //if
			} //for
			return true;
		} //PreviousLayerSelected

		/// <summary>
		/// Maps native error status values to a few categories; any value not listed falls back to
		/// DwgLoadError.
		/// </summary>
		private static ErrorCodes ConvertAcadErrorCode(Acad.ErrorStatus errorCode)
		{
			switch ((int)errorCode)
			{
				case 6: return ErrorCodes.OutOfMemory;
				case 27: return ErrorCodes.DiskFull;
				case 71:
				case 72:
				case 77:
				case 433:
				case 501:
					return ErrorCodes.FileAccessError;
				case 76: return ErrorCodes.FileNotFound;
				case 1001: return ErrorCodes.InitializationFailed;
				case 40:
				case 41:
				case 48:
				case 49:
				case 50:
				case 52:
				case 53:
				case 62:
				case 63:
				case 65:
				case 66:
				case 67:
				case 73:
				case 74:
				case 98:
				case 99:
				case 170:
				case 190:
				case 314:
				case 364:
				case 368:
				case 369:
				case 370:
				case 371:
				case 375:
				case 376:
				case 390:
				case 434:
				case 436:
				case 1002:
				case 1101:
				case 1202:
				case 1203:
					return ErrorCodes.ReadDwgFailed;
				default:
					return ErrorCodes.DwgLoadError;
			} //switch
		} //ConvertAcadErrorCode(Acad.ErrorStatus)

		/// <summary>
		/// Writes a unit description into the native struct: the first byte is a metric flag, and
		/// the double at offset 8 is a factor. Imperial units are given relative to inches (inches
		/// 1, feet 12) and metric units relative to centimeters (centimeters 1, meters 100).
		/// </summary>
		unsafe void GetInsUnit(
			AcDb.UnitsValue insUnits,
			bool isMetric,
			unitType* insUnit
		)
		{
			switch (insUnits)
			{
				// Undefined units take the metric flag from isMetric and then use 12 (like feet)
				// when it is false, or 100 (like meters) when it is true.
				case AcDb.UnitsValue.kUnitsUndefined:
					*(bool*)insUnit = isMetric;
					if (*((byte*)insUnit) == 0)
					{
						*(double*)(((byte*)insUnit) + 8) = 12;
					}
					else
					{
						*(double*)(((byte*)insUnit) + 8) = 100;
					}
					break;
				case AcDb.UnitsValue.kUnitsInches:
					*((byte*)insUnit) = 0;
					*(double*)(((byte*)insUnit) + 8) = 1;
					break;
				case AcDb.UnitsValue.kUnitsFeet:
					*((byte*)insUnit) = 0;
					*(double*)(((byte*)insUnit) + 8) = 12;
					break;
				case AcDb.UnitsValue.kUnitsMiles:
					*((byte*)insUnit) = 0;
					*(double*)(((byte*)insUnit) + 8) = 63360;
					break;
				case AcDb.UnitsValue.kUnitsMillimeters:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 0.100000;
					break;
				case AcDb.UnitsValue.kUnitsCentimeters:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 1;
					break;
				case AcDb.UnitsValue.kUnitsMeters:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 100;
					break;
				case AcDb.UnitsValue.kUnitsKilometers:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 100000;
					break;
				case AcDb.UnitsValue.kUnitsMicroinches:
					*((byte*)insUnit) = 0;
					*(double*)(((byte*)insUnit) + 8) = 0.000001;
					break;
				case AcDb.UnitsValue.kUnitsMils:
					*((byte*)insUnit) = 0;
					*(double*)(((byte*)insUnit) + 8) = 0.001;
					break;
				case AcDb.UnitsValue.kUnitsYards:
					*((byte*)insUnit) = 0;
					*(double*)(((byte*)insUnit) + 8) = 36;
					break;
				case AcDb.UnitsValue.kUnitsAngstroms:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 1e-8;
					break;
				case AcDb.UnitsValue.kUnitsNanometers:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 1e-7;
					break;
				case AcDb.UnitsValue.kUnitsMicrons:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 0.0001;
					break;
				case AcDb.UnitsValue.kUnitsDecimeters:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 10;
					break;
				case AcDb.UnitsValue.kUnitsDecameters:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 1000;
					break;
				case AcDb.UnitsValue.kUnitsHectometers:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 10000;
					break;
				case AcDb.UnitsValue.kUnitsGigameters:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 1e11;
					break;
				case AcDb.UnitsValue.kUnitsAstronomical:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 1.5e13;
					break;
				case AcDb.UnitsValue.kUnitsLightYears:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 9.46e+17;
					break;
				case AcDb.UnitsValue.kUnitsParsecs:
					*((byte*)insUnit) = 1;
					*(double*)(((byte*)insUnit) + 8) = 3.09e+18;
					// Unit values not listed above leave the struct unchanged.
					break;
			} //switch(insUnits)
		} //GetInsUnit

		/// <summary>
		/// A layer missing from the table triggers a debug assertion and is treated as having no
		/// block references.
		/// </summary>
		bool LayerHasBlockRefs(string layer)
		{
			AcadLayerData acadLayerData = null;
			acadLayerData = (AcadLayerData)m_acadLayerData[layer];
			if (acadLayerData != null)
				return acadLayerData.hasBlockRefs;
			else
			{
				Debug.Assert(false, "No entry for layer : " + layer + " in the layer data table");
				return false;
			}
		} //LayerHasBlockRefs

		/// <summary>
		/// A layer missing from the table triggers a debug assertion and is treated as having no
		/// text.
		/// </summary>
		bool LayerHasText(string layer)
		{
			AcadLayerData acadLayerData = null;
			acadLayerData = (AcadLayerData)m_acadLayerData[layer];
			if (acadLayerData != null)
				return acadLayerData.hasText;
			else
			{
				Debug.Assert(false, "No entry for layer : " + layer + " in the layer data table");
				return false;
			}
		} //LayerHasText

		/// <summary>
		/// Turns the blocks of every source file into symbols in the package. Each drawing is
		/// opened, has its xrefs resolved and exploded, is converted by BlocksToSymbols and is then
		/// released before the next one is opened.
		/// </summary>
		unsafe void WriteSymbolsOnly(PackageWriter pkg, SiteConnection connection)
		{
			AcDbDatabase* localDb = (AcDbDatabase*)0;
			int i;
			string dwgFileName = null;
			DwgFileComponent fileComponent = null;
			try
			{
				for (i = 0; i < this.FileComponents.Count; ++i)
				{
					fileComponent = (DwgFileComponent)this.FileComponents[i];
					dwgFileName = fileComponent.FileName;
					localDb = OpenAcDb(dwgFileName);
					// A drawing that fails to open ends the whole loop, so the files after it get
					// no symbols.
					if ((IntPtr)(localDb) == IntPtr.Zero)
					{
						System.Diagnostics.Debug.WriteLine("WriteSymbolsOnly : null database");
						break;
					}
					else
					{
						Module1.setWorkingDatabase(Module1.acdbHostApplicationServices(), localDb);
						Module1.acdbResolveCurrentXRefs(localDb, true, false);
						ExplodeXrefs(localDb);
						BlocksToSymbols(dwgFileName, localDb, pkg, connection);
						Module1.setWorkingDatabase(Module1.acdbHostApplicationServices(), null);
						if (localDb != null)
						{
							Module1.acdbReleaseHostDwg(localDb);
							// The pointer is zeroed after release so the finally block does not
							// release the same drawing twice.
							localDb = (AcDbDatabase*)0;
						} //if
					}
				} //for
			} //try

			finally
			{
				Module1.setWorkingDatabase(Module1.acdbHostApplicationServices(), null);
				if (localDb != null)
				{
					Module1.acdbReleaseHostDwg(localDb);
				}
			}
		} //WriteSymbolsOnly
	} //class DwgLoadProcedure
} //namespace
