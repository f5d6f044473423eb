/*
 * Gives access to a plot library kept in the PLT_PLOT, PLT_PLOT_GROUP and PLT_PLOT_MAP feature
 * classes of an IPlotConnection. It finds plots, templates, groups and plot maps by FID, creates
 * plot and template records inside a lock and a transaction, builds display paths for library
 * items, and handles temporary plot instances through a settings-backed list. The root group is
 * loaded once and cached. When the connection raises Invalidated, the cached connection and root
 * are cleared, and every public entry point that calls EnsureValidConnection then throws
 * ConnectionInvalidatedException.
 */
using System;
using System.Text;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Plot.Data.Properties;

namespace Autodesk.Map.IM.Plot.Data
{
    internal class PlotLibrary : IPlotLibrary
    {
        private IPlotConnection plotConnection;
        private IPlotGroup rootGroup;

        /// <summary>
        /// Unsubscribes before clearing the field, so this instance lets go of the connection and
        /// reacts to only the first invalidation.
        /// </summary>
        private void ConnectionInvalidated(object sender, EventArgs args)
        {
            this.plotConnection.Invalidated -= ConnectionInvalidated;
            this.plotConnection = null;
            this.rootGroup = null;
        }

        private readonly object lockObject = new object();

        internal PlotLibrary(IPlotConnection plotConnection) 
        {
            this.plotConnection = plotConnection;
            this.plotConnection.Invalidated += ConnectionInvalidated;
        }

        /// <summary>
        /// Provides a check of the connected database.
        /// </summary>
        /// <exception cref="ConnectionInvalidatedException"> if the database is closed. </exception>
        private void EnsureValidConnection()
        {
            if (this.plotConnection == null)
            {
                throw new ConnectionInvalidatedException();
            }
            if (!this.plotConnection.Valid)
            {
                throw new ConnectionInvalidatedException();
            }
        }

        /// <summary>
        /// Setting the event field to null drops every PlotMapCaptureUpdated subscriber at once.
        /// </summary>
        internal void DetachAllEventListeners()
        {
            this.PlotMapCaptureUpdated = null;
        }

        /// <summary>
        /// Builds a backslash path from the root down to the item. An empty alternative name falls
        /// back to the root's own name, which needs a valid connection.
        /// </summary>
        internal string GetFullPath(IPlotLibraryItem libraryItem, string rootAlternativeName)
        {
            if (string.IsNullOrEmpty(rootAlternativeName))
            {
                rootAlternativeName = this.Root.Name;
            }

            HashSet<Int64> fids = new HashSet<Int64>();
            StringBuilder locationText = new StringBuilder();
            CreateFullPathText(libraryItem, rootAlternativeName, locationText, fids);

            return locationText.ToString();
        }

        internal IPlotTemporaryList TemporaryList()
        {
            // Each call makes a new PlotTemporaryList over the connection settings, so callers
            // share the stored data rather than one object.
            return new PlotTemporaryList(this.PlotConnection.Settings);
        }

        /// <summary>
        /// Recurses up through Parent and appends on the way back, so the root comes first. With
        /// root alternative "Lib", group "Maps" and a plot named "A\B", the result is
        /// \\Lib\Maps\A/\B. An item without a parent that is not the root gives only its own
        /// escaped name.
        /// </summary>
        private void CreateFullPathText(IPlotLibraryItem startItem, string rootAlternativeName, StringBuilder locationText, HashSet<Int64> fids)
        {
            Feature libItemFeature = startItem.Feature;
            Int64 iid = libItemFeature.FID;

            // Each FID on the path is recorded, and seeing one again means the parent chain loops;
            // the method throws instead of recursing forever.
            if (!fids.Put(iid))
            {
                throw new PlotDataCorruptedException(Autodesk.Map.IM.Plot.Data.Properties.Resources.error_LibraryContainsCycle(this.PlotConnection.Document.Name, iid));
            }

            if (object.ReferenceEquals(this.Root, startItem) || this.Root.Equals(startItem))
            {
                locationText.Append("\\\\").Append(rootAlternativeName);
            }
            else
            {
                if (startItem.Parent == null)
                {
                    string txt = startItem.Name;
                    txt = txt.Replace("\\", "/\\"); // a \ in the name is escaped as /\
                    locationText.Append(txt);
                }
                else
                {
                    CreateFullPathText(startItem.Parent, rootAlternativeName, locationText, fids);
                    locationText.Append("\\");
                    string txt = startItem.Name;
                    txt = txt.Replace("\\", "/\\"); // a \ in the name is escaped as /\
                    locationText.Append(txt);
                }
            }
        }

