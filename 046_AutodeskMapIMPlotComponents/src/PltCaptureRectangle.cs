namespace Autodesk.Map.IM.Plot.Components
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.Runtime;
    using Autodesk.AutoCAD.Windows;
    using Autodesk.Map.IM.Data.UnitSupport;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Plot.Api;
    using Autodesk.Map.IM.Plot.Data;

    /// <summary>Wraps a Map 3D plot capture rectangle that is inside of an MDI AutoCAD document.
    /// (14.1 or 15)
    /// </summary>
    internal class PltCaptureRectangle : IDisposable
    {
        #region constants

        /// <summary>The rotation accuracy in decimal places</summary>
        internal const int RotationAccuracy = 3;

        /// <summary>The length accuracy in decimal places</summary>
        internal const int LengthAccuracy = 3;

        /// <summary>The operation key in the AutoCAD enum PROMPT_FOR_USER (used for reactors) that denotes cp capture map operations</summary>
        internal const string CaptureMapOperationKey = "AB4AA622-8C78-4010-A207-82F98BC0AC67";

        #endregion //constants
        #region static methods

        /// <summary>Set the input focus in AutoCAD after firing a command</summary>
        /// <param name="hWnd">The handle of the window to set the focus</param>
        /// <returns>true if successful</returns>
        [DllImport("user32.dll", EntryPoint = "SetFocus")]
        internal static extern bool SetFocus(IntPtr hWnd);

        #endregion //static methods
        #region instance fields

        private bool disposed;
        private bool rectangleErased;
        private volatile bool doingSavingCycle = false;
        private bool documentWillBeDestroyed = false;
        private PltCaptureGripIconHandler gripIconHandler;
        private volatile bool lockedForModification = false;
        private bool reactorsAttached = false;

        /// <summary>
        /// Set once in the constructor; SetCaptureObjects reapplies it on every write.
        /// </summary>
        private readonly ModificationOptions rectangleModOptions = ModificationOptions.All;
        private readonly List<EventHandler<GeometryChangedEventArgs>> geometryChangedListeners = new List<EventHandler<GeometryChangedEventArgs>>();
        /// <summary>
        /// Only ever set to true, by PrepareForDeletion.
        /// </summary>
        private bool prepareForDelete = false;

        private PlotCaptureInsertionPoint insertionPoint;
        private Scale fixedScale;

        /// <summary>The current active/preferred length unit - the model width and height are converted as  model has NaN scale</summary>
        private MeasuringUnit modelLengthUnit;

        private double modelWidth;
        private double modelHeight;

        /// <summary>
        /// Captured at construction and reused for every insertion point built from user edits.
        /// </summary>
        private readonly double plotInsertX;
        private readonly double plotInsertY;
        private readonly double plotOrientationCW;
        private readonly double paperWidth;
        private readonly double paperHeight;

        private Document acadDocument;
        /// <summary>
        /// Null once the rectangle is erased externally, the document is closing, or the instance
        /// is disposed.
        /// </summary>
        private ObjectId captureRectangleId;

        /// <summary>
        /// null means unknown; the next get reads the entity.
        /// </summary>
        private bool? allowUserEditCached = null;
        private bool? visibleCached = null;
        private readonly System.Windows.Forms.Control control;

        #endregion //instanceFields
        #region constructor

        /// <summary>Simplified constructor (uses the plot caputre length unit)
        /// for internal purposes</summary>
        internal PltCaptureRectangle(
            Document acadDocument
            , PlotCaptureInfo captureInfo
            , MeasuringUnit lengthUnitOverride)
            : this(acadDocument, captureInfo, lengthUnitOverride, PltCaptureMapHandler.BlockedOperations.None)
        { }

        /// <summary>main constructor</summary>
        internal PltCaptureRectangle(Document acadDocument, PlotCaptureInfo captureInfo, MeasuringUnit lengthUnitOverride, PltCaptureMapHandler.BlockedOperations blockedOperations)
        {
            control = new System.Windows.Forms.Control();
            // transfer from Open MD: manual bitwise inverse - otherwise this will be ModificationOptions.None if blockedOperations value
            // is BlockedOperations.None
            this.rectangleModOptions = TranslateBlockOverride(blockedOperations);
            this.acadDocument = acadDocument;

            this.insertionPoint = captureInfo.NormalizedCapture;
            this.paperWidth = captureInfo.PlotCapturePaperWidth;
            this.paperHeight = captureInfo.PlotCapturePaperHeight;

            // A zero override means no override, and the capture info's unit is used. The setter
            // throws ArgumentException for any non-length unit, before any entity is created.
            this.ModelLengthUnit = (int)lengthUnitOverride == 0 ? captureInfo.ModelLengthUnit : lengthUnitOverride;
            bool fixedCaptureInfo = captureInfo.FixedCaptureInfo;

            // Fixed scale: model size is derived from the paper size, which is taken as
            // millimetres, and converted into modelLengthUnit. It falls back to the stored model
            // size when the scale is invalid or the conversion yields NaN or infinity.
            if (fixedCaptureInfo)
            {
                this.fixedScale = captureInfo.PaperToWorldScale;
                this.modelWidth = this.fixedScale.IsScaleValid ? this.fixedScale.GetModelLength(this.paperWidth, MeasuringUnit.Millimeters, this.modelLengthUnit) : Double.NaN;
                this.modelHeight = this.fixedScale.IsScaleValid ? this.fixedScale.GetModelLength(this.paperHeight, MeasuringUnit.Millimeters, this.modelLengthUnit) : Double.NaN;
                // IsValidNumber without bounds rejects only NaN and infinity; zero and negative
                // sizes pass.
                if (!IsValidNumber(this.modelWidth) || !IsValidNumber(this.modelHeight))
                {
                    this.modelWidth = captureInfo.PlotCaptureModelWidth;
                    this.modelHeight = captureInfo.PlotCaptureModelHeight;
                }
            }
            else
            {
                // Wherever fixedScale.IsScaleValid is false, this instance is treated as unfixed:
                // sizes come from the entity and from UpdateCapture's width and height.
                this.fixedScale = new Scale();
                this.modelWidth = captureInfo.WorldModelWidth;
                this.modelHeight = captureInfo.WorldModelHeight;
                if (!IsValidNumber(this.modelWidth) || !IsValidNumber(this.modelHeight))
                {
                    this.modelWidth = captureInfo.PlotCaptureModelWidth;
                    this.modelHeight = captureInfo.PlotCaptureModelHeight;
                }
            }

            // Plot insertion and clockwise orientation are fixed for the lifetime of the instance.
            // User edits change only the world part of the insertion point.
            PlotCaptureInsertionPoint onPaper = captureInfo.NormalizedCapture;
            Point pt = onPaper.PlotInsertion;
            this.plotInsertX = pt.X;
            this.plotInsertY = pt.Y;
            this.plotOrientationCW = onPaper.PlotOrientationRadianCW;

            // Order matters: size, unit and insertion point must be set before the entity is
            // created, and reactors are attached only afterwards, so creation does not run the
            // modify reactor.
            this.CreateCaptureEntities();

            this.gripIconHandler = new PltCaptureGripIconHandler(this);
            this.AttachListeners(true);
        }
        #endregion //constructor
        #region instance methods

        #region dispose helper

        /// <summary>Disposes this instance</summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Core implementation in derivation of IDisposable</summary>
        /// <param name="disposing">if true referenced objects may be disposed
        /// - usually comes from the IDisposable implementation ~this()</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only explicit disposal does work; the finalizer passes false and returns here, so
            // AutoCAD objects are never touched from the finalizer thread. A second call also
            // returns here, because the finally block below nulls the document.
            if (!disposing || this.disposed || null == (DisposableWrapper)this.acadDocument)
            {
                return;
            }
            // Listeners are cleared first so GeometryChangedListenerAttached is false and nothing
            // is notified while the rectangle is torn down.
            lock (this.geometryChangedListeners)
            {
                this.geometryChangedListeners.Clear();
            }
            try
            {
                if (this.reactorsAttached)
                {
                    this.AttachListeners(false);
                }
                // With no id, the rectangle was already erased externally or the document is
                // closing, so there is nothing to erase. The finally block still runs on this
                // return and drops the document.
                if (this.captureRectangleId.IsNull)
                {
                    this.disposed = true;
                    return;
                }
                try
                {
                    if (null != this.gripIconHandler)
                    {
                        this.gripIconHandler.Dispose();
                        this.gripIconHandler = null;
                    }
                    if (false == this.documentWillBeDestroyed)
                    {
                        // important to write visible/hidden (user manipulation) and editable/write protected (dictionary relevant)
                        // to the database! However, in the case MarkEditable is currently being set to false (which is done in UnlockDisplay for example)
                        // a call to SetMarkEditable from here causes a hang up as of now the editor is busy (unless document is sent before
                        // user interface update) so we don't want to set the mark here if it is currently busy.
                        // The downside is the if the user/program manipulates captureRectangle.Visible the result is not visible after 
                        // a restart anymore (this happened)
                        this.MarkEditable = false;

                        using (this.acadDocument.LockDocument())
                        {
                            // disable undo - it is possible that the user wants to undo a cp-capture add and cp fails to remove the capture
                            // which we cannot undo here (again) (does not work)
                            bool? undo_recording = this.acadDocument.Database.UndoRecording;
                            try
                            {
                                // Undo recording is disabled only when it was on, and the finally
                                // block below turns it back on only in that case.
                                if (undo_recording.Value)//i don't know why but nullable<bool> == OperationCancelExeption - so i .Value ;-)
                                {
                                    this.acadDocument.Database.DisableUndoRecording(true);
                                }

                                using (Transaction trans = this.acadDocument.TransactionManager.StartTransaction())
                                {
                                    PltMgCaptureRectangle rect
                                        = trans.GetObject(this.captureRectangleId, OpenMode.ForWrite) as PltMgCaptureRectangle;
                                    rect.MarkForErasure(true);
                                    rect.Erase();
                                    this.rectangleErased = true;
                                    // Graphics are flushed only for the active document, so the
                                    // erased rectangle disappears from the screen at once.
                                    if ((DisposableWrapper)Application.DocumentManager.MdiActiveDocument == (DisposableWrapper)this.acadDocument)
                                    {
                                        this.acadDocument.TransactionManager.EnableGraphicsFlush(true);
                                        this.acadDocument.TransactionManager.QueueForGraphicsFlush();
                                        this.acadDocument.TransactionManager.FlushGraphics();
                                    }
                                    trans.Commit();
                                }
                            }
                            finally
                            {
                                if (undo_recording.HasValue && undo_recording.Value)
                                {
                                    this.acadDocument.Database.DisableUndoRecording(false);
                                }
                            }
                        }
                    }
                }
                catch (AutoCAD.Runtime.Exception)
                {
                    // transient graphics apply will occur after save
                    this.rectangleErased = false;
                }
            }
            finally
            {
                // Runs even when the erase failed, so IsAccessibleState turns false afterwards and
                // the save and reactor handlers return early.
                this.acadDocument = null;
                this.captureRectangleId = ObjectId.Null;
            }
            // Reached only when the erase section completed.
            this.disposed = true;
        }

        /// <summary>destructor</summary>
        ~PltCaptureRectangle()
        {
            this.Dispose(false);
        }
        #endregion //dispose helper

        /// <summary>translates the operations, that should probibited, to the current enum</summary>
        /// <param name="operations">the currently allowed operations</param>
        /// <returns>a flag that tells, which modifications are currently allwoed</returns>
        private ModificationOptions TranslateBlockOverride(PltCaptureMapHandler.BlockedOperations operations)
        {
            // BlockedOperations.None maps straight to All. Otherwise each blocked operation
            // removes its flag: e.g. blocking rotation and scale leaves only Move. Once anything
            // is blocked, only Move, Rotation and Resize can appear in the result.
            if (operations == PltCaptureMapHandler.BlockedOperations.None)
            {
                return ModificationOptions.All;
            }
            ModificationOptions allowed = ModificationOptions.None;
            if ((operations & PltCaptureMapHandler.BlockedOperations.ModifyingInsertionPoint) == 0)
            {
                allowed |= ModificationOptions.Move;
            }
            if ((operations & PltCaptureMapHandler.BlockedOperations.ModifyingRotation) == 0)
            {
                allowed |= ModificationOptions.Rotation;
            }
            if ((operations & PltCaptureMapHandler.BlockedOperations.ModifyingScale) == 0)
            {
                allowed |= ModificationOptions.Resize;
            }
            return allowed;
        }


        #region initialization

        /// <summary>attaches the necessary reactors</summary>
        /// <param name="attach">true to add the reactors, otherwise false</param>
        private void AttachListeners(bool attach)
        {
            DocumentCollection dm = AutoCAD.ApplicationServices.Core.Application.DocumentManager;
            // Once Dispose has nulled the document, only the document manager handlers can still
            // be removed. The database and document handlers are no longer reachable.
            if (null == (DisposableWrapper)this.acadDocument)
            {
                if (attach)
                {
                    // The constructor ends with attach=true, so construction fails here without a
                    // document.
                    throw new InvalidOperationException("No AutoCAD document available - cannot attach reactors");
                }
                if (this.reactorsAttached)
                {
                    dm.DocumentToBeDestroyed -= this.DocumentToBeDestroyed;
                    dm.DocumentActivated -= this.DocumentActivated;
                }
                this.reactorsAttached = false;
                return;
            }
            Database db = this.acadDocument.Database;
            if (attach)
            {
                // Prevents double subscription, which would run every handler twice per event.
                if (this.reactorsAttached)
                {
                    return;
                }
                // these MUST be global!!! (because the capture entities can be erased using RMBMenu - which free's the commands context)
                db.ObjectModified += new ObjectEventHandler(this.ObjectModifiedReactor);
                db.ObjectErased += new ObjectErasedEventHandler(this.ObjectErasedReactor);

                // we have to temporarily erase the rectangle (to prevent acad from crashing it will call
                // editAsync() which causes an exception - transient graphics and internal AcGiEntity stati are messed up)
                db.BeginSave += new DatabaseIOEventHandler(this.HandleBeginSave);
                // AbortSave and SaveComplete share one handler, so an aborted save also restores
                // the rectangle.
                db.AbortSave += this.HandleSaveCompleteOrAbort;
                //topdatabase - it will not crash when SaveAs asks for an alternative file name to use - it works in plot subsystem
                db.SaveComplete += new DatabaseIOEventHandler(this.HandleSaveCompleteOrAbort);

                this.acadDocument.CommandFailed += new CommandEventHandler(this.AcadCommandEnded);
                this.acadDocument.CommandCancelled += new CommandEventHandler(this.AcadCommandEnded);
                this.acadDocument.CommandEnded += new CommandEventHandler(this.AcadCommandEnded);
                dm.DocumentToBeDestroyed += new DocumentCollectionEventHandler(this.DocumentToBeDestroyed);
                dm.DocumentActivated += new DocumentCollectionEventHandler(this.DocumentActivated);
                this.reactorsAttached = true;
                return;
            }
            // Removing through new delegate instances works because delegates compare equal on
            // target and method.
            db.ObjectModified -= new ObjectEventHandler(this.ObjectModifiedReactor);
            db.ObjectErased -= new ObjectErasedEventHandler(this.ObjectErasedReactor);
            db.BeginSave -= new DatabaseIOEventHandler(this.HandleBeginSave);
            db.SaveComplete -= new DatabaseIOEventHandler(this.HandleSaveCompleteOrAbort);
            db.AbortSave -= this.HandleSaveCompleteOrAbort;
            this.acadDocument.CommandFailed -= new CommandEventHandler(this.AcadCommandEnded);
            this.acadDocument.CommandCancelled -= new CommandEventHandler(this.AcadCommandEnded);
            this.acadDocument.CommandEnded -= new CommandEventHandler(this.AcadCommandEnded);

            dm.DocumentToBeDestroyed -= new DocumentCollectionEventHandler(this.DocumentToBeDestroyed);
            dm.DocumentActivated -= this.DocumentActivated;
            this.reactorsAttached = false;
        }

        /// <summary>on document activation</summary>
        /// <param name="sender">The document manager</param>
        /// <param name="e">ignored</param>
        private void DocumentActivated(object sender, DocumentCollectionEventArgs e)
        {
            if (this.prepareForDelete)
            {
                return;
            }
            // we only want to reset the transient graphics after the capture has been modified somehow - otherwise
            // we are wasting too much screen update time.
            // BTW on the other hand reattaching reactors seems like a reasonable action to do on a document activate event
            // if reactors are detached due to a plot while an edit command was running (the user can do that)
            if (!this.GeometryChangedListenerAttached && !this.Busy)
            {
                if ((DisposableWrapper)Application.DocumentManager.MdiActiveDocument == (DisposableWrapper)this.acadDocument)
                {
                    this.Dispose();
                }
            }
            else if (false == this.reactorsAttached && (DisposableWrapper)e.Document == (DisposableWrapper)this.acadDocument)
            {
                this.AttachListeners(true);
            }
        }

        /// <summary>doc to be destroyed</summary>
        /// <param name="sender">document manager</param>
        /// <param name="e">doc being about to destroy</param>
        private void DocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
        {
            if ((DisposableWrapper)this.acadDocument != (DisposableWrapper)e.Document)
            {
                return;
            }
            // Set before Dispose so that, if Dispose reaches the erase step, it skips selection
            // changes and database writes on the closing document.
            this.documentWillBeDestroyed = true;
            lock (this.geometryChangedListeners)
            {
                this.geometryChangedListeners.Clear();
            }
            if (this.reactorsAttached)
            {
                this.AttachListeners(false);
            }
            this.gripIconHandler.Detach(false);
            // Clearing the id first makes the following Dispose take its early return, so no write
            // is attempted on a document that is going away. The grip handler is detached above
            // because that path never reaches gripIconHandler.Dispose().
            this.captureRectangleId = ObjectId.Null;
            this.Dispose();
        }

        /// <summary>Creates the database entities temporarily - marked as erased (database icon shown in tb
        /// plot capture overview)</summary>
        private void CreateCaptureEntities()
        {
            // make it temporarry valid - autocad in tilemode=true colortable crashes otherwise (even regen requires this)
            // all errors will be translated into a capture unhandled exception in the cp plot commands

            using (new PltDocumentLocker(this.acadDocument, false, false))
            {
                Database db = this.acadDocument.Database;
                bool? undo_recording = db.UndoRecording;
                try
                {
                    // disable undo recording which must be reset if a call to Dispose happens - the called functions would
                    // disable undo recording by themselves if some members of acadDocument would be null (currently does not occur)
                    if (undo_recording.Value)//i don't know why but nullable<bool> == OperationCancelExeption - so i .Value ;-)
                    {
                        db.DisableUndoRecording(true);
                    }

                    using (Transaction trans = this.acadDocument.TransactionManager.StartTransaction())
                    {
                        BlockTable blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead, false) as BlockTable;
                        BlockTableRecord bltRecord = trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite, false) as BlockTableRecord;
                        PltMgCaptureRectangle captureRectangle = new PltMgCaptureRectangle();
                        // The entity must be appended and registered with the transaction before
                        // its ObjectId is valid, and the id is stored before SetCaptureObjects
                        // uses the fields.
                        bltRecord.AppendEntity(captureRectangle);
                        trans.AddNewlyCreatedDBObject(captureRectangle, true);
                        this.captureRectangleId = captureRectangle.ObjectId;
                        // Undo recording is already disabled above, so false is passed; this
                        // overload also sets the entities topmost.
                        this.SetCaptureObjects(captureRectangle, false);
                        captureRectangle.MarkForErasure(false);
                        trans.Commit();
                    }
                }
                finally
                {
                    if (undo_recording.HasValue && undo_recording.Value)//i don't know why but nullable<bool> == OperationCancelExeption - so i .Value ;-)
                    {
                        db.DisableUndoRecording(false);
                    }
                }
            }

            // handle NaN exception - so we have 
            // - world insertion (if this has a value NaN no problem for a FixedScaled Capture, for a NaN this can obvsly not work - but Plot v1 does not supported this at all!
            // - world orientation (Plot v1 had CW - NOT rad given thats wrong this is CCW) - NaN is valid (zero is assumed)
            // - plot working docs
            // - plot non working docs
            double useX = this.insertionPoint.WorldX;
            double useY = this.insertionPoint.WorldY;
            // NaN fallbacks: the world position falls back to the plot position, and a NaN
            // orientation becomes 0.
            if (Double.IsNaN(useX) || Double.IsNaN(useY))
            {
                useX = this.insertionPoint.PlotX;
                useY = this.insertionPoint.PlotY;
            }
            double useOrientation = this.insertionPoint.WorldOrientation;
            if (Double.IsNaN(useOrientation))
            {
                useOrientation = 0.0;
            }

            // we have to recalculate the insertionPoint values here since they may be NaN and it should be updated
            // theoretically the same instance should be updated when calling UpdateCapture
            this.insertionPoint = new PlotCaptureInsertionPoint(useX, useY, useOrientation, this.insertionPoint.PlotX, this.insertionPoint.PlotY, this.insertionPoint.PlotOrientationRadianCW, this.insertionPoint.OrientationUnit);

            // Sent after the transaction has committed and the document lock is released.
            PltCaptureCommands.SendCaptureCommand("_REGEN", true);
        }

        /// <summary>Sets the given database capture object (must be open in write mode) to the current coordinates</summary>
        /// <param name="captureRectangle">The capture rectangle entity that should be updated</param>
        /// <param name="disableUndoRecording">true to disable undo recording</param>
        private void SetCaptureObjects(PltMgCaptureRectangle captureRectangle, bool disableUndoRecording)
        {
            this.SetCaptureObjects(captureRectangle, disableUndoRecording, true);
        }

        /// <summary>Sets the given database capture object (must be open in write mode) to the current coordinates
        /// - all undorecording disabled stuff must happen outside of this function
        /// Hint: Assumes all internal fields are already updated (all update stuff should happen outside of this method
        /// BUG/workaround: a delete/singular transactionreview workaround
        /// - otherwise rect.Erase() was called on line/plcmarker problems on Dispose()
        /// we overlooked this problem while trying a exception caused by Erase()
        /// BUG: trans.GetObject() + OpenMode.ForWrite + TileMode==true + Name=LAYOUT1 causes an AcDbExceptionExeption
        /// on plcmarkerentitiesgroup which seems to clodsen somehow in inner map group definition record
        /// </summary>
        /// <param name="captureRectangle">The capture rectangle entity that should be updated</param>
        /// <param name="disableUndoRecording">true to disable undo recording</param>
        /// <param name="setTopMost">if true the entities will be marked as topmost, otherwise they are not</param>
        private void SetCaptureObjects(PltMgCaptureRectangle captureRectangle, bool disableUndoRecording, bool setTopMost)
        {
            // Requires a live document and a rectangle opened for write in the caller's
            // transaction.
            Database db = this.acadDocument.Database;
            bool? undo_recording = db.UndoRecording;
            try
            {
                // rollback blocks - perhaps memory blocks
                if (disableUndoRecording && undo_recording.Value)//i don't know why but nullable<bool> == OperationCancelExeption - so i .Value ;-)
                {
                    db.DisableUndoRecording(true);
                }

                double useX = this.insertionPoint.WorldX;
                double useY = this.insertionPoint.WorldY;
                // reedundant to the constructor, but this is currently source (2006-10-06) so we have to check the basic values in plcmarkerentitiesgroup
                // be aware IsValidNumber explicitly allows zero here (but not for scale factors)
                if (!IsValidNumber(useX) || !IsValidNumber(useY))
                {
                    useX = this.insertionPoint.PlotInsertion.X;
                    useY = this.insertionPoint.PlotInsertion.Y;
                }
                // The entity is always given the clockwise radian orientation; an invalid value
                // becomes 0.
                double useOrientation = this.insertionPoint.WorldOrientationRadianCW;
                if (!IsValidNumber(useOrientation))
                {
                    useOrientation = 0.0;
                }

                captureRectangle.Set(
                    new Point2d(useX, useY)
                    , this.modelWidth
                    , this.modelHeight
                    , useOrientation);
                // Allowed modifications are reapplied on every write, so block settings survive
                // each update.
                captureRectangle.AllowedModifications = this.rectangleModOptions;
                if (setTopMost)
                {
                    PltCaptureCommands.SetCaptureEntitiesTopMost(captureRectangle);
                }
            }
            finally
            {
                if (disableUndoRecording && undo_recording.HasValue && undo_recording.Value)//i don't know why but nullable<bool> == OperationCancelExeption - so i .Value ;-)
                {
                    db.DisableUndoRecording(false);
                }
                // In finally so the document window regains focus even when setting the entity
                // fails.
                PltCaptureRectangle.SetFocus(this.acadDocument.Window.Handle);
            }
        }

        #endregion //initialization
        #region reactor progress


        /// <summary>reactor to handle external erasing of the capture rectangle entity</summary>
        /// <param name="sender">not used</param>
        /// <param name="e">the object that has been erased has the captureRectangle id..</param>
        private void ObjectErasedReactor(object sender, ObjectErasedEventArgs e)
        {
            if (this.prepareForDelete)
            {
                return;
            }
            // The event is dropped when the update lock cannot be acquired.
            using (PltCaptureRectangleUpdateLock updateLock = new PltCaptureRectangleUpdateLock(this))
            {
                if (false == updateLock.LockAcquired)
                {
                    return;
                }
                if (this.captureRectangleId.IsNull)
                {
                    return;
                }
                // Database-wide reactor: every erase in the drawing arrives here, so only this
                // rectangle's id is acted on.
                if (false == this.captureRectangleId.Equals(e.DBObject.ObjectId))
                {
                    return;
                }
                // Erased state: null insertion point, null id and NaN sizes. Listeners receive
                // exactly these values, with the erased flag set to true.
                this.rectangleErased = true;
                this.insertionPoint = null;
                this.captureRectangleId = ObjectId.Null;
                this.modelHeight = Double.NaN;
                this.modelWidth = Double.NaN;
            }
            // Raised outside the using block, so the update lock is already released when
            // listeners run.
            this.RaiseGeometryChangedEventInApplicationContext(
                new GeometryChangedEventArgs(this.insertionPoint
                    , this.modelWidth
                    , this.modelHeight
                    , true));
        }

        /// <summary>Helper which raises the appropriate event to all registered listeners
        /// and quite often in scale mode - back to the ui (mdiform) to prevent evil ui/backend
        /// threading stuff
        /// </summary>
        /// <param name="args"><seealso cref="OnGeometryChanged(GeometryChangedEventArgs)"/></param>
        private void RaiseGeometryChangedEventInApplicationContext(GeometryChangedEventArgs args)
        {
            if (this.prepareForDelete)
            {
                return;
            }
            // With no command running, listeners are notified at once. Otherwise notification
            // waits until the running command ends, fails or is cancelled.
            if (string.IsNullOrEmpty(this.acadDocument.CommandInProgress))
            {
                this.HandleEditorBeginQuiescent(args);
                return;
            }
            // The document is captured locally so the deferred handler can still unsubscribe after
            // Dispose has nulled acadDocument.
            Document currentAcadDocument = this.acadDocument;
            // The handler is held in a one-element array so the anonymous method can unsubscribe
            // itself; a delegate cannot refer to its own variable before it is assigned.
            CommandEventHandler[] cmdHandler = new CommandEventHandler[1];
            // be sure that we don't receive cmd ended events from older commands (when using the quiescent stuff below)
            bool called = false;
            cmdHandler[0] = delegate(object sender, CommandEventArgs e)
            {
                // 'called' ensures listeners are notified once even though three events are
                // subscribed. End events that still leave a command in progress (an outer command)
                // are skipped, so notification waits for the outermost command to finish.
                if (called || false == string.IsNullOrEmpty(currentAcadDocument.CommandInProgress))
                {
                    return;
                }
                currentAcadDocument.CommandEnded -= cmdHandler[0];
                currentAcadDocument.CommandCancelled -= cmdHandler[0];
                currentAcadDocument.CommandFailed -= cmdHandler[0];
                called = true;
                this.HandleEditorBeginQuiescent(args);
            };
            currentAcadDocument.CommandEnded += cmdHandler[0];
            currentAcadDocument.CommandCancelled += cmdHandler[0];
            currentAcadDocument.CommandFailed += cmdHandler[0];
        }

        /// <summary>does the following (and only this:) start/end compatible reactor chain on entity events) which was implemented
        /// due to stack overflow problems when using the InvokeRequired/Invoke pattern + AutoCAD's own synchronization - this now
        /// no longer occurs
        /// </summary>
        /// <param name="args">the geometry changed event args</param>
        private void HandleEditorBeginQuiescent(GeometryChangedEventArgs args)
        {
            // Without listeners, or once deletion is pending, the instance disposes itself instead
            // of notifying.
            if (false == this.GeometryChangedListenerAttached || this.prepareForDelete)
            {
                this.Dispose();
                return;
            }
            // OnGeometryChanged always runs in application context; from document context it is
            // marshalled there.
            if (Application.DocumentManager.IsApplicationContext)
            {
                this.OnGeometryChanged(args);
            }
            else
            {
                Application.DocumentManager.ExecuteInApplicationContext(
                    delegate
                    {
                        this.OnGeometryChanged(args);
                    }
                    , null
                );
            }
        }

        /// <summary>Catchs the CommandEnded/CommandCanceled/CommandFailed event and applies the transient graphics</summary>
        /// <param name="sender">The document that fired the event</param>
        /// <param name="e">not used</param>
        private void AcadCommandEnded(object sender, CommandEventArgs e)
        {
            // Ignores the end of a nested command while an outer command is still running.
            if (false == string.IsNullOrEmpty(((Document)sender).CommandInProgress))
            {
                return;
            }
            // && binds tighter than ||, so this disposes when deletion is pending, or when nobody
            // listens and the document is idle and active. A live listener alone keeps the
            // instance alive.
            if (this.prepareForDelete || false == this.GeometryChangedListenerAttached && !this.Busy)
            {
                // this may happen when the command gets cancelled and there are no listeners
                // to dispose this when some example code is called from command window
                this.Dispose();
            }
        }

        /// <summary>Catchs the object modified event and applies the transient graphics</summary>
        /// <param name="sender">The database that fired the event</param>
        /// <param name="e">not used</param>
        private void ObjectModifiedReactor(object sender, ObjectEventArgs e)
        {
            if (this.prepareForDelete)
            {
                return;
            }
            using (PltCaptureRectangleUpdateLock updateLock = new PltCaptureRectangleUpdateLock(this))
            {
                if (false == updateLock.LockAcquired)
                {
                    return;
                }
                if (this.captureRectangleId.IsNull
                    || false == this.captureRectangleId.Equals(e.DBObject.ObjectId))
                {
                    return;
                }
                // Intermediate states while dragging are not read into the fields.
                if (this.acadDocument.Editor.IsDragging)
                {
                    return;
                }
                // read instance fields from database and set them, don't update database (ModifyPlotCapture does this)
                try
                {
                    using (new PltDocumentLocker(this.acadDocument, false, false))
                    {
                        Autodesk.AutoCAD.ApplicationServices.TransactionManager tm
                            = this.acadDocument.TransactionManager;
                        using (Transaction trans = tm.StartTransaction())
                        {
                            PltMgCaptureRectangle rect = tm.GetObject(this.captureRectangleId, OpenMode.ForRead, false, false) as PltMgCaptureRectangle;

                            // use local variables to invoke properties
                            Point2d useInsertionPoint = rect.InsertionPoint;
                            double newInsertionPointX = useInsertionPoint.X;
                            double newInsertionPointY = useInsertionPoint.Y;
                            double useRotation = rect.Rotation;
                            // Plot insertion and orientation always come from the values captured
                            // in the constructor; only the world part follows the edit. Rotation
                            // is taken in radians.
                            PlotCaptureInsertionPoint newInsertionPoint = new PlotCaptureInsertionPoint(newInsertionPointX, newInsertionPointY, useRotation, this.plotInsertX, this.plotInsertY, this.plotOrientationCW, MeasuringUnit.Radian);

                            double useModelWidth;
                            double useModelHeight;
                            // With a fixed scale the size always comes from paper size and scale,
                            // never from the entity. A user resize is therefore not taken over;
                            // only position and rotation are read.
                            if (this.fixedScale.IsScaleValid)
                            {
                                useModelWidth = this.fixedScale.GetModelLength(this.paperWidth, MeasuringUnit.Millimeters, this.modelLengthUnit);
                                useModelHeight = this.fixedScale.GetModelLength(this.paperHeight, MeasuringUnit.Millimeters, this.modelLengthUnit);
                            }
                            else
                            {
                                useModelWidth = rect.ModelWidth;
                                useModelHeight = rect.ModelHeight;
                            }
                            this.insertionPoint = newInsertionPoint;
                            this.modelHeight = useModelHeight;
                            this.modelWidth = useModelWidth;
                            trans.Commit();
                        }
                    }
                }
                catch (AutoCAD.Runtime.Exception)
                {
                }
                catch (System.Exception ex)
                {
                    // Other exceptions go to the global handler and are rethrown only if it does
                    // not handle them.
                    PltGlobalExceptionHandler gex = new PltGlobalExceptionHandler(true, false);
                    if (!gex.Handle(ex))
                    {
                        // this is a plugin - we should not break the host app
                        throw;
                    }
                }
            }

            // Built after the update lock is released, from the fields as they now stand.
            GeometryChangedEventArgs args = new GeometryChangedEventArgs(this.insertionPoint, this.modelWidth, this.modelHeight, false);

            // since we have no exception thrown when during erase that want to synchronize back to the window thread first - we can
            // dispatch synchronous - some transient graphics may be flushed twice (but meh)
            // we may be in ApplicationContext (from UpdateCapture) or not (database events)
            this.RaiseGeometryChangedEventInApplicationContext(args);
        }
        #endregion //reactor progress
        #region update
        /// <summary>common code for the updateCapture member
        /// performs all internal updates
        /// Assumes that this captureLayer is not erased/it's acadDocument not DisposableWrapper
        /// </summary>
        /// <param name="insertionPoint">The new insertion point</param>
        /// <param name="newModelWidth">new model width (x)</param>
        /// <param name="newModelHeight">new model height (y)</param>
        /// <param name="targetLengthUnit">The database target length unit which has to fit to the open document</param>
        private void UpdateCaptureInternal(
            PlotCaptureInsertionPoint insertionPoint
            , double newModelWidth
            , double newModelHeight
            , MeasuringUnit targetLengthUnit)
        {
            if (null == (DisposableWrapper)this.acadDocument)
            {
                throw new InvalidOperationException("This instance's AutoCAD document is not available any more");
            }
            // Held across the write. Reactors that cannot acquire the same lock return without
            // reading the entity back.
            using (new PltCaptureRectangleUpdateLock(this))
            {
                using (new PltDocumentLocker(this.acadDocument, false, false))
                {
                    using (Transaction trans = this.acadDocument.TransactionManager.StartTransaction())
                    {
                        PltMgCaptureRectangle rect = trans.GetObject(this.captureRectangleId, OpenMode.ForWrite) as PltMgCaptureRectangle;
                        this.insertionPoint = insertionPoint;
                        // A fixed scale overrides the passed sizes; UpdateCapture(insertionPoint,
                        // unit) passes NaN for both. The paper size is converted into
                        // targetLengthUnit here, not into modelLengthUnit as the reactor does.
                        if (this.fixedScale.IsScaleValid)
                        {
                            // modelWidth / modelHeight may be NaN here
                            newModelWidth = this.fixedScale.GetModelLength(this.paperWidth, MeasuringUnit.Millimeters, targetLengthUnit);
                            newModelHeight = this.fixedScale.GetModelLength(this.paperHeight, MeasuringUnit.Millimeters, targetLengthUnit);
                        }
                        this.modelWidth = newModelWidth;
                        this.modelHeight = newModelHeight;
                        this.SetCaptureObjects(rect, false);
                        trans.Commit();
                    }
                }
            }
            // update icon handler
            this.gripIconHandler.ApplyTransientGraphics();
            this.RaiseGeometryChangedEventInApplicationContext(new GeometryChangedEventArgs(this.insertionPoint, this.modelWidth, this.modelHeight, false));
        }
        #endregion //update
        #endregion //instance methods
        #region autocad UI stuff

        /// <summary>selects or deselects the rectangle on screen using an autocad command</summary>
        /// <param name="setSelected">if true the rectangle will be selected, otherwise
        /// it will be removed from the active selectionset</param>
        private void SetMarkEditable(bool setSelected)
        {
            // Selection changes are applied only when this document is the active one; otherwise
            // nothing happens.
            if ((DisposableWrapper)Application.DocumentManager.MdiActiveDocument != (DisposableWrapper)this.acadDocument)
            {
                return;
            }
            if (setSelected)
            {
                PltCaptureCommands.SendCaptureCommand("_TBPLOTCAPTURESELECT", true);
            }
            else
            {
                try
                {
                    // A null array clears the implied selection. AutoCAD errors, for example while
                    // the editor is busy, are ignored.
                    this.acadDocument.Editor.SetImpliedSelection((ObjectId[])null);
                }
                catch (AutoCAD.Runtime.Exception)
                {
                }
            }
        }
        #endregion //autocad UI stuff
        #region helper
        private bool IsValidNumber(double number)
        {
            return IsValidNumber(number, Double.NegativeInfinity, Double.PositiveInfinity);
        }
        private bool IsValidNumber(double number, double minValueExclusive)
        {
            return IsValidNumber(number, minValueExclusive, Double.PositiveInfinity);
        }
        private bool IsValidNumber(double number, double minValueExclusive, double maxValueExclusiv)
        {
            // NaN and infinity are always invalid. A NaN bound disables both bounds; the bounds
            // are exclusive: IsValidNumber(0, 0) is false while IsValidNumber(0) is true.
            if (Double.IsNaN(number) || Double.IsInfinity(number))
            {
                return false;
            }
            if (Double.IsNaN(minValueExclusive) || Double.IsNaN(maxValueExclusiv))
            {
                return true;
            }
            return (number > minValueExclusive && number < maxValueExclusiv);
        }
        #endregion //helper
        #region properties

        #region instance properties
        /// <summary>true when a listener is attached - when a user is currently viewing the capture in the ui</summary>
        internal bool GeometryChangedListenerAttached
        {
            get
            {
                lock (this.geometryChangedListeners)
                {
                    return this.geometryChangedListeners.Count != 0;
                }
            }
        }

        /// <summary>busy check</summary>
        internal bool Busy
        {
            get
            {
                // Another active document counts as busy, which defers self-disposal until this
                // document is active and idle.
                if ((DisposableWrapper)Application.DocumentManager.MdiActiveDocument != (DisposableWrapper)this.acadDocument)
                {
                    return true;
                }
                if (false == string.IsNullOrEmpty(this.acadDocument.CommandInProgress))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>Returns the objectid of the capture rectangle - may be null when this is erased/invalid</summary>
        internal ObjectId ObjectId
        {
            get
            {
                return this.captureRectangleId;
            }
        }

        /// <summary>true if this instance has been disposed</summary>
        internal bool Disposed
        {
            get
            {
                return this.disposed;
            }
        }

        /// <summary>Returns the AutoCAD document</summary>
        internal Document AcadDocument
        {
            get
            {
                return this.acadDocument;
            }
        }

        /// <summary>Gets the transient icon handler</summary>
        internal PltCaptureGripIconHandler IconHandler
        {
            get
            {
                return this.gripIconHandler;
            }
        }
        /// <summary>insertion point of this capture rectangle</summary>
        internal PlotCaptureInsertionPoint InsertionPoint
        {
            get
            {
                return this.insertionPoint;
            }
        }
        /// <summary>fixed scale member (use setter for update)</summary>
        internal Scale FixedScale
        {
            get
            {
                return this.fixedScale;
            }
            set
            {
                this.fixedScale = value;
            }
        }
        /// <summary>target billing/specified model length unit</summary>
        public MeasuringUnit ModelLengthUnit
        {
            get
            {
                return this.modelLengthUnit;
            }
            set
            {
                // Value 0 is treated as Undefined and rejected like any other non-length unit.
                MeasuringUnitType type = ((int)value == 0) ? MeasuringUnitType.Undefined
                    : UnitDefinitions.UnitDef(value).UnitType;
                if (MeasuringUnitType.Length != type)
                {
                    throw new ArgumentException(string.Format("The parameter's value passed doesn't denote a valid length unit. Unit value passed is: {0}", Enum.GetName(typeof(MeasuringUnit), value)), "value");
                }
                this.modelLengthUnit = value;
            }
        }
        /// <summary>Model width member</summary>
        internal double ModelWidth
        {
            get
            {
                return this.modelWidth;
            }
        }
        /// <summary>Model height member</summary>
        internal double ModelHeight
        {
            get
            {
                return this.modelHeight;
            }
        }

        /// <summary>Sets the rectangle editable state</summary>
        internal bool MarkEditable
        {
            set
            {
                if (false == value)
                {
                    // attached capturerectangle objects from open misalor maps prevent this at deinitialization (use vector renderer to get rid of them )
                    if (false == this.Busy)
                    {
                        this.SetMarkEditable(false);
                    }
                }
                else if (value)
                {
                    // Selection is only requested while the rectangle exists and TileMode is on.
                    if (false == this.captureRectangleId.IsNull && this.acadDocument.Database.TileMode)
                    {
                        this.SetMarkEditable(true);
                    }
                }
            }
        }
        /// <summary>Marks that the user has currently locked the capture editing the rectangle (affects map code)
        /// don't use this for companion entities since this fires events to the capture rectangle object via geometry change event
        /// Use the value UserModificationLocked property</summary>
        internal bool Locked
        {
            get
            {
                return this.lockedForModification;
            }
            set
            {
                this.lockedForModification = value;
            }
        }
        /// <summary>true when this instance marked the capture rectangle externally erased</summary>
        internal bool Erased
        {
            get
            {
                return this.rectangleErased;
            }
        }
        /// <summary>visibility/in-show-modus (non-blocking caching proxy for PltMgCaptureRectangle.Visible)</summary>
        internal bool? Visible
        {
            get
            {
                // ok since visible is cached we don't need the locker (and even are not allowed to use since a recursive
                // read operation from father may differ (will crash de acgiDrawable)) - reason for the recursion are the markers
                if (this.visibleCached.HasValue)
                {
                    return this.visibleCached;
                }
                PropertyInfo visible = PltPropertyHelper<PltMgCaptureRectangle>.GetProperty<bool>(x => x.Visible);
                this.visibleCached = PltPropertyHelper<PltMgCaptureRectangle>.ReadAsNullable<bool>(this, visible);
                return this.visibleCached;
            }
            set
            {
                if (false == value.HasValue)
                {
                    throw new ArgumentNullException("value");
                }
                // No write when the cached value already matches.
                if (this.visibleCached.HasValue && value.Value == this.visibleCached.Value)
                {
                    return;
                }
                PropertyInfo visible = PltPropertyHelper<PltMgCaptureRectangle>.GetProperty<bool>(x => x.Visible);
                if (PltPropertyHelper<PltMgCaptureRectangle>.WriteProperty<bool?>(value, this, visible))
                {
                    this.visibleCached = value;
                }
                else
                {
                    // A failed write clears the cache, so the next get reads the entity again.
                    this.visibleCached = null;
                }
            }
        }

        /// <summary>user modification allowed state (non-blocking caching proxy for PltMgCaptureRectangle.InteractiveEditLocked)</summary>
        internal bool? AllowUserEdit
        {
            get
            {
                // see above
                if (this.allowUserEditCached.HasValue)
                {
                    return this.allowUserEditCached;
                }
                PropertyInfo interactive = PltPropertyHelper<PltMgCaptureRectangle>.GetProperty<bool>(x => x.InteractiveEditLocked);
                bool? locked = PltPropertyHelper<PltMgCaptureRectangle>.ReadAsNullable<bool>(this, interactive);
                // Inverse of InteractiveEditLocked: locked true gives AllowUserEdit false; a null
                // read stays null.
                this.allowUserEditCached = (locked.HasValue) ? !locked : null;
                return this.allowUserEditCached;
            }
            set
            {
                if (false == value.HasValue)
                {
                    throw new ArgumentNullException("value");
                }
                // Clearing the selection happens for false even when the cached value is
                // unchanged.
                if (false == value.Value)
                {
                    this.MarkEditable = false;
                }
                if (this.allowUserEditCached.HasValue && value.Value == this.allowUserEditCached.Value)
                {
                    return;
                }
                PropertyInfo interactive = PltPropertyHelper<PltMgCaptureRectangle>.GetProperty<bool>(x => x.InteractiveEditLocked);
                // The stored flag is the lock, so the negated value is written.
                if (PltPropertyHelper<PltMgCaptureRectangle>.WriteProperty(!value.Value, this, interactive))
                {
                    this.allowUserEditCached = value;
                }
                else
                {
                    this.allowUserEditCached = null;
                }
            }
        }

        /// <summary>True when this instance refers to an open, accessible/not disposed document (and this instance
        /// has not been disposed)</summary>
        internal bool IsAccessibleState
        {
            get
            {
                // Every condition must hold. The save handlers rely on this to skip work after
                // disposal, erasure or deletion preparation.
                return false == this.disposed
                    && false == this.captureRectangleId.IsNull
                    && false == this.prepareForDelete
                    && null != (DisposableWrapper)this.acadDocument
                    && false == ((DisposableWrapper)this.acadDocument).IsDisposed;
            }
        }
        #endregion //instance properties
        #endregion //properties
        #region update methods
        /// <summary>stop updating the ui</summary>
        internal void PrepareForDeletion()
        {
            // Grip graphics are applied while prepareForDelete is still false. After the flag is
            // set, reactors, notifications and activation handling return early, and the next
            // command end disposes the instance.
            this.gripIconHandler.ApplyTransientGraphics(true);
            this.prepareForDelete = true;
        }

        /// <summary>
        /// updates the fixed scale capture to a new insertion point/model width-height target unit
        /// </summary>
        /// <param name="insertionPoint">The new insertion point</param>
        /// <param name="targetLengthUnit">The target billing unit in which all changes are hold</param>
        internal void UpdateCapture(PlotCaptureInsertionPoint insertionPoint, MeasuringUnit targetLengthUnit)
        {
            // Only for fixed-scale captures; the NaN sizes passed on are replaced by sizes derived
            // from the scale.
            if (false == this.fixedScale.IsScaleValid)
            {
                throw new InvalidOperationException("This instance is not fixed scaled - cannot do anything without a model width and/or model height");
            }
            if (null == insertionPoint)
            {
                throw new ArgumentNullException("insertionPoint");
            }
            this.UpdateCaptureInternal(insertionPoint, Double.NaN, Double.NaN, targetLengthUnit);
        }

        /// <summary>updates the unfixed capture to a new value (for all modifications than move)</summary>
        /// <param name="insertionPoint">The new insertion point and orientation</param>
        /// <param name="newModelWidth">model width (x)</param>
        /// <param name="newModelHeight">height (y)</param>
        /// <param name="targetLengthUnit">The target unit</param>
        internal void UpdateCapture(
            PlotCaptureInsertionPoint insertionPoint
            , double newModelWidth
            , double newModelHeight
            , MeasuringUnit targetLengthUnit)
        {
            // Only for unfixed captures; a fixed scale would silently override the given sizes.
            if (this.fixedScale.IsScaleValid)
            {
                throw new InvalidOperationException("This instance is fixed scaled - cannot overwrite with newModelWidth and/or newModelHeight");
            }
            if (null == insertionPoint)
            {
                throw new ArgumentNullException("insertionPoint");
            }
            // Stricter than IsValidNumber: zero and negative sizes are rejected as well, e.g. a
            // width of 0 or -1 throws.
            if (Double.IsNaN(newModelWidth) || Double.IsInfinity(newModelWidth) || newModelWidth <= 0)
            {
                throw new ArgumentException("The width value is invalid", "newModelWidth");
            }
            if (Double.IsNaN(newModelHeight) || Double.IsInfinity(newModelHeight) || newModelHeight <= 0)
            {
                throw new ArgumentException("The height value is invalid", "newModelHeight");
            }
            this.UpdateCaptureInternal(insertionPoint, newModelWidth, newModelHeight, targetLengthUnit);
        }
        #endregion //update methods
        #region command methods

        /// <summary>Make sure that the capture rectangle is visible</summary>
        internal void SetTopMost()
        {
            PltCaptureCommands.SendCaptureCommand("_TBPLOTCAPTURESETTOPMOST", true);
        }
        /// <summary>Zooms to the whole capture area</summary>
        internal void ZoomTo()
        {
            PltCaptureCommands.SendCaptureCommand("_TBPLOTCAPTUREZOOMTO", true);
        }

        /// <summary>This makes the capture rectangle ready for mouse only editing. The following is done:
        /// 1) zoom to the rectangle (whole area), 2) make sure that the rectangle is fully visible
        /// and 3) start to edit the rectangle and show its edit grips</summary>
        internal void PrepareForEdit()
        {
            this.ZoomTo();
            this.SetTopMost();
            // Calls SetMarkEditable directly, so unlike MarkEditable = true there is no TileMode
            // or id check.
            this.SetMarkEditable(true);
        }
        #endregion //command methods
        #region events

        /// <summary>adds/removes a listener that is notified when the geometry of the capture rectangle changes</summary>
        internal event EventHandler<GeometryChangedEventArgs> GeometryChanged
        {
            add
            {
                lock (this.geometryChangedListeners)
                {
                    // Duplicates are allowed; each add needs its own remove.
                    this.geometryChangedListeners.Add(value);
                }
            }
            remove
            {
                lock (this.geometryChangedListeners)
                {
                    for (int i = 0; i < this.geometryChangedListeners.Count; i++)
                    {
                        EventHandler<GeometryChangedEventArgs> l = this.geometryChangedListeners[i];
                        // Removes only the first equal delegate, compared on target and method.
                        if (l.Equals(value))
                        {
                            this.geometryChangedListeners.RemoveAt(i);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>throws the event - this must NOT be called from within backend AutoCAD databased processing (like regen - see externaleventReactor or the drag/points workaround)
        /// it must called from Application Context (really?) (perhaps this could fix the AcGSModelImpl null stuff - perhaps not (i hope it could, since there is no other
        /// GSModel impl - ok - scend thoughts: working on the drawable actually seems to have no effect - original hypothesis (in old source code) is to preven editing the
        /// captures when this rectangle is inside of the selection (when inside of selection - writing - i wrongly assume this - he always latest modification valid (not true)
        /// since captureRectangle instance is not Equals(null) or a ObjectId.Null when valid.. and the map is not locked that would rollback due to locking!
        /// </summary>
        /// <param name="args">The geometry changed event args</param>
        protected virtual void OnGeometryChanged(GeometryChangedEventArgs args)
        {
            // Grips are refreshed before listeners see the change.
            this.gripIconHandler.ApplyTransientGraphics();

            // now reference geometryChangedListeners - since we don't know what could happen due to the notifications - we copy the list values first
            EventHandler<GeometryChangedEventArgs>[] eventListeners;
            lock (this.geometryChangedListeners)
            {
                // With no listeners the instance disposes itself, but only when idle. While a
                // command runs or another document is active it stays, and a later command end or
                // activation can dispose it.
                if (0 == this.geometryChangedListeners.Count)
                {
                    if (false == this.Busy)
                    {
                        this.Dispose();
                    }
                    return;
                }
                eventListeners = new EventHandler<GeometryChangedEventArgs>[this.geometryChangedListeners.Count];
                // Listeners are copied so they run outside the lock and can add or remove handlers
                // during the notification without changing the list being iterated.
                this.geometryChangedListeners.CopyTo(eventListeners);
            }
            foreach (EventHandler<GeometryChangedEventArgs> l in eventListeners)
            {
                l(this, args);
            }
        }

        /// <summary>erases the rectangle before saving - required since TransientGraphics can't be saved in dwg
        /// (creates memory leak da_20-01-2006)
        /// we need the program locker here since the "WriteBegin Event is leaving the database open
        /// and AutoCAD serializes now and then leaving this (begin) first event thread open - this enables other apps
        /// to read/write the capture rectangle atm ;-)) (solution: BeginSave + SaveComplete + Abort
        /// </summary>
        /// <param name="sender">The database thats beeing saved</param>
        /// <param name="e">event args...</param>
        private void HandleBeginSave(object sender, DatabaseIOEventArgs e)
        {
            // After disposal or deletion preparation the id or document may be gone, so nothing is
            // erased.
            if (false == this.IsAccessibleState)
            {
                this.doingSavingCycle = false;
                return;
            }
            this.doingSavingCycle = true;
            // this helps to prevent crashes on Map Desktop plot when the plot cannot find the capture since it was erased!
            using (new PltCaptureRectangleUpdateLock(this))
            {
                bool? undoRecordingState = null;
                try
                {
                    // Save events can arrive outside a command context, so the document is locked
                    // explicitly before writing.
                    using (this.acadDocument.LockDocument())
                    {
                        // it may be savefile that is about to save - so i disable undo here - since the save code runs relatively fast i hope
                        // not to break any non-ancient drawing - since the second begin-save-event can be ignored i guess this is OK
                        undoRecordingState = this.acadDocument.Database.UndoRecording;
                        if (undoRecordingState.Value)
                        {
                            this.acadDocument.Database.DisableUndoRecording(true);
                        }
                        Autodesk.AutoCAD.DatabaseServices.TransactionManager tm = this.acadDocument.TransactionManager;
                        using (Transaction trans = tm.StartTransaction())
                        {
                            PltMgCaptureRectangle captureRectangle = trans.GetObject(this.captureRectangleId, OpenMode.ForWrite, false) as PltMgCaptureRectangle;
                            captureRectangle.MarkForErasure(true);
                            // The entity is erased only for the save. AutoCAD errors are swallowed
                            // so a failure here never stops the save.
                            captureRectangle.Erase(true);
                            trans.Commit();
                        }
                    }
                }
                catch (AutoCAD.Runtime.Exception)
                {
                }
                finally
                {
                    if (undoRecordingState.HasValue && undoRecordingState.Value)
                    {
                        this.acadDocument.Database.DisableUndoRecording(false);
                    }
                }
            }
        }

        /// <summary>restores the erase state after saving has been completed externaly or aborted</summary>
        /// <param name="sender">The database that has been saved</param>
        /// <param name="e">Save complete on success, otherwise abort happend</param>
        private void HandleSaveCompleteOrAbort(object sender, EventArgs e)
        {
            // Shared by SaveComplete and AbortSave: the rectangle is restored whether the save
            // succeeded or not.
            this.doingSavingCycle = false;

            if (false == this.IsAccessibleState)
            {
                return;
            }
            using (new PltCaptureRectangleUpdateLock(this))
            {
                bool? undoRecordingState = null;
                try
                {
                    // ok do deserialization stuf under locking
                    // since it reads database data and we have seen AutoCAD failing to execute shit when doing deserialization
                    // (with both, bool?, true and false as arguments) on the same database (eventhough we previously begined
                    // saving (this seems to have no effect on locks/request queue
                    using (this.acadDocument.LockDocument())
                    {
                        // don't want to undo the reg/unreg - but was this even recorded?!
                        undoRecordingState = this.acadDocument.Database.UndoRecording;
                        if (undoRecordingState.Value)
                        {
                            this.acadDocument.Database.DisableUndoRecording(true);
                        }

                        Autodesk.AutoCAD.DatabaseServices.TransactionManager tm = this.acadDocument.TransactionManager;
                        using (Transaction trans = tm.StartTransaction())
                        {
                            // openErased is true because HandleBeginSave erased the entity.
                            // Erase(false) and MarkForErasure(false) undo its two calls in reverse
                            // order.
                            PltMgCaptureRectangle captureRectangle = trans.GetObject(this.captureRectangleId, OpenMode.ForWrite, true) as PltMgCaptureRectangle;
                            captureRectangle.Erase(false);
                            captureRectangle.MarkForErasure(false);
                            trans.Commit();
                        }
                    }
                }
                catch (AutoCAD.Runtime.Exception)
                {
                }
                finally
                {
                    if (undoRecordingState.HasValue && undoRecordingState.Value)
                    {
                        this.acadDocument.Database.DisableUndoRecording(false);
                    }
                }
            }
        }
        #endregion //events
    }
}
