/*
 * Handles a template folder's contents through queries on the plot group feature class. Subfolders
 * are rows of that class whose parent FID is this folder's FID and whose group type is 2, and
 * templates come from the base class's plot children. Creating or moving a subfolder writes its
 * parent FID, and a new priority taken from GetNextPriority over the highest group priority.
 * Moving a template detaches and reattaches it inside one transaction. Name lookups compare
 * upper-cased names, so names that differ only in case clash.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Plot.Data.Model;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// The template folder of a plot group (a PLT_PLOT_GROUP row with IS_TEMPLATE_GROUP 1 and
    /// priority 0): it holds plot templates and template subfolders (IS_TEMPLATE_GROUP 2).
    /// </summary>
    internal class TemplateGroup : PlotLibraryGroup, IPlotTemplateGroup
    {
        /// <summary>
        /// Group type value stored in the template-group column for subfolders; every subfolder
        /// query and every new subfolder row uses it.
        /// </summary>
        private const int TemplateSubGroupType = 2;

        internal TemplateGroup([NotNull] IPlotConnection plotConnection, [NotNull] Feature templateGroupFeature, [CanBeNull] IPlotLibraryItem parentGroup)
            : base(plotConnection, templateGroupFeature, parentGroup)
        {
        }

        /// <summary>A template folder always has priority 0 beside the plot folders of its group.</summary>
        public override long Priority
        {
            // Fixed at 0 whatever is stored, and the setter throws, so a template folder cannot be
            // reordered through this property.
            get { return 0; }
            set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Runs a subfolder query on each call, counting any subfolder up to
        /// DMConst.MaxItemPriority, after first checking the base plot child count.
        /// </summary>
        public override bool HasChildren => this.PlotChildrenCount > 0 || this.GetSubGroupsInTemplateGroup(DMConst.MaxItemPriority).Count > 0;

        /// <summary>The template subfolders first, then the templates, each in priority order.</summary>
        public override ICollection<IPlotLibraryItem> Children
        {
            get
            {
                // A new list is built on each get, so adding to or removing from it does not
                // change what the folder holds.
                var children = new List<IPlotLibraryItem>();
                foreach (IPlotLibraryGroup group in this.GetSubGroupsInTemplateGroup(DMConst.MaxItemPriority))
                {
                    children.Add(group);
                }

                foreach (IPlotBase template in this.GetPlotChildren(DMConst.MaxItemPriority))
                {
                    children.Add(template);
                }

                return children;
            }
        }

        public List<IPlotLibraryGroup> GetSubGroupsInTemplateGroup(long maxPriority)
        {
            // A zero or negative limit falls back to LibraryContainer.MaxPriority.
            if (maxPriority <= 0)
            {
                maxPriority = LibraryContainer.MaxPriority;
            }

            var parameters = new List<DataParameter>();
            // The parameters are bound by name to the :fidParentGroup, :groupType and :maxPriority
            // placeholders in the filter below.
            parameters.Add(new DataParameter("fidParentGroup", DbDataType.LongInt, this.Feature.FID, ParameterDirection.Input));
            parameters.Add(new DataParameter("groupType", DbDataType.Integer, TemplateSubGroupType, ParameterDirection.Input));
            parameters.Add(new DataParameter("maxPriority", DbDataType.LongInt, maxPriority, ParameterDirection.Input));
            FeatureList features = this.Feature.FeatureClass.GetFeatures(
                string.Format("{0} = :fidParentGroup AND {1} = :groupType AND {2} <= :maxPriority",
                    PlotGroup.ParentGroupFidAttribute, PlotGroup.TemplateGroupAttribute, PlotGroup.PriorityAttribute),
                parameters, PlotGroup.PriorityAttribute);

            var subGroups = new List<IPlotLibraryGroup>();
            foreach (Feature feature in features)
            {
                subGroups.Add(new TemplateSubGroup(this.Connection, feature, this));
            }

            // The query returns rows ordered by the priority column; this setting re-sorts them
            // with the subfolders' own comparison instead.
            if (this.Connection.Settings.PlotTreeOrderByName)
            {
                subGroups.Sort();
            }

            return subGroups;
        }

        public bool TemplateSubGroupExists([NotNull] string subGroupName)
        {
            // The lookup is case-insensitive, so an existing "Roads" also makes "ROADS" count as
            // taken.
            return this.GetTemplateSubGroup(subGroupName) != null;
        }

        public IPlotTemplateSubGroup CreateTemplateSubGroup([NotNull] string subGroupName)
        {
            if (string.IsNullOrEmpty(subGroupName)) { throw new ArgumentException("Parameter must not be null or empty", nameof(subGroupName)); }
            // The name is checked before a row is created, so a duplicate never reaches the
            // database through this method.
            if (this.TemplateSubGroupExists(subGroupName)) { throw new LibraryItemAlreadyExistsException(); }

            FeatureClass groupClass = this.Feature.FeatureClass;
            Feature subGroupFeature = groupClass.CreateFeature();
            subGroupFeature.GetPlotAttribute(PlotGroup.GroupNameAttribute).Value = subGroupName;
            subGroupFeature.GetPlotAttribute(PlotGroup.ParentGroupFidAttribute).Value = this.Feature.FID;
            subGroupFeature.GetPlotAttribute(PlotGroup.TemplateGroupAttribute).Value = TemplateSubGroupType;
            subGroupFeature.GetPlotAttribute(PlotGroup.BatchActiveAttribute).Value = true;
            // The new subfolder goes after the folder's highest existing group priority.
            subGroupFeature.GetPlotAttribute(PlotGroup.PriorityAttribute).Value = this.GetNextPriority(this.GetHighestGroupPriority());
            // A false result from the insert is turned into UpdateFailedException, and no
            // subfolder object is returned.
            if (!groupClass.InsertFeature(ref subGroupFeature, false, true))
            {
                throw new UpdateFailedException();
            }

            // InsertFeature takes the feature by ref, so the wrapper is built from whatever
            // feature the insert leaves in the variable.
            return new TemplateSubGroup(this.Connection, subGroupFeature, this);
        }

        /// <summary>Files a template into this folder; a template filed elsewhere is moved here.</summary>
        public IPlotTemplate Insert(IPlotTemplate toInsert)
        {
            if (toInsert == null) { throw new ArgumentNullException(nameof(toInsert)); }
            // A template already filed here is returned as it is, with no write.
            if (this.Equals(toInsert.Parent)) { return toInsert; }
            if (this.ContainsPlotBase(toInsert.Name)) { throw new LibraryItemAlreadyExistsException(); }

            // Detach and attach share one transaction, and Commit is reached only when both
            // succeed.
            using (Transaction transaction = this.Connection.Connection.BeginTransaction())
            {
                // The cast requires the PlotBase implementation; any other IPlotTemplate throws
                // InvalidCastException here.
                var template = (PlotBase)toInsert;
                template.DetachFromGroup();
                // The template keeps its Active flag, and the object returned is the one
                // AttachToGroup produces, which callers should use in place of toInsert.
                PlotBase attached = template.AttachToGroup(this, toInsert.Active);
                transaction.Commit();
                return (IPlotTemplate)attached;
            }
        }

        /// <summary>Moves a template subfolder under this folder, after its last subfolder.</summary>
        public IPlotTemplateSubGroup Insert(IPlotTemplateSubGroup toInsert)
        {
            if (toInsert == null) { throw new ArgumentNullException(nameof(toInsert)); }
            if (this.Equals(toInsert.Parent)) { return toInsert; }
            if (this.TemplateSubGroupExists(toInsert.Name)) { throw new LibraryItemAlreadyExistsException(); }

            var subGroup = (TemplateSubGroup)toInsert;
            // Only the parent FID and the priority change; UpdateFeature below is what stores
            // them.
            subGroup.WriteAttribute(PlotGroup.ParentGroupFidAttribute, this.Feature.FID);
            subGroup.WriteAttribute(PlotGroup.PriorityAttribute, this.GetNextPriority(this.GetHighestGroupPriority()));
            Feature feature = subGroup.Feature;
            if (!feature.FeatureClass.UpdateFeature(ref feature))
            {
                throw new UpdateFailedException();
            }

            // A new wrapper with this folder as parent is returned, so its Parent reflects the
            // move.
            return new TemplateSubGroup(this.Connection, feature, this);
        }

        public override void Remove(IPlotLibraryItem toRemove)
        {
            // Without force, removing a template's last link or a non-empty subfolder throws
            // LibraryItemNotRemovableException.
            this.Remove(toRemove, false);
        }

        /// <summary>
        /// Removes a template (deleted when this folder holds its only link) or a template
        /// subfolder (which must be empty unless <paramref name="force"/> is set).
        /// </summary>
        public override void Remove(IPlotLibraryItem toRemove, bool force)
        {
            if (toRemove == null) { throw new ArgumentNullException(nameof(toRemove)); }

            if (toRemove is PlotBase template)
            {
                // A count of 1 means this is the template's only link, so removing it deletes the
                // template itself, which needs force; otherwise only this link is dropped.
                if (template.GetReferenceCount() == 1)
                {
                    if (!force) { throw new LibraryItemNotRemovableException(); }
                    template.Delete();
                    return;
                }

                template.DetachFromGroup();
            }
            else if (toRemove is IPlotTemplateSubGroup subGroup)
            {
                // A subfolder of another folder is refused rather than deleted.
                if (!this.Equals(subGroup.Parent)) { throw new LibraryItemDoesNotExistException(); }
                if (subGroup.HasChildren && !force) { throw new LibraryItemNotRemovableException(); }
                subGroup.Delete();
            }
            else
            {
                // Anything that is neither a PlotBase nor a template subfolder is rejected.
                throw new ArgumentException("Parameter has to be of type IPlotTemplate or IPlotTemplateSubGroup", nameof(toRemove));
            }
        }

        /// <summary>
        /// Gives the priority at which a subfolder is placed just before moveBefore. The siblings
        /// with a strictly lower priority are fetched highest first and passed to
        /// GetDefaultInsertionPriority; with siblings at 10, 20 and 30 and moveBefore at 30, the
        /// list handed on is 20 then 10.
        /// </summary>
        internal long GetTemplateSubGroupInsertionPriority([NotNull] IPlotTemplateSubGroup moveBefore)
        {
            var parameters = new List<DataParameter>();
            parameters.Add(new DataParameter("fidParentGroup", DbDataType.LongInt, this.Feature.FID, ParameterDirection.Input));
            parameters.Add(new DataParameter("groupType", DbDataType.Integer, TemplateSubGroupType, ParameterDirection.Input));
            parameters.Add(new DataParameter("maxPriority", DbDataType.LongInt, moveBefore.Priority, ParameterDirection.Input));
            FeatureList before = this.Feature.FeatureClass.GetFeatures(
                string.Format("{0} = :fidParentGroup AND {1} = :groupType AND {2} < :maxPriority",
                    PlotGroup.ParentGroupFidAttribute, PlotGroup.TemplateGroupAttribute, PlotGroup.PriorityAttribute),
                parameters, string.Format("{0} DESC", PlotGroup.PriorityAttribute));
            return this.GetDefaultInsertionPriority(moveBefore, LibraryHandlingType.HandleTemplateSubGroups, before);
        }

        private IPlotTemplateSubGroup GetTemplateSubGroup(string subGroupName)
        {
            // An empty name is not rejected here and is simply queried.
            if (subGroupName == null) { throw new ArgumentNullException(nameof(subGroupName)); }

            var parameters = new List<DataParameter>();
            parameters.Add(new DataParameter("fidParentGroup", DbDataType.LongInt, this.Feature.FID, ParameterDirection.Input));
            parameters.Add(new DataParameter("groupName", DbDataType.String, subGroupName, ParameterDirection.Input));
            parameters.Add(new DataParameter("groupType", DbDataType.Integer, TemplateSubGroupType, ParameterDirection.Input));
            FeatureList features = this.Feature.FeatureClass.GetFeatures(
                string.Format("{0} = :fidParentGroup AND UPPER({1}) = UPPER(:groupName) AND {2} = :groupType",
                    PlotGroup.ParentGroupFidAttribute, PlotGroup.GroupNameAttribute, PlotGroup.TemplateGroupAttribute),
                parameters);
            // When more than one row matches, the first one returned is used.
            return features.Count == 0 ? null : new TemplateSubGroup(this.Connection, features[0], this);
        }
    }
}
