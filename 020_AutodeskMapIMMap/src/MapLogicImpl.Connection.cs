/*
 * Keeps a map window tied to a data connection and to a graphics editor interface, and passes
 * requests between them. IsConnected and CheckMemberValidity act as guards for most public
 * members; the valid-member flags they check are built from the editor's capability mask by
 * DefineMembers. InitiateDrawBurst and MapDrawBurstDisposed work as a pair: they count nested draw
 * bursts under lockObject, switch automatic regeneration off while any burst is open, and when the
 * last burst closes they pick a regeneration path from the job state. The selection and input
 * prompts turn the editor's picks into features or values, either directly or through the map
 * editor service. EstablishConnection opens the graphics connection and attaches the editor event
 * handlers; Dispose detaches them and always leaves _graphicsConnection at -1, which is the value
 * IsConnected treats as "no connection".
 */
namespace Autodesk.Map.IM.Map
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Timers;
    using System.Windows.Forms;

    using Autodesk.Map.IM;
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.CommandRegistry.API;
    using Autodesk.Map.IM.Config;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.UnitSupport;
    using Autodesk.Map.IM.Display;
    using Autodesk.Map.IM.Display.Settings;
    using Autodesk.Map.IM.Events;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.Basis;
    using Autodesk.Map.IM.Forms.UserControls;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.ImageResources;
    using Autodesk.Map.IM.Map.FeatureHandling;
    using Autodesk.Map.IM.Map.MapServices.MapEditorService;
    using Autodesk.Map.IM.Map.PromptResults;
    using Autodesk.Map.IM.Settings;
    using Autodesk.Map.IM.Utilities;

    using Captions = Autodesk.Map.IM.Map.Properties.Resources;
    using CoordinateSystem = Autodesk.Map.IM.CoordinateSystem.API;
    using ISettings = Autodesk.Map.IM.Display.Settings.ISettings;

    using log4net;

    /// <summary>
    /// Implements the IM Map interface. IM Map defines managed wrapper like elements that encapsulate the 
    /// functionality defined in the IM G3/AML Library.
    /// </summary>
    internal partial class MapLogicImpl: MapLogic
    {
        public override event Autodesk.Map.IM.Map.MapLogic.UserCommandEventHandler UserCommand;
        public override event Autodesk.Map.IM.Map.MapLogic.FeatureSelectedEventHandler FeatureSelectedForLabelCreation;
        public override event EventHandler<MapLogic.BeforeDigitizingCancelEventArgs> BeforeDigitizing;
        public override event EventHandler<AfterDigitizingEventArgs> AfterDigitizing;
        public override event EventHandler<BeforeDigitizeFeaturesEventArgs> BeforeDigitizeFeatures;
        public override event EventHandler<AfterDigitizeFeaturesEventArgs> AfterDigitizeFeatures;
        public override event EventHandler<BeforeHighlightingEventArgs> BeforeHighlighting;
        public override event EventHandler<RegeneratingFeaturesEventArgs> RegeneratingFeatures;

        /// <summary>
        /// The result is true only if an editor interface exists, a graphics connection handle has
        /// been assigned, and the editor reports at least one implemented member. If a map editor
        /// service is registered, its layer check for this data connection then makes the final
        /// decision. Without that service, the first three checks are enough.
        /// </summary>
        public override bool IsConnected(bool showWarningIfNotConnected)
        {
            bool result = false;
            // -1 is the "no connection" value that Dispose writes in its finally block, so a
            // disposed window always fails this test. An ImplementedMembers value of 0 means the
            // editor offers no capability at all.
            if (this._mapInterface != null && this._graphicsConnection > -1 && this._mapInterface.ImplementedMembers != 0)
            {
                var service  = this._application.Services.GetService( typeof(IMapEditorService)) as IMapEditorService;
                if (service == null)
                {
                    result = true;
                }
                else
                {
                    result = service.HasTopobaseLayers( this._tbConnection );
                }
            }
            // The warning appears only when the caller asks for it. The selection members in this
            // file pass false, so when they are not connected they return an Error result without
            // any message box.
            if (showWarningIfNotConnected && !result)
            {
                _application.MessageBox(
                    Captions.PerformGraphicsGenerationInfo,
                    ProductInfo.CurrentProductName
                );
            }
            return result;
        }

        /// <summary>
        /// Undoes the bookkeeping done by InitiateDrawBurst for one burst. Everything runs under
        /// lockObject so it cannot interleave with a new burst starting. Only the outermost burst
        /// restores the saved auto-regeneration flag and unhooks the job topic handler. Example:
        /// autoRegenerate was true and two bursts are nested. Disposing the inner one drops the
        /// count from 2 to 1, and it regenerates only if it asked to. Disposing the outer one drops
        /// the count from 1 to 0, restores autoRegenerate to true, and regenerates.
        /// </summary>
        internal void MapDrawBurstDisposed(MapDrawBurstImpl burst, bool disposing)
        {
            lock (this.lockObject)
            {
                bool regenerate;
                if (0 == --drawBurstCount)
                {
                    // regenerateAfterLastDrawBurst holds the auto-regeneration value saved when
                    // the first burst started. The flag is restored before the regeneration
                    // decision, so an outer burst regenerates if either auto-regeneration was on
                    // before the bursts or the burst itself requested it.
                    regenerate = regenerateAfterLastDrawBurst;
                    autoRegenerate = regenerate;
                    regenerate = regenerate || burst.RegenerateAfterDisposal;
                    // Mirrors the subscription made in InitiateDrawBurst, so topic changes are
                    // tracked only while at least one burst is open.
                    if (null != _tbConnection && _tbConnection.IsJobEnabled)
                    {
                        _tbConnection.Jobs.JobTopicStateChanged -= new JobTopicStateEventHandler(Jobs_JobTopicStateChanged);
                    }
                }
                else
                {
                    regenerate = burst.RegenerateAfterDisposal;
                }
                try
                {
                    // Regeneration happens only when disposing is true; when disposing is false,
                    // just the counters and the flags are updated. A missing data connection also
                    // skips regeneration.
                    if (regenerate && disposing && null != _tbConnection)
                    {
                        // autoRegenerate is set to true while the graphics are refreshed. The
                        // finally block below restores the previous value even if refreshing
                        // throws.
                        bool curAutoRegenerate = autoRegenerate;
                        autoRegenerate = true;
                        try
                        {
                            if (_tbConnection.IsJobEnabled)
                            {
                                // With jobs enabled but no job selected, nothing is regenerated
                                // for this burst.
                                if (null != _tbConnection.Jobs.Selected)
                                {
                                    bool handled = false;
                                    // If a different job is now selected than when the first burst
                                    // began, the workspace is switched to that job and the new ID
                                    // is recorded. This case counts as handled, so no log-based
                                    // regeneration follows. If the burst started with no job, the
                                    // recorded value was long.MinValue, which never equals a real
                                    // ID, so selecting a job during the burst also takes this
                                    // branch.
                                    if (selectedJobBeforeDrawBurst != this._tbConnection.Jobs.Selected.ID)
                                    {
                                        selectedJobBeforeDrawBurst = this._tbConnection.Jobs.Selected.ID;
                                        SetDBWorkspaceID(this._tbConnection.Jobs.Selected.ID);
                                        handled = true;
                                    }

                                    // The flag is set by Jobs_JobTopicStateChanged while bursts
                                    // are open, and it is reset here so it is consumed only once.
                                    // It causes a full RefreshGraphics call, unless the workspace
                                    // switch above has already handled this burst.
                                    if (jobTopicStateChanged)
                                    {
                                        jobTopicStateChanged = false;
                                        if (!handled)
                                        {
                                            RefreshGraphics();
                                            handled = true;
                                        }
                                    }
                                    // Only when neither a job switch nor a topic change occurred
                                    // are the logged modifications regenerated incrementally.
                                    // Otherwise the feature IDs collected for regeneration are
                                    // discarded, not replayed.
                                    if (!handled)
                                    {
                                        RegenenerateFromModificationLog();
                                    }
                                    else
                                    {
                                        this.collectedFidsForRegeneration.Clear();
                                    }
                                }
                            }
                            else
                            {
                                // Without jobs, every regenerating disposal goes through the
                                // modification log.
                                RegenenerateFromModificationLog();
                            }
                        }
                        finally
                        {
                            this.autoRegenerate = curAutoRegenerate;
                        }
                    }
                }
                finally
                {
                    // The wait-cursor count is decremented only for bursts that set the cursor;
                    // the && short-circuits otherwise. The saved cursor is put back only when the
                    // last such burst is disposed with disposing true. If disposing is false, the
                    // count still drops but the cursor is left as it is.
                    if (burst.SetWaitCursor && 0 == --waitCursorCount && disposing)
                    {
                        Cursor.Current = cursorAfterLastDrawBurst;
                        cursorAfterLastDrawBurst = null;
                    }
                }
            }
        }

        /// <summary>
        /// Opens one draw burst. Under lockObject it increments the burst counter; on the first
        /// burst it also saves and disables auto-regeneration and records the selected job. The
        /// wait cursor has its own counter, so only bursts that request the cursor are counted
        /// there. Whatever is set here is undone by MapDrawBurstDisposed, which receives the
        /// returned burst object.
        /// </summary>
        public override Autodesk.Map.IM.Map.MapDrawBurst InitiateDrawBurst(bool setWaitCursor)
        {
            lock (lockObject)
            {
                // These snapshots let the catch block put every counter back exactly as it was if
                // anything below throws.
                int curDrawBurstCount = drawBurstCount;
                bool curAutoRegenerate = autoRegenerate;
                int curWaitCursorCount = this.waitCursorCount;

                Cursor oldCursor = null;

                try
                {
                    this.drawBurstCount = curDrawBurstCount + 1;
                    if (0 == curDrawBurstCount)
                    {
                        // The previous auto-regeneration value is kept here so that the outermost
                        // disposal can restore it and use it to decide whether to regenerate.
                        regenerateAfterLastDrawBurst = curAutoRegenerate;
                        autoRegenerate = false;
                        // The topic-change handler is attached only when a job is selected at the
                        // first burst. MapDrawBurstDisposed unhooks it again once the count
                        // returns to zero.
                        if (this._tbConnection.IsJobEnabled && null != this._tbConnection.Jobs.Selected)
                        {
                            this.selectedJobBeforeDrawBurst = this._tbConnection.Jobs.Selected.ID;
                            this._tbConnection.Jobs.JobTopicStateChanged += new JobTopicStateEventHandler(Jobs_JobTopicStateChanged);
                        }
                        else
                        {
                            // long.MinValue acts as a sentinel for "no job selected". It cannot
                            // match a real job ID in the comparison made at disposal.
                            this.selectedJobBeforeDrawBurst = long.MinValue;
                        }
                    }
                    if (setWaitCursor)
                    {
                        if (Autodesk.Map.IM.Config.Product.MapBasicAddIn == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                        {
                            // Under the MapBasicAddIn product the wait cursor is never shown.
                            // Because setWaitCursor is passed as false to the burst, its disposal
                            // will not decrement waitCursorCount.
                            setWaitCursor = false;
                        }
                        else
                        {
                            this.waitCursorCount = curWaitCursorCount + 1;
                            // Only the first cursor-setting burst remembers the current cursor and
                            // shows the wait cursor; nested bursts only increase the count.
                            if (0 == curWaitCursorCount)
                            {
                                oldCursor = Cursor.Current;
                                this.cursorAfterLastDrawBurst = oldCursor;
                                Cursor.Current = Cursors.WaitCursor;
                            }
                        }
                    }
                    return new MapDrawBurstImpl(this, setWaitCursor);
                }
                catch (System.Exception)
                {
                    // Rolls back the counters and the flag to the snapshots, and restores the
                    // cursor if this call changed it. The exception is then rethrown, so the
                    // caller receives no burst object.
                    this.drawBurstCount = curDrawBurstCount;
                    this.autoRegenerate = curAutoRegenerate;
                    this.waitCursorCount = curWaitCursorCount;

                    if (null != oldCursor)
                    {
                        Cursor.Current = oldCursor;
                        cursorAfterLastDrawBurst = null;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Only records that a topic state changed during a burst. The flag is evaluated and
        /// cleared when the last burst is disposed.
        /// </summary>
        private void Jobs_JobTopicStateChanged(object sender, JobTopicStateEventArgs e)
        {
            this.jobTopicStateChanged = true;
        }

        /// <summary>
        /// Asks the editor to pick a single feature and turns the pick into a feature object.
        /// CheckMemberValidity throws NotValidInCurrentContextException when the editor lacks
        /// ChooseFeature. When not connected, the result is Error with a null feature and line and
        /// sub-contour indexes of -1. On OK, the editor's connection ID is used as a feature class
        /// key, which may be redirected through view support to the underlying class.
        /// </summary>
        public override Autodesk.Map.IM.Map.PromptResults.MapPromptFeatureResult SelectFeature(string prompt)
        {
            Feature selectedFeature = null;
            FeatureClass featureClass = null;

            // These indexes are assigned only by ChooseFeature; the early return above passes -1
            // explicitly and does not read them.
            int atLineIndex;
            int subContourIndex;
            MapPromptStatus status = MapPromptStatus.Error;

            this.CheckMemberValidity(MapLogic.Members.SelectFeature);
            if (!this.IsConnected(false))
            {
                return new MapPromptFeatureResult(status, selectedFeature, -1, -1);
            }
            // The map window is focused before the prompt is shown.
            this.SetFocus();

            long featureID;
            long connID;
            status = this._mapInterface.ChooseFeature(this._graphicsConnection, prompt, out featureID, out connID, out atLineIndex, out subContourIndex);
            if (MapPromptStatus.Cancel == status)
            {
                this.WriteMessage(Captions.msgNoFeatureSelected);
            }
            else if (MapPromptStatus.OK == status)
            {
                // A connection ID of 0 or less means the pick did not link to a data feature. The
                // result then keeps status OK but carries a null feature.
                if (0 < connID)
                {
                    featureClass = this._tbConnection.FeatureClasses[connID];

                    FeatureClass viewSplitForFeatureClass;

                    // When the class is a view that maps this feature ID to a concrete feature
                    // class, the feature is read from that class instead. A true result with a
                    // null class leaves the original class in use.
                    if (ViewSupport.GetFeatureClassFromView(featureClass, featureID, out viewSplitForFeatureClass))
                    {
                        if (null != viewSplitForFeatureClass)
                        {
                            featureClass = viewSplitForFeatureClass;
                        }
                    }
                    selectedFeature = featureClass.GetFeature(featureID);
                    // Reports the count "1", since this path always yields exactly one feature.
                    this.WriteMessage(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Captions.msgFeatureSelected,
                            "1"
                        )
                    );
                }
                else
                {
                    this.WriteMessage(Captions.msgNoFeatureSelected);
                }
            }
            return new MapPromptFeatureResult(status, selectedFeature, atLineIndex, subContourIndex);
        }

        public override Autodesk.Map.IM.Map.PromptResults.MapPromptFeatureListResult SelectFeatures(string prompt)
        {
            // The one-argument overload always loads geometry.
            return this.SelectFeatures(prompt, true);
        }

        /// <summary>
        /// Collects the features the user picks in the map and groups the picked IDs by feature
        /// class, so each class is queried only once. Example: the picked pairs (TID 5, FID 1), (5,
        /// 2), (7, 1), (5, 1) become {5: {1, 2}, 7: {1}}. That gives two GetFeatures calls and
        /// three features, because the repeated pair collapses in the hash set. The early returns
        /// pass on the prompt's own status, such as Cancel, together with an empty list; only the
        /// not-connected case reports Error.
        /// </summary>
        public override Autodesk.Map.IM.Map.PromptResults.MapPromptFeatureListResult SelectFeatures(
            string prompt,
            bool withGeometry
        )
        {
            FeatureList retFeatures = new FeatureList();
            CheckMemberValidity(MapLogic.Members.SelectFeatures);

            if (!this.IsConnected(false))
            {
                return new MapPromptFeatureListResult(MapPromptStatus.Error, retFeatures);
            }

            MapCommon.MapPromptConnFidTidArrayResult mapPromptConnFidTidArrayResult = MapCommon.GetLinkInfoSorted(
                this._mapInterface,
                prompt,
                false
            );
            if ((mapPromptConnFidTidArrayResult.Status != MapPromptStatus.OK)
                || (null == mapPromptConnFidTidArrayResult.Features)
                )
            {
                return new MapPromptFeatureListResult(mapPromptConnFidTidArrayResult.Status, retFeatures);
            }

            MapCommon.ConnFidTidArray foundConnAndFeature = mapPromptConnFidTidArrayResult.Features;
            // Only the links that belong to this window's graphics connection are used; a null
            // result means none of the picked items belong to it.
            FidTidArray fidTidArray = foundConnAndFeature.GetFidTid4Conn(_graphicsConnection);
            if (null == fidTidArray)
            {
                return new MapPromptFeatureListResult(mapPromptConnFidTidArrayResult.Status, retFeatures);
            }

            // Get the number of features.
            int numberFound = fidTidArray.Count;
            // An empty pick still returns the prompt status, normally OK, with an empty list
            // rather than an error.
            if (numberFound == 0)
            {
                return new MapPromptFeatureListResult(mapPromptConnFidTidArrayResult.Status, retFeatures);
            }

            //merge different objects from meta views
            var fidsPerTidsPerFc = new MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>( //TIDs, container with FIDS
                EqualityComparers.Int64EqualityComparer.Instance, //TIDs
                ContainerManipulators.HashSetManipulator<long>.Instance, //container manipulator
                EqualityComparers.Int64EqualityComparer.Instance //FIDs
            );

            foreach (FidTidPair pair in fidTidArray.ToArray())
            {
                fidsPerTidsPerFc.PutValue(pair.TID, pair.FID);
            }

            foreach (KeyValuePair<long, ICollection<long>> pair in fidsPerTidsPerFc)
            {
                // The TID key is used directly as the feature class identifier for the lookup.
                FeatureClass fc = _tbConnection.FeatureClasses[pair.Key];
                foreach (Feature feature in fc.GetFeatures(withGeometry, pair.Value))
                {
                    retFeatures.Add(feature); 
                }
            }

            // OK is returned even if none of the classes produced any features.
            return new MapPromptFeatureListResult(MapPromptStatus.OK, retFeatures);
        }

        /// <summary>
        /// Number input is delegated entirely to the map editor service. If that service is not
        /// registered, the result is Error with a null value instead of an exception.
        /// </summary>
        public override Autodesk.Map.IM.Map.PromptResults.MapPromptDoubleResult GetNumber(
            MapPromptDoubleOptions options
        )
        {
            var service = this._application.Services.GetService(
                typeof(IMapEditorService)
            ) as IMapEditorService;

            if (service == null)
            {
                return new MapPromptDoubleResult(MapPromptStatus.Error, null);
            }
            return service.GetNumber(options);
        }

        public override Autodesk.Map.IM.Map.PromptResults.MapPromptStringResult GetString(
            MapPromptStringOptions options
        )
        {
            // Same pattern as GetNumber: without the map editor service the result is Error with a
            // null value.
            var service = _application.Services.GetService(
                typeof(IMapEditorService)
            ) as IMapEditorService;

            if (service == null)
            {
                return new MapPromptStringResult(MapPromptStatus.Error, null);
            }
            return service.GetString(options); 
        }

        public override IDisposable StartDrawingEditorInteraction(object sourceControl)
        {
            // The capability bit must be fully set in the mask. Without it the method returns
            // null; a C# using block accepts a null IDisposable, so callers that write using(...)
            // need no separate check.
            if (MapInterface.ImplementedMask.DrawingEditorInteraction == (_mapInterface.ImplementedMembers & MapInterface.ImplementedMask.DrawingEditorInteraction))
            {
                return this._mapInterface.StartDrawingEditorInteraction(sourceControl);
            }
            else
            {
                return null;
            }
        }

        public override bool ContainsLayer(
            FeatureClass featureClass
        )
        {
            return _mapInterface.ContainsLayer(featureClass);
        }

        public override ArrayList LoadedDMCs
        {
            set
            {
                // ArrayList.Clone makes a shallow copy, so later additions or removals on the
                // caller's list do not affect the stored list. A null value throws here.
                this._loadedDMCs = (ArrayList)value.Clone();
            }
        }

        /// <summary>
        /// Returns all valid members as defined in the MapLogicMembers enum.
        /// </summary>
        public override MapLogic.Members ValidMembers
        {
            get
            {
                return this._validMembers;
            }
        }

        /// <summary>
        /// Specifies which feature classes of the map window are to be
        /// generated [read/write].
        /// The generation of a map window always affects all feature
        /// classes. An individual generation of certain feature classes is
        /// not possible.
        /// The spatial mask will be applied the next time if map window
        /// is generated. All feature objects belonging to selected feature
        /// classes that overlap already generated feature objects are 
        /// queried. 
        /// </summary>
        public override SpatialMaskBits SpatialMask
        {
            get
            {
                // The getter returns an empty mask (0) when there is no editor interface or no
                // server connection, instead of failing.
                this.CheckMemberValidity(MapLogic.Members.SpatialMask);
                if ( _mapInterface == null )
                {
                    return 0;
                }
                if (!this.ConnectedToServer())
                {
                    return 0;
                }
                else
                {
                    return this._mapInterface.GetSpatialMask();
                }
            }
            set
            {
                this.CheckMemberValidity(MapLogic.Members.SpatialMask);
                // While disconnected, the assignment is silently ignored.
                if (!this.ConnectedToServer())
                {
                    return;
                }
                else
                {
                    this._mapInterface.SetSpatialMask(value);
                }
            }
        }

        /// <summary>
        /// The smallest frame that contains all displayed
        /// features [read only]
        /// </summary>
        public override Polygon DrawingExtrems
        {
            get
            {
                // Throws if the editor lacks GetDrawingExtrems. When the capability is present,
                // the cached _drawingExtrems array is refreshed; otherwise the last cached value
                // is used.
                CheckMemberValidity(MapLogic.Members.GetDrawingExtrems);
                Polygon polygon = null;
                if (_mapInterface.IsImplemented(MapInterface.ImplementedMask.GetDrawingExtrems))
                {
                    this._drawingExtrems = _mapInterface.GetDrawingExtrems(this._graphicsConnection);
                }

                if (null != this._drawingExtrems)
                {
                    // At least four values are needed: x values come from index 0 and 2, y values
                    // from index 1 and 3. Example: {0, 0, 10, 5} gives the closed ring (0,0),
                    // (10,0), (10,5), (0,5), (0,0). With fewer values, or no cache, the result is
                    // null.
                    if (3 < this._drawingExtrems.Length)
                    {

                        LinePoint[] vertices = new LinePoint[5] { 
                        new LinePoint(_drawingExtrems[0], _drawingExtrems[1]),
                        new LinePoint(_drawingExtrems[2], _drawingExtrems[1]),
                        new LinePoint(_drawingExtrems[2], _drawingExtrems[3]),
                        new LinePoint(_drawingExtrems[0], _drawingExtrems[3]),
                        new LinePoint(_drawingExtrems[0], _drawingExtrems[1])
                        };
                        // The fifth vertex repeats the first one so that the ring is closed before
                        // its integrity is tested.
                        polygon = new Polygon(vertices);
                        polygon.TestIntegrity();
                    }
                }
                return polygon;
            }
        }

        /// <summary>
        /// Specifies if the map window is to be regenerated automatically
        /// [read/write].
        /// If disabled then the map window has to be regenerated using the
        /// Regenerate() command.
        /// </summary>
        public override bool AutoRegenerate
        {
            get
            {
                return autoRegenerate;
            }
            set
            {
                // The setter takes lockObject so it cannot run in the middle of the draw-burst
                // code, which saves, overrides and restores this flag. The getter reads the flag
                // without locking.
                lock (this.lockObject)
                {
                    autoRegenerate = value;
                }
            }
        }

        public override DocumentMapSettings DocumentSettings 
        {
            get
            {
                // While not connected, callers get null instead of the cached settings.
                if (!this.IsConnected(false))
                {
                    return null;
                }
                return _documentMapSettings;
            }
        }

        /// <summary>
        /// Frees resources used by instance.
        /// </summary>
        public override void Dispose()
        {
            this.Dispose(true); // If user calls Dispose() then it's okay to clean up managed resources.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Frees resources used by instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                // Managed cleanup runs only when disposing is true: handlers are detached from the
                // data connection and the settings, the coordinate system is disposed, and the
                // application reference is dropped.
                if (disposing)
                {
                    if (null != this._deleteTimer)
                    {
                        // The timer is disposed first so it stops firing. Its elapsed handler is
                        // then run directly one last time, with null sender and arguments.
                        this._deleteTimer.Dispose();
                        this.OnDeleteTimerElapsed(null, null);
                        this._deleteTimer = null;
                    }
                    if (this._tbConnection != null)
                    {
                        // The settings service must be fetched before _application is set to null
                        // further down.
                        ISettings settings = this._application.Services.GetService<ISettings>();
                        if (null != settings)
                        {
                            settings.GraphicsGenerating -= OnGraphicsGenerating;
                        }
                        this._tbConnection.FeatureInserted -= OnFeatureInserted;
                        this._tbConnection.FeatureUpdated -= OnFeatureUpdated;
                        this._tbConnection.FeatureDeleted -= OnFeatureDeleted;
                        this._tbConnection.LabelFeatureInserted -= OnFeatureUpdated;
                        this._tbConnection.MetaTablesLoaded -= OnMetaTablesLoaded;
                        this._tbConnection.JobSelected -= OnSelectedJobChanged;
                        this._tbConnection.JobStateChanged -= OnJobStateChanged;
                        this._tbConnection.JobAfterRollback -= OnJobAfterRollback;
                        this._tbConnection.Jobs.JobTopicStateChanged -= OnJobTopicStateChanged;
                        this._tbConnection.JobHistoricalViewChanged -= OnJobHistoricalViewChanged;
                        MapOptionsForm.MapSettingsChanged -= OnMapSettingsChanged;
                        DocumentMapOptionsForm.MapSettingsChanged -= OnMapSettingsChanged;
                        // The connection reference is cleared only after every handler has been
                        // detached from it.
                        this._tbConnection = null;
                    }

                    if (null != this.docCoordSys)
                    {
                        this.docCoordSys.Dispose();
                        this.docCoordSys = null;
                    }
                    this._application = null;
                }

                // This block runs whether or not disposing is true. It deregisters from the
                // feature factory and switches off the editor reactor before the graphics
                // connection is closed.
                if (this._mapInterface != null)
                {
                    FeatureFactory.Deregister(this, this._mapInterface);
                    this.featureHandlingFactory = null;
                    this._mapInterface.EditorReactorActive = false;
                    // The connection is closed only if a handle exists and the server is still
                    // connected. The editor event handlers are detached only inside the
                    // CloseConnection branch.
                    if (this._graphicsConnection > -1 && this.ConnectedToServer())
                    {
                        if (this._mapInterface.IsImplemented(MapInterface.ImplementedMask.CloseConnection))
                        {
                            this._mapInterface.CloseConnection(this._graphicsConnection);
                            this._mapInterface.Closed -= OnGSClosed;
                            this._mapInterface.EditorActionOccured -= OnEditorActionOccured;
                            this._mapInterface.EditorExceptionOccured -= OnEditorExceptionOccured;
                            this._mapInterface.ExecuteUserCommand -= OnExecuteUserCommand;
                        }
                    }
                    this._mapInterface = null;
                }
            }
            finally
            {
                // Runs even if cleanup throws, so IsConnected and EstablishConnection will always
                // see this instance as unconnected afterwards.
                this._graphicsConnection = -1;
            }
        }

        /// <summary>
        /// Prompts the user to place the automatic labels of a newly created feature. If
        /// onlyAutoLabelsAlso is false, only automatic labels whose position the user selects are
        /// created; if true, every automatic label is created. Nothing is done when the feature is
        /// missing, when its geometry column holds null, when CreateLabel is not valid, or when the
        /// feature class is a document class.
        /// </summary>
        internal void CreateAutoUSLabels(Feature parentFeature, bool onlyAutoLabelsAlso)
        {
            if (!this._createAutoUSLabelsEnabled)
            {
                return;
            }
            if (null == parentFeature)
            {
                return;
            }
            if (null == parentFeature.Geometry && null != parentFeature.Attributes.Geometry)
            {
                return; //geometry column, but value null
            }

            if (!this.IsValid(MapLogic.Members.CreateLabel))
            {
                return;
            }
            FeatureClass featureClass = parentFeature.FeatureClass;
            if (featureClass.Type == FeatureClassType.Document)
            {
                return;
            }
            // The spatial-select setting is saved and then restored in finally. This also covers
            // the early return taken when there are no label definitions.
            bool restoreSpatialSelectInRegen = this._spatialSelectInRegen;

            try
            {
                this._spatialSelectInRegen = false; //we need to attach attribute references to the correct polygons
                if (featureClass.LabelDefinitions.Count < 1)
                {
                    return;
                }
                foreach (LabelDef label in featureClass.LabelDefinitions)
                {
                    if (label.AutoLabel)
                    {
                        if (onlyAutoLabelsAlso || label.UserSelectsPosition)
                        {
                            // Pending modifications are regenerated before each label prompt, so
                            // the map reflects the latest changes when the user picks a position.
                            this.RegenenerateFromModificationLog(true);
                            this.CreateLabel(string.Format(Captions.PleaseSelectPositionForLabel, label.Name),
                                string.Format(Captions.PleaseSelectOrientationForLabel, label.Name),
                                parentFeature,
                                label);
                        }
                    }
                }
            }
            finally
            {
                this._spatialSelectInRegen = restoreSpatialSelectInRegen;
            }
            return;
        }

        /// <summary>
        /// Internal property to access the _createAutoUSLabelsEnabled flag.
        /// </summary>
        internal bool CreateAutoUSLabelsEnabled
        {
            get
            {
                return this._createAutoUSLabelsEnabled;
            }
            set
            {
                this._createAutoUSLabelsEnabled = value;
            }
        }

        internal Autodesk.Map.IM.Forms.Application Application
        {
            get
            {
                return this._application;
            }
        }

        /// <summary>
        /// Scans the application's documents for an open connection whose data source equals the
        /// one of the native entity, and returns the first match. Documents with no connection or
        /// with a closed connection are skipped. Null is returned if nothing matches.
        /// </summary>
        private Autodesk.Map.IM.Data.TBConnection GetEntityConnection(MapInterface.NativeEntity nativeEntity)
        {
            TBConnection result = null;

            foreach (Autodesk.Map.IM.Forms.Document document in this._application.Documents)
            {
                result = document.Connection;
                if (null == result)
                {
                    continue;
                }
                if (!result.IsOpen)
                {
                    continue;
                }
                ConnectionIdentifier connectionIdentifier = result.Identifier;
                if (connectionIdentifier.EqualsDataSource(nativeEntity.ConnectionIdentifier))
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Validate the document coordinate system of AnyCad vs Map. If not equal, send error message.
        /// </summary>
        /// <param name="tbConnection">TOPOBASE connection.</param>
        /// <param name="coordinateSystem">Coordinate system.</param>
        /// <param name="allCoords">All coordinate systems.</param>
        private void ValidateDocumentCs(TBConnection tbConnection, ICsDescription coordinateSystem, CoordinateSystem.ICoordinateSystems allCoords)
        {
            // The created system is kept in docCoordSys, which Dispose later disposes. If the WKT
            // cannot be turned into a system, the user sees a message with the system ID, the
            // document name, a blank line and advice for the administrator. The method does not
            // throw in that case.
            this.docCoordSys = allCoords.CreateFromWKT(coordinateSystem.Wkt);
            if (null == this.docCoordSys)
            {
                StringBuilder msg = new StringBuilder(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Autodesk.Map.IM.Map.Properties.Resources.msgCoordsysDocNotSupported,
                        coordinateSystem.Id,
                        tbConnection.DocumentName
                    )
                );
                msg.AppendLine().AppendLine();
                msg.Append(Autodesk.Map.IM.Map.Properties.Resources.msgAskAdminToCorrectSrids);

                _application.MessageBox(msg.ToString());
            }
            return;
        }

        /// <summary>
        /// Checks if the gis connection is established.
        /// </summary>
        /// <returns>True, if connected. Otherwise false.</returns>
        private bool ConnectedToServer()
        {
            // Editors that cannot connect to a server are treated as always connected.
            bool result = true;
            // Requires _mapInterface to be non-null; Dispose and the SpatialMask setter call this
            // method without checking it first.
            MapInterface.ImplementedMask implMask = this._mapInterface.ImplementedMembers;

            if (MapInterface.ImplementedMask.ConnectToServer == (implMask & MapInterface.ImplementedMask.ConnectToServer))
            {
                result = this._mapInterface.ConnectedToServer;
            }
            return result;
        }

        /// <summary>
        /// This function checks if the specified map object can be accessed in the current context.
        /// If the object can't be accessed an exception is thrown.
        /// </summary>
        /// <param name="memberToCheck">Member that shall be checked.</param>
        private void CheckMemberValidity(MapLogic.Members memberToCheck)
        {
            // Any overlapping bit lets the check pass. The exception message is the member's name,
            // which identifies the rejected call.
            if ((this._validMembers & memberToCheck) == 0)
            {
                throw new NotValidInCurrentContextException(memberToCheck.ToString());
            }
        }

        /// <summary>
        /// Meta function that defines which members are valid in the actual environment.
        /// This function should be called immediately after the map element ~is created.
        /// </summary>
        private void DefineMembers()
        {
            // Turns the editor's implemented-capability mask into the members this window allows.
            // Most members follow the capability of their name; some need two capabilities, for
            // example SpatialMask needs both GetSpatialMask and SetSpatialMask.
            MapInterface.ImplementedMask implMask = this._mapInterface.ImplementedMembers;

            // The flags are reset to None first, so each call recomputes them from the current
            // mask instead of adding to an earlier result.
            this._validMembers = MapLogic.Members.None;
            if ((implMask & MapInterface.ImplementedMask.Draw) != 0)
            {
                this._validMembers |= Members.Draw;
            }
            if ((implMask & MapInterface.ImplementedMask.DrawEx) != 0)
            {
                this._validMembers |= Members.DrawEx;
            }
            if ((implMask & MapInterface.ImplementedMask.Regenerate) != 0)
            {
                this._validMembers |= Members.RegenerateFeatures;
            }
            if ((implMask & MapInterface.ImplementedMask.GetLinkInfo) != 0)
            {
                this._validMembers |= Members.GetLinkInfo;
            }
            if ((implMask & MapInterface.ImplementedMask.HighlightFeatures) != 0)
            {
                this._validMembers |= Members.HighlightFeatures;
            }
            if ((implMask & MapInterface.ImplementedMask.UnhighlightFeatures) != 0)
            {
                this._validMembers |= Members.UnhighlightFeatures;
            }
            if ((implMask & MapInterface.ImplementedMask.GetRectangle) != 0)
            {
                this._validMembers |= Members.GetRectangle;
            }
            if ((implMask & MapInterface.ImplementedMask.GetPolygon) != 0)
            {
                this._validMembers |= Members.GetPolygon;
            }
            if ((implMask & MapInterface.ImplementedMask.GetPoint) != 0)
            {
                this._validMembers |= Members.GetPoint;
            }
            if ((implMask & MapInterface.ImplementedMask.GetDrawingExtrems) != 0)
            {
                this._validMembers |= Members.GetDrawingExtrems;
            }
            if ((implMask & MapInterface.ImplementedMask.WriteMessage) != 0)
            {
                this._validMembers |= Members.WriteMessage;
            }
            if ((implMask & MapInterface.ImplementedMask.DigitizePoint) != 0)
            {
                this._validMembers |= Members.DigitizePoint;
            }
            if ((implMask & MapInterface.ImplementedMask.DigitizeLineString) != 0)
            {
                this._validMembers |= Members.DigitizeLineString;
            }
            if ((implMask & MapInterface.ImplementedMask.DigitizePolygon) != 0)
            {
                // A single polygon capability also enables digitizing inner rings.
                this._validMembers |= Members.DigitizePolygon | Members.DigitizeInnerRing;
            }
            if ((implMask & MapInterface.ImplementedMask.Delete) != 0)
            {
                this._validMembers |= Members.DeleteFeatures;
            }
            if ((implMask & MapInterface.ImplementedMask.Update) != 0)
            {
                this._validMembers |= Members.UpdateFeatures;
            }
            if ((implMask & MapInterface.ImplementedMask.GetNativeEntities) != 0)
            {
                this._validMembers |= Members.InsertEntitiesFromGraphics;
            }
            if ((implMask & MapInterface.ImplementedMask.ChooseFeature) != 0)
            {
                // One capability enables both ChooseFeature and SelectFeature; SelectFeature uses
                // ChooseFeature.
                this._validMembers |= Members.ChooseFeature | Members.SelectFeature;
            }
            if ((implMask & MapInterface.ImplementedMask.GetOrientation) != 0)
            {
                this._validMembers |= Members.GetOrientation;
            }
            if ((implMask & MapInterface.ImplementedMask.GetDistance) != 0)
            {
                this._validMembers |= Members.GetDistance;
            }
            if ((implMask & MapInterface.ImplementedMask.GetYesNo) != 0)
            {
                this._validMembers |= Members.GetYesNo;
            }
            if ((implMask & MapInterface.ImplementedMask.GetKeyword) != 0)
            {
                this._validMembers |= Members.GetKeyword;
            }
            if ((implMask & MapInterface.ImplementedMask.ZoomGoTo) != 0)
            {
                this._validMembers |= Members.ZoomGoTo;
            }
            if ((implMask & MapInterface.ImplementedMask.ExecuteNativeCommand) != 0)
            {
                this._validMembers |= Members.ExecuteNativeCommand;
            }
            if ((implMask & MapInterface.ImplementedMask.DefineSelectionSet) != 0)
            {
                this._validMembers |= Members.DefineSelectionSet;
            }
            if ((implMask & MapInterface.ImplementedMask.ZoomToBoundary) != 0)
            {
                this._validMembers |= Members.ZoomToBoundary;
            }
            if ((implMask & MapInterface.ImplementedMask.MarkPoints) != 0)
            {
                this._validMembers |= Members.MarkPoints;
            }
            if ((implMask & MapInterface.ImplementedMask.UnmarkPoints) != 0)
            {
                this._validMembers |= Members.UnmarkPoints;
            }
            if ((implMask & MapInterface.ImplementedMask.EraseNativeEntities) != 0)
            {
                this._validMembers |= Members.EraseNativeEntities;
            }
            if ((implMask & MapInterface.ImplementedMask.DrawNativeEntityPolygon) != 0)
            {
                this._validMembers |= Members.DrawNativeEntityPolygon;
            }
            if ((implMask & MapInterface.ImplementedMask.SetFocus) != 0)
            {
                this._validMembers |= Members.SetFocus;
            }
            if ((implMask & MapInterface.ImplementedMask.GetLSGeometry) != 0)
            {
                this._validMembers |= Members.GetLineString;
            }
            if ((implMask & MapInterface.ImplementedMask.GetSpatialMask) != 0
                && (implMask & MapInterface.ImplementedMask.SetSpatialMask) != 0)
            {
                this._validMembers |= Members.SpatialMask;
            }
            // Label creation needs feature picking for the parent and regeneration to show the
            // result.
            if ((implMask & MapInterface.ImplementedMask.ChooseFeature) != 0
                && (implMask & MapInterface.ImplementedMask.Regenerate) != 0)
            {
                this._validMembers |= Members.CreateLabel;
            }
            // SelectFeatures depends on link information rather than on ChooseFeature, so it can
            // be valid even when SelectFeature is not.
            if ((implMask & MapInterface.ImplementedMask.GetLinkInfo) != 0)
            {
                this._validMembers |= Members.SelectFeatures;
            }
        }

        /// <summary>
        /// Establish an (graphics) connection to the Map server, when required.
        /// </summary>
        private void EstablishConnection()
        {
            // Returns immediately if a handle already exists, so the method can be called
            // repeatedly and never stacks event handlers.
            if (this._graphicsConnection > -1)
            {
                return;
            }

            // Frame 1 is the method that called this one; its name is used only in the exception
            // messages below.
            StackTrace stackTrace = new StackTrace();
            StackFrame stackFrame = stackTrace.GetFrame(1);
            MethodBase methodBase = stackFrame.GetMethod();
            string caller = methodBase.Name;

            // Connecting is tried only when the editor supports it and is not already connected.
            // The exception is thrown only if that attempt returns false.
            if (this._mapInterface.IsImplemented(MapInterface.ImplementedMask.ConnectToServer)
                && !this.ConnectedToServer()
                && false == this._mapInterface.ConnectToServer())
            {
                throw new CouldNotConnectToGSException(caller);
            }
            if (this._mapInterface.IsImplemented(MapInterface.ImplementedMask.AddConnection))
            {
                // AddConnection2 is preferred when available and also receives the user ID as
                // text.
                if (this._mapInterface.IsImplemented(MapInterface.ImplementedMask.AddConnection2))
                {
                    this._graphicsConnection = this._mapInterface.AddConnection2(this._tbConnection, this._userID.ToString());
                }
                else
                {
                    this._graphicsConnection = this._mapInterface.AddConnection(this._tbConnection);
                }
            }
            else
            {
                // An editor without AddConnection works with the single handle 0, which counts as
                // a valid connection.
                this._graphicsConnection = 0;
            }

            // A negative handle means the editor refused the connection. Event handlers are
            // attached only after a successful connection.
            if (this._graphicsConnection < 0)
            {
                throw new GraphicConnectionException(caller);
            }

            this._mapInterface.Closed += new EventHandler(OnGSClosed);

            this._mapInterface.EditorActionOccured += new MapInterface.EditorActionEventHandler(OnEditorActionOccured);
            this._mapInterface.EditorExceptionOccured += new MapInterface.EditorExceptionEventHandler(OnEditorExceptionOccured);
            this._mapInterface.ExecuteUserCommand += new MapInterface.ExecuteUserCommandEventHandler(OnExecuteUserCommand);
        }

        /// <summary>
        /// Writes a message to the communication line (window)
        /// </summary>
        /// <param name="message">Message to write.</param>
        internal void Message(string message)
        {
            // Unlike the members guarded by CheckMemberValidity, this method does nothing, without
            // throwing, when there is no editor or it lacks WriteMessage.
            if (null == this._mapInterface)
            {
                return;
            }
            if (MapInterface.ImplementedMask.WriteMessage == (this._mapInterface.ImplementedMembers & MapInterface.ImplementedMask.WriteMessage))
            {
                this._mapInterface.WriteMessage(message);
            }
        }
    }
}
