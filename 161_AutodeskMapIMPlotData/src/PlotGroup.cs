using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Plot.Data.Properties;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// One folder of the layout library backed by a PLT_PLOT_GROUP feature; the root folder is
    /// marked by isRootGroup and has no parent and fixed priority 0.
    /// </summary>
    internal class PlotGroup : PlotLibraryGroup, IPlotGroup
    {
        #region Constructors
        /// <summary>
        /// isRootGroup is fixed at construction; only GetRootGroup passes true, every child created
        /// here passes false.
        /// </summary>
        public PlotGroup([NotNull] IPlotConnection plotConnection, [NotNull] Feature topobaseFeature, [CanBeNull] IPlotGroup parent, bool isRootGroup)
            : base(plotConnection, topobaseFeature, parent)
        {
            this.isRootGroup = isRootGroup;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Moves a plot group within the plot group hierarchy before a given sibling 
        /// </summary>
        /// <param name="moveBefore">The current plot group will be moved before 
        /// <paramref name="moveBefore"/>. May be null in which case the current plot
        /// group is moved to the end.
        /// </param>
        /// <exception cref="InvalidOperationException">This IPlotGroup instance does not have parent set</exception>
        /// <exception cref="ArgumentException">moveBefore does not have parent set or is not child of the same parent
        /// as this plot group</exception>
        public void Move([CanBeNull] IPlotGroup moveBefore)
        {
            PlotGroup oldParent = Parent as PlotGroup;
            if (oldParent == null)
            {
                throw new InvalidOperationException("This IPlotGroup instance does not have a parent set - cannot move it within its parent group");
            }

            if (moveBefore == null)
            {
                // Compacting first renumbers the sibling groups and returns the highest priority,
                // so the moved group lands after every sibling without a gap or collision.
                long nextPriority = oldParent.GetNextPriority(oldParent.CompactPriorities(LibraryHandlingType.HandlePlotGroups, false));
                Priority = nextPriority;
            }
            else
            {
                if (moveBefore.Parent == null)
                {
                    throw new ArgumentException("Parameter does not have a parent set - cannot take it as a reference", "moveBefore");
                }

                // Siblings are checked by parent equality, so a group from another parent can't be
                // reordered into this one through a foreign priority.
                if (!moveBefore.Parent.Equals(oldParent))
                {
                    throw new ArgumentException("Parameter is not a sibling of this plot group", "moveBefore");
                }

                // The priority is taken from the siblings below moveBefore, so the group ends up
                // between moveBefore and its predecessor; the setter then writes and updates the
                // row.
                Priority = oldParent.GetGroupInsertionPriority(moveBefore);
            }
        }

        // In case a given plot group to be insert has a parent already, it will be MOVED, otherwise it will be INSERTED
        public IPlotGroup TransferInto([NotNull]IPlotGroup toInsert)
        {
            if (toInsert == null)
                throw new ArgumentNullException();

            // The cast throws InvalidCastException for any IPlotGroup that isn't a PlotGroup,
            // because isRootGroup and WriteAttribute are needed below.
            PlotGroup toInsertPlotGroup = (PlotGroup)toInsert;
            // Refuse to insert the root group
            if (toInsertPlotGroup.isRootGroup)
                throw new ArgumentException("Parameter must not be the root group", "toInsert");

            // Refuse to insert if the PlotGroupToInsert is already a child of this group
            if (toInsert.Parent != null && toInsert.Parent.Equals(this))
            {
                return toInsert;
            }

            // Group names are compared case-insensitively by GetChildGroup, so "Europe" blocks
            // "EUROPE" too.
            if (ChildGroupExists(toInsert.Name))
            {
                throw new LibraryItemAlreadyExistsException();
            }

            // Re-parenting and the new priority are written before the single UpdateFeature call,
            // so both reach the database together or not at all.
            toInsertPlotGroup.WriteAttribute("FID_PARENT_GROUP", Feature.FID);
            // The moved group goes after the highest existing sibling priority, so it is appended
            // at the end.
            toInsertPlotGroup.WriteAttribute("PRIORITY", GetNextPriority(GetHighestGroupPriority()));

            Feature feature = toInsertPlotGroup.Feature;

            // Finally update database
            if (!feature.FeatureClass.UpdateFeature(ref feature))
            {
                throw new UpdateFailedException();
            }

            // A fresh wrapper is returned so its Parent is this group; the passed-in object still
            // carries its old parent.
            return new PlotGroup(plotConnection, feature, this, false);
        }
        #endregion

        #region IPlotGroup Members
        /// <summary>
        /// Creates a new child group for the current IPlotGroup and sets the passed in name
        /// </summary>
        /// <param name="childGroupName">The name for the new group</param>
        /// <returns>The new child, if the absolute path to this IPlotGroup is 
        /// "Root:Europe:Germany", the absolute path to the new child group will 
        /// be "Root:Europe:Germany:&lt;childGroupName&gt;"</returns>
        public IPlotGroup CreateChildGroup(string childGroupName)
        {
            return CreateChildGroup(childGroupName, true);
        }
        #endregion

        #region Internal Methods
        // API-Method: Creates a child group which isn't a template group
        [NotNull]
        protected internal IPlotGroup CreateChildGroup(string childGroupName, bool isActive)
        {
            if (childGroupName == null)
            {
                throw new ArgumentNullException("childGroupName");
            }
            if (childGroupName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "childGroupName");
            }
            // Duplicate check uses the case-insensitive lookup and excludes the template group, so
            // a child may share the template group's name.
            if (ChildGroupExists(childGroupName))
            {
                throw new LibraryItemAlreadyExistsException();
            }

            FeatureClass plotGroupFeatureClass = Feature.FeatureClass;

            Feature plotGroupFeature = plotGroupFeatureClass.CreateFeature();
            plotGroupFeature.GetPlotAttribute("GROUP_NAME").Value = childGroupName;
            plotGroupFeature.GetPlotAttribute("FID_PARENT_GROUP").Value = Feature.FID;
            // New children are appended after the highest sibling priority.
            plotGroupFeature.GetPlotAttribute("PRIORITY").Value = GetNextPriority(GetHighestGroupPriority());
            plotGroupFeature.GetPlotAttribute("BATCH_ACTIVE").Value = isActive;
            
            if (!plotGroupFeatureClass.InsertFeature(ref plotGroupFeature, false, true))
            {
                throw new UpdateFailedException();
            }

            return new PlotGroup(plotConnection, plotGroupFeature, this, false);
        }

        [NotNull]
        protected internal IPlotGroup CloneChildGroup(IPlotGroup fromChildGroup, string newName)
        {
            if (fromChildGroup == null || fromChildGroup.Feature == null)
            {
                throw new ArgumentNullException("fromChildGroup");
            }

            FeatureClass plotGroupFeatureClass = Feature.FeatureClass;

            Feature plotGroupFeature = plotGroupFeatureClass.CreateFeature(fromChildGroup.Feature);
            plotGroupFeature.GetPlotAttribute("FID_PARENT_GROUP").Value = Feature.FID;
            // An empty or null newName keeps the copied name, which is what happens when the
            // source comes from a different parent.
            if (string.IsNullOrEmpty(newName) == false)
                plotGroupFeature.Attributes["GROUP_NAME"].Value = newName;

            if (!plotGroupFeatureClass.InsertFeature(ref plotGroupFeature, false, true))
            {
                throw new UpdateFailedException();
            }

            return new PlotGroup(plotConnection, plotGroupFeature, this, false);
        }

        /// <summary>
        /// Copies a whole subtree: the group, its child groups recursively, its template group with
        /// templates and subgroups, and its layouts.
        /// </summary>
        public IPlotGroup InsertAsCopy([NotNull]IPlotGroup toInsert, bool duplicateAllPlots)
        {
            if (toInsert == null)
                throw new ArgumentNullException();

            // Refuse to insert the root group
            if (((PlotGroup)toInsert).isRootGroup)
                throw new ArgumentException("Parameter must not be the root group", "toInsert");

            // Empty means "keep the source name" in CloneChildGroup.
            string newName = string.Empty;

            // If a group with the same name is already a child of this group, the copy gets a new name
            if (ChildGroupExists(toInsert.Name))
            {
                newName = GetDuplicatedPlotGroupName(toInsert, this as PlotGroup);
            }

            // The clone is created before walking the children, so recursive copies attach under
            // the new group rather than the source.
            IPlotGroup newChildGroup = CloneChildGroup(toInsert, newName);

            foreach (var item in toInsert.Children)
            {
                if (item is IPlotGroup)
                {
                    newChildGroup.InsertAsCopy(item as IPlotGroup, duplicateAllPlots);
                }
                else if (item is IPlotTemplateGroup)
                {
                    IPlotTemplateGroup clone = newChildGroup.CloneTemplateGroup(item as IPlotTemplateGroup);

                    foreach (IPlotLibraryItem subItem in item.Children)
                    {
                        if (subItem is IPlotTemplate)
                        {
                            clone.Insert(subItem as IPlotTemplate);
                        }
                        else if (subItem is IPlotTemplateSubGroup)
                        {
                            clone.Insert(subItem as IPlotTemplateSubGroup);
                        }
                    }
                }
                else if (item is IPlot)
                {
                    // duplicateAllPlots decides whether each layout is duplicated or the same
                    // layout is also attached to the copied group.
                    newChildGroup.Insert(item as IPlot, duplicateAllPlots);
                }
            }

            return newChildGroup;
        }
        #endregion

        #region IPlotLibraryGroup Members
        /// <summary>
        /// Inserts a IPlot into the group
        /// </summary>
        /// <param name="toInsert">The plot to insert</param>
        /// <param name="createCopy">If true, insert a copy of the value passed in by "toInsert"</param>
        /// <returns>The inserted IPlot object. Either the same as the parameter or its created copy</returns>
        public IPlot Insert([NotNull] IPlot toInsert, bool createCopy)
        {
            if (toInsert == null)
            {
                throw new ArgumentNullException();
            }

            // Check if toInsert is child of this one nevertheless
            List<IPlotBase> children = GetPlotChildren(MaxItemPriority);
            foreach (IPlotBase plotCandiate in children)
            {
                if (plotCandiate.Equals(toInsert))
                {
                    return (IPlot)toInsert;
                }
            }

            // Does a plot entity with the same name exist?
            if (ContainsPlotBase(toInsert.Name))
            {
                throw new LibraryItemAlreadyExistsException();
            }

            // Duplication, attaching and temporary list clean-up share one transaction; an
            // exception before Commit leaves it uncommitted when disposed.
            using (Transaction transaction = this.plotConnection.Connection.BeginTransaction())
            {
                Plot plotToInsert = (Plot)toInsert;

                // Create a duplicate if requested
                if (createCopy)
                {
                    plotToInsert = (Plot)plotToInsert.InternalDuplicate(toInsert.Name, null, false);
                }

                // A layout with no parent comes in active; otherwise its current Active flag is
                // carried over.
                bool childIsActive = toInsert.Parent == null || toInsert.Active;

                plotToInsert = (Plot)plotToInsert.AttachToGroup(this, childIsActive);

                // Clean-Up Temporary List if Insert
                if (!createCopy)
                {
                    IPlotTemporaryList tempList = ((PlotLibrary)Connection.Library).TemporaryList();
                    tempList.RemoveTemporaryPlotFID(plotToInsert.Feature.FID);
                }
                
                transaction.Commit();

                return plotToInsert;
            }
        }

        public bool TemplateGroupExists()
        {
            FeatureClass groupClass = Feature.FeatureClass;

            List<DataParameter> parameters = new List<DataParameter>();
            parameters.Add(new DataParameter("parentGroupId", DbDataType.Integer, Feature.FID, System.Data.ParameterDirection.Input));
            // The boolean is passed as 1, matching how IS_TEMPLATE_GROUP is stored in
            // CreateTemplateGroup.
            parameters.Add(new DataParameter("isTemplateGroup", DbDataType.Boolean, 1, System.Data.ParameterDirection.Input));
            long count = groupClass.GetFeatureCount(String.Format("{0} = :parentGroupId AND {1} = :isTemplateGroup", "FID_PARENT_GROUP", "IS_TEMPLATE_GROUP"), parameters);

            return count > 0;
        }

        public IPlotTemplateGroup GetTemplateGroup()
        {
            FeatureClass groupClass = Feature.FeatureClass;

            List<DataParameter> parameters = new List<DataParameter>();
            parameters.Add(new DataParameter("parentGroupId", DbDataType.Integer, Feature.FID, System.Data.ParameterDirection.Input));
            parameters.Add(new DataParameter("isTemplateGroup", DbDataType.Boolean, 1, System.Data.ParameterDirection.Input));
            FeatureList groups = groupClass.GetFeatures(String.Format("{0} = :parentGroupId AND {1} = :isTemplateGroup", "FID_PARENT_GROUP", "IS_TEMPLATE_GROUP"), parameters);
            // Only the first match is returned; CreateTemplateGroup refuses a second, so at most
            // one is expected.
            foreach (Feature group in groups)
            {
                return (IPlotTemplateGroup)PlotLibraryGroup.Create(group, Connection);
            }

            return null;
        }

        public void DeleteTemplateGroup()
        {
            DeleteTemplateGroup(false);
        }

        public void DeleteTemplateGroup(bool force)
        {
            TemplateGroup templateGroup = (TemplateGroup)GetTemplateGroup();
            if (templateGroup == null)
            {
                throw new LibraryItemDoesNotExistException();
            }

            ICollection<IPlotLibraryItem> children = templateGroup.Children;

            // Case handling depends on the force flag:
            if (children.Count > 0 && force == false)
            {
                throw new LibraryItemNotRemovableException();
            }

            // Case: force == false The children are empty i.e. .Count == 0 
            // or force == true which should lead to a delete the group including all children.
            foreach (var child in children)
            {
                if (child is IPlotTemplate)
                {
                    IPlotTemplate t = child as IPlotTemplate;
                    t.Delete();
                }
                else if (child is IPlotTemplateSubGroup)
                {
                    IPlotTemplateSubGroup g = child as IPlotTemplateSubGroup;
                    g.Delete();
                }
            }

            Autodesk.Map.IM.Data.Attribute fidParentGroup = templateGroup.ReadAttribute("FID_PARENT_GROUP");

            // The parent link is checked after the children are deleted, so a mismatch throws with
            // the children already gone.
            if (null == fidParentGroup || fidParentGroup.ValueLong != Feature.FID)
            {
                throw new LibraryItemDoesNotExistException();
            }

            try
            {
                // Refresh re-reads the row; if it no longer exists, the resulting
                // LibraryItemDoesNotExistException is swallowed and the delete counts as done.
                templateGroup.Refresh();
                if (!templateGroup.Feature.FeatureClass.DeleteFeature(templateGroup.Feature.FID))
                {
                    throw new UpdateFailedException();
                }
            }
            catch (LibraryItemDoesNotExistException)
            {
                // the feature does not exist anymore - ignore error
            }
        }

        public IPlotTemplateGroup CreateTemplateGroup(string groupName)
        {
            return CreateTemplateGroup(groupName, true);
        }

        public IPlotTemplateGroup CloneTemplateGroup(IPlotTemplateGroup fromTemplateGroup)
        {
            if (fromTemplateGroup == null || fromTemplateGroup.Feature == null)
            {
                throw new ArgumentNullException("fromTemplateGroup");
            }

            FeatureClass plotTemplateGroupFeatureClass = Feature.FeatureClass;

            // The copy keeps the source's attributes, including IS_TEMPLATE_GROUP and priority 0;
            // only the parent changes. The template group's children are not copied here.
            Feature plotGroupFeature = plotTemplateGroupFeatureClass.CreateFeature(fromTemplateGroup.Feature);
            plotGroupFeature.GetPlotAttribute("FID_PARENT_GROUP").Value = Feature.FID;

            if (!plotTemplateGroupFeatureClass.InsertFeature(ref plotGroupFeature, false, true))
            {
                throw new UpdateFailedException();
            }

            return (IPlotTemplateGroup)PlotLibraryGroup.Create(plotGroupFeature, Connection);
        }

        /// <summary>
        /// Checks if a group with the given name is directly contained in this group
        /// </summary>
        /// <param name="childGroupName">The name of the group to check</param>
        /// <returns>True if a group with the given name exists, else false</returns>
        public bool ChildGroupExists(string childGroupName)
        {
            IPlotGroup group = GetChildGroup(childGroupName);
            return group != null;
        }

        /// <summary>
        /// Gets a group with the given name contained in this group, 
        /// the returned IPlotGroup may be used with methods like AddChildGroup
        /// </summary>
        /// <param name="childGroupName">The name of the group to retrieve</param>
        /// <returns>The group with the given name if it exists, else null</returns>
        public IPlotGroup GetChildGroup(string childGroupName)
        {
            if (childGroupName == null)
            {
                throw new ArgumentNullException("childGroupName");
            }
            if (childGroupName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "childGroupName");
            }

            FeatureClass groupClass = Feature.FeatureClass;

            List<DataParameter> parameters = new List<DataParameter>();
            parameters.Add(new DataParameter("parentGroupId", DbDataType.Integer, Feature.FID, System.Data.ParameterDirection.Input));
            parameters.Add(new DataParameter("childGroupName", DbDataType.String, childGroupName, System.Data.ParameterDirection.Input));
            parameters.Add(new DataParameter("isTemplateGroup", DbDataType.Boolean, 0, System.Data.ParameterDirection.Input));
            // Name comparison is case-insensitive through UPPER on both sides, and template groups
            // are excluded. If several rows match, the first one is returned.
            FeatureList groups = groupClass.GetFeatures(String.Format("{0} = :parentGroupId AND UPPER({1}) = UPPER(:childGroupName) AND {2} = :isTemplateGroup", "FID_PARENT_GROUP", "GROUP_NAME", "IS_TEMPLATE_GROUP"), parameters);
            if (groups.Count > 0)
            {
                Feature group = groups[0];
                return (IPlotGroup)PlotLibraryGroup.Create(group, Connection);
            }

            return null;
        }

        
        protected internal IPlotTemplateGroup CreateTemplateGroup(string groupName, bool isActive)
        {
            // Each group holds at most one template group.
            if (TemplateGroupExists())
            {
                throw new LibraryItemAlreadyExistsException();
            }

            if (String.IsNullOrEmpty(groupName))
            {
                groupName = Resources.DefaultTemplateGroupName;
            }

            FeatureClass plotTemplateGroupFeatureClass = Feature.FeatureClass;

            Feature plotGroupFeature = plotTemplateGroupFeatureClass.CreateFeature();
            plotGroupFeature.GetPlotAttribute("GROUP_NAME").Value = groupName;
            plotGroupFeature.GetPlotAttribute("FID_PARENT_GROUP").Value = Feature.FID;
            plotGroupFeature.GetPlotAttribute("IS_TEMPLATE_GROUP").Value = 1;
            plotGroupFeature.GetPlotAttribute("BATCH_ACTIVE").Value = isActive;
            // Priority 0 keeps the template group out of the range used by ordinary child groups.
            plotGroupFeature.GetPlotAttribute("PRIORITY").Value = 0;         // Template groups always have priority 0 

            if (!plotTemplateGroupFeatureClass.InsertFeature(ref plotGroupFeature, false, true))
            {
                throw new UpdateFailedException();
            }

            return (IPlotTemplateGroup)PlotLibraryGroup.Create(plotGroupFeature, Connection);
        }

        // Whereas GetPlotInsertionPriority gets the next (higher) plot priority within one group,
        // this method gets the next (higher) group priority within all plot groups having the same parent.
        protected internal long GetGroupInsertionPriority([NotNull] IPlotGroup moveBefore)
        {
            FeatureClass plotGroupFeatureClass = Connection.GetPlotFeatureClass("PLT_PLOT_GROUP");
            List<DataParameter> parameters = new List<DataParameter>();
            parameters.Add(new DataParameter("plotGroupFid", DbDataType.Integer, Feature.FID, System.Data.ParameterDirection.Input));
            parameters.Add(new DataParameter("maxPriority", DbDataType.Integer, moveBefore.Priority, System.Data.ParameterDirection.Input));
            parameters.Add(new DataParameter("isTemplateGroup", DbDataType.Boolean, 0, System.Data.ParameterDirection.Input));
            // Get all children with priority lower than the priority of the item to move before, 
            // sorted descending, so the preceding record comes first
            FeatureList itemsToDecrement = plotGroupFeatureClass.GetFeatures(
                String.Format("{0} = :plotGroupFid AND {1} = :isTemplateGroup AND {2} < :maxPriority", 
                    "FID_PARENT_GROUP", 
                    "IS_TEMPLATE_GROUP",
                    "PRIORITY"),
                parameters,
                String.Format("{0} DESC", 
                    "PRIORITY"));

            return GetDefaultInsertionPriority(moveBefore, LibraryHandlingType.HandlePlotGroups, itemsToDecrement);
        }

        /// <summary>
        /// Removes the specified IPlotLibraryItem from the selected group
        /// </summary>
        /// <exception cref="ArgumentNullException">toRemove = null</exception>
        /// <exception cref="ArgumentException">toRemove is none of: IPlot, IPlotLibraryGroup</exception>
        /// <exception cref="LibraryItemDoesNotExistException">toRemove does not exist or is not a child of the selected group as long as toRemove is an IPlotLibraryGroup</exception>
        /// <exception cref="LibraryItemNotRemovableException">toRemove is an IPlot which is reference is more than once or an IPlotLibraryGroup wtih children</exception>
        /// <exception cref="LibraryException">Any library integrity error</exception>
        public override void Remove(IPlotLibraryItem toRemove)
        {
            Remove(toRemove, false);
        }

        public override void Remove(IPlotLibraryItem toRemove, bool force)
        {
            if (toRemove == null)
            {
                throw new ArgumentNullException();
            }

            if (toRemove is PlotBase)
            {
                PlotBase basePlot = (PlotBase)toRemove;
                // A reference count of 1 means this group holds the only link, so detaching would
                // orphan the layout; it is deleted with force or refused without it.
                int referenceCount = basePlot.GetReferenceCount();

                // Error: BBS 31367
                if (referenceCount == 1)
                {
                    if (force)
                    {
                        basePlot.Delete();
                        return;
                    }
                    else
                    {
                        throw new LibraryItemNotRemovableException();
                    }
                }

                // With more than one reference only this group's link is removed and the layout
                // stays in the other groups.
                basePlot.DetachFromGroup();
            }
            else if (toRemove is IPlotLibraryGroup)
            {
                ICollection<IPlotLibraryItem> children = toRemove.Children;

                // Case handling depends on the force flag:
                if (children != null && children.Count > 0)
                {
                    if (!force)
                    {
                        throw new LibraryItemNotRemovableException();
                    }
                }

                Autodesk.Map.IM.Data.Attribute fidParentGroup = ((PlotLibraryGroup)toRemove).ReadAttribute("FID_PARENT_GROUP");

                // This check runs before the children are removed, so a group under another
                // parent keeps its children when the exception is thrown.
                if (null == fidParentGroup || fidParentGroup.ValueLong != Feature.FID)
                {
                    throw new LibraryItemDoesNotExistException();
                }

                // Case: force == false The children are empty i.e. .Count == 0 
                // or force == true which should lead to a delete the group including all children.

                foreach (var child in children)
                {
                    if (child is IPlotTemplateGroup)
                    {
                        ((IPlotGroup)toRemove).DeleteTemplateGroup(force);
                    }
                    else if ((child is IPlotGroup) || (child is IPlot))
                    {
                        ((IPlotLibraryGroup)(IPlotGroup)toRemove).Remove(child, force);
                    }
                }

                try
                {
                    toRemove.Refresh();
                    if (!toRemove.Feature.FeatureClass.DeleteFeature(toRemove.Feature.FID))
                    {
                        throw new UpdateFailedException();
                    }
                }
                catch (LibraryItemDoesNotExistException)
                {
                    // the feature does not exist anymore - ignore error
                }
            }
            else
            {
                throw new ArgumentException("Parameter has to be of type IPlotGroup or IPlot", "toRemove");
            }
        }

        ///<summary>Priority of this plot group</summary>
        public override long Priority
        {
            get
            {
                // The root always reports 0 and needs no parent.
                if (isRootGroup)
                    return 0;

                if (Parent == null)
                {
                    throw new InvalidOperationException();
                }

                // The value is read from the attribute once and cached; a missing attribute counts
                // as 0.
                if (!priority.HasValue)
                {
                    Autodesk.Map.IM.Data.Attribute attribute = this.ReadAttribute("PRIORITY");
                    if (attribute == null)
                    {
                        this.priority = 0;
                    }
                    else
                    {
                        this.priority = attribute.ValueLong;
                    }
                }

                return priority.Value;
            }

            set
            {
                if (this.isRootGroup)
                    throw new InvalidOperationException();

                // Valid range is 0 to 1048576 inclusive.
                if (value < 0 || value > MaxItemPriority)
                {
                    throw new ArgumentOutOfRangeException("value", "Parameter must not be less than 0 and not greater than DMConst.MaxItemPriority");
                }

                if (Parent == null)
                {
                    throw new InvalidOperationException();
                }

                // The attribute is written and stored before the cache is set, so a failing update
                // leaves the cache unchanged.
                this.WriteAttribute("PRIORITY", value);
                this.ConditionalUpdate();
                this.priority = value;
            }
        }

        /// <summary>
        /// Determines whether there are any child libraries within this library.
        /// </summary>
        /// <returns>True in case there is a child within this library, else false</returns>
        public override bool HasChildren
        {
            get
            {
                return (PlotChildrenCount > 0 || GroupChildrenCount > 0);
            }
        }

        /// <summary>Retrieves all IPlot or IPlotLibraryGroup child items contained in this plot group </summary>
        public override ICollection<IPlotLibraryItem> Children
        {
            get
            {
                List<IPlotLibraryItem> children = new List<IPlotLibraryItem>();

                // Groups come before layouts, so recursive copies and removals handle subgroups
                // first.
                foreach (IPlotLibraryGroup group in GetGroupChildren(true, true, MaxItemPriority))
                {
                    children.Add((IPlotLibraryItem)group);
                }

                foreach (IPlotBase plot in GetPlotChildren(MaxItemPriority))
                {
                    children.Add((IPlotLibraryItem)plot);
                }

                return children;
            }
        }
        #endregion

        #region PlotLibraryItem Members
        /// <summary>
        /// Retrieves the parent of the item within the group hierarchy.
        /// <value>Null for the root group</value>
        /// <value>null in case the item was retrieved from a query so the parent has to be set on the item.</value>
        /// </summary>
        public override IPlotLibraryItem Parent
        {
            get
            {
                if (isRootGroup)
                {
                    return null;
                }
                else
                {
                    return base.Parent;
                }
            }
        }
        #endregion

        #region Internal
        internal static IPlotGroup GetRootGroup(IPlotLibrary plotLibrary)
        {
            IPlotConnection connection = plotLibrary.PlotConnection;
            FeatureClass plotGroupFeatureClass = connection.GetPlotFeatureClass("PLT_PLOT_GROUP");

            List<DataParameter> parameters = new List<DataParameter>();
            parameters.Add(new DataParameter("rootGroupName", DbDataType.String, RootGroupName, System.Data.ParameterDirection.Input));
            FeatureList rootGroupFeatures = plotGroupFeatureClass.GetFeatures(String.Format("{0} = :rootGroupName", "GROUP_NAME"), parameters);
            // Exactly one root row must exist; none and several are separate errors.
            if (rootGroupFeatures.Count == 0)
            {
                throw new LibraryItemRootMissingException();
            }
            else if (rootGroupFeatures.Count > 1)
            {
                throw new LibraryItemRootDuplicateException();
            }

            return new PlotGroup(connection, rootGroupFeatures[0], null, true);
        }

        // This method is used to retrieve a "Root" Group Feature used for migration in an OPEN project
        // in this case we do not have a library at hand but only a TBConnection
        internal static FeatureList GetRootGroupFeatures(TBConnection tbConnection)
        {
            if (tbConnection == null)
                return new FeatureList();

            FeatureClass plotGroupFeatureClass = tbConnection.GetPlotFeatureClass("PLT_PLOT_GROUP");

            List<DataParameter> parameters = new List<DataParameter>();
            parameters.Add(new DataParameter("rootGroupName", DbDataType.String, RootGroupName, System.Data.ParameterDirection.Input));
            FeatureList rootGroupFeatures = plotGroupFeatureClass.GetFeatures(String.Format("{0} = :rootGroupName", "GROUP_NAME"), parameters);
            return rootGroupFeatures;
        }

        internal static Feature CreateRootGroup(TBConnection tbConnection)
        {
            if (tbConnection == null)
                throw new ArgumentNullException("tbConnection");

            FeatureList rootGroupFeatures = PlotGroup.GetRootGroupFeatures(tbConnection);

            // Creates the root only when none exists, so repeated calls give back the same
            // feature.
            if (rootGroupFeatures == null || rootGroupFeatures.Count == 0)
            {
                FeatureClass featureClass = tbConnection.FeatureClasses["PLT_PLOT_GROUP"];
                if (featureClass == null)
                {
                    throw new PlotDataModelMissingException(MissingDataModelPart.FeatureClass, new string[] { "PLT_PLOT_GROUP" });
                }

                Feature rootGroup = featureClass.CreateFeature();

                rootGroup.GetPlotAttribute("BATCH_ACTIVE").Value = true;
                rootGroup.GetPlotAttribute("GROUP_NAME").Value = RootGroupName;
                rootGroup.GetPlotAttribute("PRIORITY").Value = 0;
                // A null parent is what marks the top of the hierarchy.
                rootGroup.GetPlotAttribute("FID_PARENT_GROUP").Value = (long?)null;
                rootGroup.GetPlotAttribute("IS_TEMPLATE_GROUP").Value = 0;
                rootGroup.GetPlotAttribute("COMMENTARY").Value = Resources.MsgDontDeleteRootGroup;
                rootGroup.GetPlotAttribute("DESCRIPTION").Value = Resources.MsgDontDeleteRootGroup;

                if (!featureClass.InsertFeature(ref rootGroup))
                {
                    throw new UpdateFailedException();
                }
                return rootGroup;
            }
            else if (rootGroupFeatures.Count == 1)
            {
                return rootGroupFeatures[0];
            }
            else
            {
                throw new LibraryItemRootDuplicateException();
            }
        }

        string GetDuplicatedPlotGroupName(IPlotGroup plotGroup, PlotGroup group)
        {
            string newName = plotGroup.Name;
            // Prefixes repeatedly until the name is free, e.g. "A" becomes the copy-of form of
            // "A", then of that, and so on, with case-insensitive checks.
            while (group.ChildGroupExists(newName))
            {
                newName = String.Format(Resources.TextCopyOf, newName);
            }
            return newName;
        }
        #endregion

        #region Fields
        private const long MaxItemPriority = 1048576L;
        private const string RootGroupName = "8CBD951E-A6CE-4CE7-86DB-C89D4005EB28";

        // The table and columns of a library folder, as the library code names them.
        internal const string PlotGroupClassName = "PLT_PLOT_GROUP";
        internal const string GroupNameAttribute = "GROUP_NAME";
        internal const string ParentGroupFidAttribute = "FID_PARENT_GROUP";
        internal const string PriorityAttribute = "PRIORITY";
        internal const string TemplateGroupAttribute = "IS_TEMPLATE_GROUP";
        internal const string BatchActiveAttribute = "BATCH_ACTIVE";

        long? priority;                 // Cached priority, updated via the priority property
        readonly bool isRootGroup;
        #endregion
    }
}
