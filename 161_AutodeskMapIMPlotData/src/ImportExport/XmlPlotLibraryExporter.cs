using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.ImportExport;
using Autodesk.Map.IM.Plot.Data.Model;
using System.Xml;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;


namespace Autodesk.Map.IM.Plot.Data.ImportExport
{
    /// <summary>
    /// Exports plot library entities to an XML stream. 
    /// Use one instance per stream.
    /// The export XML format is exactly the one like the Topobase XML format. 	
    /// </summary>
    public class XmlPlotLibraryExporter
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlPlotLibraryExporter"/> class.
        /// </summary>
        /// <param name="plotConnection">The plot connection.</param>
        public XmlPlotLibraryExporter(IPlotConnection plotConnection)
        {
            // The connection is validated once here; each Add method later compares an item's
            // connection against this stored instance.
            if (plotConnection == null)
            {
                throw new ArgumentNullException("plotConnection");
            }
            if (!plotConnection.Valid)
            {
                throw new ArgumentException("The IPlotConnection has already been invalidated", "plotConnection");
            }

            this.plotConnection = plotConnection;
            this.tbConnection = this.plotConnection.Connection;

            // One writer is created per exporter, which is why Export may run only once per
            // instance.
            this.xmlTbWriter = new XmlTopobaseWriter<IndustryModelPlots>(tbConnection);
        }  

        #endregion //Constructors

        #region Properties
        /// <summary>
        /// Gets the number of plots and templates added for export.
        /// </summary>
        public int PlotBaseCount
        {
            get
            {
                return this.plots.Count;
            }
        }
        #endregion //Properties

        #region Methods
       
        /// <summary>
        /// Adds a single plot <see cref="IPlotBase"/> that shall be exported.
        /// </summary>
        /// <param name="plotBase">The <see cref="IPlot"/> or <see cref="IPlotTemplate"/> that shall be exported.</param>
        public void AddPlotBase(IPlotBase plotBase)
        {
            if (plotBase == null)
            {
                throw new ArgumentNullException("plotBase");
            }
            // Items from another connection are rejected, because their FIDs would not refer to
            // rows of this connection's feature classes.
            if (!plotBase.Connection.Equals(this.plotConnection))
            {
                throw new ArgumentException("The plot's IPlotConnection does not equal that passed to this instance's ctor", "plotBase");
            }
            // Plot bases that are neither plots nor templates are skipped without an error.
            if (plotBase is IPlot)
            {
                AddPlot(plotBase as IPlot, true);
            }
            else if (plotBase is IPlotTemplate)
            {
                AddTemplate(plotBase as IPlotTemplate);
            }
        }


        /// <summary>
        /// Adds a single plot <see cref="IPlot"/> that shall be exported.
        /// </summary>
        /// <param name="plot">The plot</param>
        /// <param name="exportTemplate">if true the plot's <i>template</i> will also be exported</param>
        public void AddPlot(IPlot plot, bool exportTemplate)
        {
            if (plot == null)
            {
                throw new ArgumentNullException("plot");
            }
            if (!plot.Connection.Equals(this.plotConnection))
            {
                throw new ArgumentException("The plot's IPlotConnection does not equal that passed to this instance's ctor", "plot");
            }
            // Parent is cast to IPlotLibraryGroup further down to record the plot's group, so a
            // plot without a parent cannot be added.
            if (plot.Parent == null)
            {
                throw new ArgumentException("The plot does not have its Parent property set", "plot");
            }
            Feature plotFeature = plot.Feature;

            // Adding the same plot again keeps the first stored instance, but its group is still
            // recorded again below.
            if (!this.plots.ContainsKey(plotFeature.FID))
            {
                this.plots.Add(plotFeature.FID, plot);
            }

            if (exportTemplate)
            {
                IPlotTemplate template = plot.PlotTemplate;
                if (template != null)
                {
                    AddTemplate(template);
                }
            }

            // This cast throws InvalidCastException if the parent is not an IPlotLibraryGroup.
            IPlotLibraryGroup libraryParent = (IPlotLibraryGroup)plot.Parent;
            this.plotsToGroups.PutValue(plotFeature.FID, libraryParent.Feature.FID);
        }

