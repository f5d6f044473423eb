namespace Autodesk.Map.IM.Plot.Data
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL.Queries;
    using Autodesk.Map.IM.Data.DAL.Queries.Support;
    using Autodesk.Map.IM.Data.Provider;
    using JetBrains.Annotations;

    /// <summary>
    /// Abstract library group
    /// </summary>
    internal abstract class PlotLibraryGroup : PlotEntity, IPlotLibraryGroup
    {
        /// <summary>
        /// Indicates what kind of library items to handle
        /// </summary>
        internal enum LibraryHandlingType
        {
            /// <summary>
            /// The plot library items
            /// </summary>
            HandlePlots = 0x01,

            /// <summary>
            /// The template library items
            /// </summary>
            HandleTemplates = 0x02,

            /// <summary>
            /// The plot group library items
            /// </summary>
            HandlePlotGroups = 0x04,

            /// <summary>
            /// The template group library items
            /// </summary>
            HandleTemplateSubGroups = 0x08,

            // The names the plot code also uses for the first two.
            Plots = HandlePlots,
            Templates = HandleTemplates
        }

        /// <summary>
        /// Parent
        /// </summary>
        private IPlotLibraryItem parent;

        /// <summary>
        /// Indicates whether groups children are checked for being active automatically or not
        /// </summary>
        private bool? active;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlotLibraryGroup"/> class.
        /// </summary>
        /// <param name="plotConnection">
        /// The plot Connection
        /// </param>
        /// <param name="topobaseFeature">
        /// The topobase feature
        /// </param>
        /// <param name="parent">
        /// The parent.
        /// </param>
        internal PlotLibraryGroup([NotNull] IPlotConnection plotConnection, [NotNull] Feature topobaseFeature, [CanBeNull] IPlotLibraryItem parent)
            : base(plotConnection, topobaseFeature)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        /// <exception cref="ArgumentOutOfRangeException">Value must be between 0 and 0x100000</exception>
        public abstract long Priority { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has children.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has children; otherwise, <c>false</c>.
        /// </value>
        public abstract bool HasChildren { get; }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <value>The children.</value>
        public abstract ICollection<IPlotLibraryItem> Children { get; }

        /// <summary>
        /// Removes the specified item to remove.
        /// </summary>
        /// <param name="toRemove">To remove.</param>
        /// <exception cref="ArgumentNullException">value</exception>
        /// <exception cref="ArgumentException">Parameter must not be an empty string;value</exception>
        public abstract void Remove(IPlotLibraryItem toRemove);

        /// <summary>
        /// Removes the specified item to remove.
        /// </summary>
        /// <param name="toRemove">To remove.</param>
        /// <param name="force">force removal</param>
        public abstract void Remove(IPlotLibraryItem toRemove, bool force);

        /// <summary>
        /// Gets the highest plot base priority.
        /// </summary>
        /// <returns>Priority</returns>
        protected internal long GetHighestPlotBasePriority()
        {
            // Reads the largest sheet priority stored for this folder. Returns long.MinValue when
            // the folder has no sheets or the maximum comes back null, so callers can test "<= 0"
            // to spot an empty folder.
            var connection = this.Connection.Connection;
            var plotGroupPlot = new QTable(PlotGroupPlot.PlotGroupPlotClassName);
            var priorityField = new QField(plotGroupPlot, PlotGroupPlot.PriorityAttribute);
            var plotGroupField = new QField(plotGroupPlot, PlotGroupPlot.PlotGroupFidAttribute);

            // MAX over an empty match still yields a single row with a null value, so the null
            // check below handles the empty folder, not the loop falling through.
            var queryString = new Query()
                .Select(priorityField.Max)
                .From(plotGroupPlot)
                .Where(plotGroupField == this.Feature.FID);

            foreach (Record record in queryString.Execute(connection))
            {
                long? result = record.GetInt64(0);
                return result.HasValue ? result.Value : long.MinValue;
            }

            // Reached only if the query yields no row at all; the result matches the null case so
            // callers need just one test.
            return long.MinValue;
        }

        /// <summary>
        /// Gets the highest group priority.
        /// </summary>
        /// <returns>Priority</returns>
        protected internal long GetHighestGroupPriority()
        {
            // Same as GetHighestPlotBasePriority but over subfolders whose parent is this folder.
            // Returns long.MinValue when there are none.
            var connection = this.Connection.Connection;
            var plotGroup = new QTable(PlotGroup.PlotGroupClassName);
            var priorityField = new QField(plotGroup, PlotGroup.PriorityAttribute);
            var parentGroupField = new QField(plotGroup, PlotGroup.ParentGroupFidAttribute);

            var queryString = new Query()
                .Select(priorityField.Max)
                .From(plotGroup)
                .Where(parentGroupField == this.Feature.FID);

            foreach (Record record in queryString.Execute(connection))
            {
                long? result = record.GetInt64(0);
                return result.HasValue ? result.Value : long.MinValue;
            }

            return long.MinValue;
        }

        /// <summary>
        /// Gets the next priority.
        /// </summary>
        /// <param name="lastPriority">The last priority.</param>
        /// <returns>Next priority</returns>
        protected internal long GetNextPriority(long lastPriority)
        {
            // new call for plot groups
            if (lastPriority <= 0)
            {
                // Any non-positive input, including long.MinValue from an empty folder, starts the
                // sequence at one increment.
                return LibraryContainer.PriorityIncrement;
            }

            // ready for increment?
            if (lastPriority <= LibraryContainer.MaxPriority
                && (lastPriority += LibraryContainer.PriorityIncrement) <= LibraryContainer.MaxPriority)
            {
                // The addition runs only when the first test passes, so lastPriority is never
                // pushed past MaxPriority before being compared. The first test also keeps the sum
                // from overflowing a long.
                return lastPriority;
            }

            // Once the range is full every further item gets MaxPriority, so several items can
            // share it until CompactPriorities spreads them out again.
            return LibraryContainer.MaxPriority;
        }

        /// <summary>
        /// Compacts the priorities.
        /// </summary>
        /// <param name="compactType">Type of the compact.</param>
        /// <param name="force">force compacting</param>
        /// <returns>Nr of compacted items</returns>
        protected internal long CompactPriorities(LibraryHandlingType compactType, bool force)
        {
            // Without force this holds the current maximum. With force it stays 0, so the ratio
            // test below is skipped by the short-circuit and never sees this value.
            long highestPriority = 0;

            if (!force)
            {
                switch (compactType)
                {
                    case LibraryHandlingType.HandlePlots:
                    case LibraryHandlingType.HandleTemplates:
                        highestPriority = this.GetHighestPlotBasePriority();
                        break;
                    case LibraryHandlingType.HandlePlotGroups:
                    case LibraryHandlingType.HandleTemplateSubGroups:
                        highestPriority = this.GetHighestGroupPriority();
                        break;
                    default:
                        // An unknown type gives long.MinValue, which the next test turns into
                        // "nothing to compact".
                        highestPriority = long.MinValue;
                        break;
                }

                // Zero or long.MinValue means the folder has no items of this kind, so there is
                // nothing to renumber and 0 is returned.
                if (highestPriority <= 0)
                {
                    // a new group
                    return 0;
                }
            }

            // Renumbers only once the used share of the range passes the threshold. The double
            // division keeps the fraction; in long arithmetic it would be 0 until the range is
            // full.
            if (force || ((double)highestPriority / LibraryContainer.MaxPriority) > LibraryContainer.MaxPriorityUsedBeforeCompacting)
            {
                long newPriority = 0;
                long priorityIncrement = LibraryContainer.PriorityIncrement;

                var children = new List<IPlotLibraryItem>();

                // get ALL children of this group
                switch (compactType)
                {
                    case LibraryHandlingType.HandlePlots:
                    case LibraryHandlingType.HandleTemplates:
                        // Passing MaxPriority fetches every child, because the fetch only keeps
                        // priorities at or below this bound.
                        List<IPlotBase> plotChildren = this.GetPlotChildren(LibraryContainer.MaxPriority);
                        foreach (IPlotBase child in plotChildren)
                        {
                            children.Add(child);
                        }

                        break;
                    case LibraryHandlingType.HandlePlotGroups:
                        List<IPlotLibraryGroup> plotGroupChildren = this.GetGroupChildren(true, false, LibraryContainer.MaxPriority);
                        foreach (IPlotLibraryGroup child in plotGroupChildren)
                        {
                            children.Add(child);
                        }

                        break;
                    case LibraryHandlingType.HandleTemplateSubGroups:
                        // Template subfolders are read through the template-folder interface, so
                        // this case assumes the instance implements IPlotTemplateGroup and
                        // otherwise throws InvalidCastException.
                        List<IPlotLibraryGroup> templateGroupChildren = ((IPlotTemplateGroup)this).GetSubGroupsInTemplateGroup(LibraryContainer.MaxPriority);
                        foreach (IPlotLibraryGroup child in templateGroupChildren)
                        {
                            children.Add(child);
                        }

                        break;

                    default:
                        break;
                }

                // Children arrive sorted by priority, or by name when PlotTreeOrderByName is set,
                // and that list order becomes the new priority order.
                int numItems = children.Count;

                if (numItems == 0)
                {
                    // An empty folder is left untouched and reported as 0, like a new folder
                    // above.
                    return 0;
                }

                // When n children at the normal step would reach MaxPriority, the step drops to 1
                // so all of them still fit. For example, if n × PriorityIncrement ≥ MaxPriority
                // the children get 1, 2, …, n.
                if (numItems * priorityIncrement >= LibraryContainer.MaxPriority)
                {
                    // re-assign priorities starting with 1 and incrementing by 1
                    priorityIncrement = 1;
                }

                foreach (var child in children)
                {
                    // Priorities start at one step, not 0. With step 1 and three children they
                    // become 1, 2, 3, and the last one is returned as the new maximum.
                    newPriority += priorityIncrement;
                    // Each assignment goes through the child's Priority setter, which checks the
                    // documented range.
                    child.Priority = newPriority;
                }

                highestPriority = newPriority;
            }

            // Returns the new maximum after renumbering, or the unchanged maximum when no
            // renumbering was needed.
            return highestPriority;
        }

        /// <summary>
        /// Gets the plot insertion priority.
        /// </summary>
        /// <param name="moveBefore">The move before.</param>
        /// <returns>Priority</returns>
        protected internal long GetPlotInsertionPriority(IPlotBase moveBefore)
        {
            // Finds a priority just before moveBefore by looking at the sheet directly above it in
            // this folder.
            FeatureClass plotGroupPlot = this.Connection.GetPlotFeatureClass(PlotGroupPlot.PlotGroupPlotClassName);
            List<DataParameter> parameters = new List<DataParameter>();

            parameters.Add(
                new DataParameter(
                    "plotGroupFid", 
                    DbDataType.LongInt, 
                    this.Feature.FID, 
                    System.Data.ParameterDirection.Input));
            parameters.Add(
                new DataParameter(
                    "maxPriority", 
                    DbDataType.LongInt, 
                    moveBefore.Priority, 
                    System.Data.ParameterDirection.Input));

            // Sorted descending on priorities strictly below moveBefore, so features[0] is the
            // nearest neighbour above it if there is one.
            FeatureList features = plotGroupPlot.GetFeatures(
                string.Format(
                    "{0} = :plotGroupFid AND {1} < :maxPriority", 
                    PlotGroupPlot.PlotGroupFidAttribute, 
                    PlotGroupPlot.PriorityAttribute), 
                parameters, 
                string.Format("{0} DESC", PlotGroupPlot.PriorityAttribute)); // only get the item above 'moveBefore' if any

            // Plot folders handle plots and all other folders handle templates. Both use the same
            // sheet-to-folder table.
            return this.GetDefaultInsertionPriority(
                moveBefore, 
                (this is IPlotGroup) ? LibraryHandlingType.HandlePlots : LibraryHandlingType.HandleTemplates, 
                features);
        }

        /// <summary>
        /// Gets the default insertion priority.
        /// </summary>
        /// <param name="moveBefore">The move before.</param>
        /// <param name="handlingType">Type of the handling.</param>
        /// <param name="features">The feature list.</param>
        /// <returns>Priority</returns>
        protected internal long GetDefaultInsertionPriority(IPlotLibraryItem moveBefore, LibraryHandlingType handlingType, FeatureList features)
        {
            // Returns the midpoint between moveBefore and the item above it. If there is no gap,
            // it first renumbers and then reads the neighbours again.
            long referencePriority = moveBefore.Priority;
            long upperValue;
            bool needsRecalculating = false;

            string attributeName;
            if (handlingType == LibraryHandlingType.HandlePlots || handlingType == LibraryHandlingType.HandleTemplates)
            {
                attributeName = PlotGroupPlot.PriorityAttribute;
            }
            else if (handlingType == LibraryHandlingType.HandlePlotGroups ||
                     handlingType == LibraryHandlingType.HandleTemplateSubGroups)
            {
                attributeName = PlotGroup.PriorityAttribute;
            }
            else
            {
                attributeName = PlotGroupPlot.PriorityAttribute;
            }

            // The assignment inside the condition runs only when features is not empty. It flags a
            // gap of 1 or less, where no whole number fits between the two priorities. For
            // example, priorities 7 and 8 leave no room, but 6 and 10 give 8.
            if (features.Count == 0 || (needsRecalculating = (referencePriority - features[0].GetPlotAttribute(attributeName).ValueLong) <= 1))
            {
                long lowerValue = moveBefore.Priority;

                // moveBefore at priority 1 or lower has no free value above it, so renumbering is
                // also needed when it is first in the list.
                if (needsRecalculating || lowerValue <= 1)
                {
                    // Forced renumbering restores the spacing. moveBefore's priority changes as a
                    // result, so the bound is reset to MaxPriority and the neighbours are read
                    // again from storage.
                    this.CompactPriorities(handlingType, true);
                    lowerValue = LibraryContainer.MaxPriority;
                }

                List<IPlotLibraryItem> children = new List<IPlotLibraryItem>();
                switch (handlingType)
                {
                    case LibraryHandlingType.HandlePlots:
                    case LibraryHandlingType.HandleTemplates:
                        // Without renumbering, this only fetches children up to moveBefore's
                        // priority, which is enough to find it and the item just above it.
                        List<IPlotBase> plotChildren = this.GetPlotChildren(lowerValue);
                        foreach (IPlotBase child in plotChildren)
                        {
                            children.Add(child);
                        }

                        break;
                    case LibraryHandlingType.HandlePlotGroups:
                        List<IPlotLibraryGroup> plotGroupChildren = this.GetGroupChildren(true, false, lowerValue);
                        foreach (IPlotLibraryGroup child in plotGroupChildren)
                        {
                            children.Add(child);
                        }

                        break;
                    case LibraryHandlingType.HandleTemplateSubGroups:
                        List<IPlotLibraryGroup> templateGroupChildren = ((IPlotTemplateGroup)this).GetSubGroupsInTemplateGroup(LibraryContainer.MaxPriority);
                        foreach (IPlotLibraryGroup child in templateGroupChildren)
                        {
                            children.Add(child);
                        }

                        break;
                }

                // IndexOf depends on how the item type defines equality, because the children here
                // are new instances built from storage.
                int lowerValueIndex = children.IndexOf(moveBefore);
                if (-1 == lowerValueIndex)
                {
                    // If moveBefore is not among this folder's children, the item is added after
                    // the last sheet.
                    return this.GetNextPriority(this.GetHighestPlotBasePriority());
                }

                // Takes the priority again from the reloaded child, because renumbering may have
                // changed it.
                referencePriority = children[lowerValueIndex].Priority;

                if (lowerValueIndex == 0)
                {
                    // The first child is bounded above by 0, so the midpoint lies between 0 and
                    // its priority. For example, a first child at 10 gives 5.
                    upperValue = 0;
                }
                else
                {
                    upperValue = children[lowerValueIndex - 1].Priority;
                }
            }
            else
            {
                // Gap is wider than 1, so the neighbour above gives the upper bound directly.
                upperValue = features[0].GetPlotAttribute(PlotGroupPlot.PriorityAttribute).ValueLong;
            }

            // Written as upper + (reference - upper) / 2 rather than (a + b) / 2 so that large
            // values do not overflow. For example, 20 and 30 give 25, and integer division rounds
            // down.
            return upperValue + ((referencePriority - upperValue) / 2);
        }

        /// <summary>
        /// Determines whether the specified plot base is contained the group.
        /// </summary>
        /// <param name="contained">The plot base.</param>
        /// <returns>bool</returns>
        /// <exception cref="ArgumentNullException">Null argument: contained</exception>
        public bool ContainsPlotBase(IPlotBase contained)
        {
            if (contained == null)
            {
                throw new ArgumentNullException("contained");
            }

            // Counts the folder-to-sheet link rows that join this folder to the sheet's feature.
            // Any row counts as contained.
            FeatureClass plotGroupPlot = this.Connection.Connection.GetPlotFeatureClass(PlotGroupPlot.PlotGroupPlotClassName);
            List<DataParameter> parameters = new List<DataParameter>();

            parameters.Add(
                new DataParameter(
                    "parentGroupId", 
                    DbDataType.LongInt, 
                    this.Feature.FID, 
                    System.Data.ParameterDirection.Input));
            parameters.Add(
                new DataParameter(
                    "plotId", 
                    DbDataType.LongInt, 
                    contained.Feature.FID, 
                    System.Data.ParameterDirection.Input));

            long count = plotGroupPlot.GetFeatureCount(
                string.Format(
                    "{0} = :parentGroupId AND {1} = :plotId", 
                    PlotGroupPlot.PlotGroupFidAttribute, 
                    PlotGroupPlot.PlotFidAttribute), 
                parameters);

            return count > 0;
        }

        /// <summary>
        /// Determines whether a plot with the specified name is contained the group.
        /// </summary>
        /// <param name="name">The plot.</param>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified name]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">Null argument: name</exception>
        /// <exception cref="ArgumentException">Bad argument: name</exception>
        public bool ContainsPlotBase(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (name.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "name");
            }

            TBConnection connection = this.Connection.Connection;

            using (Command command = connection.CreateCommand())
            {
                // Table and column names come from class constants, and the group id and sheet
                // name go in as bound parameters. UPPER on both sides makes the name match ignore
                // case.
                command.CommandText = string.Format(
                    "SELECT count(*) FROM {0} a, {1} b WHERE a.{2} = b.{3} AND a.{4} = :parentGroupId AND UPPER(b.{5}) = UPPER(:plotName)", 
                    PlotGroupPlot.PlotGroupPlotClassName, 
                    Plot.PlotClassName, 
                    PlotGroupPlot.PlotFidAttribute, 
                    AttributeName.FID, 
                    PlotGroupPlot.PlotGroupFidAttribute, 
                    Plot.PlotNameAttribute);

                command.Parameters.Add(
                    new DataParameter(
                        "parentGroupId", 
                        DbDataType.LongInt, 
                        this.Feature.FID, 
                        System.Data.ParameterDirection.Input));
                command.Parameters.Add(
                    new DataParameter(
                        "plotName", 
                        DbDataType.VarChar, 
                        name, 
                        System.Data.ParameterDirection.Input));

                // ExecuteScalar may return a boxed type that depends on the provider, so
                // Convert.ToInt64 is used instead of a cast.
                long count = System.Convert.ToInt64(command.ExecuteScalar());

                return count > 0;
            }
        }

        /// <summary>
        /// Gets the drawing with the specified name.
        /// </summary>
        /// <param name="plotBaseName">Name of the drawing.</param>
        /// <returns>IPlotBase</returns>
        /// <exception cref="ArgumentNullException">Null argument: plotBaseName</exception>
        /// <exception cref="ArgumentException">Empty string argument: plotBaseName</exception>
        public IPlotBase GetPlotBase(string plotBaseName)
        {
            if (plotBaseName == null)
            {
                throw new ArgumentNullException("plotBaseName");
            }

            if (plotBaseName.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "plotBaseName");
            }

            TBConnection connection = this.Connection.Connection;

            using (Command command = connection.CreateCommand())
            {
                // Same join as the name check, but it returns the sheet's FID. If several sheets
                // share a name regardless of case, only the first row read is used.
                command.CommandText = string.Format(
                    "SELECT b.{3} FROM {0} a, {1} b WHERE a.{2} = b.{3} AND a.{4} = :parentGroupId AND UPPER(b.{5}) = UPPER(:plotName)", 
                    PlotGroupPlot.PlotGroupPlotClassName, 
                    Plot.PlotClassName, 
                    PlotGroupPlot.PlotFidAttribute, 
                    AttributeName.FID, 
                    PlotGroupPlot.PlotGroupFidAttribute, 
                    Plot.PlotNameAttribute);

                command.Parameters.Add(
                    new DataParameter(
                        "parentGroupId", 
                        DbDataType.LongInt, 
                        this.Feature.FID, 
                        System.Data.ParameterDirection.Input));
                command.Parameters.Add(
                    new DataParameter(
                        "plotName", 
                        DbDataType.VarChar, 
                        plotBaseName, 
                        System.Data.ParameterDirection.Input));

                using (DataReader reader = command.ExecuteReader())
                {
                    long fid = long.MinValue;

                    bool hasRow = reader.Read();
                    if (hasRow)
                    {
                        fid = reader.GetInt64(0);
                    }

                    // The reader is closed before the next feature lookup, so the same connection
                    // is not used for a second query while a reader is still open.
                    reader.Close();

                    // Found a Base (may be a plot, book, or revision)
                    if (hasRow)
                    {
                        FeatureClass plotBaseFeatureClass = this.Connection.GetPlotFeatureClass(Plot.PlotClassName);
                        // The sheet row may have been removed after the join was read, so a null
                        // feature falls through and null is returned.
                        Feature plotBaseFeature = plotBaseFeatureClass.GetFeature(fid);
                        if (plotBaseFeature != null)
                        {
                            // assure that child of this group is a plot, book or revision
                            return PlotBase.Create(plotBaseFeature, this.Connection, this);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent group</value>
        /// <exception cref="PlotDataCorruptedException">No Parent Plot Exception</exception>
        public virtual IPlotLibraryItem Parent
        {
            get
            {
                // Uses the parent passed in or cached earlier. OnRefresh clears the cache so the
                // parent is read again.
                if (this.parent != null)
                {
                    return this.parent;
                }

                this.VerifyValid();

                Autodesk.Map.IM.Data.Attribute fidParentGroup = this.ReadAttribute(PlotGroup.ParentGroupFidAttribute);
                if (null == fidParentGroup)
                {
                    // Every non-root folder must have a parent reference, so a missing attribute
                    // or a missing parent row is reported as corrupt data.
                    throw new PlotDataCorruptedException(this.Connection.Connection.DocumentName, this.Feature.FeatureClass.ID, this.Feature.FID, Properties.Resources.MsgNoParentPlotGroup);
                }

                long fidParent = fidParentGroup.ValueLong;

                // Assumes the parent is stored in the same feature class as this folder.
                Feature parentGroup = this.GetParentFeature(this.Feature.FeatureClass, AttributeName.FID, fidParent);
                if (parentGroup == null)
                {
                    throw new PlotDataCorruptedException(this.Connection.Connection.DocumentName, this.Feature.FeatureClass.ID, this.Feature.FID, Properties.Resources.MsgNoParentPlotGroup);
                }

                // Check whether the parent is a root folder
                bool isRoot = parentGroup.GetPlotAttribute(PlotGroup.GroupNameAttribute).ValueString == LibraryContainer.RootNameIdentifier;

                // The parent is always built as a PlotGroup with no parent of its own, even when
                // the stored parent is a template folder, and the result is cached.
                this.parent = new PlotGroup(this.plotConnection, parentGroup, null, isRoot);

                return this.parent;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PlotLibraryGroup"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool Active
        {
            get
            {
                // A missing batch attribute counts as active, so folders without the attribute
                // take part in batch runs.
                Autodesk.Map.IM.Data.Attribute activeAttribute = this.ReadAttribute(PlotGroup.BatchActiveAttribute);
                if (null == activeAttribute)
                {
                    this.active = true;
                }
                else
                {
                    this.active = activeAttribute.ValueBool;
                }

                return this.active.Value;
            }

            set
            {
                this.WriteAttribute(PlotGroup.BatchActiveAttribute, value);
                // The value is written to storage before the cached field is set, so a failed
                // write leaves the old cached value.
                this.ConditionalUpdate();

                this.active = value;
            }
        }

        /// <summary>
        /// Gets the children
        /// </summary>
        /// <param name="maxPriority">Highest priority</param>
        /// <returns>See above</returns>
        protected internal List<IPlotBase> GetPlotChildren(long maxPriority)
        {
            // Out-of-range bounds, including negative ones, mean "no limit", so the full range is
            // fetched.
            if (maxPriority < 0 || maxPriority > LibraryContainer.MaxPriority)
            {
                maxPriority = LibraryContainer.MaxPriority;
            }

            // Result list
            List<IPlotBase> plots = new List<IPlotBase>();

            // Get my IPlotBase children
            FeatureClass plotGroupPlot = this.Connection.Connection.GetPlotFeatureClass(PlotGroupPlot.PlotGroupPlotClassName);
            FeatureClass plot = this.Connection.Connection.GetPlotFeatureClass(Plot.PlotClassName);

            List<DataParameter> parameters = new List<DataParameter>();

            parameters.Add(
                new DataParameter(
                    "groupId", 
                    DbDataType.LongInt, 
                    this.topobaseFeature.FID, 
                    System.Data.ParameterDirection.Input));
            parameters.Add(
                new DataParameter(
                    "maxPriority", 
                    DbDataType.LongInt, 
                    maxPriority, 
                    System.Data.ParameterDirection.Input));

            // This will be all mappings of my children
            FeatureList plotGroupPlotResult = plotGroupPlot.GetFeatures(
                string.Format(
                    "{0} = :groupId AND {1} <= :maxPriority", 
                    PlotGroupPlot.PlotGroupFidAttribute, 
                    PlotGroupPlot.PriorityAttribute), 
                parameters, 
                PlotGroupPlot.PriorityAttribute);

            // The mappings + IPlotBase = all children Plots / Templates
            foreach (Feature plotGroupPlotFeature in plotGroupPlotResult)
            {
                // A link row whose sheet no longer exists is skipped and is not treated as an
                // error.
                Feature plotFeature = plot.GetFeature(plotGroupPlotFeature.GetPlotAttribute(PlotGroupPlot.PlotFidAttribute).ValueLong);

                if (plotFeature != null)
                {
                    plots.Add(PlotBase.Create(plotFeature, this.Connection, this));
                }
            }

            // Name ordering replaces priority ordering here, and CompactPriorities renumbers
            // children in this list order.
            if (this.Connection.Settings.PlotTreeOrderByName)
            {
                plots.Sort();
            }

            return plots;
        }

        /// <summary>
        /// Gets the count of children
        /// </summary>
        /// <value>The count</value>
        protected internal long GroupChildrenCount
        {
            get
            {
                List<DataParameter> parameters = new List<DataParameter>();

                parameters.Add(
                    new DataParameter(
                        "fidParentGroup", 
                        DbDataType.LongInt, 
                        this.topobaseFeature.FID, 
                        System.Data.ParameterDirection.Input));

                // Counts child rows in this folder's own feature class, including both template
                // and plot subfolders.
                FeatureClass plotGroup = this.topobaseFeature.FeatureClass;
                long count = plotGroup.GetFeatureCount(
                    string.Format(
                        "{0} = :fidParentGroup", 
                        PlotGroup.ParentGroupFidAttribute), 
                    parameters);

                return count;
            }
        }

        /// <summary>
        /// Gets the count of children
        /// </summary>
        /// <value>The count</value>
        protected internal long PlotChildrenCount
        {
            get
            {
                List<DataParameter> parameters = new List<DataParameter>();

                parameters.Add(
                    new DataParameter(
                        "groupId", 
                        DbDataType.LongInt, 
                        this.topobaseFeature.FID, 
                        System.Data.ParameterDirection.Input));

                FeatureClass plotGroupPlot = this.Connection.Connection.GetPlotFeatureClass(PlotGroupPlot.PlotGroupPlotClassName);

                long count = plotGroupPlot.GetFeatureCount(
                    string.Format(
                        "{0} = :groupId", 
                        PlotGroupPlot.PlotGroupFidAttribute), 
                    parameters);

                return count;
            }
        }

        /// <summary>
        /// Gets all group children
        /// </summary>
        /// <param name="takePlotGroups">
        /// Indicates whether we want to take plot groups
        /// </param>
        /// <param name="takeTemplateGroups">
        /// Indicates whether we want to take template groups
        /// </param>
        /// <param name="maxPriority">Highest priority</param>
        /// <returns>See above</returns>
        protected internal List<IPlotLibraryGroup> GetGroupChildren(
            bool takePlotGroups, bool takeTemplateGroups, long maxPriority)
        {
            // If neither kind is requested, an empty list is returned without querying.
            if (!takePlotGroups && !takeTemplateGroups)
            {
                return new List<IPlotLibraryGroup>();
            }

            // Unlike GetPlotChildren, only values of 0 or below are replaced here. A value above
            // MaxPriority is passed through unchanged.
            if (maxPriority <= 0)
            {
                maxPriority = LibraryContainer.MaxPriority;
            }

            List<IPlotLibraryGroup> templateGroups = new List<IPlotLibraryGroup>();
            List<IPlotLibraryGroup> plotGroups = new List<IPlotLibraryGroup>();

            List<DataParameter> parameters = new List<DataParameter>();

            parameters.Add(
                new DataParameter(
                    "fidParentGroup", 
                    DbDataType.LongInt, 
                    this.topobaseFeature.FID, 
                    System.Data.ParameterDirection.Input));
            parameters.Add(
                new DataParameter(
                    "maxPriority", 
                    DbDataType.LongInt, 
                    maxPriority, 
                    System.Data.ParameterDirection.Input));

            FeatureClass plotGroup = this.topobaseFeature.FeatureClass;

            FeatureList childrenFeatures = plotGroup.GetFeatures(
                string.Format(
                    "{0} = :fidParentGroup AND {1} <= :maxPriority", 
                    PlotGroup.ParentGroupFidAttribute, 
                    PlotGroup.PriorityAttribute), 
                parameters, 
                PlotGroup.PriorityAttribute);

            foreach (Feature childFeature in childrenFeatures)
            {
                Autodesk.Map.IM.Data.Attribute templateGroupAttribute =
                    childFeature.Attributes[PlotGroup.TemplateGroupAttribute];
                // The attribute must exist in the data model, but its value may be null, and a
                // null value counts as a plot folder.
                if (null == templateGroupAttribute)
                {
                    throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, PlotGroup.PlotGroupClassName, PlotGroup.TemplateGroupAttribute);
                }

                // Only type 1 counts as a template folder. Every other value, including 2, is
                // treated as a plot folder. Both constructors cast this to IPlotGroup.
                if (!templateGroupAttribute.IsDBNull && templateGroupAttribute.ValueInt == 1)
                {
                    if (takeTemplateGroups)
                    {
                        var child = new TemplateGroup(this.Connection, childFeature, (IPlotGroup)this);
                        templateGroups.Add(child);
                    }
                }
                else if (takePlotGroups)
                {
                    var child = new PlotGroup(this.Connection, childFeature, (IPlotGroup)this, false);
                    plotGroups.Add(child);
                }
            }

            if (this.Connection.Settings.PlotTreeOrderByName)
            {
                templateGroups.Sort();
                plotGroups.Sort();
            }

            // Template folders always come before plot folders, and each kind is in priority or
            // name order.
            templateGroups.AddRange(plotGroups);

            return templateGroups;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                string name = this.ReadAttribute(PlotGroup.GroupNameAttribute).ValueString;
                return name;
            }
        }

        /// <summary>
        /// Gets the name including the full path
        /// </summary>
        /// <value>The name</value>
        public string FullPath
        {
            get
            {
                return ((PlotLibrary)this.plotConnection.Library).GetFullPath(this, Properties.Resources.TxtPlotLibrary);
            }
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns
        /// an integer that indicates whether the current instance precedes, follows, or
        /// occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="obj">
        /// An object to compare with this instance.
        /// </param>
        /// <returns>
        /// A 32-bit signed integer that indicates the relative order of the comparand.
        /// If less than zero, then this object precedes <paramref name="obj"/> in the
        /// sort order
        /// </returns>
        public int CompareTo(object obj)
        {
            IPlotLibraryGroup otherGroup = obj as IPlotLibraryGroup;

            if (otherGroup == null)
            {
                // Only library folders can be compared, so Sort on a mixed list throws.
                throw new InvalidOperationException();
            }

            // An ordinal comparison is case-sensitive, so "b" sorts after "Z".
            return string.Compare(this.Name, otherGroup.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Creates the specified plot group.
        /// </summary>
        /// <param name="groupFeature">The group feature.</param>
        /// <param name="plotConnection">The book dal.</param>
        /// <returns>PlotGroup</returns>
        [NotNull]
        internal static PlotLibraryGroup Create([NotNull] Feature groupFeature, [NotNull] IPlotConnection plotConnection)
        {
            Autodesk.Map.IM.Data.Attribute isTemplateGroupAttribute = groupFeature.GetPlotAttribute(PlotGroup.TemplateGroupAttribute);
            Autodesk.Map.IM.Data.Attribute groupNameAttribute = groupFeature.GetPlotAttribute(PlotGroup.GroupNameAttribute);

            // A null name is never the root. The comparison is exact and case-sensitive.
            bool isRoot = !groupNameAttribute.IsDBNull && groupNameAttribute.ValueString.Equals(LibraryContainer.RootNameIdentifier);

            // attribute is not mandatory
            if (isTemplateGroupAttribute.IsDBNull)
            {
                return new PlotGroup(plotConnection, groupFeature, null, isRoot);
            }

            switch (isTemplateGroupAttribute.ValueInt)
            {
                case 0:
                    return new PlotGroup(plotConnection, groupFeature, null, isRoot);
                case 1:
                    return new TemplateGroup(plotConnection, groupFeature, null);
                case 2:
                    return new TemplateSubGroup(plotConnection, groupFeature, null);
                default:
                    throw new SystemException("Unknown group type");
            }
        }

        /// <summary>
        /// Called after refreshment
        /// </summary>
        protected override void OnRefresh()
        {
            base.OnRefresh();
            // The cached parent is cleared so the next Parent read reloads it from storage.
            this.parent = null;
        }

        /// <summary>
        /// Get a <see cref="IPlotEntity"/>
        /// </summary>
        /// <param name="name">
        /// The name of the <see cref="IPlotEntity"/> that has to be found.
        /// </param>
        /// <returns>
        /// The <see cref="IPlotEntity"/> found or <c>null</c>.
        /// </returns>
        public IPlotEntity GetPlotEntity(string name)
        {
            return this.GetPlotBase(name);
        }
    }
}
