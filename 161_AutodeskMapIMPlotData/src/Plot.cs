/*
 * Wraps one PLT_PLOT row that is a plot and adds the plot rules on top of PlotBase. The parent
 * group is found on first need through the PLT_PLOT_GROUP_PLOT link rows and then cached. The
 * template is read again on every access from FID_PARENT_TEMPLATE in the same table.
 * SaveAsTemplate and Duplicate both copy through InternalDuplicate; the first also turns the copy
 * into a template inside one transaction. The three Verify overrides refuse edits that the plot's
 * template blocks, using the lists that DMConst gives per table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Plot.Data.Properties;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// A plot of the library: a PLT_PLOT feature whose IS_TEMPLATE is false, filed into plot groups
    /// through PLT_PLOT_GROUP_PLOT rows. A plot made from a template keeps the template's FID in
    /// FID_PARENT_TEMPLATE, and the template then decides which of its parts may be edited.
    /// </summary>
    internal class Plot : PlotBase, IPlot
    {
        /// <summary>
        /// VerifyPlotOperationTemplate looks up the blocked plot columns under this name, and
        /// templates live in this same table.
        /// </summary>
        internal const string PlotClassName = "PLT_PLOT";
        internal const string PlotNameAttribute = "PLOT_NAME";

        internal Plot([NotNull] IPlotConnection plotConnection, [NotNull] Feature plotFeature, [NotNull] IPlotGroup parent)
            : base(plotConnection, plotFeature, parent)
        {
        }

        internal Plot([NotNull] IPlotConnection plotConnection, [NotNull] Feature plotFeature)
            : base(plotConnection, plotFeature)
        {
        }

        /// <summary>A plot filed in no group is one of the temporary plots a template instantiation leaves.</summary>
        public override bool IsTemporaryInstance => this.Parent == null;

        /// <inheritdoc/>
        public override IPlotLibraryItem Parent
        {
            get
            {
                // Once found, the group stays cached in parentGroup. A plot in no group caches
                // nothing, so every access repeats the query.
                if (this.parentGroup != null)
                {
                    return this.parentGroup;
                }

                // Validity is checked only on the uncached path; a cached group is returned
                // without this check.
                this.VerifyValid();
                var parameters = new List<DataParameter>();
                // The plot FID is bound as the Int64 parameter plotId, which the filter text
                // refers to as :plotId.
                parameters.Add(new DataParameter("plotId", DbDataType.Int64, this.Feature.FID, ParameterDirection.Input));
                FeatureList links = this.Connection.GetPlotFeatureClass(PlotGroupPlot.PlotGroupPlotClassName).GetFeatures(
                    string.Format("{0} = :plotId", PlotGroupPlot.PlotFidAttribute), parameters);
                // No link row means the plot is filed nowhere: IsTemporaryInstance then reports
                // true, and Duplicate called without a group gets null as its target.
                if (links.Count == 0)
                {
                    return null;
                }

                // Only the first link row is read.
                Attribute groupFid = links[0].GetPlotAttribute(PlotGroupPlot.PlotGroupFidAttribute);
                Feature groupFeature = groupFid.IsDBNull ? null : this.Connection.GetPlotFeatureClass(PlotGroup.PlotGroupClassName).GetFeature(groupFid.ValueLong);
                // A link row whose group FID is null, or points at no group row, is treated as
                // damaged data, not as a plot without a group.
                if (groupFeature == null)
                {
                    throw new PlotDataCorruptedException(this.Connection.Connection.DocumentName, this.Feature.FeatureClass.ID, this.Feature.FID, Resources.MsgNoParentGroupForTemplate);
                }

                this.parentGroup = PlotLibraryGroup.Create(groupFeature, this.Connection);
                return this.parentGroup;
            }
        }

        /// <summary>The template this plot was made from, or null.</summary>
        public IPlotTemplate PlotTemplate
        {
            get
            {
                // This getter keeps no cache, so each Verify call that asks for the template
                // repeats this lookup.
                Attribute parentTemplate = this.ReadAttribute(PlotConstants.FDA_PLOT_FID_PARENT_TEMPLATE);
                if (parentTemplate == null || parentTemplate.IsDBNull)
                {
                    return null;
                }

                // Templates share the plot table, so the parent is looked up in this feature's own
                // class. A FID that points at no row gives null, just as an empty one does.
                Feature templateFeature = this.Feature.FeatureClass.GetFeature(parentTemplate.ValueLong);
                return templateFeature == null ? null : new PlotTemplate(this.Connection, templateFeature);
            }
        }

        /// <inheritdoc/>
        public IPlotTemplate SaveAsTemplate([NotNull] string templateName, [NotNull] IPlotTemplateGroup parentTemplateGroup)
        {
            if (string.IsNullOrEmpty(templateName)) { throw new ArgumentException("Parameter must not be null or empty", nameof(templateName)); }
            if (parentTemplateGroup == null) { throw new ArgumentNullException(nameof(parentTemplateGroup)); }
            // The name clash is checked before the transaction opens, and only within the target
            // template group.
            if (parentTemplateGroup.ContainsPlotBase(templateName)) { throw new LibraryItemAlreadyExistsException(); }

            // Commit is reached only after every step succeeded; an exception leaves the using
            // block without it.
            using (Transaction transaction = this.Connection.Connection.BeginTransaction())
            {
                // The copy is made without a group and is filed into the template group only after
                // it has become a template.
                PlotBase copy = this.InternalDuplicate(templateName, null, false);
                Feature templateFeature = copy.Feature;
                // The new template is marked as a template and loses its own parent-template link
                // in one update.
                templateFeature.GetPlotAttribute("IS_TEMPLATE").Value = true;
                templateFeature.GetPlotAttribute(PlotConstants.FDA_PLOT_FID_PARENT_TEMPLATE).Value = null;
                if (!templateFeature.FeatureClass.UpdateFeature(ref templateFeature, true, true))
                {
                    throw new UpdateFailedException();
                }

                // The cast requires a PlotLibraryGroup; any other IPlotTemplateGroup
                // implementation throws InvalidCastException here.
                PlotBase template = Create(templateFeature, this.Connection).AttachToGroup((PlotLibraryGroup)parentTemplateGroup, true);
                transaction.Commit();
                return (IPlotTemplate)template;
            }
        }

        /// <inheritdoc/>
        public IPlot Duplicate([NotNull] string plotname, [CanBeNull] IPlotGroup plotGroup)
        {
            if (plotname == null) { throw new ArgumentNullException(nameof(plotname)); }
            if (plotname.Length == 0) { throw new ArgumentException("Parameter must not be an empty string", nameof(plotname)); }

            // With no group given, the copy goes to this plot's own group, which is null for a
            // plot filed nowhere.
            if (plotGroup == null)
            {
                plotGroup = this.Parent as IPlotGroup;
            }
            else if (!plotGroup.Exists)
            {
                throw new LibraryItemDoesNotExistException();
            }

            return (IPlot)this.InternalDuplicate(plotname, plotGroup, true);
        }

        /// <summary>Adding or removing parts of a plot made from a template is up to the template's blocked tables.</summary>
        protected internal override void VerifyChildEntityOperationTemplate(OperationType operationType, FeatureClass childFeatureClass)
        {
            // The blocked list is checked first, so the template query runs only for tables that
            // have blocked columns. A null table, or a table with no list, lets the operation
            // pass.
            ICollection<string> blocked = childFeatureClass == null ? null : DMConst.GetTemplateBlockedAttributes(childFeatureClass.Name);
            if (blocked != null && blocked.Count > 0 && this.PlotTemplate != null)
            {
                throw new ProhibitedByTemplateException(this, childFeatureClass, operationType);
            }
        }

        /// <summary>A column of a part that the template blocks may not change on a plot made from it.</summary>
        protected internal override void VerifyChildEntityOperationTemplate(OperationType operationType, FeatureClass childFeatureClass, string childAttribute)
        {
            // One listed column is enough: if the list for PLT_PLOT_MAP held ORIENTATION, changing
            // ORIENTATION on a plot made from a template throws, while other columns pass.
            if (this.PlotTemplate != null && childFeatureClass != null && IsBlocked(childFeatureClass.Name, childAttribute))
            {
                throw new ProhibitedByTemplateException(this, childFeatureClass, childAttribute);
            }
        }

        /// <summary>A plot column that the template blocks may not change on a plot made from it.</summary>
        protected internal override void VerifyPlotOperationTemplate(string plotAttribute)
        {
            if (this.PlotTemplate != null && IsBlocked(PlotClassName, plotAttribute))
            {
                throw new ProhibitedByTemplateException(this, plotAttribute);
            }
        }

        private static bool IsBlocked(string featureClassName, string attributeName)
        {
            // A table with no list counts as having no blocked columns.
            foreach (string blocked in DMConst.GetTemplateBlockedAttributes(featureClassName) ?? new string[0])
            {
                // The comparison is ordinal and ignores case, so a blocked PLOT_NAME also matches
                // plot_name.
                if (string.Equals(blocked, attributeName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