        /// <summary>
        /// Adds a single plot template <see cref="IPlotTemplate"/> that shall be exported
        /// </summary>       
        ///<param name="plotTemplate">The plot template.</param>
        public void AddTemplate(IPlotTemplate plotTemplate)
        {
            if (plotTemplate == null)
            {
                throw new ArgumentNullException("plotTemplate");
            }
            if (!plotTemplate.Connection.Equals(this.plotConnection))
            {
                throw new ArgumentException("The plot template's IPlotConnection does not equal that passed to this instance's ctor", "plotTemplate");
            }

            Feature templateFeature = plotTemplate.Feature;
            long fid = templateFeature.FID;

            //allow smooth switching between plot and template
            this.plots.Put(fid, plotTemplate);

            // Unlike AddPlot, a null parent is not checked here, so a template without a parent
            // throws a NullReferenceException on the next line.
            IPlotTemplateGroup libraryParent = (IPlotTemplateGroup)plotTemplate.Parent;

            this.plotsToGroups.PutValue(fid, libraryParent.Feature.FID);
        }

        /// <summary>
        /// Adds a plot library group with all other plots, templates and groups needed to import it completly on silent import.
        /// The child plots are <b>not</b> evaluated, you must pass these recursvely via the childPlotBases collection.
        /// </summary>
        /// <param name="libraryGroup">The library group.</param>
        /// <param name="childPlotBases">A collection of the child plots / templates the group has. <b>Nested subgroups are</b> not allowed here</param>
        public void AddGroup(IPlotLibraryGroup libraryGroup, ICollection<IPlotBase> childPlotBases)
        {
            if (libraryGroup == null)
            {
                throw new ArgumentNullException("libraryGroup");
            }
            if (!libraryGroup.Connection.Equals(this.plotConnection))
            {
                throw new ArgumentException("The group's IPlotConnection does not equal that passed to this instance's ctor", "libraryGroup");
            }

            // Put replaces any earlier entry with the same FID, so adding a group twice is
            // harmless.
            this.groups.Put(libraryGroup.Feature.FID, libraryGroup);

            if (childPlotBases==null)
            {
                return;
            }
            foreach (IPlotBase plotBase in childPlotBases)
            {
                // A single invalid child throws, but the children before it have already been
                // added, so the exporter is left partly filled.
                if (plotBase == null || plotBase.Parent==null || !plotBase.Parent.Equals(libraryGroup))
                {
                    throw new ArgumentException("The collection of child plots / templates must not contain null references and each has to be a child of [libraryGroup]", "childPlotBases");
                }
                AddPlotBase(plotBase);
            }

        }
        /// <summary>
        /// Adds a plot library group 
        /// </summary>
        /// <param name="libraryGroup">The library group.</param>
        /// <param name="addRecursive">if true the plots and templates are automatically in this group are added as well.</param>
        public void AddGroup(IPlotLibraryGroup libraryGroup, bool addRecursive)
        {
            if (libraryGroup == null)
            {
                throw new ArgumentNullException("libraryGroup");
            }
            if (!libraryGroup.Connection.Equals(this.plotConnection))
            {
                throw new ArgumentException("The group's IPlotConnection does not equal that passed to this instance's ctor", "libraryGroup");
            }

            this.groups.Put(libraryGroup.Feature.FID, libraryGroup);

            if (addRecursive)
            {
                // The spider collects library items below the group, including nested groups, but
                // only the plots and templates among them are added; the subgroups themselves are
                // not registered as groups.
                Autodesk.Map.IM.Plot.Data.Filter.PltLibrarySpider spider = new Autodesk.Map.IM.Plot.Data.Filter.PltLibrarySpider(libraryGroup, Autodesk.Map.IM.Plot.Data.Filter.PltDefaultFilter.LibraryGroups, Autodesk.Map.IM.Plot.Data.Filter.PltDefaultFilter.PlotsTemplates);
                ICollection<IPlotLibraryItem> children = spider.GoSpidering();
                foreach (IPlotLibraryItem item in children)
                {
                    IPlotBase pltBase = item as IPlotBase;
                    if (pltBase != null)
                    {
                        AddPlotBase(pltBase);
                    }
                }
            }
            else
            {
                // Only direct children are taken, and child groups are ignored.
                foreach (IPlotLibraryItem child in libraryGroup.Children)
                {
                    IPlotBase pltBase = child as IPlotBase;
                    if (pltBase != null)
                    {
                        AddPlotBase(pltBase);
                    }
                }
            }
        }

