using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.ImportExport;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Plot.Data.Validation;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;

namespace Autodesk.Map.IM.Plot.Data.ImportExport
{
	public class XmlPlotLibraryImporter
	{
		public class ConflictHandlerArgs
		{
			public IPlotLibraryGroup TargetGroup
			{
				get;
				set;
			}

			public string Name
			{
				get;
				set;
			}

			public string NewName
			{
				get;
				set;
			}

			public Scale Scale
			{
				get;
				set;
			}

			public int NumberOfMapPlaceholders
			{
				get;
				set;
			}

			/// <summary>
			/// Valid needs a target group, both names non-empty, a valid scale and a placeholder
			/// count of 0 or more.
			/// </summary>
			public bool Valid
			{
				get
				{
					if (TargetGroup != null && !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(NewName))
					{
						if (Scale.IsScaleValid)
						{
							return NumberOfMapPlaceholders >= 0;
						}
					}
					return false;
				}
			}
		}

		private IPlotConnection plotConnection;

		private Autodesk.Map.IM.Data.TBConnection tbConnection;

		private bool indexOnPlotMapCreated;

		private bool containsPlotMapFeatureClass;

		private int? plotBaseCount;

		private IndustryModelPlots exportRootNode;

		private XmlTopobaseReader<IndustryModelPlots> readerInstance;

		private IDictionary<long, RowNode> plotGroups;

		private IDictionary<long, RowNode> templateGroups;

		private IDictionary<long, RowNode> templateSubGroups;

		private IDictionary<long, ICollection<long>> xmlGroupToChildGroup;

		private IDictionary<long, ICollection<long>> xmlTemplateGroupToTemplateSubGroups;

		private IDictionary<long, RowNode> rootGroups;

		private IDictionary<long, long> parentGroupsToTemplateGroups;

		private Autodesk.Map.IM.Collections.Generic.HashSet<long> orphanedTemplateGroups;

		private Autodesk.Map.IM.Collections.Generic.HashSet<long> orphanedTemplateSubGroups;

		/// <summary>
		/// Used to handle any conflicts which arise when trying to import XML.
		/// </summary>
		public ConflictHandlerDelegate ConflictHandler
		{
			get;
			set;
		}

		public event EventHandler<InvalidPlotBaseEventArgs> InvalidPlotBaseFound;

		private void OnInvalidPlotBaseFound(InvalidPlotBaseEventArgs eventArgs)
		{
			EventHandler<InvalidPlotBaseEventArgs> invalidPlotBaseFound = this.InvalidPlotBaseFound;
			if (invalidPlotBaseFound != null)
			{
				invalidPlotBaseFound(this, eventArgs);
			}
		}

		public event EventHandler<PlotBaseImportingEventArgs> PlotBaseImporting;

		private void OnPlotBaseImporting(PlotBaseImportingEventArgs importingEventArgs)
		{
			EventHandler<PlotBaseImportingEventArgs> plotBaseImporting = this.PlotBaseImporting;
			if (plotBaseImporting != null)
			{
				plotBaseImporting(this, importingEventArgs);
			}
		}

		public event EventHandler<PlotBaseImportedEventArgs> PlotBaseImported;

		private void OnPlotBaseImported(PlotBaseImportedEventArgs importedEventArgs)
		{
			EventHandler<PlotBaseImportedEventArgs> plotBaseImported = this.PlotBaseImported;
			if (plotBaseImported != null)
			{
				plotBaseImported(this, importedEventArgs);
			}
		}

		public event EventHandler<PlotFolderRenamedEventArgs> PlotFolderRenamed;

		private void OnPlotFolderRenamed(PlotFolderRenamedEventArgs renamedEventArgs)
		{
			EventHandler<PlotFolderRenamedEventArgs> plotFolderRenamed = this.PlotFolderRenamed;
			if (plotFolderRenamed != null)
			{
				plotFolderRenamed(this, renamedEventArgs);
			}
		}

		public event EventHandler<RowNodeImportingEventArgs> RowNodeImporting;

		private void OnRowNodeImporting(RowNodeImportingEventArgs eventArgs)
		{
			EventHandler<RowNodeImportingEventArgs> rowNodeImporting = this.RowNodeImporting;
			if (rowNodeImporting != null)
			{
				rowNodeImporting(this, eventArgs);
			}
		}

		public event EventHandler<FeatureInsertingEventArgs> FeatureInserting;

		private void OnFeatureInserting(FeatureInsertingEventArgs eventArgs)
		{
			EventHandler<FeatureInsertingEventArgs> featureInserting = this.FeatureInserting;
			if (featureInserting != null)
			{
				featureInserting(this, eventArgs);
			}
		}

		private MultiHashMap<long, IPlotTemplate, List<IPlotTemplate>> importedTemplates = new MultiHashMap<long, IPlotTemplate, List<IPlotTemplate>>(ContainerManipulators.ListManipulator<IPlotTemplate>.Instance);

		private MultiHashMap<long, IPlot, List<IPlot>> importedPlots = new MultiHashMap<long, IPlot, List<IPlot>>(EqualityComparer<long>.Default, ContainerManipulators.ListManipulator<IPlot>.Instance, PlotBase.Comparer);

		private HashMap<long, long> plotBasesToXml = new HashMap<long, long>();

		/// <summary>
		/// Creates an instance, ready to import plot library objects from Xml into the destination.
		/// </summary>
		/// <param name="plotConnection">The connection instance describing the destination database and the associated PML/Template Catalogs</param>
		/// <exception cref="T:System.ArgumentNullException">Thrown if plotConnection is null</exception>
		/// <exception cref="T:System.ArgumentException">Thrown if plotConnection doesn't encapsulate a valid connection</exception>
		public XmlPlotLibraryImporter([NotNull] IPlotConnection plotConnection)
		{
			if (plotConnection == null)
			{
				throw new ArgumentNullException("plotConnection");
			}
			if (!plotConnection.Valid)
			{
				throw new ArgumentException("The IPlotConnection has already been invalidated", "plotConnection");
			}
			this.plotConnection = plotConnection;
			tbConnection = this.plotConnection.Connection;
		}

		/// <summary>
		/// Returns the number of plot bases defined by the xml file specified by the last <see cref="M:Autodesk.Map.IM.Plot.Data.ImportExport.XmlPlotLibraryImporter.ReadIn(System.IO.Stream,System.Boolean)" />-call.
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		public int PlotBaseCount
		{
			get
			{
				if (!plotBaseCount.HasValue)
				{
					// The count is cached once computed. ReadIn clears it, so it is computed again
					// for each file read.
					VerifyReadIn(verifyOpenConnection: false);
					FeatureClassHandler featureClassHandler = readerInstance.GetFeatureClassHandler();
					if (featureClassHandler.ContainsFeatureClass("PLT_PLOT"))
					{
						plotBaseCount = featureClassHandler.GetRowCount("PLT_PLOT");
					}
					else
					{
						plotBaseCount = 0;
					}
				}
				return plotBaseCount.Value;
			}
		}

		/// <summary>
		/// Reads in the Xml from the stream and makes it available for importing using the Import-methods.
		/// </summary>
		/// <param name="inputStream">A non-null stream from which to read the Xml data</param>
		/// <param name="verifyPrerequisites"><c>true</c> if the Xml should be verified againt the target database when opened, <c>false</c> will skip the verification against the target database. The latter flag value isn't recommended since such a skipping will cause undocumented behavior..</param>
		public void ReadIn(Stream inputStream, bool verifyPrerequisites)
		{
			if (inputStream == null)
			{
				throw new ArgumentNullException("inputStream");
			}
			var xmlReader = XmlReader.Create(inputStream);
			var xmlTopobaseReader = new XmlTopobaseReader<IndustryModelPlots>(tbConnection);
			IndustryModelPlots industryModelPlots = xmlTopobaseReader.ReadIn(xmlReader, verifyPrerequisites);
			// The reader fields are set only after a successful read. If parsing throws, the
			// previous import state stays in place.
			xmlReader.Close();
			exportRootNode = industryModelPlots;
			readerInstance = xmlTopobaseReader;
			plotBaseCount = null;
			plotGroups = null;
			templateSubGroups = null;
			orphanedTemplateSubGroups = null;
			indexOnPlotMapCreated = false;
		}

		/// <summary>
		/// Reads in the Xml from the stream and makes it available for importing using the Import-methods.
		/// </summary>
		/// <param name="inputStream">A non-null stream from which to read the Xml data</param>
		public void ReadIn(Stream inputStream)
		{
			ReadIn(inputStream, verifyPrerequisites: true);
		}

		/// <summary>
		/// Returns <c>true</c> if the Xml read from the last <see cref="M:Autodesk.Map.IM.Plot.Data.ImportExport.XmlPlotLibraryImporter.ReadIn(System.IO.Stream,System.Boolean)" /> contains enough data to safely allow importing.
		/// The calling method should validate that the versions in the source and destination TBSYS tables
		/// match, if this method returns <c>false</c>.
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		public bool IsTbsysVersionMatch
		{
			get
			{
				VerifyReadIn(verifyOpenConnection: false);
				return readerInstance.IsPrerequisiteMet(typeof(TbsysVersionMatchAttribute));
			}
		}

