using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Plot.Data.Properties;
using JetBrains.Annotations;
using ImDataAttribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// A Plot template is a special form of a plot. Plot templates are meant to allow
    /// for template-based plot creation by simplified plot updating of multiple plots
    /// and simplified group level styling.
    /// </summary>
    /// <remarks>
    /// Purpose of the Plot Templates is to allow for template-based Plot creation,
    /// simplified plot updating of multiple plots and simplified group level styling
    /// when the Plot inherits its presentation from it's parent group.
    /// It differs from a "normal" plot in the sense that it serves as a template
    /// that governs the styling of all plots that are based on this template.
    /// However a template itself will not be visible in the map, since it explicitly
    /// serves as proxy to determine the behavior that will be mixed into
    /// plot instances in two ways:
    /// <list type="number">
    /// <item><description>
    /// When instantiating a plot template (which will produce a new plot!), the new plot
    /// will serve as an ordinary copy of the template that remembers the template
    /// it was created from.
    /// </description></item>
    /// <item>
    /// When applying template changes to existing plots, the behavior of all plots in question
    /// is guaranteed to be immediately consistent with the template.
    /// </item>
    /// </list>
    /// </remarks>
    [DebuggerDisplay("Name = {Name}")]
    [SuppressMessage(
        "Maintainability",
        "CA1506: Avoid excessive class coupling",
        Justification = "Autodesk.Map.IM.Plot.Data: IPlotTemplate")]
    internal class PlotTemplate : PlotBase, IPlotTemplate
    {
        /// <summary>
        /// Constructs a PlotTemplate object from a plot feature that does not already exist as feature in topobase (e.g. for PlotFactory#CreateTemplate).
        /// </summary>
        /// <param name="plotConnection">The connection (never null)</param>
        /// <param name="topobaseFeature">The newly created feature that does not already exist and is to be used by this object (never null)</param>
        /// <param name="parent">The template group that is the (future) parent of this object (never null)</param>
        public PlotTemplate(
            [NotNull] IPlotConnection plotConnection,
            [NotNull] Feature topobaseFeature,
            [NotNull] IPlotTemplateGroup parent
            )
            : base(plotConnection, topobaseFeature, parent)
        {
        }

        /// <summary>
        /// Constructs a PlotTemplate object from a plot template feature whose properties are already set in topobase.
        /// </summary>
        /// <remarks>
        /// This constructor is used by the PlotBase#Create method.
        /// </remarks>
        /// <param name="plotConnection">The connection (never null)</param>
        /// <param name="plotTemplateFeature">The feature relating to this object (never null)</param>
        internal PlotTemplate(
            [NotNull] IPlotConnection plotConnection,
            [NotNull] Feature plotTemplateFeature
            )
            : base(plotConnection, plotTemplateFeature)
        {
        }

        /// <inheritdoc/>
        public override bool IsTemporaryInstance => false;

        /// <inheritdoc/>
        protected override void OnRefresh()
        {
            // The cached parent group is dropped after the base refresh so the next Parent read
            // queries the relation table again instead of returning a group that may have changed.
            base.OnRefresh();
            parentGroup = null;
        }

        /// <summary>
        /// Instantiates a plot using the given template.
        /// </summary>
        /// <remarks>Attention: When a plot is instantiated from a template,
        /// the generated plot will contain copies of all styles and position rules, but
        /// will not contain any post processing rules. The generated features
        /// will generally be owned by the cover owner, but it will not be
        /// possible to update the plot through look up functions
        /// using cover information.
        /// </remarks>
        /// <param name="plotName">Name of the plot to be created (never null or empty)</param>
        /// <param name="destination">The plot group the newly created plot shall be nested into (if null the plot group owning this template's parent group is used)</param>
        /// <returns>The newly created plot that is nested into the destination group</returns>
        /// <exception cref="ArgumentNullException"><paramref name="plotName"/> was null</exception>
        /// <exception cref="ArgumentException"><paramref name="plotName"/> was empty string</exception>
        /// <exception cref="InvalidOperationException"><paramref name="destination"/> was null and no plot group could be determined from this template's parent group.</exception>
        /// <exception cref="LibraryItemDoesNotExistException">The destination group does not exist in Topobase.</exception>
        /// <exception cref="LibraryItemAlreadyExistsException">The destination group already contains a plot with the given name.</exception>
        public IPlot Instantiate(
            [NotNull] string plotName,
            [CanBeNull] IPlotGroup destination
            )
        {
            // The argument checks run before any parent lookup or database work, so a bad name
            // fails without touching the library.
            if (plotName == null) { throw new ArgumentNullException("plotName"); }
            if (plotName.Length == 0) { throw new ArgumentException("Parameter must not be an empty string", "plotName"); }

            // With no destination given, the plot goes to the plot group that owns this template's
            // parent group, and either link missing is an error rather than a temporary plot.
            if (destination == null)
            {
                var templGroup = Parent as IPlotTemplateGroup;
                if (templGroup == null)
                {
                    throw new InvalidOperationException("This template does not have a parent group set - cannot instantiate if no target plot group is given");
                }
                destination = templGroup.Parent as IPlotGroup;
                if (destination == null)
                {
                    throw new InvalidOperationException("This template parent group does not belong to a plot group - cannot instantiate if no target plot group is given");
                }
            }
            // Existence and name clashes are checked here because InstantiateInternal files the
            // plot without checking either.
            if (!destination.Exists)
            {
                throw new LibraryItemDoesNotExistException();
            }

            if (destination.ContainsPlotBase(plotName))
            {
                throw new LibraryItemAlreadyExistsException(
                    string.Format(
                        "The group does already contain a plot with the name {0}",
                        plotName
                        )
                    );
            }
            // The destination is never null at this point, so this public path never produces a
            // temporary plot.
            return InstantiateInternal(plotName, destination);
        }

        /// <summary>
        /// Internal implementation of plot template instantiation.
        /// </summary>
        /// <param name="plotName">Name of the plot to be created (never null or empty)</param>
        /// <param name="destination">The plot group the newly created plot shall be nested into (if null the created plot will be temporary, that is it won't be nested into a plot group)</param>
        /// <returns>The newly created plot that is nested into the given group (if a destination is given. Temporary otherwise)</returns>
        [NotNull]
        protected internal Plot InstantiateInternal([NotNull] string plotName, IPlotGroup destination)
        {
            Transaction txn = null;
            try
            {
                txn = plotConnection.Connection.BeginTransaction();
                // The copy is made with no target group and with the third flag false, and it is
                // then changed below into a plain plot.
                var newPlotEntity = (PlotBase)InternalDuplicate(plotName, null, false);
                Feature newPlotFeature = newPlotEntity.Feature;

                // mark the new plot as not a template and remember this instance's FID as the new parent
                newPlotFeature.GetPlotAttribute("FID_PARENT_TEMPLATE").Value = Feature.FID;
                newPlotFeature.GetPlotAttribute("IS_TEMPLATE").Value = false;

                // now apply the changes to the database
                if (!newPlotFeature.FeatureClass.UpdateFeature(ref newPlotFeature, true, true))
                {
                    throw new UpdateFailedException();
                }

                // Create is called on the saved feature so that IS_TEMPLATE set to false gives a
                // Plot, and the cast depends on that.
                var rv = (Plot)Create(newPlotFeature, plotConnection);
                // A null destination is only reachable from inside the library, and it gives a
                // temporary plot that is recorded for cleanup instead of being filed.
                if (destination == null)
                {
                    // remember plots in temporary folder, so they can be
                    // cleaned up, when plotting plugin closes
                    IPlotTemporaryList temporaryList = ((PlotLibrary)Connection.Library).TemporaryList();
                    // The FID is recorded inside the transaction, but the settings write is not
                    // part of it, so a later rollback leaves the FID in the list.
                    temporaryList.PushTemporaryPltoFID(newPlotEntity.Feature.FID);
                    return rv;
                }

                // let the new plot coalesce with the destination
                return (Plot)rv.AttachToGroup((PlotLibraryGroup)destination, true);
            }
            catch
            {
                // The transaction is set to null after rollback so the finally block does not
                // commit it; the rollback runs even if the rethrow follows.
                if (txn != null)
                {
                    try { txn.Rollback(); } finally { txn = null; }
                }
                throw;
            }
            finally
            {
                // The commit only runs on success, because the catch block clears txn when
                // anything fails.
                if (txn != null) { txn.Commit(); }
            }
        }

        /// <inheritdoc/>
        public IPlotTemplate Duplicate(
            [NotNull] string newName,
            [CanBeNull] IPlotTemplateGroup targetGroup
            )
        {
            if (newName == null) { throw new ArgumentNullException("newName"); }
            if (newName.Length == 0) { throw new ArgumentException("Parameter must not be an empty string", "newName"); }

            // A null target falls back to this template's own group; a target that is given must
            // already exist.
            if (targetGroup == null)
            {
                targetGroup = Parent as IPlotTemplateGroup;
            }
            else if (!targetGroup.Exists)
            {
                throw new LibraryItemDoesNotExistException();
            }

            // This is reached only when no target was given and the template has no parent group.
            if (targetGroup == null)
            {
                // this template has no parent and no target group given in method call
                throw new LibraryItemDoesNotExistException();
            }

            // The third flag true keeps the copy a template, which the cast below relies on.
            IPlotBase ret = InternalDuplicate(newName, targetGroup, true);
            // cast should never fail here
            return (IPlotTemplate)ret;
        }

        /// <inheritdoc/>
        public IEnumerable<IPlot> GetPlotInstances()
        {
            var rv = new List<IPlot>();
            var plotFC = Connection.GetPlotFeatureClass("PLT_PLOT");
            var parameters = new List<DataParameter>();
            parameters.Add(new DataParameter("fidParentTemplate", DbDataType.Int64, Feature.FID,
                    ParameterDirection.Input));
            var features =
                plotFC.GetFeatures(
                    true,
                    string.Format(
                        "{0} = :{1}",
                        "FID_PARENT_TEMPLATE",
                        "fidParentTemplate"
                        ),
                    parameters
                    );
            foreach (var feature in features)
            {
                // Temporary plots made by InstantiateInternal share the parent template FID and
                // are left out here.
                var plot = new Plot(Connection, feature);
                if (!plot.IsTemporaryInstance)
                {
                    rv.Add(plot);
                }
            }
            return rv;
        }

        /// <inheritdoc/>
        [SuppressMessage("CodeQuality", "IDE0079", Justification = "Rule id does not exists anymore")]
        [SuppressMessage("CodeQuality", "IDE0056:Use index operator", Justification = "Use suggestion leads to build error")]
        public IPlotTemplateInstanceUpdater CreatePlotUpdater([NotNull] IEnumerable<long> toUpdate)
        {
            if (toUpdate == null) { throw new ArgumentNullException("toUpdate"); }
            // Duplicate FIDs are collapsed, so each plot is fetched and updated at most once.
            var requestFIDs = new HashSet<long>();
            foreach (var fid in toUpdate)
            {
                _ = requestFIDs.Add(fid);
            }
            if (requestFIDs.Count == 0)
            {
                // An empty request gives an updater with no plots instead of querying with an
                // empty FID set.
                return new PlotTemplateInstanceUpdater(this, new List<IPlot>());
            }
            var plots = new List<IPlot>();
            var plotFC = Connection.GetPlotFeatureClass("PLT_PLOT");
            var features = plotFC.GetFeatures(true, requestFIDs);
            foreach (var feature in features)
            {
                // One foreign or non-plot FID rejects the whole request before any update starts.
                // FIDs that match no feature are skipped without error.
                if (Create(feature, this.Connection) is not IPlot plot || !Equals(plot.PlotTemplate))
                {
                    throw new ArgumentException(string.Format(
                        "The PLT_PLOT feature with FID {0} is either not a plot does not have its parent template set to the PLT_PLOT feature with FID {1}",
                        feature.FID,
                        Feature.FID
                        ));
                }

                plots.Add(plot);
            }
            return new PlotTemplateInstanceUpdater(this, plots);
        }
        /// <inheritdoc/>
        public IPlotTemplateInstanceUpdater CreatePlotUpdater()
        {
            // Temporary instances are excluded here because GetPlotInstances filters them out.
            return CreatePlotUpdater(GetPlotInstances());
        }

        /// <inheritdoc/>
        public IPlotTemplateInstanceUpdater CreatePlotUpdater([NotNull] IEnumerable<IPlot> toUpdate)
        {
            if (toUpdate == null) { throw new ArgumentNullException("toUpdate"); }
            // Unlike the FID overload, these plots are not checked against this template.
            return new PlotTemplateInstanceUpdater(this, toUpdate);
        }

        /// <inheritdoc/>
        public bool HasPlotInstances
        {
            get
            {
                var plotFC = Connection.GetPlotFeatureClass("PLT_PLOT");
                var parameters = new List<DataParameter>();
                parameters.Add(new DataParameter("fidParentTemplate", DbDataType.Int64, Feature.FID,
                        ParameterDirection.Input));
                var cnt =
                    plotFC.GetFeatureCount(
                        string.Format(
                            "{0} = :{1}",
                            "FID_PARENT_TEMPLATE",
                            "fidParentTemplate"
                            ),
                        parameters
                        );
                // This count uses the same filter as GetPlotInstances but also counts temporary
                // plots, so it can be true while GetPlotInstances returns nothing.
                return cnt > 0;
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Maintainability", "CA1502: Avoid excessive complexity", Justification = "Autodesk.Map.IM.Plot.Data: IPlotBase")]
        public override IPlotLibraryItem Parent
        {
            get
            {
                // if already cached, return it
                if (parentGroup != null) { return parentGroup; }

                // check for stale references and db corruption
                VerifyValid();
                var plotTemplConn = Connection.Connection;

                // find the relation entry for this plot entry
                var ptgpFC = Connection.GetPlotFeatureClass("PLT_PLOT_GROUP_PLOT");
                var parameters = new List<DataParameter>();
                parameters.Add(new DataParameter(":templateId", DbDataType.Int64, Feature.FID,
                        ParameterDirection.Input));
                var ptgpFeats = ptgpFC.GetFeatures(
                        string.Format("{0} = :templateId", "FID_PLOT"),
                        parameters
                        );

                // generate an exception if there is no parent group (which is an illegal state)
                if (ptgpFeats.Count == 0)
                {
                    // A template must always have a group relation row; having none is treated as
                    // corrupt data and not as a missing parent.
                    throw new PlotDataCorruptedException(
                        plotTemplConn.DocumentName,
                        Feature.FeatureClass.ID,
                        Feature.FID,
                        Resources.MsgNoParentGroupForTemplate
                        );
                }
                // Only the first relation row is used if there are several.
                Feature ptgpFeat = ptgpFeats[0];

                // ... and the parent group of that relation entry
                var fidAttr = ptgpFeat.GetPlotAttribute("FID_PLOT_GROUP");
                if (fidAttr.IsDBNull)
                {
                    throw new PlotDataCorruptedException(
                        plotTemplConn.DocumentName,
                        Feature.FeatureClass.ID,
                        Feature.FID,
                        Resources.MsgNoParentGroupForTemplate
                        );
                }
                FeatureClass fc = Connection.GetPlotFeatureClass("PLT_PLOT_GROUP");
                long fid = fidAttr.ValueLong;
                Feature feat = fc.GetFeature(fid);
                if (feat == null)
                {
                    throw new PlotDataCorruptedException(
                        plotTemplConn.DocumentName,
                        Feature.FeatureClass.ID,
                        Feature.FID,
                        Resources.MsgNoParentGroupForTemplate
                        );
                }

                // create the matching template group instance and return it
                parentGroup = new TemplateGroup(plotConnection, feat, null);
                // The result stays cached until OnRefresh clears it.
                return parentGroup;
            }
        }


        /// <inheritdoc/>
        protected internal override void VerifyChildEntityOperationTemplate(OperationType operationType, FeatureClass childFeatureClass)
        {
        }

        /// <inheritdoc/>
        protected internal override void VerifyChildEntityOperationTemplate(OperationType operationType, FeatureClass childFeatureClass, string childAttribute)
        {
        }

        /// <inheritdoc/>
        protected internal override void VerifyPlotOperationTemplate(string plotAttribute)
        {
        }
    }
}