        /// <summary>
        /// With returnAny the record is returned whatever its kind. Otherwise findPlot picks which
        /// kind is accepted, and a record of the other kind gives null, just like a missing
        /// feature. A FID of zero or below throws.
        /// </summary>
        private IPlotBase FindPlotRecord(Int64 fid, bool returnAny, bool findPlot)
        {
            EnsureValidConnection();

            if (fid <= 0)
            {
                throw new ArgumentException("Parameter has to be a valid long number greater than 0", "fid");
            }
            FeatureClass fc = this.PlotConnection.GetPlotFeatureClass("PLT_PLOT");
            Feature feature = fc.GetFeature(fid);
            if (feature == null)
            {
                return default(IPlotBase);
            }

            PlotBase plotRecord = PlotBase.Create(feature, this.plotConnection);

            if (returnAny)
            {
                return plotRecord;
            }

            if (plotRecord is IPlotTemplate)
            {
                if (!findPlot)
                {
                    return plotRecord;
                }
            }
            else if (plotRecord is IPlot)
            {
                if (findPlot)
                {
                    return plotRecord;
                }
            }

            return default(IPlotBase);
        }

        private IPlotLibraryGroup FindLibraryGroup(Int64 fid)
        {
            EnsureValidConnection();

            if (fid <= 0)
            {
                throw new ArgumentException("Parameter has to be a valid long number greater than 0", "fid");
            }
            FeatureClass fc = this.PlotConnection.GetPlotFeatureClass("PLT_PLOT_GROUP");
            Feature feature = fc.GetFeature(fid);
            if (feature == null)
            {
                return default(IPlotLibraryGroup);
            }
            // The group's concrete kind comes from PlotLibraryGroup.Create; the callers' as casts
            // turn a group of the wrong kind into null.
            return PlotLibraryGroup.Create(feature, this.PlotConnection);
        }

        /// <summary>
        /// The parent group's type decides whether a template or a plot is made, and it is stored
        /// in IS_TEMPLATE. The parent must be a PlotLibraryGroup at run time, or the cast at the
        /// attach step fails.
        /// </summary>
        internal IPlotBase CreatePlotRecord(string name, IPlotLibraryGroup parentGroup, Point plotInsertionPoint, Scale plotScale, IPlotDisplayModelInfo dmInfo, IPlotInfo plotInfo)
        {
            EnsureValidConnection();

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (name.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "name");
            }
            if (parentGroup == null)
            {
                throw new ArgumentNullException("parentGroup");
            }
            if (!(parentGroup is IPlotTemplateGroup) && !(parentGroup is IPlotGroup))
            {
                throw new ArgumentException("Parameter must be of type IPlotTemplateGroup or IPlotGroup", "parentGroup");
            }

            if (plotInsertionPoint == null)
            {
                throw new ArgumentNullException("plotInsertionPoint");
            }
            if (!plotScale.IsDenominatorValid || !plotScale.IsNumeratorValid)
            {
                throw new ArgumentException("Parameter has to be a valid scale", "plotScale");
            }
            if (plotInfo == null)
            {
                throw new ArgumentNullException("plotInfo");
            }
            else if (dmInfo == null)
            {
                throw new ArgumentNullException("dmInfo");
            }

            if (plotInfo.PaperHeight <= 0.0 || plotInfo.PaperWidth <= 0.0 || string.IsNullOrEmpty(plotInfo.PlotterName) || string.IsNullOrEmpty(plotInfo.PaperName))
            {
                throw new ArgumentException("At least one setting is invalid", "plotInfo");
            }