		/// <summary>
		/// Returns <c>true</c> if the Xml read from the last <see cref="M:Autodesk.Map.IM.Plot.Data.ImportExport.XmlPlotLibraryImporter.ReadIn(System.IO.Stream,System.Boolean)" /> was exported from the same version of DOTNET.dll as we compare it to and thus are safe.
		/// The calling method should validate that versions match, if this method returns <c>false</c>.
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		public bool IsDocumentVersionMatch
		{
			get
			{
				VerifyReadIn(verifyOpenConnection: false);
				return readerInstance.IsPrerequisiteMet(typeof(DocumentVersionMatchAttribute));
			}
		}

		/// <summary>
		/// Returns a non-null collection of TeltaTro Industry Model module codes, which are missing or don't match the integration module's version in the target database if/when imported into the target database.
		/// A missing or mismatch code represents a serious risk for data inconsistency and the import should be aborted.
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		/// <seealso cref="P:Autodesk.Map.IM.Plot.Data.ImportExport.XmlPlotLibraryImporter.IsTbsysVersionMatch" />
		/// <seealso cref="P:Autodesk.Map.IM.Plot.Data.ImportExport.XmlPlotLibraryImporter.IsDocumentVersionMatch" />
		public ICollection<DMCodeNumber> MissingOrNotMatchingModuleCodes
		{
			get
			{
				VerifyReadIn(verifyOpenConnection: false);
				var noModuleCodes = new List<DMCodeNumber>();
				if (readerInstance.IsPrerequisiteMet(typeof(ModuleCodesMatchAttribute)))
				{
					return noModuleCodes;
				}
				// Only the module codes are returned. The version values in the dictionary are
				// dropped.
				IDictionary<DMCodeNumber, VersionNumber> missingOrNotMatchingModuleCodes = XmlExportUtils.GetMissingOrNotMatchingModuleCodes(exportRootNode, tbConnection);
				return missingOrNotMatchingModuleCodes.Keys;
			}
		}

		/// <summary>
		/// Returns this importer's XML representation. The Xml is unsorted, hence the first <see cref="T:Autodesk.Map.IM.ImportExport.IExportNode" /> from every non-singleton class should be used as an indicator only and not for calculations and validation.
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		[NotNull]
		public IndustryModelPlots RootNode
		{
			get
			{
				VerifyReadIn(verifyOpenConnection: false);
				return exportRootNode;
			}
		}

		/// <summary>
		/// Imports everything read in from the source onto the destination group.
		/// Remember to cast potentially cast the first out parameter to IPlotEntity[], if the entire list should be passed to IPlotConnection.InvalidateEntities().
		/// </summary>
		/// <param name="destinationGroup">Where the Plot/TemplateBases should be attached. If it is a <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplateGroup" />, then all plot bases in flattenList are templates and all groups must be TemplateGroups or a casting exception will occur. Vice versa if it is a <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotGroup" />.</param>
		/// <param name="flattenList">If the groups structure should be recreated as in Xml or a flatten list should be imported into the <paramref name="destinationGroup" /></param>
		/// <param name="importedItemsOut">An empty list which will be filled with imported <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotLibraryItem" />s.
		/// The list may contain <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotLibraryGroup" /> if flattenList is set to <c>false</c> and if the destination group already contains folders with same names as those in the source.
		/// To get the text of the conflicting folder, cast it to <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotCollection" />, where the OldName-property will return the conflicting name and the associated Name-property the new name.</param>
		/// <returns><c>true</c> if the operation succeeded, if false is returned the destination group might have changed and <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotLibraryItem" />s from the source would be missing at the destination.</returns>
		/// <exception cref="T:System.ArgumentNullException">Thrown if the destinationGroup is null</exception>
		/// <exception cref="T:System.ArgumentException">Thrown if the destinationGroup's Connection doesn't equal the one given to the ctor</exception>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet or if the connection has been invalidated</exception>
		/// <exception cref="T:Autodesk.Map.IM.Collections.ContainerHasChangedException">Thrown if a user delegate modifies the destination <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotLibraryGroup" />'s child collection while any group's child collections are iterated</exception>
		/// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.InvalidAttributeValueException">Thrown if the Xml contains invalid values</exception>
		/// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.TableNodeNotFoundException">Thrown if the Xml doesn't contain the table PLT_PLOT</exception>
		public bool ImportAll([NotNull] IPlotLibraryGroup destinationGroup, bool flattenList, out ICollection<IPlotLibraryItem> importedItemsOut)
		{
			importedItemsOut = new List<IPlotLibraryItem>();
			VerifyReadIn(verifyOpenConnection: true);
			if (destinationGroup == null)
			{
				throw new ArgumentNullException("destinationGroup");
			}
			if (!destinationGroup.Connection.Equals(plotConnection))
			{
				throw new ArgumentException("The group's IPlotConnection does not equal that passed to the ctor", "destinationGroup");
			}
			bool result = false;
			// Only templates can live in a template sub group, so this path imports templates and
			// orphaned sub groups only, never plots.
			if (destinationGroup is IPlotTemplateSubGroup)
			{
				return ImportIntoTemplateSubGroup(destinationGroup as IPlotTemplateSubGroup, flattenList, ref importedItemsOut);
			}
			IPlotGroup plotGroup;
			IPlotTemplateGroup plotTemplateGroup;
			if (destinationGroup is IPlotTemplateGroup)
			{
				plotTemplateGroup = (IPlotTemplateGroup)destinationGroup;
				// A template group's parent is taken to be its plot group, which receives the
				// plots when importing into a template group.
				plotGroup = (IPlotGroup)destinationGroup.Parent;
			}
			else
			{
				plotGroup = (IPlotGroup)destinationGroup;
				plotTemplateGroup = null;
			}
			try
			{
				// Flattened import puts every template, from xml id 0, into one template group and
				// then every plot into plotGroup. Templates go first so ImportPlot can relink
				// plots to templates of this run.
				if (flattenList)
				{
					if (plotTemplateGroup == null)
					{
						plotTemplateGroup = plotGroup.GetTemplateGroup() ?? plotGroup.CreateTemplateGroup();
					}
					ICollection<IPlotTemplate> importedTemplates = null;
					try
					{
						result = ImportTemplates(0L, plotTemplateGroup, out importedTemplates);
					}
					finally
					{
						if (importedTemplates != null)
						{
							foreach (IPlotTemplate template in importedTemplates)
							{
								importedItemsOut.Add(template);
							}
						}
					}
					if (!result)
					{
						return false;
					}
					ICollection<IPlot> importedPlots = null;
					try
					{
						result = ImportPlots(0L, plotGroup, out importedPlots);
						return result;
					}
					finally
					{
						if (importedPlots != null)
						{
							foreach (IPlot plot in importedPlots)
							{
								importedItemsOut.Add(plot);
							}
						}
					}
				}
				// Plots are imported only after the whole folder tree and all templates exist, so
				// that parent-template lookups in ImportPlot can find the templates imported by
				// this run.
				if (plotGroups == null)
				{
					ReadGroupInformation();
				}
				result = true;
				HashMap<long, IPlotLibraryGroup> importedGroups = new HashMap<long, IPlotLibraryGroup>();
				foreach (long plotGroup2 in GetPlotGroups(0L))
				{
					result = CreateGroupStructureAndImportTemplates(plotGroup2, plotGroup, ref importedGroups);
					if (!result)
					{
						return result;
					}
				}
				bool hasTemplateGroup = plotTemplateGroup != null;
				// Orphaned template groups and sub groups have no plot folder in the export, so
				// they go under the destination's template group. That group is fetched or created
				// lazily, only when at least one orphan exists.
				foreach (long orphanedTemplateGroup in orphanedTemplateGroups)
				{
					if (!hasTemplateGroup)
					{
						plotTemplateGroup = plotGroup.GetTemplateGroup() ?? plotGroup.CreateTemplateGroup();
						hasTemplateGroup = true;
					}
					ICollection<IPlotTemplate> importedTemplates2 = null;
					try
					{
						result = ImportTemplates(orphanedTemplateGroup, plotTemplateGroup, out importedTemplates2);
					}
					finally
					{
						if (importedTemplates2 != null)
						{
							foreach (IPlotTemplate template in importedTemplates2)
							{
								importedItemsOut.Add(template);
							}
						}
					}
					if (!result)
					{
						return result;
					}
				}
				foreach (long orphanedTemplateSubGroup in orphanedTemplateSubGroups)
				{
					if (!hasTemplateGroup)
					{
						plotTemplateGroup = plotGroup.GetTemplateGroup() ?? plotGroup.CreateTemplateGroup();
						hasTemplateGroup = true;
					}
					HashMap<long, IPlotLibraryGroup> importedGroups2 = new HashMap<long, IPlotLibraryGroup>();
					try
					{
						result = ImportTemplateSubGroup(orphanedTemplateSubGroup, plotTemplateGroup, ref importedGroups2);
					}
					finally
					{
						foreach (KeyValuePair<long, IPlotLibraryGroup> importedGroup in importedGroups2)
						{
							importedItemsOut.Add(importedGroup.Value);
						}
					}
					if (!result)
					{
						return result;
					}
				}
				foreach (KeyValuePair<long, IPlotLibraryGroup> importedGroup in importedGroups)
				{
					long key = importedGroup.Key;
					// importedGroups also holds template groups and sub groups. Only plot groups
					// receive plots.
					if (!(importedGroup.Value is IPlotGroup plotGroup3))
					{
						continue;
					}
					ICollection<IPlot> importedPlots = null;
					try
					{
						if (!ImportPlots(key, plotGroup3, out importedPlots))
						{
							return false;
						}
					}
					finally
					{
						if (importedPlots != null)
						{
							foreach (IPlot plot in importedPlots)
							{
								importedItemsOut.Add(plot);
							}
						}
					}
				}
				return result;
			}
			finally
			{
				// Runs on success, failure and exception alike. It drops any plot or template
				// whose FID is no longer in plotBasesToXml, such as one an Overwrite later
				// deleted, so callers never receive a deleted entity. Groups are kept.
				Predicate<IPlotLibraryItem> match = delegate (IPlotLibraryItem queryToBeRemoved)
				{
					if (queryToBeRemoved is IPlotBase)
					{
						return !plotBasesToXml.ContainsKey(queryToBeRemoved.Feature.FID);
					}
					return false;
				};
				((List<IPlotLibraryItem>)importedItemsOut).RemoveAll(match);
			}
		}

