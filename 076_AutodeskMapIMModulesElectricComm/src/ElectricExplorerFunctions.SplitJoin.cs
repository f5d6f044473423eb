using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using log4net;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Exception = System.Exception;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Set of electric explorer functions.
    /// </summary>
    public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions
    {
        /**************************************************************************************************************
         * 
         *  Duct splitting
         * 
      ***************************************************************************************************************/
        #region Duct splitting methods

        /// <summary>
        /// Splits the selected duct into smaller segments.
        /// </summary>
        /// <param name="ductFeature">The <see cref="Duct"/> feature to split.</param>
        /// <exception cref="ElectricException">When an electric specifieke error occured.</exception>
        internal void SplitDuct ([NotNull] Feature ductFeature)
        {
            if (ductFeature == null) {
                throw new ArgumentNullException("duct");
            }

            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameSplit, true)) {
                try {
                    Duct duct = new Duct(ductFeature);

                    IList<FeatureClass> structuralNodeFeatureClasses = StructuralNode.GetStructuralNodeFeatureClasses(document.Connection);
                    MapPromptFeatureResult result = this.electricHelper.SelectFeatureFromMap(structuralNodeFeatureClasses, null,
                                                                            Resources.SelectPointFeatureToSplitDuct);
                    // A null feature means nothing was picked, for example because the prompt was
                    // cancelled. The method then ends without changes and without a message.
                    if (result.Feature != null) {
                        using (document.Map.InitiateDrawBurst()) {
                            StructuralNode structuralNode = StructuralNode.Get(result.Feature);

                            // The pick is limited to structural node feature classes, but Get can
                            // still return null. That case is reported as an electric error
                            // instead of passing null to Split.
                            if (structuralNode == null) { // If the selected structural node feature doesn't have a corresponding StructuralNode object (e.g. a valve)
                                throw new InvalidOperationElectricException(string.Format(Resources.ExceptionTextFeature0IsNotAValidStructuralNode, result.Feature.FID));
                            }

                            IDuct remainingDuct, newDuct;
                            ISegment oldSegment, newSegment;

                            // The split runs in its own transaction so that a failure undoes every
                            // database change. The lists shown to the user are repaired
                            // separately, because a rollback does not undo them.
                            using (Transaction tran = document.Connection.BeginTransaction()) {
                                try {
                                    duct.Split(document.Connection, structuralNode, out remainingDuct, out newDuct, out oldSegment, out newSegment);
                                }
                                catch (System.Exception) {
                                    // Roll back first, so the repair below works against the
                                    // database as it stood before the split. That lets FIDs
                                    // created by the split be found missing and removed.
                                    tran.Rollback();

                                    IFeatureContainer container = this.electricHelper.ElectricExplorer.Containers["Duct"];
                                    FixTransactionRelatedError(container, new[] { duct.Feature });

                                    container = this.electricHelper.ElectricExplorer.Containers["Segment"];
                                    // Passing no originals only removes stale or duplicate segment
                                    // entries; nothing is re-added or reselected in this list.
                                    FixTransactionRelatedError(container, new Feature[] { });

                                    // Rethrow after the repair. An ElectricException reaches
                                    // ShowException below; any other exception leaves this method
                                    // once the command scope is disposed.
                                    throw;
                                }

                                tran.Commit();
                            }
                          
                        }
                    }
                }
                catch (ElectricException ex) {
                    ShowException(ex);
                }
            }
        }

        /// <summary>
        /// Processes a 'split' menu action on the duct feature container to split the selected duct into smaller segments on the map.
        /// </summary>
        /// <param name="sender"> The object on which the action originated.</param>
        /// <param name="args"> A <see cref="MenuItemEventArgs"/> that contains the event data.
        /// For a duct the subtype is <see cref="FeatureContainerMoreMenuItemEventArgs"/> and <see cref="TBGridViewContextMenuItemEventArgs"/>.</param>
        [FeatureContainerMoreMenuItem("Split", "FunctionNameSplit", "Conductor", TBGridViewContextMenuItemState.AlwaysEnabled,
            ToolTip = "FunctionToolTipSplitConductorInTheMap", GroupName = "15JoinSplit",
            IconName = "split", HideIfMapNotAvailable = true)]
        [FeatureContainerContextMenuItem("Split", "FunctionNameSplit", "Conductor", TBGridViewContextMenuItemState.AlwaysEnabled,
            ToolTip = "FunctionToolTipSplitTheSelectedConductor",
            GroupName = "15JoinSplit", IconName = "split", HideIfMapNotAvailable = true)]
        protected void Split_Conductor(object sender, Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs args)
        {
            // Every path, including the map command, depends on the start conditions, so this
            // check comes before args is examined.
            if (!this.electricHelper.CheckActionStartConditions(true)) {
                return;
            }

            if (args is TBGridViewContextMenuItemEventArgs) {
                TBGridViewContextMenuItemEventArgs gridViewArgs = args as TBGridViewContextMenuItemEventArgs;
                // Only the first selected feature is split. The context menu state SelectedMap is
                // what guarantees a selection exists.
                SplitConductor(gridViewArgs.SelectedFeatures[0]);
            }
            else if (args is FeatureContainerMoreMenuItemEventArgs) {
                // When the host application accepts the command, it carries out the split. The
                // MapCommands call is the fallback for when SendTBCommand returns false.
                if (document.ApplicationObject.SendTBCommand(true, "_ELSplit", "_CONDUCTOR")) {
                    return;
                }

                this.electricHelper.ElectricExplorer.MapCommands.ELSplit("CONDUCTOR");
            }
            else {
                throw new NotSupportedException(string.Format("{0} is not supported", args.GetType()));
            }
        }

        /// <summary>
        /// Splits the selected conductor in two pieces.
        /// </summary>
        /// <param name="conductorFeature"></param>
        /// <exception cref="ElectricException">When an electric specifieke error occured.</exception>
        internal void SplitConductor([NotNull] Feature conductorFeature)
        {
            if (conductorFeature == null)
            {
                throw new ArgumentNullException(nameof(conductorFeature));
            }

            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameSplit, true))
            {
                try
                {
                    // The as cast turns any non-conductor result into null, so a wrong feature
                    // type raises an ArgumentException. That exception is not one of the
                    // ElectricException types caught below.
                    IConductor conductor = Conductor.Get(conductorFeature) as IConductor;
                    if (conductor == null)
                    {
                        throw new System.ArgumentException("Feature is not a Conductor");
                    }

                    IList<FeatureClass> deviceFeatureClasses = Device.GetDeviceFeatureClasses(document.Connection);
                    MapPromptFeatureResult result = this.electricHelper.SelectFeatureFromMap(deviceFeatureClasses, null,
                        Resources.SelectDeviceToSplitConductor);
                    if (result.Feature != null)
                    {
                        using (document.Map.InitiateDrawBurst())
                        {
                            Device device = Device.Get(result.Feature);
                            if (device == null)
                            { // If the device feature doesn't have a corresponding Device object (e.g. a valve)
                                throw new InvalidOperationElectricException(string.Format(Resources.ExceptionTextFeature0IsNotAValidDevice, result.Feature.FID));
                            }

                            IConductor conductor1, conductor2;

                            using (Transaction tran = document.Connection.BeginTransaction())
                            {
                                try
                                {
                                    ((Conductor)conductor).Split(device, out conductor1, out conductor2);
                                }
                                catch (System.Exception)
                                {
                                    tran.Rollback();

                                    IFeatureContainer container = this.electricHelper.ElectricExplorer.Containers["Conductor"];
                                    FixTransactionRelatedError(container, new[] { conductor.Feature });

                                    throw;
                                }

                                tran.Commit();
                            }
                        }
                    }
                }
                catch (DuctNotSplitException ex)
                {
                    string msg = string.Format(Resources.exception_CantSplitConductor, ex.Message);
                    Log.Error(msg);
                    this.electricHelper.ShowMessageToUser(msg, true, true);
                }
                catch (SegmentNotSplitException ex)
                {
                    string msg = string.Format(Resources.exception_CantSplitConductor, ex.Message);
                    Log.Error(msg);
                    this.electricHelper.ShowMessageToUser(msg, true, true);
                }
                catch (ElectricException ex)
                {
                    ShowException(ex);
                }
            }
        }
      
        /// <summary>
        /// The split operation adds the new features to the target feature item collection.
        /// This can lead to caching errors.
        /// To avoid this we remove and re-add the original features.
        /// </summary>
        /// <param name="container">Container</param>
        /// <param name="originalFeatures">Features that are selected but dropped</param>
        private void FixTransactionRelatedError([NotNull] IFeatureContainer container, 
                                                [NotNull] IEnumerable<Feature> originalFeatures)
        {
            // Walks the items from last to first and keeps, for each FID, the index of the copy
            // seen most recently, which is the lowest index. When an FID turns up again, the copy
            // stored earlier (the higher index) is removed. Because that index is above i,
            // removing it does not shift any position still to be visited. Example: with items [A,
            // B, A] at indexes 0..2, index 2 is stored for A, then B at 1, then A at 0 drops index
            // 2, leaving [A, B] with A at 0.
            HashMap<long, int> fids = new HashMap<long, int>(container.Items.Count);
            int removedIndex = default;
            for (int i = container.Items.Count - 1; i >= 0; i--) {
                FeaturePropertyItem item = (FeaturePropertyItem)container.Items[i];
                var fid = item.Feature.FID;
                // GetAndRemove takes out the stored index for this FID and reports whether one
                // existed. The Add that follows then records the current, lower index for that
                // FID.
                if (fids.GetAndRemove(fid, out removedIndex)) {
                    container.Items.RemoveAt(removedIndex);
                }
                fids.Add(fid, i);
            }
            // Records the final index of every remaining item, now that the duplicates are gone.
            fids = new HashMap<long, int>(container.Items.Count);
            for (int i = 0; i < container.Items.Count; i++) {
                fids.Add(((FeaturePropertyItem)container.Items[i]).Feature.FID, i);
            }
            // Each original feature is put back in place of its list entry, or appended when the
            // split or join left no entry for its FID. Then it is marked selected, so the user
            // still sees what was picked before the failed edit.
            foreach (Feature feature in originalFeatures) {
                int index;
                if (fids.TryGetValue(feature.FID, out index)) {
                    // The new feature is inserted just after the old entry before the old one is
                    // removed, so it ends up at the same index. The stored indexes were taken
                    // before these inserts and removes, so they assume the list has not shifted
                    // since.
                    container.Items.Insert(index + 1, new FeaturePropertyItem(feature));
                    container.Items.RemoveAt(index);
                }
                else {
                    // Appending at Count makes index the position of the feature just added, which
                    // the Selected line below relies on.
                    index = container.Items.Count;
                    container.Items.Insert(index, new FeaturePropertyItem(feature));
                }
                container.Items[index].Selected = true;
            }
            // Asks the connection which of the listed FIDs still resolve to a feature class. After
            // the rollback, features created inside the transaction no longer exist, and they are
            // dropped from the list below.
            System.Collections.Generic.HashSet<long> existsFids = document.Connection.FeatureClasses.GetFeatureClassesWithFIDs(fids.Keys).SelectMany(pair => pair.Value).ConvertToHashSet(fids.Comparer);
            // Only FIDs found in the first pass are checked. Original features appended in the
            // loop above are not in fids, so this step never removes them.
            foreach (var fidEntry in fids)
            {
                if (!existsFids.Contains(fidEntry.Key))
                {
                    container.Items.Remove(fidEntry.Key);
                }
            }
        }
        #endregion

        /**************************************************************************************************************
         * 
         *  Split Merging
         * 
      ***************************************************************************************************************/
        #region Split Merging methods

        /// <summary>
        /// Joins the selected Segments.
        /// </summary>
        /// <param name="sender"> The object on which the action originated.</param>
        /// <param name="args"> A <see cref="MenuItemEventArgs"/> that contains the event data.
        /// For a segment the subtype is <see cref="FeatureContainerMoreMenuItemEventArgs"/> and <see cref="TBGridViewContextMenuItemEventArgs"/>.</param>
        [FeatureContainerContextMenuItem("Join", "FunctionNameJoin", "Segment", TBGridViewContextMenuItemState.EnableWhenMoreThanOneItemsAreSelected,
            ToolTip = "FunctionToolTipJoinTheSelectedSegmentsWithTheFirstSelectedSegment",
            GroupName = "15JoinSplit", IconName = "merge", HideIfMapNotAvailable = true)]
        [FeatureContainerMoreMenuItem("Join", "FunctionNameJoin", "Segment", TBGridViewContextMenuItemState.AlwaysEnabled,
            ToolTip = "FunctionToolTipJoinSegmentsInTheMap", GroupName = "15JoinSplit",
            IconName = "merge", HideIfMapNotAvailable = true)]
        protected void Join_Segment(object sender, Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs args)
        {
            if (!this.electricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameJoinSegments, true))
            {
                if (args is FeatureContainerMoreMenuItemEventArgs)
                {
                    if (document.ApplicationObject.SendTBCommand(true, "_ELJoin", "_SEGMENT"))
                    {
                        return;
                    }

                    this.electricHelper.ElectricExplorer.MapCommands.ELJoin("SEGMENT");
                }
                else if (args is TBGridViewContextMenuItemEventArgs)
                {
                    TBGridViewContextMenuItemEventArgs gridViewArgs = args as TBGridViewContextMenuItemEventArgs;
                    // Checked here as well as in JoinSegments, so that a single selection fails
                    // before the container refresh logic in the catch below.
                    if (gridViewArgs.SelectedFeatures.Count <= 1)
                    {
                        throw new InvalidOperationElectricException(Resources.ExceptionAtLeast2SegmentsMustBeSelectedToPerformeAJoin);
                    }

                    // This holds the same list reference, not a copy. If the join changes that
                    // list, the restored selection follows the change.
                    var saveSelection = gridViewArgs.SelectedFeatures;
                    ISegment resultingSegment;
                    try
                    {
                        resultingSegment = JoinSegments(gridViewArgs.SelectedFeatures, false);
                    }
                    catch
                    {
                        // On any failure, including the user cancelling, the previously selected
                        // features are added back to the container before the exception is passed
                        // on.
                        ElectricMenuEventArgs newSelectionArgs = new ElectricMenuEventArgs(args);
                        this.electricHelper.AddFeaturesToContainer(newSelectionArgs.FeatureContainer, saveSelection, false);
                        throw;
                    }
                    if (resultingSegment != null)
                    {
                        ElectricMenuEventArgs newSelectionArgs = new ElectricMenuEventArgs(args);
                        // Assumes the joined feature is in the container; IndexOf returning -1
                        // would make the indexer throw.
                        int featureIndex=newSelectionArgs.FeatureContainer.Items.IndexOf(new FeaturePropertyItem(resultingSegment.Feature));
                        newSelectionArgs.FeatureContainer.Items[featureIndex].Selected = true;
                    }
                }
                else
                {
                    throw new NotSupportedException(string.Format("{0} is not supported", args.GetType()));
                }
            }
        }

        /// <summary>
        /// Joins the selected segments into one.
        /// </summary>
        /// <param name="features">The features to join.</param>
        /// <param name="showMessageBox">Indication whether to show a message box as confirmation for the join or no box in case of a simple join action.</param>
        /// <returns>A reference to the segment resulting from the join.</returns>
        /// <exception cref="InvalidOperationElectricException">When less than 2 segments are selected or when one ore more segments are not found.</exception>
        /// <exception cref="OperationCanceledException">When the user cancels the join action.</exception>
        /// <exception cref="SegmentNotConsecutiveException">Whentwo or more segments are not joint to the other segments in the selection.</exception>
        internal ISegment JoinSegments(IList<Feature> features, bool showMessageBox)
        {
            LineStringFeatureItemCollection<ISegment> segments = new LineStringFeatureItemCollection<ISegment>(
                FeatureItemFetcher.Connection, features.GetFeatureItems<ISegment>(FeatureItemFetcher));
            if (segments.Count<2)
            {
                throw new InvalidOperationElectricException(Resources.ExceptionAtLeast2SegmentsMustBeSelectedToPerformeAJoin);
            }
            // The FIDs are captured before Sort, so ids[0] is the first selected feature and names
            // the join target in the message. For example, a selection of 7, 3, 9 gives "3, 9 into
            // 7".
            List<long> ids = segments.GetFIDs();
            segments.Sort();

            // Duplicates are removed after sorting and the count is checked again. A selection
            // such as [5, 5] passes the first check but leaves only one segment here. The message
            // ids still include any duplicates.
            var existingIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(segments.Count);
            // Iterating from the end lets Remove drop later copies without affecting indexes not
            // yet visited. The first occurrence of each FID is kept.
            for (int i = segments.Count - 1; i >= 0; i--)
            {
                ISegment segment = segments[i];
                if (!existingIds.Put(segment.FID))
                {
                    segments.Remove(segment);
                }
            }

            if (segments.Count<2)
            {
                throw new InvalidOperationElectricException(Resources.ExceptionAtLeast2SegmentsMustBeSelectedToPerformeAJoin);
            }

            // Consecutive is read after Sort, so the selection order does not matter; only whether
            // the segments form one unbroken line does.
            if (!segments.Consecutive)
            {
                throw new SegmentNotConsecutiveException();
            }

            string message = string.Format(Resources.MessageJoinSegmentS0IntoSegment1FirstSelected,
                ids.JoinToString(", ", 1, ids.Count - 1), ids[0]);

            // When showMessageBox is false, the helper is given false for the box. Join_Segment
            // passes false, so only the map path can ask for confirmation.
            if (!electricHelper.ShowConfirmMessageBox(message, showMessageBox, out _))
            {
                throw new Autodesk.Map.IM.Exception.OperationCanceledException(Resources.Exception_JoinAborted);
            }

            using (document.Map.InitiateDrawBurst())
            {
                // Get the (leading) segment
                ISegment leadingSegment = Segment.Get(features[0]);
                if (leadingSegment == null) // If the segment doesn't have a corresponding Segment object (e.g. a valve)
                {
                    throw new InvalidOperationElectricException(string.Format(Resources.ExceptionFeature0IsNotASegment, features[0].FID));
                }
                ISegment resultingSegment;
                using (Transaction tran = document.Connection.BeginTransaction())
                {
                    try {
                        leadingSegment.Join(segments, out resultingSegment);
                    }
                    catch (System.Exception) {
                        tran.Rollback();

                        IFeatureContainer container = this.electricHelper.ElectricExplorer.Containers["Segment"];
                        // Repairs the segment list using the originally selected features, so they
                        // are reselected after the rollback.
                        FixTransactionRelatedError(container, features);

                        throw;
                    }
                    tran.Commit();
                }
                return resultingSegment;
            }
        }

        /// <summary>
        /// Processes a 'join' menu action on the conductor container to join the selected Conductor.
        /// </summary>
        /// <remarks>The join operation can be performed in two ways:<br/>
        /// 1) take the first and last segment and join all segments in between to the first segment in the line
        /// 2) select all segments which need to be joined
        /// For the second option it should be validated that all segments resolutes to a continues set of segments.</remarks>
        /// <param name="sender"> The object on which the action originated.</param>
        /// <param name="args"> A <see cref="MenuItemEventArgs"/> that contains the event data.
        /// For a conductor the subtype is <see cref="FeatureContainerMoreMenuItemEventArgs"/> and <see cref="TBGridViewContextMenuItemEventArgs"/>.</param>
        [FeatureContainerContextMenuItem("Join", "FunctionNameJoin", "Conductor", TBGridViewContextMenuItemState.EnableWhenMoreThanOneItemsAreSelected,
            ToolTip = "FunctionToolTipJoinTheSelectedConductorsWithTheFirstSelectedConductor",
            GroupName = "15JoinSplit", IconName = "join", HideIfMapNotAvailable = true)]
        [FeatureContainerMoreMenuItem("Join", "FunctionNameJoin", "Conductor", TBGridViewContextMenuItemState.AlwaysEnabled,
            ToolTip = "FunctionToolTipJoinConductorsInTheMap", GroupName = "15JoinSplit",
            IconName = "join", HideIfMapNotAvailable = true)]
        protected void Join_Conductor(object sender, Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs args)
        {
            if (!this.electricHelper.CheckActionStartConditions(true)) {
                return;
            }

            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameJoinConductors, true)) {
                if (args is FeatureContainerMoreMenuItemEventArgs) {
                    if (document.ApplicationObject.SendTBCommand(true, "_ELJoin", "_CONDUCTOR")) {
                        return;
                    }

                    this.electricHelper.ElectricExplorer.MapCommands.ELJoin("CONDUCTOR");
                }
                else if (args is TBGridViewContextMenuItemEventArgs) {
                    TBGridViewContextMenuItemEventArgs gridViewArgs = args as TBGridViewContextMenuItemEventArgs;
                    FeatureList selectedFeatures = gridViewArgs.SelectedFeatures;
                    if (selectedFeatures.Count <= 1) {
                        throw new InvalidOperationElectricException(Resources.Exception_AtLeast2ConductorsMustBeSelectedToPerformeAJoin);
                    }
                    IConductor resultingConductor;

                    try {
                        // The conductor join always passes true, so the user is asked to confirm.
                        // The segment join from the grid does not ask.
                        resultingConductor = JoinConductors(selectedFeatures, true);
                    } catch {
                        ElectricMenuEventArgs newSelectionArgs = new ElectricMenuEventArgs(args);
                        this.electricHelper.AddFeaturesToContainer(newSelectionArgs.FeatureContainer, selectedFeatures, false);
                        throw;
                    }
                    if (resultingConductor!=null) {
                        ElectricMenuEventArgs newSelectionArgs = new ElectricMenuEventArgs(args);
                        int featureIndex = newSelectionArgs.FeatureContainer.Items.IndexOf(new FeaturePropertyItem(resultingConductor.Feature));
                        newSelectionArgs.FeatureContainer.Items[featureIndex].Selected = true;
                    }
                }
                else {
                    throw new NotSupportedException(string.Format("{0} is not supported", args.GetType()));
                }
            }
        }

        /// <summary>
        /// Joins the selected conductors into one.
        /// </summary>
        /// <param name="features">The features to join.</param>
        /// <param name="showMessageBox">Indication whether to show a message box as confirmation for the join or no box in case of a simple join action.</param>
        /// <returns>A reference to the conductor resulting from the join.</returns>
        /// <exception cref="InvalidOperationElectricException">When less than 2 conductors are selected or when one ore more conductors are not found.</exception>
        /// <exception cref="OperationCanceledException">When the user cancels the join action.</exception>
        /// <exception cref="ConductorsNotConsecutiveException">Whentwo or more conductors are not joint to the other conductors in the selection.</exception>
        [CanBeNull]
        internal IConductor JoinConductors(IList<Feature> features, bool showMessageBox)
        {
            LineStringFeatureItemCollection<IConductor> conductors = new LineStringFeatureItemCollection<IConductor>(
                FeatureItemFetcher.Connection, features.GetFeatureItems<IConductor>(FeatureItemFetcher));

            // Unlike JoinSegments, duplicates are removed before the count check, so a single
            // count check covers both empty and duplicate selections.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> existingIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(conductors.Count);
            for (int i = conductors.Count - 1; i >= 0; i--) {
                IConductor conductor = conductors[i];
                if (!existingIds.Put(conductor.FID)) {
                    conductors.Remove(conductor);
                }
            }
            if (conductors.Count<2)
            {
                throw new InvalidOperationElectricException(Resources.Exception_AtLeast2ConductorsMustBeSelectedToPerformeAJoin);
            }

            // The FIDs are taken after duplicates are removed but before Sort. The first entry is
            // still the first selected conductor, because the backward removal keeps first
            // occurrences.
            List<long> ids = conductors.GetFIDs();
            conductors.Sort();
            if (!conductors.Consecutive)
            {
                throw new ConductorsNotConsecutiveException();
            }

            string message = string.Format(Resources.Message_JoinConductorS0IntoConductor1FirstSelected,
                ids.JoinToString(", ", 1, ids.Count - 1), ids[0]);

            if (!this.electricHelper.ShowConfirmMessageBox(message, showMessageBox, out _))
            {
                throw new Autodesk.Map.IM.Exception.OperationCanceledException(Resources.Exception_JoinAborted);
            }

            using (document.Map.InitiateDrawBurst())
            {
                // Initialised to null so that the [CanBeNull] return holds if Join leaves the out
                // value null. Callers check for null before selecting.
                IConductor resultingConductor = null;
                // Get the (leading) conductor
                IConductor leadingConductor = Conductor.Get(features[0]);
                if (leadingConductor == null) { // If the conductor doesn't have a corresponding Conductor object (e.g. a valve)
                    throw new InvalidOperationElectricException(string.Format(Resources.Feature0IsNotAConductor, features[0].FID));
                }
                using (Transaction tran = document.Connection.BeginTransaction()) {
                    try {
                        // The whole conductors collection, including the leading conductor, is
                        // passed to Join.
                        leadingConductor.Join(conductors, out resultingConductor);
                    } catch (System.Exception) {
                        tran.Rollback();

                        IFeatureContainer container = this.electricHelper.ElectricExplorer.Containers["Conductor"];
                        FixTransactionRelatedError(container, features);
                        throw;
                    }
                    tran.Commit();
                }
                return resultingConductor;
            }
        }
        #endregion
    }
}