            TBConnection connection = this.plotConnection.Connection;
            FeatureClass fc = this.PlotConnection.GetPlotFeatureClass("PLT_PLOT");
            Boolean isTemplate = parentGroup is IPlotTemplateGroup;

            // The duplicate-name check comes before the existence check, so a missing group
            // holding that name reports "already exists".
            if (parentGroup.ContainsPlotBase(name))
            {
                string template = isTemplate ? "A template with the name {0} does already exists" : "A plot with the name {0} does already exists";
                string erroMessage = string.Format(template, name);
                throw new LibraryItemAlreadyExistsException(erroMessage);
            }
            if (!parentGroup.Exists)
            {
                throw new LibraryItemDoesNotExistException();
            }

            Feature feature = fc.CreateFeature();
            feature.Geometry = plotInsertionPoint;
            // A new record always starts with orientation 0; the other attributes are copied from
            // the arguments.
            feature.GetPlotAttribute("ORIENTATION").Value = 0;
            feature.GetPlotAttribute("SCALE_NUMERATOR").Value = plotScale.Numerator;
            feature.GetPlotAttribute("SCALE_DENOMINATOR").Value = plotScale.Denominator;

            feature.GetPlotAttribute("LANDSCAPE").Value = plotInfo.IsLandscape;
            feature.GetPlotAttribute("PAPER_HEIGHT").Value = plotInfo.PaperHeight;
            feature.GetPlotAttribute("PAPER_NAME").Value = plotInfo.PaperName;
            feature.GetPlotAttribute("PAPER_WIDTH").Value = plotInfo.PaperWidth;
            feature.GetPlotAttribute("PLOTSTYLE").Value = plotInfo.PlotStylesheet;
            feature.GetPlotAttribute("PLOTTERNAME").Value = plotInfo.PlotterName;

            feature.GetPlotAttribute("DISPLAYMODEL").Value = dmInfo.DisplayModel;
            feature.GetPlotAttribute("DISPLAYMODEL_MAP").Value = dmInfo.DisplayModelMap;

            feature.GetPlotAttribute("IS_TEMPLATE").Value = isTemplate;
            feature.GetPlotAttribute("PLOT_NAME").Value = name;

            using (PlotBase.LockPlot(feature.FID, this.PlotConnection.Connection))
            {
                using (Autodesk.Map.IM.Data.Provider.Transaction transaction = connection.BeginTransaction())
                {
                    // If the insert fails, the exception leaves the using block before Commit, so
                    // the transaction is disposed without being committed.
                    bool succees = fc.InsertFeature(ref feature, true, true);
                    if (!succees)
                    {
                        throw new UpdateFailedException();
                    }

                    PlotBase createdItem = PlotBase.Create(feature, this.PlotConnection);

                    // Attaching to the group and resetting the cover happen in the same
                    // transaction as the insert and are committed together.
                    createdItem = createdItem.AttachToGroup((PlotLibraryGroup)parentGroup, true);
                    createdItem.ResetPlotCover();
                    transaction.Commit();

                    return createdItem;
                }
            }
        }

        public IPlotConnection PlotConnection
        {
            get
            {
                return this.plotConnection;
            }
        }

        public IPlotGroup Root
        {
            get
            {
                EnsureValidConnection();

                // Double-checked lazy load: the second null test inside the lock stops two threads
                // from both loading the root.
                if (rootGroup == null)
                {
                    lock (lockObject)
                    {
                        if (rootGroup == null)
                        {
                            rootGroup = PlotGroup.GetRootGroup(this);
                        }
                    }
                }

                return rootGroup;
            }
        }

        public IPlotBase FindPlotBase(Int64 fid)
        {
            return FindPlotRecord(fid, true, true);
        }

        public IPlot FindPlot(Int64 fid)
        {
            // Passes findPlot true, so an FID that belongs to a template gives null instead of a
            // wrong-typed record.
            return FindPlotRecord(fid, false, true) as IPlot;
        }

        public IPlotTemplate FindPlotTemplate(Int64 fid)
        {
            return FindPlotRecord(fid, false, false) as IPlotTemplate;
        }

        public IPlotGroup FindPlotGroup(Int64 fid)
        {
            return FindLibraryGroup(fid) as IPlotGroup;
        }