		/// <summary>
		/// Imports all <see cref="T:Autodesk.Map.IM.Plot.Data.IPlot" />s belonging to the Xml-group with the specified id and into the new group. The importedPlots contains the imported bases; Remember to cast potentially cast importedPlots to IPlotEntity[], if it is non-null and contains any elements, then these should be invalidated using IPlotConnection.InvalidateEntities() if they need to be used; e.g. to see if any were created.
		/// </summary>
		/// <param name="xmlPlotGroup">The group whose plots should be imported</param>
		/// <param name="destPlotGroup">The group which should hold the newly imported plots</param>
		/// <param name="importedPlots">The imported plots if no exception is thrown; if false is returned only a part might have been imported</param>
		/// <returns>true if the operation was successful, false if not (only a part might have been imported)</returns>
		/// <exception cref="T:System.ArgumentNullException">Thrown if the destPlotGroup is null</exception>
		/// <exception cref="T:System.ArgumentException">Thrown if xmlPlotGroup doesn't denote a known group</exception>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		/// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.InvalidAttributeValueException">Thrown if the Xml contains invalid values</exception>
		/// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.TableNodeNotFoundException">Thrown if the Xml doesn't contain the table PLT_PLOT</exception>
		/// <exception cref="T:System.InvalidOperationException">Thrown if the connection has been invalidated</exception>
		/// <exception cref="T:Autodesk.Map.IM.Collections.ContainerHasChangedException">Thrown if a user delegate modifies the destination <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotLibraryGroup" />'s child collection while any group's child collections are iterated</exception>
		public bool ImportPlots(long xmlPlotGroup, [NotNull] IPlotGroup destPlotGroup, out ICollection<IPlot> importedPlots)
		{
			importedPlots = new List<IPlot>();
			if (destPlotGroup == null)
			{
				throw new ArgumentNullException("destPlotGroup");
			}
			VerifyReadIn(verifyOpenConnection: true);
			foreach (long plot in GetPlots(xmlPlotGroup))
			{
				bool result = ImportPlot(plot, destPlotGroup, out IPlot importedPlot);
				// A partly imported plot is still reported, even when the import stops after it.
				if (importedPlot != null)
				{
					importedPlots.Add(importedPlot);
				}
				if (!result)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Imports all <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplate" />s belonging to the Xml-group with the specified id and into the new group. The importedTemplates contains the imported templates; Remember to cast potentially cast importedTemplates to IPlotEntity[], if it is non-null and contains any elements, then these should be invalidated using IPlotConnection.InvalidateEntities() if they need to be used; e.g. to see if any were created.
		/// </summary>
		/// <param name="xmlTemplateGroup">The group whose templates should be imported</param>
		/// <param name="destTemplateGroup">The group which should hold the newly imported templates</param>
		/// <param name="importedTemplates">The imported templates if no exception is thrown; if false is returned only a part might have been imported</param>
		/// <returns>true if the operation was successful, false if not (only a part might have been imported)</returns>
		/// <exception cref="T:System.ArgumentNullException">Thrown if the destTemplateGroup is null</exception>
		/// <exception cref="T:System.ArgumentException">Thrown if xmlTemplateGroup doesn't denote a known group</exception>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		/// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.InvalidAttributeValueException">Thrown if the Xml contains invalid values</exception>
		/// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.TableNodeNotFoundException">Thrown if the Xml doesn't contain the table PLT_PLOT</exception>
		/// <exception cref="T:System.InvalidOperationException">Thrown if the connection has been invalidated</exception>
		/// <exception cref="T:Autodesk.Map.IM.Collections.ContainerHasChangedException">Thrown if a user delegate modifies the destination <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotLibraryGroup" />'s child collection while any group's child collections are iterated</exception>
		public bool ImportTemplates(long xmlTemplateGroup, [NotNull] IPlotTemplateGroup destTemplateGroup, out ICollection<IPlotTemplate> importedTemplates)
		{
			importedTemplates = new List<IPlotTemplate>();
			if (destTemplateGroup == null)
			{
				throw new ArgumentNullException("destTemplateGroup");
			}
			VerifyReadIn(verifyOpenConnection: true);
			foreach (long template in GetTemplates(xmlTemplateGroup))
			{
				bool result = ImportTemplate(template, destTemplateGroup, out IPlotTemplate importedTemplate);
				if (importedTemplate != null)
				{
					importedTemplates.Add(importedTemplate);
				}
				if (!result)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns an enumerable of IDs to the child <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotGroup" />s of the group with the supplied id.
		/// The RowNode with the id 0 returns the Xml representation of the root folder, which holds all plot groups and template groups in the Xml-group.
		/// The IDs can be mapped to <see cref="T:Autodesk.Map.IM.Update.Xml.RowNode" />s using <see cref="M:Autodesk.Map.IM.ImportExport.XmlTopobaseReader`1.GetRow(System.String,System.String,System.Object)" />. The returned RowNodes represents the <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotGroup" />s which will be imported by the current instance.
		/// </summary>
		/// <remarks>The IDs are sorted according to the PRIORITY column in <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotGroup" />'s <see cref="F:Autodesk.Map.IM.Data.DMCodes.PLT_PLOT_GROUP" /></remarks>
		/// <param name="xmlParentPlotGroupId">The id of the parent RowNode whose <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotGroup" />s should be imported</param>
		/// <exception cref="T:System.ArgumentException">Thrown if parentXmlPlotGroup doesn't denote a known group</exception>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		/// <returns>An enumerable of IDs in sort order</returns>
		public IEnumerable<long> GetPlotGroups(long xmlParentPlotGroupId)
		{
			VerifyReadIn(verifyOpenConnection: false);
			if (plotGroups == null)
			{
				ReadGroupInformation();
			}
			FeatureClassHandler fctHandler = readerInstance.GetFeatureClassHandler();
			if (xmlParentPlotGroupId == 0L)
			{
				// Roots are ordered by PRIORITY ascending, ties in map enumeration order. A
				// missing PRIORITY counts as 0.
				SortedDictionary<long, ICollection<long>> sortedDict = new SortedDictionary<long, ICollection<long>>();
				foreach (KeyValuePair<long, RowNode> rootGroup in rootGroups)
				{
					long priority = fctHandler.GetRequiredRowAttribute(rootGroup.Value, "PRIORITY", false, 0L);
					if (!sortedDict.TryGetValue(priority, out ICollection<long> groupIds))
					{
						groupIds = new List<long>();
						sortedDict.Add(priority, groupIds);
					}
					groupIds.Add(rootGroup.Key);
				}
				foreach (KeyValuePair<long, ICollection<long>> priorityEntry in sortedDict)
				{
					foreach (long groupId in priorityEntry.Value)
					{
						yield return groupId;
					}
				}
				yield break;
			}
			// Id 0 is handled above as the virtual root. Any other id must be a plot group known
			// from the export.
			if (!plotGroups.ContainsKey(xmlParentPlotGroupId))
			{
				throw new ArgumentException($"A plot group with the FID '{xmlParentPlotGroupId}' doesn't exist", "xmlParentPlotGroupId");
			}
			if (!xmlGroupToChildGroup.TryGetValue(xmlParentPlotGroupId, out ICollection<long> childGroupIds))
			{
				yield break;
			}
			foreach (long childGroupId in childGroupIds)
			{
				yield return childGroupId;
			}
		}

		/// <summary>
		/// If the specified Xml group contains a Template Group, then this method will return its ID
		/// The IDs can be mapped to <see cref="T:Autodesk.Map.IM.Update.Xml.RowNode" />s using <see cref="M:Autodesk.Map.IM.ImportExport.XmlTopobaseReader`1.GetRow(System.String,System.String,System.Object)" />. The returned RowNode represents the <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplateGroup" /> which will be imported by the current instance.
		/// </summary>
		/// <param name="xmlParentPlotGroupId">The parent to the <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotGroup" /> whose very first <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplateGroup" /> should be found</param>
		/// <returns>The id of a <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplateGroup" />, or <c>-1</c> if no <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplateGroup" /> exists</returns>
		/// <exception cref="T:System.ArgumentException">Thrown if parentXmlPlotGroup doesn't denote a known group</exception>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		public long GetChildTemplateGroup(long xmlParentPlotGroupId)
		{
			VerifyReadIn(verifyOpenConnection: false);
			if (plotGroups == null)
			{
				ReadGroupInformation();
			}
			if (!plotGroups.ContainsKey(xmlParentPlotGroupId))
			{
				throw new ArgumentException($"A plot group with the FID '{xmlParentPlotGroupId}' doesn't exist", "xmlParentPlotGroupId");
			}
			// Returns -1, not 0, when there is no template group, because 0 is the id of the
			// virtual root.
			if (parentGroupsToTemplateGroups.TryGetValue(xmlParentPlotGroupId, out long templateGroupId))
			{
				return templateGroupId;
			}
			return -1L;
		}

		/// <summary>
		/// Returns an enumerable of IDs to the <see cref="T:Autodesk.Map.IM.Plot.Data.IPlot" />s belonging to the group with the supplied id.
		/// The IDs can be mapped to RowNodes using <see cref="M:Autodesk.Map.IM.ImportExport.XmlTopobaseReader`1.GetRow(System.String,System.String,System.Object)" />. The returned RowNodes represents the <see cref="T:Autodesk.Map.IM.Plot.Data.IPlot" />s, which will be imported by the current instance.
		/// </summary>
		/// <param name="xmlGroupId">The id of the RowNode whose <see cref="T:Autodesk.Map.IM.Plot.Data.IPlot" />s should be imported or <c>0</c> to return all plots</param>
		/// <exception cref="T:System.ArgumentException">Thrown if xmlGroupNodeId doesn't denote a known group</exception>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		/// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.TableNodeNotFoundException">Thrown if the Xml doesn't contain the table PLT_PLOT</exception>
		/// <returns>An enumerable of Ids</returns>
		public IEnumerable<long> GetPlots(long xmlGroupId)
		{
			VerifyReadIn(verifyOpenConnection: false);
			return GetPlotBases(xmlGroupId, returnTemplates: false);
		}

		/// <summary>
		/// Returns an enumerable of IDs to the <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplate" />s belonging to the group with the supplied id.
		/// The IDs can be mapped to <see cref="T:Autodesk.Map.IM.Update.Xml.RowNode" />s using <see cref="M:Autodesk.Map.IM.ImportExport.XmlTopobaseReader`1.GetRow(System.String,System.String,System.Object)" />. The returned RowNodes represents the <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplate" />s, which will be imported by the current instance.
		/// </summary>
		/// <param name="xmlTemplateGroupId">The id of the RowNode whose <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplate" />s should be imported</param>
		/// <exception cref="T:System.ArgumentException">Thrown if xmlTemplateGroupNodeId doesn't denote a known group</exception>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		/// <exception cref="T:Autodesk.Map.IM.ImportExport.Exceptions.TableNodeNotFoundException">Thrown if the Xml doesn't contain the table PLT_PLOT</exception>
		/// <returns>An enumerable of Ids</returns>
		public IEnumerable<long> GetTemplates(long xmlTemplateGroupId)
		{
			VerifyReadIn(verifyOpenConnection: false);
			return GetPlotBases(xmlTemplateGroupId, returnTemplates: true);
		}

		/// <summary>
		/// Retrieves the immediate child <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplateSubGroup" />s belonging to a specified <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplateGroup" /> or <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplateSubGroup" />, which is specified by the ID
		/// </summary>
		/// <remarks>The returned sub groups uses the same priority as their parent <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplateGroup" /> or <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplateSubGroup" />, i.e. every template can only have one set of sub groups</remarks>
		/// <param name="templateGroupId">The whose direct child sub groups should be retrieved</param>
		/// <exception cref="T:System.ArgumentException">Thrown if templateGroupId doesn't denote a known template group or template sub group</exception>
		/// <exception cref="T:System.InvalidOperationException">Thrown if no xml file has been read yet</exception>
		/// <returns>An enumerable of IDs to <see cref="T:Autodesk.Map.IM.Plot.Data.IPlotTemplateSubGroup" />s in an undefined order</returns>
		public IEnumerable<long> GetTemplateSubGroups(long templateGroupId)
		{
			VerifyReadIn(verifyOpenConnection: false);
			if (templateSubGroups == null)
			{
				ReadGroupInformation();
			}
			if (!templateSubGroups.ContainsKey(templateGroupId) && !templateGroups.ContainsKey(templateGroupId))
			{
				throw new ArgumentException($"A plot group with the FID '{templateGroupId}' doesn't exist", "templateGroupId");
			}
			if (!xmlTemplateGroupToTemplateSubGroups.TryGetValue(templateGroupId, out ICollection<long> subGroupIds))
			{
				yield break;
			}
			foreach (long subGroupId in subGroupIds)
			{
				yield return subGroupId;
			}
		}

		private bool CreateGroupStructureAndImportTemplates(long xmlGroupId, IPlotGroup importDestinationGroup, ref HashMap<long, IPlotLibraryGroup> importedGroups)
		{
			// If a group id is seen a second time while walking the tree, the FID_PARENT_GROUP
			// links form a cycle or a group is shared. Either is reported as invalid XML rather
			// than recursing forever.
			if (importedGroups.ContainsKey(xmlGroupId))
			{
				throw new InvalidAttributeValueException("PLT_PLOT_GROUP", "FID_PARENT_GROUP");
			}
			RowNode rowNode = plotGroups[xmlGroupId];
			FeatureClassHandler fctHandler = readerInstance.GetFeatureClassHandler();
			string groupName = fctHandler.GetRequiredRowAttribute(rowNode, "GROUP_NAME", true, string.Empty);
			if (string.IsNullOrEmpty(groupName))
			{
				throw new InvalidAttributeValueException("PLT_PLOT_GROUP", "GROUP_NAME");
			}
			IPlotGroup plotGroup;
			// This fixed GROUP_NAME marks the export's root folder. It is not recreated as a child
			// folder; its contents merge straight into the destination group.
			if (groupName == "8CBD951E-A6CE-4CE7-86DB-C89D4005EB28")
			{
				importedGroups.Add(xmlGroupId, importDestinationGroup);
				plotGroup = importDestinationGroup;
			}
			else
			{
				bool nameExists = importDestinationGroup.ChildGroupExists(groupName);
				string originalName = null;
				if (nameExists)
				{
					originalName = groupName;
					// Renamed by appending "(2)", "(3)" and so on until the name is free. For
					// example "Maps" becomes "Maps(2)" when "Maps" exists.
					groupName = CreateNonExistingGroupName(originalName, importDestinationGroup);
				}
				IPlotGroup childGroup = importDestinationGroup.CreateChildGroup(groupName);
				importedGroups.Add(xmlGroupId, childGroup);
				if (nameExists)
				{
					OnPlotFolderRenamed(new PlotFolderRenamedEventArgs(originalName, groupName));
				}
				plotGroup = childGroup;
			}
			long childTemplateGroup = GetChildTemplateGroup(xmlGroupId);
			if (childTemplateGroup != -1)
			{
				if (importedGroups.ContainsKey(childTemplateGroup))
				{
					throw new InvalidAttributeValueException("PLT_PLOT_GROUP", "FID_PARENT_GROUP");
				}
				// An existing template group is reused because a plot group holds only one.
				IPlotTemplateGroup plotTemplateGroup = (plotGroup.TemplateGroupExists() ? plotGroup.GetTemplateGroup() : plotGroup.CreateTemplateGroup());
				importedGroups.Add(childTemplateGroup, plotTemplateGroup);
				// Sub groups are created before the templates of the group itself. Both come
				// before the child plot groups are walked.
				if (!ImportTemplateSubGroups(childTemplateGroup, plotTemplateGroup, ref importedGroups))
				{
					return false;
				}
				// The imported templates are not needed here. They are tracked through
				// importedTemplates and plotBasesToXml.
				if (!ImportTemplates(childTemplateGroup, plotTemplateGroup, out ICollection<IPlotTemplate> _))
				{
					return false;
				}
			}
			foreach (long plotGroup3 in GetPlotGroups(xmlGroupId))
			{
				if (!CreateGroupStructureAndImportTemplates(plotGroup3, plotGroup, ref importedGroups))
				{
					return false;
				}
			}
			return true;
		}

		private bool ImportTemplateSubGroups(long tobeImportedTemplateGroupId, IPlotTemplateGroup destTemplateGroup, ref HashMap<long, IPlotLibraryGroup> importedGroups)
		{
			if (destTemplateGroup == null)
			{
				throw new ArgumentNullException("destTemplateGroup");
			}
			VerifyReadIn(verifyOpenConnection: true);
			foreach (long templateSubGroup in GetTemplateSubGroups(tobeImportedTemplateGroupId))
			{
				if (importedGroups.ContainsKey(templateSubGroup))
				{
					throw new InvalidAttributeValueException("PLT_PLOT_GROUP", "FID_PARENT_GROUP");
				}
				if (!ImportTemplateSubGroup(templateSubGroup, destTemplateGroup, ref importedGroups))
				{
					return false;
				}
			}
			return true;
		}

		private bool TryGetGroup(long xmlGroupId, bool? isTemplateGroup, out RowNode groupRowNode)
		{
			if (plotGroups == null)
			{
				ReadGroupInformation();
			}
			// null looks up template groups first, then plot groups. true looks up template
			// groups, then sub groups. false looks up plot groups only.
			if (!isTemplateGroup.HasValue)
			{
				if (!templateGroups.TryGetValue(xmlGroupId, out groupRowNode))
				{
					return plotGroups.TryGetValue(xmlGroupId, out groupRowNode);
				}
				return true;
			}
			if (!isTemplateGroup.Value)
			{
				return plotGroups.TryGetValue(xmlGroupId, out groupRowNode);
			}
			{
				if (!templateGroups.TryGetValue(xmlGroupId, out groupRowNode))
				{
					return templateSubGroups.TryGetValue(xmlGroupId, out groupRowNode);
				}
				return true;
			}
		}

		private IEnumerable<long> GetPlotBases(long xmlGroupId, bool returnTemplates)
		{
			// Without PLT_PLOT rows there is nothing to list, so even an unknown group id yields
			// an empty result rather than an exception.
			if (PlotBaseCount == 0)
			{
				yield break;
			}
			FeatureClassHandler classHandler = readerInstance.GetFeatureClassHandler();
			// Id 0 lists every plot, or every template, in the export regardless of group, in the
			// order the reader returns them.
			if (xmlGroupId == 0L)
			{
				if (!classHandler.ContainsFeatureClass("PLT_PLOT"))
				{
					throw new TableNodeNotFoundException("PLT_PLOT");
				}
				foreach (RowNode row in classHandler.GetRows("PLT_PLOT", "IS_TEMPLATE", returnTemplates))
				{
					yield return classHandler.GetCellAsKey(row, "FID");
				}
				yield break;
			}
			if (!TryGetGroup(xmlGroupId, returnTemplates, out RowNode _))
			{
				throw new ArgumentException("Parameter does not denote a known PLT_GROUP feature class XML node or its type isn't correct", "xmlGroupId");
			}
			classHandler.CreateIndex("PLT_PLOT_GROUP_PLOT", "FID_PLOT_GROUP");
			// Members are ordered by the PRIORITY of their PLT_PLOT_GROUP_PLOT link row. Equal
			// priorities keep link-row order.
			AVLTree<long, List<long>> orderedPlotBasesInGroup = new AVLTree<long, List<long>>(Int64Comparer.Instance);
			foreach (RowNode linkRow in classHandler.GetRows("PLT_PLOT_GROUP_PLOT", "FID_PLOT_GROUP", xmlGroupId))
			{
				long cellAsKey = classHandler.GetCellAsKey(linkRow, "FID_PLOT");
				long priority = classHandler.GetRequiredRowAttribute(linkRow, "PRIORITY", true, 0);
				if (!orderedPlotBasesInGroup.ContainsKey(priority))
				{
					orderedPlotBasesInGroup.Add(priority, new List<long>());
				}
				orderedPlotBasesInGroup[priority].Add(cellAsKey);
			}
			foreach (KeyValuePair<long, List<long>> priorityEntry in orderedPlotBasesInGroup)
			{
				foreach (long plotBaseId in priorityEntry.Value)
				{
					yield return plotBaseId;
				}
			}
		}

		private bool ImportIntoTemplateSubGroup(IPlotTemplateSubGroup destinationGroup, bool flattenList, ref ICollection<IPlotLibraryItem> importedItemsOut)
		{
			VerifyReadIn(verifyOpenConnection: true);
			if (destinationGroup == null)
			{
				throw new ArgumentNullException("destinationGroup");
			}
			if (!destinationGroup.Connection.Equals(plotConnection))
			{
				throw new ArgumentException("The group's IPlotConnection does not equal that passed to the ctor", "destinationGroup");
			}
			if (orphanedTemplateSubGroups == null)
			{
				ReadGroupInformation();
			}
			bool result = true;
			try
			{
				if (flattenList)
				{
					ICollection<IPlotTemplate> importedTemplates = null;
					try
					{
						result = ImportTemplates(0L, destinationGroup, out importedTemplates);
						if (!result)
						{
							return result;
						}
					}
					finally
					{
						if (importedTemplates != null)
						{
							foreach (IPlotTemplate template in importedTemplates)
							{
								importedItemsOut.Add(template);
							}
						}
					}
					return result;
				}
				foreach (long orphanedTemplateSubGroup in orphanedTemplateSubGroups)
				{
					HashMap<long, IPlotLibraryGroup> importedGroups = new HashMap<long, IPlotLibraryGroup>();
					try
					{
						result = ImportTemplateSubGroup(orphanedTemplateSubGroup, destinationGroup, ref importedGroups);
					}
					finally
					{
						foreach (KeyValuePair<long, IPlotLibraryGroup> importedGroup in importedGroups)
						{
							importedItemsOut.Add(importedGroup.Value);
						}
					}
					if (!result)
					{
						return result;
					}
				}
				return result;
			}
			finally
			{
				// Same cleanup as in ImportAll: plot bases that are no longer tracked in
				// plotBasesToXml are removed from the returned list on every exit path.
				Predicate<IPlotLibraryItem> match = delegate (IPlotLibraryItem queryToBeRemoved)
				{
					if (queryToBeRemoved is IPlotBase)
					{
						return !plotBasesToXml.ContainsKey(queryToBeRemoved.Feature.FID);
					}
					return false;
				};
				((List<IPlotLibraryItem>)importedItemsOut).RemoveAll(match);
			}
		}

		private bool ImportPlot(long xmlPlotId, IPlotGroup destPlotGroup, out IPlot importedPlot)
		{
			bool result = ImportPlotBase(xmlPlotId, destPlotGroup, out IPlotBase importedPlotBase);
			importedPlot = (IPlot)importedPlotBase;
			if (importedPlot != null)
			{
				FeatureClassHandler fctHandler = readerInstance.GetFeatureClassHandler();
				fctHandler.CreateIndex("PLT_PLOT", "FID");
				RowNode row = fctHandler.GetRow("PLT_PLOT", "FID", xmlPlotId);
				long parentTemplateId = fctHandler.GetRequiredRowAttribute(row, "FID_PARENT_TEMPLATE", false, 0);
				// A parent template id of 0 or less means the plot has no template. A link to a
				// template missing from the export is left as the insert callback set it, cleared
				// to null.
				if (parentTemplateId > 0)
				{
					RowNode templateRow = fctHandler.GetRow("PLT_PLOT", "FID", parentTemplateId);
					if (templateRow != null)
					{
						string templateName = fctHandler.GetRequiredRowAttribute(templateRow, "PLOT_NAME", true, string.Empty);
						IPlotTemplate plotTemplate = null;
						bool parentMatched = false;
						bool nameMatched = false;
						IPlotGroup plotGroup = (IPlotGroup)importedPlot.Parent;
						// Relinks only to templates imported in this run. If the xml template
						// produced several copies, the loop chooses among them by whether their
						// parent matches the plot's group or their name matches the exported name,
						// and the chosen copy is written to FID_PARENT_TEMPLATE.
						if (importedTemplates.TryGetValue(parentTemplateId, out ICollection<IPlotTemplate> templateCopies))
						{
							foreach (IPlotTemplate templateCopy in templateCopies)
							{
								if (plotTemplate == null)
								{
									plotTemplate = templateCopy;
									continue;
								}
								if (!parentMatched && plotTemplate.Parent.Equals(plotGroup))
								{
									parentMatched = true;
									plotTemplate = templateCopy;
									if (nameMatched)
									{
										break;
									}
								}
								else if (!parentMatched && !nameMatched && plotTemplate.Name.Equals(templateName, StringComparison.InvariantCultureIgnoreCase))
								{
									nameMatched = true;
									plotTemplate = templateCopy;
								}
							}
							PlotBase plotBase = (PlotBase)importedPlot;
							plotBase.WriteAttribute("FID_PARENT_TEMPLATE", plotTemplate.Feature.FID);
							plotBase.Update();
							plotBase.Refresh();
						}
					}
				}
			}
			return result;
		}

		private bool ImportTemplate(long xmlTemplateId, IPlotTemplateGroup destTemplateGroup, out IPlotTemplate importedTemplate)
		{
			bool result = ImportPlotBase(xmlTemplateId, destTemplateGroup, out IPlotBase importedPlotBase);
			importedTemplate = (IPlotTemplate)importedPlotBase;
			return result;
		}

		private bool ImportTemplateSubGroup(long templateSubGroupId, IPlotTemplateGroup destTemplateGroup, ref HashMap<long, IPlotLibraryGroup> importedGroups)
		{
			if (destTemplateGroup == null)
			{
				throw new ArgumentNullException("destTemplateGroup");
			}
			VerifyReadIn(verifyOpenConnection: true);
			RowNode rowNode = templateSubGroups[templateSubGroupId];
			FeatureClassHandler fctHandler = readerInstance.GetFeatureClassHandler();
			string groupName = fctHandler.GetRequiredRowAttribute(rowNode, "GROUP_NAME", true, string.Empty);
			if (string.IsNullOrEmpty(groupName))
			{
				throw new InvalidAttributeValueException("PLT_PLOT_GROUP", "GROUP_NAME");
			}
			bool nameExists = destTemplateGroup.TemplateSubGroupExists(groupName);
			string originalName = null;
			if (nameExists)
			{
				originalName = groupName;
				groupName = CreateNonExistingGroupName(originalName, destTemplateGroup);
			}
			IPlotTemplateSubGroup plotTemplateSubGroup = destTemplateGroup.CreateTemplateSubGroup(groupName);
			importedGroups.Add(templateSubGroupId, plotTemplateSubGroup);
			if (nameExists)
			{
				OnPlotFolderRenamed(new PlotFolderRenamedEventArgs(originalName, groupName));
			}
			ICollection<IPlotTemplate> importedTemplates;
			bool result = ImportTemplates(templateSubGroupId, plotTemplateSubGroup, out importedTemplates);
			if (!result)
			{
				return result;
			}
			// Templates are imported into a sub group before its nested sub groups are created,
			// recursing depth first.
			foreach (long templateSubGroup in GetTemplateSubGroups(templateSubGroupId))
			{
				if (!ImportTemplateSubGroup(templateSubGroup, plotTemplateSubGroup, ref importedGroups))
				{
					return false;
				}
			}
			return result;
		}

		private bool ImportPlotBase(long xmlPlotBaseId, IPlotLibraryGroup destGroup, out IPlotBase importedPlotBase)
		{
			FeatureClass plotFeatureClass;
			long plotFid;
			if (!readerInstance.GetFeatureClassHandler().ContainsFeatureClass("PLT_PLOT"))
			{
				throw new TableNodeNotFoundException("PLT_PLOT");
			}
			readerInstance.GetFeatureClassHandler().CreateIndex("PLT_PLOT", "FID");
			RowNode row = readerInstance.GetFeatureClassHandler().GetRow("PLT_PLOT", "FID", xmlPlotBaseId);
			if (row == null)
			{
				throw new ArgumentException($"The XML content doesn't contain a template with the FID '{xmlPlotBaseId}'", "xmlPlotBaseId");
			}
			string plotName = readerInstance.GetFeatureClassHandler().GetRequiredRowAttribute(row, "PLOT_NAME", true, string.Empty);
			PlotBaseImportingEventArgs plotBaseImportingEventArgs = new PlotBaseImportingEventArgs(xmlPlotBaseId, plotName);
			OnPlotBaseImporting(plotBaseImportingEventArgs);
			if (plotBaseImportingEventArgs.Cancel)
			{
				importedPlotBase = null;
				return false;
			}
			// An xml id already imported in this run is not read from the XML again. A copy
			// already in destGroup is reused as is; otherwise the first imported copy is
			// duplicated into destGroup under a name the conflict check accepted.
			if (destGroup is IPlotTemplateGroup)
			{
				if (importedTemplates.TryGetValue(xmlPlotBaseId, out ICollection<IPlotTemplate> templateCopies))
				{
					IPlotTemplate plotTemplate = null;
					bool firstTemplateTaken = false;
					foreach (IPlotTemplate templateCopy in templateCopies)
					{
						if (!firstTemplateTaken)
						{
							plotTemplate = templateCopy;
							firstTemplateTaken = true;
						}
						if (((IPlotLibraryGroup)templateCopy.Parent).Equals(destGroup))
						{
							importedPlotBase = templateCopy;
							return true;
						}
					}
					if (VerifyPlotBaseNotExist(destGroup, plotTemplate, out string newPlotBaseName))
					{
						// A null or empty name means the conflict handler chose Skip. Nothing is
						// created, but the import goes on.
						if (string.IsNullOrEmpty(newPlotBaseName))
						{
							importedPlotBase = null;
						}
						else
						{
							importedPlotBase = plotTemplate.Duplicate(newPlotBaseName, (IPlotTemplateGroup)destGroup);
							plotBasesToXml.Add(importedPlotBase.Feature.FID, xmlPlotBaseId);
							importedTemplates.AddValue(xmlPlotBaseId, (IPlotTemplate)importedPlotBase);
							PlotBaseImportedEventArgs plotBaseImportedEventArgs = new PlotBaseImportedEventArgs(xmlPlotBaseId, plotName, importedPlotBase);
							OnPlotBaseImported(plotBaseImportedEventArgs);
							if (plotBaseImportedEventArgs.Cancel)
							{
								return false;
							}
						}
						return true;
					}
					importedPlotBase = null;
					return false;
				}
			}
			else if (importedPlots.TryGetValue(xmlPlotBaseId, out ICollection<IPlot> plotCopies))
			{
				IPlot plot = null;
				bool firstPlotTaken = false;
				foreach (IPlot plotCopy in plotCopies)
				{
					if (!firstPlotTaken)
					{
						plot = plotCopy;
						firstPlotTaken = true;
					}
					if (((IPlotLibraryGroup)plotCopy.Parent).Equals(destGroup))
					{
						importedPlotBase = plotCopy;
						return true;
					}
				}
				if (VerifyPlotBaseNotExist(destGroup, plot, out string newPlotBaseName2))
				{
					if (string.IsNullOrEmpty(newPlotBaseName2))
					{
						importedPlotBase = null;
					}
					else
					{
						importedPlotBase = AddPlotBaseToGroup(xmlPlotBaseId, plot, destGroup, null);
						PlotBaseImportedEventArgs plotBaseImportedEventArgs2 = new PlotBaseImportedEventArgs(xmlPlotBaseId, plotName, importedPlotBase);
						OnPlotBaseImported(plotBaseImportedEventArgs2);
						if (plotBaseImportedEventArgs2.Cancel)
						{
							return false;
						}
					}
					return true;
				}
				importedPlotBase = null;
				return false;
			}
			bool isTemplateGroup = destGroup is IPlotTemplateGroup;
			bool isTemplate = readerInstance.GetFeatureClassHandler().GetRequiredRowAttribute(row, "IS_TEMPLATE", true, false);
			// The IS_TEMPLATE flag must match the kind of destination group: a template cannot go
			// into a plot group, or a plot into a template group.
			if ((isTemplateGroup && !isTemplate) || (!isTemplateGroup && isTemplate))
			{
				throw new InvalidAttributeValueException("PLT_PLOT", "IS_TEMPLATE");
			}
			if (!VerifyPlotBaseNotExist(destGroup, row, out string newImportPlotBaseName))
			{
				importedPlotBase = null;
				return false;
			}
			if (string.IsNullOrEmpty(newImportPlotBaseName))
			{
				importedPlotBase = null;
				return true;
			}
			// The FID is reserved before the feature is created. This lets both callbacks pick out
			// the top-level plot row by this FID, and the lock below is held on it.
			plotFid = plotConnection.Connection.NextFID;
			plotFeatureClass = plotConnection.GetPlotFeatureClass("PLT_PLOT");
			FeatureCreatingCallback rowNodeImportingCallback = delegate (long xmlId, RowNode featureRow, FeatureClass featureClass, out long? nextFid)
			{
				RowNodeImportingEventArgs rowNodeImportingEventArgs = new RowNodeImportingEventArgs(xmlId, featureRow, featureClass);
				nextFid = null;
				// Of the PLT_PLOT rows, only the one being imported is created. Referenced plots
				// are left out. Other dependent rows are copied only if their class is a plot
				// topic class that may be duplicated.
				if (featureClass.Equals(plotFeatureClass))
				{
					if (xmlId != xmlPlotBaseId)
					{
						return false;
					}
					nextFid = plotFid;
					OnRowNodeImporting(rowNodeImportingEventArgs);
					return true;
				}
				string name = featureClass.Name;
				bool copyRow = !DMConst.DoNotDuplicateForPlots(name) && DMConst.IsPlotTopicFeatureClass(name, plotConnection.Connection);
				if (copyRow)
				{
					OnRowNodeImporting(rowNodeImportingEventArgs);
				}
				return copyRow;
			};
			FeatureInsertingCallback featureInsertingCallback = delegate (Feature forParentFeature, Feature toBeInserted)
			{
				// Only the top-level plot feature gets the name resolved by the conflict check.
				// Its template link is cleared; ImportPlot sets it again once the template is
				// known.
				if (forParentFeature == null && toBeInserted != null && toBeInserted.FeatureClass.Equals(plotFeatureClass) && toBeInserted.FID == plotFid)
				{
					toBeInserted.GetPlotAttribute("PLOT_NAME").Value = newImportPlotBaseName;
					toBeInserted.GetPlotAttribute("FID_PARENT_TEMPLATE").Value = null;
				}
				OnFeatureInserting(new FeatureInsertingEventArgs(forParentFeature, toBeInserted));
				return true;
			};
			// All feature rows of one plot base are written in one transaction. A validation
			// failure rolls back everything, so no partial plot is left in the database.
			using (PlotBase.LockPlot(plotFid, plotConnection.Connection))
			{
				using (Autodesk.Map.IM.Data.Provider.Transaction transaction = plotConnection.Connection.BeginTransaction())
				{
					Feature feature = readerInstance.GetFeatureClassHandler().CreateFeature("PLT_PLOT", xmlPlotBaseId, true, rowNodeImportingCallback, featureInsertingCallback);
					PlotBase plotBase = PlotBase.Create(feature, plotConnection);
					// The cover and the grid cross are reset after creation, before the attributes
					// are validated.
					plotBase.ResetPlotCover();
					PlotMap plotMap = (PlotMap)plotBase.MainMap;
					if (plotMap != null)
					{
						plotMap.ResetGridCross();
					}
					IPlotBase createdPlotBase = plotBase;
					IAttributeValidator attributeValidator = ValidatorFactory.CreateAttributeValidator(createdPlotBase);
					attributeValidator.AbortOnFirstError = false;
					attributeValidator.ModifiedOnly = false;
					attributeValidator.ValidateEntity();
					ICollection<string> validationErrors = attributeValidator.ValidationErrors;
					if (validationErrors.Count != 0)
					{
						transaction.Rollback();
						importedPlotBase = null;
						InvalidPlotBaseEventArgs invalidPlotBaseEventArgs = new InvalidPlotBaseEventArgs(xmlPlotBaseId, newImportPlotBaseName, validationErrors);
						OnInvalidPlotBaseFound(invalidPlotBaseEventArgs);
						// An invalid item is skipped. The import continues unless a handler sets
						// Cancel.
						return !invalidPlotBaseEventArgs.Cancel;
					}
					importedPlotBase = AddPlotBaseToGroup(xmlPlotBaseId, createdPlotBase, destGroup, transaction);
				}
			}
			// Recording the new FID here is what keeps the item in the returned lists; the finally
			// filters drop any plot base missing from plotBasesToXml.
			plotBasesToXml.Add(plotFid, xmlPlotBaseId);
			PlotBaseImportedEventArgs plotBaseImportedEventArgs3 = new PlotBaseImportedEventArgs(xmlPlotBaseId, plotName, importedPlotBase);
			OnPlotBaseImported(plotBaseImportedEventArgs3);
			return !plotBaseImportedEventArgs3.Cancel;
		}

		private IPlotBase AddPlotBaseToGroup(long xmlPlotBaseId, IPlotBase importedPlotBase, IPlotLibraryGroup destGroup, Autodesk.Map.IM.Data.Provider.Transaction openTransaction)
		{
			bool isTemplate = importedPlotBase is IPlotTemplate;
			IPlotBase plotBase;
			if (isTemplate)
			{
				PlotBase plotBase2 = (PlotBase)importedPlotBase;
				plotBase = plotBase2.AttachToGroup((PlotLibraryGroup)destGroup, true);
				if (openTransaction != null)
				{
					// The commit happens only after attaching to the group, so the group link is
					// part of the same transaction as the feature rows.
					openTransaction.Commit();
				}
				importedTemplates.AddValue(xmlPlotBaseId, (IPlotTemplate)plotBase);
			}
			else
			{
				PlotBase plotBase3 = (PlotBase)importedPlotBase;
				plotBase = plotBase3.AttachToGroup((PlotLibraryGroup)destGroup, true);
				if (openTransaction != null)
				{
					openTransaction.Commit();
				}
				importedPlots.AddValue(xmlPlotBaseId, (IPlot)plotBase);
			}
			return plotBase;
		}

		private void VerifyReadIn(bool verifyOpenConnection)
		{
			if (readerInstance == null)
			{
				throw new InvalidOperationException("ReadIn() hasn't been called yet");
			}
			if (verifyOpenConnection && !plotConnection.Valid)
			{
				throw new InvalidOperationException("This importer's IPlotConnection has already been invalidated");
			}
		}

		private bool VerifyPlotBaseNotExist(IPlotLibraryGroup destGroup, IPlotBase plotBase, out string newPlotBaseName)
		{
			ConflictHandlerArgs conflictInfoArgs = new ConflictHandlerArgs
			{
				TargetGroup = destGroup,
				Name = plotBase.Name,
				Scale = plotBase.PlotScale,
				NumberOfMapPlaceholders = plotBase.Maps.Count
			};
			return VerifyPlotBaseNotExist(conflictInfoArgs, out newPlotBaseName);
		}

		private bool VerifyPlotBaseNotExist(IPlotLibraryGroup destGroup, RowNode xmlRowNode, out string newPlotBaseName)
		{
			FeatureClassHandler fctHandler = readerInstance.GetFeatureClassHandler();
			string plotName = fctHandler.GetRequiredRowAttribute(xmlRowNode, "PLOT_NAME", true, (string)null);
			double scaleNumerator = fctHandler.GetRequiredRowAttribute(xmlRowNode, "SCALE_NUMERATOR", true, 0.0);
			double scaleDenominator = fctHandler.GetRequiredRowAttribute(xmlRowNode, "SCALE_DENOMINATOR", true, 0.0);
			if (string.IsNullOrEmpty(plotName))
			{
				throw new InvalidAttributeValueException("PLT_PLOT", "PLOT_NAME");
			}
			if (double.IsNaN(scaleNumerator) || double.IsInfinity(scaleNumerator) || scaleNumerator <= 0.0)
			{
				throw new InvalidAttributeValueException("PLT_PLOT", "SCALE_NUMERATOR");
			}
			if (double.IsNaN(scaleDenominator) || double.IsInfinity(scaleDenominator) || scaleDenominator <= 0.0)
			{
				throw new InvalidAttributeValueException("PLT_PLOT", "SCALE_DENOMINATOR");
			}
			// The index on PLT_PLOT_MAP is built once per file read in. Whether the table exists is
			// cached at the same time.
			if (!indexOnPlotMapCreated)
			{
				containsPlotMapFeatureClass = fctHandler.ContainsFeatureClass("PLT_PLOT_MAP");
				if (containsPlotMapFeatureClass)
				{
					fctHandler.CreateIndex("PLT_PLOT_MAP", "FID_PARENT_PLOT");
				}
				indexOnPlotMapCreated = true;
			}
			long cellAsKey = fctHandler.GetCellAsKey(xmlRowNode, "FID");
			Scale scale = new Scale(scaleNumerator, scaleDenominator);
			// The number of map placeholders is the count of PLT_PLOT_MAP rows whose
			// FID_PARENT_PLOT is this plot. It is 0 when the export has no PLT_PLOT_MAP table.
			long mapPlaceholderCount = (containsPlotMapFeatureClass ? fctHandler.GetRowCount("PLT_PLOT_MAP", "FID_PARENT_PLOT", cellAsKey) : 0);
			// The count is later cast to int, so a value above int.MaxValue is refused instead of
			// overflowing.
			if (mapPlaceholderCount > int.MaxValue)
			{
				throw new NotImplementedException("Too many map place holders");
			}
			ConflictHandlerArgs conflictInfoArgs = new ConflictHandlerArgs
			{
				TargetGroup = destGroup,
				Name = plotName,
				Scale = scale,
				NumberOfMapPlaceholders = (int)mapPlaceholderCount
			};
			return VerifyPlotBaseNotExist(conflictInfoArgs, out newPlotBaseName);
		}

		private bool VerifyPlotBaseNotExist(ConflictHandlerArgs conflictInfoArgs, out string newPlotBaseName)
		{
			string name = conflictInfoArgs.Name;
			IPlotLibraryGroup targetGroup = conflictInfoArgs.TargetGroup;
			IPlotBase plotBase = targetGroup.GetPlotBase(name);
			if (plotBase == null)
			{
				newPlotBaseName = name;
				return true;
			}
			// Without a conflict handler, any name clash stops the import.
			if (ConflictHandler == null)
			{
				newPlotBaseName = null;
				return false;
			}
			// NewName is a free name offered to the handler, for example "Plan(2)". It is used
			// only when Rename is chosen.
			conflictInfoArgs.NewName = CreateNonExistingPlotBaseName(name, targetGroup);
			bool isTemplateGroup = targetGroup is IPlotTemplateGroup;
			newPlotBaseName = null;
			ConflictHandling conflictHandling = ConflictHandler(conflictInfoArgs);
			switch (conflictHandling)
			{
			case Autodesk.Map.IM.ImportExport.ConflictHandling.Fail:
				return false;
			case Autodesk.Map.IM.ImportExport.ConflictHandling.Skip:
				return true;
			case Autodesk.Map.IM.ImportExport.ConflictHandling.CreateNew:
				newPlotBaseName = conflictInfoArgs.NewName;
				return true;
			case Autodesk.Map.IM.ImportExport.ConflictHandling.Overwrite:
			{
				long fID = plotBase.Feature.FID;
				// A template is deleted outright. A plot is removed from the group with the flag
				// set to true.
				if (isTemplateGroup)
				{
					((IPlotTemplate)plotBase).Delete();
				}
				else
				{
					targetGroup.Remove(plotBase, true);
				}
				// If the overwritten item came from this import, it is dropped from the tracking
				// maps as well. This stops it being reused for duplication or template relinking,
				// and the finally filters then leave it out of the returned lists.
				if (plotBasesToXml.TryGetValue(fID, out long xmlId))
				{
					if (plotBase is IPlotTemplate)
					{
						importedTemplates.RemoveValue(xmlId, (IPlotTemplate)plotBase);
						if (importedTemplates.TryGetValue(xmlId, out ICollection<IPlotTemplate> remainingTemplates) && (remainingTemplates == null || remainingTemplates.Count == 0))
						{
							importedTemplates.Remove(xmlId);
						}
					}
					else
					{
						importedPlots.RemoveValue(xmlId, (IPlot)plotBase);
						if (importedPlots.TryGetValue(xmlId, out ICollection<IPlot> remainingPlots) && (remainingPlots == null || remainingPlots.Count == 0))
						{
							importedPlots.Remove(xmlId);
						}
					}
					plotBasesToXml.Remove(fID);
				}
				// Overwrite keeps the original name because the clash has just been removed.
				newPlotBaseName = name;
				return true;
			}
			// Callback, the combined flag value (Skip | CreateNew | 16), means cancel, the same as
			// Fail: the conflicting item is neither replaced nor imported and the import stops.
			case Autodesk.Map.IM.ImportExport.ConflictHandling.Callback:
				return false;
			default:
				throw new ArgumentOutOfRangeException();
			}
		}

		private void ReadGroupInformation()
		{
			HashMap<long, RowNode> newRootGroups = new HashMap<long, RowNode>();
			HashMap<long, RowNode> newPlotGroups = new HashMap<long, RowNode>();
			HashMap<long, RowNode> newTemplateGroups = new HashMap<long, RowNode>();
			HashMap<long, RowNode> newTemplateSubGroups = new HashMap<long, RowNode>();
			HashMap<long, ICollection<KeyValuePair<long, long>>> hashOfSortedToBeImportedChildGroups = new HashMap<long, ICollection<KeyValuePair<long, long>>>();
			HashMap<long, long> newParentGroupsToTemplateGroups = new HashMap<long, long>();
			Autodesk.Map.IM.Collections.Generic.HashSet<long> newOrphanedTemplateGroups = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
			Autodesk.Map.IM.Collections.Generic.HashSet<long> newOrphanedTemplateSubGroups = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
			// Turns a parent -> (child, priority) list into a parent -> child list ordered by
			// ascending priority. Children with equal priority keep their read order, so
			// priorities (5,a),(1,b),(5,c) give b,a,c.
			Func<HashMap<long, ICollection<KeyValuePair<long, long>>>, IDictionary<long, ICollection<long>>> sortChildGroups = delegate (HashMap<long, ICollection<KeyValuePair<long, long>>> currentChildGroups)
			{
				Dictionary<long, ICollection<long>> childIdsByParent = new Dictionary<long, ICollection<long>>();
				foreach (KeyValuePair<long, ICollection<KeyValuePair<long, long>>> currentChildGroup in currentChildGroups)
				{
					long parentId = currentChildGroup.Key;
					SortedDictionary<long, ICollection<long>> childIdsByPriority = new SortedDictionary<long, ICollection<long>>();
					foreach (KeyValuePair<long, long> childAndPriority in currentChildGroup.Value)
					{
						long childId = childAndPriority.Key;
						long priority = childAndPriority.Value;
						if (!childIdsByPriority.TryGetValue(priority, out ICollection<long> childIds))
						{
							childIds = new List<long>();
							childIdsByPriority.Add(priority, childIds);
						}
						childIds.Add(childId);
					}
					ICollection<long> sortedChildIds = new List<long>();
					foreach (KeyValuePair<long, ICollection<long>> priorityEntry in childIdsByPriority)
					{
						foreach (long childId in priorityEntry.Value)
						{
							sortedChildIds.Add(childId);
						}
					}
					childIdsByParent.Add(parentId, sortedChildIds);
				}
				return childIdsByParent;
			};
			FeatureClassHandler featureClassHandler = readerInstance.GetFeatureClassHandler();
			featureClassHandler.CreateIndex("PLT_PLOT_GROUP", "FID");
			featureClassHandler.CreateIndex("PLT_PLOT_GROUP", "FID_PARENT_GROUP");
			foreach (RowNode row in featureClassHandler.GetRows("PLT_PLOT_GROUP"))
			{
				long cellAsKey = featureClassHandler.GetCellAsKey(row, "FID");
				int groupKind = featureClassHandler.GetRequiredRowAttribute(row, "IS_TEMPLATE_GROUP", true, 0);
				HashMap<long, RowNode> groupsOfKind = groupKind switch
				{
					1 => newTemplateGroups, 
					0 => newPlotGroups, 
					_ => newTemplateSubGroups, 
				};
				// Put returns false when the FID is already in that map. A repeated group FID
				// therefore fails the whole read instead of letting the later row silently replace
				// the earlier one.
				if (!groupsOfKind.Put(cellAsKey, row))
				{
					throw new DuplicateRowException("PLT_PLOT_GROUP");
				}
			}
			foreach (KeyValuePair<long, RowNode> plotGroupEntry in newPlotGroups)
			{
				long groupId = plotGroupEntry.Key;
				RowNode groupRow = plotGroupEntry.Value;
				long parentId = featureClassHandler.GetRequiredRowAttribute(groupRow, "FID_PARENT_GROUP", false, 0);
				// A parent FID of 0, or one with no PLT_PLOT_GROUP row in the export, makes the
				// plot group a root group. Root groups are listed under id 0 by GetPlotGroups.
				RowNode parentRow = ((parentId != 0) ? featureClassHandler.GetRow("PLT_PLOT_GROUP", "FID", parentId) : null);
				if (parentRow != null)
				{
					if (!hashOfSortedToBeImportedChildGroups.TryGetValue(parentId, out ICollection<KeyValuePair<long, long>> childGroups))
					{
						childGroups = new List<KeyValuePair<long, long>>();
						hashOfSortedToBeImportedChildGroups.Add(parentId, childGroups);
					}
					long priority = featureClassHandler.GetRequiredRowAttribute(groupRow, "PRIORITY", false, 0L);
					childGroups.Add(new KeyValuePair<long, long>(groupId, priority));
				}
				else
				{
					newRootGroups.Add(groupId, groupRow);
				}
			}
			xmlGroupToChildGroup = sortChildGroups(hashOfSortedToBeImportedChildGroups);
			foreach (KeyValuePair<long, RowNode> templateGroupEntry in newTemplateGroups)
			{
				RowNode templateGroupRow = templateGroupEntry.Value;
				long parentId = featureClassHandler.GetRequiredRowAttribute(templateGroupRow, "FID_PARENT_GROUP", true, 0L);
				// Only a template group whose parent is a plot group in the export gets linked to
				// that parent. A template group whose parent is missing or not a plot group is
				// orphaned, and ImportAll puts it under the destination's own template group.
				if (newPlotGroups.ContainsKey(parentId))
				{
					// A plot group can own at most one template group. A second one pointing at
					// the same parent is reported as a duplicate row.
					if (newParentGroupsToTemplateGroups.ContainsKey(parentId))
					{
						throw new DuplicateRowException("PLT_PLOT_GROUP");
					}
					newParentGroupsToTemplateGroups.Add(parentId, templateGroupEntry.Key);
				}
				else
				{
					newOrphanedTemplateGroups.Add(templateGroupEntry.Key);
				}
			}
			// This map is reused for the sub group pass. It has already been turned into
			// xmlGroupToChildGroup, so clearing it cannot lose plot group links.
			hashOfSortedToBeImportedChildGroups.Clear();
			foreach (KeyValuePair<long, RowNode> subGroupEntry in newTemplateSubGroups)
			{
				long subGroupId = subGroupEntry.Key;
				RowNode subGroupRow = subGroupEntry.Value;
				// Sub groups may hang off a template group or another sub group. Only a parent id
				// with no PLT_PLOT_GROUP row makes a sub group orphaned.
				long parentId = featureClassHandler.GetRequiredRowAttribute(subGroupRow, "FID_PARENT_GROUP", true, 0);
				RowNode parentRow = ((parentId != 0) ? featureClassHandler.GetRow("PLT_PLOT_GROUP", "FID", parentId) : null);
				if (parentRow != null)
				{
					if (!hashOfSortedToBeImportedChildGroups.TryGetValue(parentId, out ICollection<KeyValuePair<long, long>> childGroups))
					{
						childGroups = new List<KeyValuePair<long, long>>();
						hashOfSortedToBeImportedChildGroups.Add(parentId, childGroups);
					}
					long priority = featureClassHandler.GetRequiredRowAttribute(subGroupRow, "PRIORITY", false, 0L);
					childGroups.Add(new KeyValuePair<long, long>(subGroupId, priority));
				}
				else
				{
					newOrphanedTemplateSubGroups.Add(subGroupId);
				}
			}
			xmlTemplateGroupToTemplateSubGroups = sortChildGroups(hashOfSortedToBeImportedChildGroups);
			// Every field is assigned only at the end. An exception above leaves plotGroups null,
			// so the next caller tries the read again instead of using half-built maps.
			plotGroups = newPlotGroups;
			templateGroups = newTemplateGroups;
			templateSubGroups = newTemplateSubGroups;
			parentGroupsToTemplateGroups = newParentGroupsToTemplateGroups;
			orphanedTemplateGroups = newOrphanedTemplateGroups;
			orphanedTemplateSubGroups = newOrphanedTemplateSubGroups;
			rootGroups = newRootGroups;
		}

		private string CreateNonExistingPlotBaseName(string plotBaseName, IPlotLibraryGroup destGroup)
		{
			// Suffixes start at 2, so the first alternative to "A" is "A(2)". The formatting uses
			// the invariant culture so the digits do not depend on the current culture.
			int suffix = 2;
			string candidateName = plotBaseName;
			while (destGroup.ContainsPlotBase(candidateName))
			{
				candidateName = string.Format(CultureInfo.InvariantCulture, "{0}({1})", plotBaseName, suffix++);
			}
			return candidateName;
		}

		private string CreateNonExistingGroupName(string oriGroupName, IPlotLibraryGroup destGroup)
		{
			int suffix = 2;
			string candidateName = oriGroupName;
			// Other group kinds are not checked, so the original name is returned unchanged.
			if (destGroup is IPlotGroup)
			{
				IPlotGroup plotGroup = destGroup as IPlotGroup;
				while (plotGroup.ChildGroupExists(candidateName))
				{
					candidateName = string.Format(CultureInfo.InvariantCulture, "{0}({1})", oriGroupName, suffix++);
				}
			}
			else if (destGroup is IPlotTemplateGroup)
			{
				IPlotTemplateGroup plotTemplateGroup = destGroup as IPlotTemplateGroup;
				while (plotTemplateGroup.TemplateSubGroupExists(candidateName))
				{
					candidateName = string.Format(CultureInfo.InvariantCulture, "{0}({1})", oriGroupName, suffix++);
				}
			}
			return candidateName;
		}
	}
}