        /// <summary>
        /// Exports the stuff to the given stream.
        /// This method writes an XML file as it was exported by Topobase plot libraries in the past.<br/>
        /// This method can only be called once. To export to different streams use different instances.
        /// Note that you may encounter errors at import if some plots or groups cannot assign themselves  to a group on import.
        /// This can occur if you export plots without their group and reimport them on a new database where the plots cannot be assigned to their original groups.
        /// Therefore it is recommended, that you always export groups with all their plots or directly export all plot libraries.
        /// </summary>
        /// <param name="outputStream">The stream to write the export-XML file to.</param>
        /// <exception cref="ArgumentNullException">if outputStream is null</exception>
        /// <exception cref="InvalidOperationException">if Export() was called before</exception>
        public void Export(Stream outputStream)
        {
            if (outputStream == null)
            {
                throw new ArgumentNullException("outputStream");
            }
            // The flag is set before any work, so even a cancelled or failed export uses up the
            // instance.
            if (this.used)
            {
                throw new InvalidOperationException("Export() must not be called twice on the same instance");
            }
            this.used = true;

            // If an item was cancelled, nothing is written to the stream and the method returns
            // without telling the caller.
            bool ok = this.WriteToExporter();
            if (!ok)
            {
                return;
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            // The caller owns the stream, so closing the writer does not close it.
            settings.CloseOutput = false;
            settings.Indent = true;
            // UTF-8 without a byte order mark.
            settings.Encoding = new UTF8Encoding(false);

            CancelEventArgs e = new CancelEventArgs(false);
            OnWritingExportFile(e);
            if (e.Cancel)
            {
                return;
            }
            // The writer is not flushed or disposed here, so any buffered output depends on what
            // xmlTbWriter.Export does with it.
            XmlWriter writer = XmlWriter.Create(outputStream, settings);
            this.xmlTbWriter.Export(writer);
        }

        /// <summary>
        /// Writes the stuff we have to the exporter,
        /// </summary>
        /// <returns>true on success, false if export cancelled</returns>
        private bool WriteToExporter()
        {

            // Child features are exported with their parent only if they belong to the plot topic
            // and are not in the do-not-duplicate set.
            DefaultExportCallbackHandler exportHandler = new DefaultExportCallbackHandler(new IncludeChildFeatureCallback(
                         delegate(Feature exportedParentFeature, Feature childFeature)
                         {
                             FeatureClass fc = childFeature.FeatureClass;
                             return DMConst.IsPlotTopicFeatureClass(fc.Name, this.plotConnection.Connection) && !DMConst.DoNotDuplicateForPlots(fc.Name);
                         }
                     ), null, null);
            
            //must strip
            this.xmlTbWriter.StripOnExport = true;

            // The loop stops at the first cancelled item. Items exported before it stay in the
            // writer, but Export never writes them.
            foreach (IPlotBase plotBase in plots.Values)
            {
                PlotBaseExportingEventArgs cancelEventArgs = new PlotBaseExportingEventArgs(plotBase);
                this.OnPlotBaseExporting(cancelEventArgs);
                if (cancelEventArgs.Cancel)
                {
                    return false;
                }
                Feature plotFeature = plotBase.Feature;
                XmlExportUtils.ExportFeature<IndustryModelPlots>(plotFeature, this.xmlTbWriter, exportHandler);
            }

            //collecet fids from groups and plotsToGroups
            Autodesk.Map.IM.Collections.Generic.HashSet<long> allGroupFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            // The groups to export are the explicitly added groups plus the parent group of every
            // added plot and template, so parents are exported even if they were not added.
            foreach (long groupFid in groups.Keys)
            {
                allGroupFids.Put(groupFid);
            }
            foreach (KeyValuePair<long, ICollection<long>> pair in this.plotsToGroups)
            {
                foreach (long fid in pair.Value)
                {
                    allGroupFids.Put(fid);
                }
            }

            // add groups to exporter
            FeatureClass groupFC = plotConnection.GetPlotFeatureClass("PLT_PLOT_GROUP");
            XmlFeatureClassExport groupExport = new XmlFeatureClassExport(this.tbConnection, groupFC, allGroupFids);
            xmlTbWriter.AddFeatureClass(groupExport);

            // ok, now fids have been exported, 
            //determine relations between plots and groups
            //we have only plot feature relations, so let's take them
            FeatureClass plotLibItemFC = plotConnection.GetPlotFeatureClass("PLT_PLOT_GROUP_PLOT");
            Autodesk.Map.IM.Collections.Generic.HashSet<long> allPlotRelationFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
                        
            foreach (KeyValuePair<long, ICollection<long>> pair in plotsToGroups)
            {
                long plotFid = pair.Key;

                ICollection<long> groupFids = pair.Value;
                // With exactly one group, a single query on both FIDs finds the one relation row;
                // with several groups, all rows for the plot are loaded once and then matched.
                if (1 == groupFids.Count)
                {
                    //one-to-one relations between plot and group, this may be faster...
                    IEnumerator<long> iter = groupFids.GetEnumerator();
                    iter.MoveNext();
                    long groupFid = iter.Current;

                    List<DataParameter> paramList = new List<DataParameter>();
                    paramList.Add(new DataParameter("plotGroupFid", DbDataType.Long, groupFid, System.Data.ParameterDirection.Input));
                    paramList.Add(new DataParameter("plotFid", DbDataType.Long, plotFid, System.Data.ParameterDirection.Input));
                    long[] relFids = plotLibItemFC.GetFeatureIDs(string.Format("{0} = :{1} AND {2} =:{3}", "FID_PLOT_GROUP", "plotGroupFid", "FID_PLOT", "plotFid"), paramList);
                    // This assumes the query returns at least one row; an empty result throws
                    // IndexOutOfRangeException. Templates are also in plotsToGroups, so they take
                    // this path too.
                    allPlotRelationFids.Add(relFids[0]);// there be exactly one
                }
                else
                {
                    //query by plot fid and iterate
                    List<DataParameter> paramList = new List<DataParameter>();
                    paramList.Add(new DataParameter("plotFid", DbDataType.Long, plotFid, System.Data.ParameterDirection.Input));
                    FeatureList features = plotLibItemFC.GetFeatures(string.Format("{0} = :{1}", "FID_PLOT", "plotFid"), paramList);

                    foreach (long groupFid in pair.Value)
                    {
                        foreach (Feature feature in features)
                        {
                            // Only the first relation row per group is kept; a group with no
                            // matching row is silently left out.
                            if (feature.GetPlotAttribute("FID_PLOT_GROUP").ValueLong == groupFid)
                            {
                                allPlotRelationFids.Add(feature.FID);
                                break;//ok, save time
                            }
                        }
                    }
                   
                }
            }

            // With no relation rows, the relation feature class is not added to the writer.
            if (allPlotRelationFids.Count > 0)
            {
                XmlFeatureClassExport plotExport = new XmlFeatureClassExport(this.tbConnection, plotLibItemFC, allPlotRelationFids);
                xmlTbWriter.AddFeatureClass(plotExport);
            }
            return true;
        }
        #endregion // Methods

        #region Fields
        /// <summary>
        /// Occurs when a plot base is exporting.
        /// </summary>
        public event EventHandler<PlotBaseExportingEventArgs> PlotBaseExporting;
        /// <summary>
        /// Call when [plot base exporting].
        /// </summary>
        /// <param name="exportingEventArgs">The <see cref="PlotBaseExportingEventArgs"/> instance containing the event data.</param>
        private void OnPlotBaseExporting(PlotBaseExportingEventArgs exportingEventArgs)
        {
            // Handlers may set Cancel to stop the whole export, not just skip this item.
            if (this.PlotBaseExporting != null)
            {
                this.PlotBaseExporting(this, exportingEventArgs);
            }
        }

        /// <summary>
        /// Occurs before the xml file is wrote for a specific plot base.
        /// </summary>
        public event EventHandler<CancelEventArgs> WritingExportFile;
        /// <summary>
        /// Call when [writing export file].
        /// </summary>
        /// <param name="eventArgs">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void OnWritingExportFile(CancelEventArgs eventArgs)
        {
            // This is raised once after all items are collected and before the stream is touched;
            // cancelling it leaves the stream unwritten.
            if (this.WritingExportFile != null)
            {
                this.WritingExportFile(this, eventArgs);
            }
        }
        #endregion //Fields

        #region Data
        /// <summary>
        /// IPlots and IPlotTemplates by their fid
        /// </summary>
        HashMap<long, IPlotBase> plots = new HashMap<long, IPlotBase>();
        /// <summary>
        /// IPlotLibraryGroups by their fid
        /// </summary>
        HashMap<long, IPlotLibraryGroup> groups = new HashMap<long, IPlotLibraryGroup>();
        /// <summary>
        /// Plots associated with their groups
        /// </summary>
        MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> plotsToGroups = new MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(ContainerManipulators.HashSetManipulator<long>.Instance);

        /// <summary>
        /// Exporter to write any Topobase or AECC XML files
        /// </summary>
        XmlTopobaseWriter<IndustryModelPlots> xmlTbWriter;
        /// <summary>
        /// used flag
        /// </summary>
        bool used;

        /// <summary>
        /// The plot connection
        /// </summary>
        IPlotConnection plotConnection;
        /// <summary>
        /// The Topobase connection
        /// </summary>
        TBConnection tbConnection;
        #endregion
    }
}