        public IPlotTemplateGroup FindTemplateGroup(Int64 fid)
        {
            return FindLibraryGroup(fid) as IPlotTemplateGroup;
        }

        public IPlotMap FindPlotMap(long plotMapFid)
        {
            EnsureValidConnection();

            if (plotMapFid <= 0)
            {
                throw new ArgumentException("Parameter has to be a valid long number greater than 0", "plotMapFid");
            }

            FeatureClass fc = this.PlotConnection.GetPlotFeatureClass("PLT_PLOT_MAP");
            Feature feature = fc.GetFeature(plotMapFid);
            if (feature == null)
            {
                return default(IPlotMap);
            }

            return new PlotMap(this.plotConnection, feature);
        }

        public IPlot CreatePlot(string name, IPlotGroup parentGroup, Point plotInsertionPoint, Scale plotScale,
            IPlotDisplayModelInfo dmInfo, IPlotInfo plotInfo)
        {
            // The as cast gives null if the created record is not an IPlot.
            return CreatePlotRecord(name, parentGroup, plotInsertionPoint, plotScale, dmInfo, plotInfo) as IPlot;
        }

        public IPlotTemplate CreatePlotTemplate(string name, IPlotTemplateGroup parentGroup, Point plotInsertionPoint, Scale plotScale,
            IPlotDisplayModelInfo dmInfo, IPlotInfo plotInfo)
        {
            return CreatePlotRecord(name, parentGroup, plotInsertionPoint, plotScale, dmInfo, plotInfo) as IPlotTemplate;
        }

        public IPlot CreateTemporaryInstance(IPlotTemplate plotTemplate, string plotName)
        {
            EnsureValidConnection();

            if (plotTemplate == null)
            {
                throw new ArgumentNullException("plotTemplate");
            }

            // With no name given, the temporary plot takes the template's name.
            if (string.IsNullOrEmpty(plotName))
            {
                plotName = plotTemplate.Name;
            }

            // The direct cast needs the PlotTemplate type and throws InvalidCastException for any
            // other IPlotTemplate.
            PlotTemplate templateImpl = (PlotTemplate)plotTemplate;
            return templateImpl.InstantiateInternal(plotName, null);
        }

        /// <summary>
        /// The iterator is lazy: nothing is read until enumeration starts, and FIDs that no longer
        /// find a plot are skipped without error.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IPlotBase> GetTemporaryInstances()
        {
            IPlotTemporaryList templateList = this.TemporaryList();

            foreach (long tempPlotFid in templateList.ReadTemporaryPlotFIDs())
            {
                IPlot templatePlot = FindPlot(tempPlotFid);
                if (templatePlot != null)
                {
                    yield return templatePlot;
                }
            }
        }

        public void DeleteTemporaryInstances()
        {
            // delete list of temporary plots and covers
            foreach (IPlotBase templatePlot in this.plotConnection.Library.GetTemporaryInstances())
            {
                templatePlot.Delete();
            }

            // reset the list of temporary plots
            IPlotTemporaryList templateList = this.TemporaryList();
            // The list is cleared after the loop, so FIDs whose records were not found are dropped
            // as well.
            templateList.Clear();
        }

        public IPlotGroup InitializeRootGroup()
        {
            // Monitor locks can be re-entered, so the Root getter's own lock on the same object
            // inside this block does not block the thread.
            lock (lockObject)
            {
                rootGroup = null;
                try
                {
                    return Root;
                }
                catch (LibraryItemRootMissingException)
                {
                    Autodesk.Map.IM.Data.Feature feature = PlotGroup.CreateRootGroup(plotConnection.Connection);
                    return Root;
                }
            }
        }

        public event EventHandler<PlotMapCaptureUpdatedEventArgs> PlotMapCaptureUpdated;

        protected internal void OnPlotMapCaptureUpdated(PlotMapCaptureUpdatedEventArgs eventArgs)
        {
            // With no subscribers the event field is null, so raising is skipped rather than
            // throwing.
            if (PlotMapCaptureUpdated != null)
            {
                PlotMapCaptureUpdated(this, eventArgs);
            }
        }
    }
}
