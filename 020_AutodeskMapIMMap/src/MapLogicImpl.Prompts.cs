using System;
using System.Collections;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map.FeatureHandling;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using Autodesk.Map.IM.Util;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Implementation of the <see cref="MapLogic"/> interface for the TELVELOR graphic interface.
    /// </summary>
    internal partial class MapLogicImpl : MapLogic
    {
        /// <summary>
        /// Display a set of points and associate a symbol with them.
        /// </summary>
        /// <param name="points">The points to show</param>
        /// <param name="symbolName">The symbol to show at the points</param>
        /// <exception cref="ArgumentException"><paramref name="points"/> is an empty
        /// <see cref="FeatureList"/>, is a list of features with no <see cref="FeatureClass"/> or
        /// has a <see cref="FeatureClass"/> that doesn't have a
        /// <see cref="FeatureClassType.PointGeometryWithCoordinates"/>, or contains a 
        /// <see cref="Feature"/> with a bad <see cref="Geometry"/> type.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="points"/> or
        /// <paramref name="symbolName"/> is null</exception>
        public override void MarkPoints(FeatureList points, string symbolName)
        {
            // Each public entry checks first that this member is allowed in the current state,
            // before any argument or connection checks.
            CheckMemberValidity(Members.MarkPoints);

            if (points == null)
            {
                throw new ArgumentNullException("points");
            }
            if (symbolName == null)
            {
                throw new ArgumentNullException("symbolName");
            }

            if (!IsConnected(false))
            {
                // When there is no connection, the call returns quietly instead of throwing, but
                // only after the null arguments have been checked. Null input is still reported
                // even when disconnected.
                return;                     // nothing to do
            }

            // Sorting by TID groups features of the same class together, so the loop below looks
            // up and checks each feature class only once per run of equal TIDs. Without the sort,
            // a class that shows up again later would be checked again, which still works but
            // wastes lookups.
            points.Sort(false);             // sort by TID

            long[] tids = points.TIDs;
            // -1 is a starting value that no TID in the list is expected to equal, so the first
            // entry always triggers a class lookup.
            long tid = -1;
            for (int i = 0, count = tids.Length; i < count; i++)
            {
                long feTid = tids[i];
                if (feTid == tid)
                {
                    continue;               // still going through same TIDs
                }
                tid = feTid;
                FeatureClass fc = _tbConnection.FeatureClasses[feTid];

                // Every distinct class must have a point-like type. One non-point class rejects
                // the whole call before anything is marked, so a bad list never leaves the map
                // partly marked.
                switch (fc.Type)
                {
                    case FeatureClassType.Point:
                        break;

                    default:
                        throw new ArgumentException(Properties.Resources.NotAllFeaturesHavePointTypeGeometry, "points");

                }
            }

            // mark the points
            _mapInterface.MarkPoints(_graphicsConnection, points.FIDs, symbolName);
        }

        /// <summary>
        /// Remove all markers created by calls to
        /// <see cref="MarkPoints(FeatureList, string)"/>.
        /// </summary>
        /// <remarks>
        /// <para>This method will not do anything except if the CoordMap interface is being
        /// used ... i.e. if MisaLor is active.  It is optional and is a nop if it's not
        /// implemented.</para>
        /// </remarks>
        public override void UnmarkPoints()
        {
            CheckMemberValidity(Members.UnmarkPoints);

            if (IsConnected(false))
            {
                _mapInterface.UnmarkPoints(_graphicsConnection);
            }
        }

        /// <summary>
        /// erase the polygon(s) with the ids in nativeEntityIds
        /// </summary>
        /// <param name="nativeEntityIds"> the array of id of pots to erase</param>
        public override void EraseNativeEntities([NotNull] long[] nativeEntityIds)
        {
            CheckMemberValidity(Members.EraseNativeEntities);

            _mapInterface.EraseNativeEntities(nativeEntityIds);
        }

        /// <summary>
        /// Draws a polygon that is not associated with one of the tables (i.e.
        /// it's not a feature ... it's native to the graphic interface).
        /// </summary>
        /// <param name="polygon">Polygon geometry to draw via the MapInterface or null to do nothing</param>
        /// <param name="color">If the polygon does not have a color, use this one</param>
        /// <returns>The handle of the object that was drawn.  This is used for later erase.</returns>
        [NotNull]
        public override long[] DrawNativeEntityPolygon(Polygon polygon, int color)
        {
            // The default overload draws with no fill pattern and a scale and spacing of 2.0.
            return DrawNativeEntityPolygon(polygon, color, null, 2.0, 2.0);
        }

        /// <summary>
        /// Drae a polygon as a native entity with a specific pattern, scale and spacing
        /// </summary>
        /// <param name="polygon">polygon to be drawn</param>
        /// <param name="color">color of polygon lines</param>
        /// <param name="patternName">name of pattern for filled polygon</param>
        /// <param name="patternScale">scale of the fill pattern</param>
        /// <param name="patternSpace">space between repeats of fill pattern</param>
        /// <returns>list of native id's assigned to the created items</returns>
        [NotNull]
        public override long[] DrawNativeEntityPolygon(Polygon polygon, int color, string patternName, double patternScale, double patternSpace)
        {
            // This is checked against the IsConnect member rather than a drawing-specific one, and
            // it does not test the connection before drawing.
            CheckMemberValidity(Members.DrawNativeEntityPolygon);
            return _mapInterface.DrawNativeEntityPolygon(docCoordSys, polygon, color, patternName, patternScale, patternSpace);
        }

        /// <summary>
        /// Gets a point from the user.
        /// </summary>
        /// <remarks>
        /// Messages are displayed on a prompt line ... if messages are turned on in the Options dialog.
        /// "pick points" highlight mode is used during this call if it's turned on in the Options dialog.
        /// </remarks>
        /// <param name="prompt">This is the message to display to the user while waiting</param>
        /// <returns>The resulting point or null if the user aborted
        /// (e.g. hit <b>escape</b>).
        /// </returns>
        public override Point GetPoint(string prompt)
        {
            CheckMemberValidity(Members.GetPoint);

            if (!IsConnected(false))
            {
                return null;                        // nothing to do
            }

            // Focus is moved to the map window before prompting, so user input reaches the map
            // window.
            SetFocus();             // req by Raster8 bug fix

            MapPromptPointResult pr = _mapInterface.GetPoint(_graphicsConnection, prompt);

            // Any status other than OK, including a keyword or a cancel, comes back as null. Use
            // the overload with the out parameter to tell these apart.
            return pr.Status == MapPromptStatus.OK ? pr.Point : null;
        }

        [CanBeNull]
        public override Point GetPoint(string prompt, out MapPromptStatus mapPromptStatus)
        {
            // The status is set first so the out parameter always has a value, even when an early
            // return happens while disconnected. In that case it stays Undefined.
            mapPromptStatus = MapPromptStatus.Undefined;
            
            CheckMemberValidity(Members.GetPoint);

            if (!IsConnected(false))
            {
                return null;                        // nothing to do
            }

            SetFocus();             // req by Raster8 bug fix

            MapPromptPointResult pr = _mapInterface.GetPoint(_graphicsConnection, prompt);

            mapPromptStatus = pr.Status;
            
            return pr.Status == MapPromptStatus.OK ? pr.Point : null;
        }        

        /// <summary>
        /// Gets a polygon (rectangular) from the user.
        /// </summary>
        /// <remarks>
        /// <para>Asks the user for two points. The messages are displayed on a prompt line. Highlight
        /// mode is <b>point selection</b>. If features are returned, the highlight mode
        /// is changed to <b>full selection</b></para>.
        /// </remarks>
        /// <param name="firstPrompt">This is the message to display to the user while waiting for the
        /// first point</param>
        /// <param name="secondPrompt">The message to display while waiting for the second point</param>
        /// <returns>polygon from user or null if user aborts.
        /// </returns>
        public override Polygon GetRectangle(string firstPrompt, string secondPrompt)
        {
            CheckMemberValidity(Members.GetRectangle);

            if (!IsConnected(false))
            {
                return null;                // nothing to do
            }

            SetFocus();                     // req by Raster8 bug fix

            Polygon retVal = _mapInterface.GetRectangle(_graphicsConnection, firstPrompt, secondPrompt);

            return retVal;
        }
        /// <summary>
        /// Gets a polygon from the user while adhering to certain constraints.
        /// </summary>
        /// <remarks>
        /// <para>Highlight
        /// mode is <b>point selection</b>. If features are returned, the highlight mode
        /// is changed to <b>full selection</b></para>.
        /// </remarks>
        /// <param name="prompt">This is the message to display to the user while waiting</param>
        public override Polygon GetPolygon(string prompt)
        {
            CheckMemberValidity(Members.GetPolygon);

            if (!IsConnected(false))
            {
                return null;                // nothing to do
            }

            SetFocus();                     // req by Raster8 bug fix

            Polygon retVal = _mapInterface.GetPolygon(_graphicsConnection, prompt);

            return retVal;
        }

        [NotNull]
        public override MapPromptLineStringResult GetLineString(MapPromptLineStringOptions options)
        {
            CheckMemberValidity(Members.GetLineString);

            if (!IsConnected(false))
            {
                // This returns null even though the method is marked NotNull. Callers should
                // expect that when not connected.
                return null;
            }

            SetFocus();
            // The map interface's digitizing takes the dimension only; zero-length input and
            // duplicate points are left to it.
            LineString ls = _mapInterface.DigitizeLineString(_graphicsConnection, options.PromptMessage, null,
                                                             noDimensions: options.Dimension, onlyOne: false);
            // A null line string from digitizing is treated as a cancel by the user.
            return new MapPromptLineStringResult(ls == null ? MapPromptStatus.Cancel : MapPromptStatus.OK, ls);
        }

        /// <summary>
        /// Write a message to a promptline.
        /// </summary>
        /// <param name="message">The message to write</param>
        public override void WriteMessage(string message)
        {
            CheckMemberValidity(Members.WriteMessage);

            if (_mapInterface != null)
            {
                _mapInterface.WriteMessage(message);
            }
        }

        /// <summary>
        /// Tell AutoCAD to display the standard 'Command:' prompt.
        /// </summary>
        public override void AcedPostCommandPrompt()
        {
            if (_mapInterface != null)
            {
                _mapInterface.AcedPostCommandPrompt();
            }
        }

      
        /// <summary>
        /// Gets a logical response to a question from the user.
        /// </summary>
        /// <param name="question">The question to ask the user</param>
        /// <returns>
        /// <c>True</c> if the user responded <b>yes</b> and <c>false</c> if the
        /// user responded <b>no</b> or aborted.
        /// </returns>
        public override bool GetYesNo(string question)
        {
            CheckMemberValidity(Members.GetYesNo);
            SetFocus();
            // If mapInterface is TELVELOR mode, then this.mapInterface is valid
            return (_mapInterface != null) ? _mapInterface.GetYesNo(question) : false;
        }

        public override bool GetYesNo(string question, out bool aborted)
        {
            CheckMemberValidity(Members.GetYesNo);
            SetFocus();                 // req by Raster10 bug fix
            aborted = false;

            // When keyword prompts are available, yes/no is asked through them so that an abort
            // can be detected. Keyword index 0 is Yes. A negative response means the user aborted.
            if (IsValid(Members.GetYesNo))
            {
                var mapPromptKeywordOptions = new MapPromptKeywordOptions(question, null);

                mapPromptKeywordOptions.KeyWordList.Add(Yes, Properties.Resources.Yes);
                mapPromptKeywordOptions.KeyWordList.Add(No, Properties.Resources.No);
                // This is called after both keywords are added, so the prompt text includes both
                // of them.
                mapPromptKeywordOptions.ReFormatKeyWords();

                int response = GetKeyword(mapPromptKeywordOptions);
                aborted = response < 0;

                return response == 0;
            }
            
            // Without a map interface, no question can be asked, so the call reports an abort
            // instead of a plain "no".
            if (_mapInterface == null)
            {
                aborted = true;
                return false;
            }

            aborted = false;
            // Once the question goes through the plain yes/no call, an abort can't be told apart
            // from "no", so aborted stays false.
            return _mapInterface.GetYesNo(question);
        }

        /// <summary>
        /// Gets one of a set of responses from the user.
        /// </summary>
        /// <param name="question">The question to ask the user</param>
        /// <param name="keywordList">A list of possible responses from the user</param>
        /// <returns><c>-1</c> if the user aborted and otherwise the index of the keyword in
        /// keywordList that the user chose</returns>
        public override int GetKeyword(string question, string[] keywordList)
        {
            return GetKeyword(new MapPromptKeywordOptions(question, keywordList));
        }

        /// <summary>
        /// Gets one of a set of responses from the user.
        /// </summary>
        /// <param name="options">The prompt options to use</param>
        /// <returns><c>-1</c> if the user aborted and otherwise the index of the keyword in
        /// keywordList that the user chose</returns>
        public override int GetKeyword(MapPromptKeywordOptions options)
        {
            CheckMemberValidity(Members.GetKeyword);
            SetFocus();                 // req by Raster10 bug fix

            // Returning -1 with no interface matches the documented abort value, so callers need
            // no separate null check.
            return (_mapInterface != null) ? _mapInterface.GetKeyword(options) : -1;
        }

        /// <summary>
        /// Zoom to the area defined by the given polygon.
        /// </summary>
        /// <param name="polygon">The area to zoom in on</param>
        private void ZoomGoTo(Polygon polygon)
        {
            // Geometry with no bounds, for example an empty polygon, is ignored rather than
            // zooming to an undefined area.
            BoundingCube boundingCube = polygon.Bounds;
            if (boundingCube == null)
            {
                return;
            }

            Point ll = new Point(boundingCube.MinX, boundingCube.MinY);
            Point ur = new Point(boundingCube.MaxX, boundingCube.MaxY);
            ZoomGoTo(ll, ur);
        }

        /// <summary>
        /// Zoom to the extent defined by the given lower left and upper right points.
        /// </summary>
        /// <param name="lowerLeft">The point at the lower left corner of the zoom area</param>
        /// <param name="upperRight">The point at the upper right corner of the zoom area</param>
        public override void ZoomGoTo(Point lowerLeft, Point upperRight)
        {
            CheckMemberValidity(Members.ZoomGoTo);

            if (!IsConnected(false))
            {
                return;                 // nothing to do
            }

            SetFocus();                 // req by Raster10 bug fix

            // IsConnected only checks the connection. The map interface can still be null, and in
            // that case nothing is drawn.
            if (_mapInterface == null)
            {
                return; // nothing to do ... peek mode
            }

            // The corners are swapped axis by axis, so callers may pass any two opposite corners.
            // The rest of the method assumes lowerLeft holds the minimum values.
            if (lowerLeft.X > upperRight.X) // if x are backwards, swap
            {
                double swap = lowerLeft.X; lowerLeft.X = upperRight.X; upperRight.X = swap;
            }
            if (lowerLeft.Y > upperRight.Y) // if y are backwards, swap
            {
                double swap = lowerLeft.Y; lowerLeft.Y = upperRight.Y; upperRight.Y = swap;
            }
            // A single point, or two identical corners, has no area to show. A fixed window of
            // ZoomPointWidth by ZoomPointHeight is centred on it. For example, a point (100, 50)
            // with width 20 and height 10 gives the corners (90, 45) and (110, 55).
            if ((lowerLeft.X == upperRight.X) && (lowerLeft.Y == upperRight.Y)) // if too little area to see
            {
                lowerLeft  = new Point(lowerLeft.X - (_documentMapSettings.ZoomPointWidth / 2), lowerLeft.Y - (_documentMapSettings.ZoomPointHeight / 2) );
                upperRight = new Point(upperRight.X + (_documentMapSettings.ZoomPointWidth / 2), upperRight.Y + (_documentMapSettings.ZoomPointHeight / 2) );
            }
            else if (_documentMapSettings.ZoomRatioForHighlight > 0.0) // see if the area needs to be larger
            {
                double width = upperRight.X - lowerLeft.X;
                double height = upperRight.Y - lowerLeft.Y;
                // The growth factor is _deleteTimerInterval divided by ZoomRatioForHighlight. The
                // guard above ensures the divisor is greater than zero. For example, with a ratio
                // of 0.5 and an interval of 1, the scale is 2.
                double scale = _deleteTimerInterval / _documentMapSettings.ZoomRatioForHighlight;

                // A zero-width extent, such as a vertical line, borrows the height so it becomes
                // square and the square branch scales both sides. A zero-height extent borrows the
                // width in the same way. Both can't be zero here, because that case was handled
                // above.
                if (0 == width)
                {
                    width = height;
                }
                else if (0 == height)
                {
                    height = width; 
                }

                double widthNew;
                double heightNew;
                // Only the longer side is scaled, and a square scales both sides. For example, a
                // 40 by 10 extent with scale 2 becomes 80 by 10, and each corner moves 20 outward
                // in X.
                if (width > height)
                {
                    widthNew = width * scale;
                    heightNew = height; // same as before
                }
                else if (height == width)
                {
                    widthNew = width * scale;
                    heightNew = height * scale;
                }
                else
                {
                    heightNew = height * scale;
                    widthNew = width; // same as before
                }
                // Half of the growth goes on each side, so the view stays centred on the original
                // extent.
                double deltaX = ((widthNew - width) / 2.0);
                double deltaY = ((heightNew - height) / 2.0);
                lowerLeft =  new Point(lowerLeft.X  - deltaX, lowerLeft.Y  - deltaY );
                upperRight = new Point(upperRight.X + deltaX, upperRight.Y + deltaY );
            }

            _mapInterface.ZoomGoTo(_graphicsConnection, lowerLeft.X, lowerLeft.Y, upperRight.X, upperRight.Y);
        }

        /// <summary>
        /// Zoom to the extent of the set of features given.
        /// </summary>
        /// <remarks>
        /// <para>Allows the GraphicInterface to do any desired fancy zoom, if it wants.
        /// This is implemented through a call to the referenced GraphicInterface
        /// to do the work.</para>
        /// </remarks>
        /// <param name="fids">The set of features to which to zoom</param>
        public override void ZoomGoTo(MapFeatureClassFIDs fids)
        {
            CheckMemberValidity(Members.ZoomGoTo);

            if (!IsConnected(false))
            {
                return;                         // nothing to do
            }

            SetFocus();                         // req by Raster10 bug fix

            if (_mapInterface == null)
            {
                return;                         // nothing to do
            }

            // Zooming to features is optional for a map interface. When it is not implemented,
            // this call does nothing rather than falling back to a bounding-box zoom.
            if (_mapInterface.IsImplemented(MapInterface.ImplementedMask.ZoomGoTo))
            {
                MapInterface.ZoomInformation zi = new MapInterface.ZoomInformation(_documentMapSettings.ZoomRatioForHighlight,
                                                                   _documentMapSettings.ZoomPointWidth, _documentMapSettings.ZoomPointHeight);
                _mapInterface.ZoomGoTo(_graphicsConnection, fids, zi);
            }
        }

        /// <summary>
        /// Call back function to define the selection set.
        /// </summary>
        /// <param name="FIDs">The set of features which will be selected</param>
        public override void DefineSelectionSet(MapFeatureClassFIDs FIDs)
        {
            CheckMemberValidity(Members.DefineSelectionSet);

            SetFocus();

            if (_mapInterface == null)
            {
                return;                         // nothing to do
            }

            _mapInterface.DefineSelectionSet(_graphicsConnection, FIDs);
        }

        /// <summary>
        /// Call back function to define the selection set.
        /// </summary>
        /// <param name="features">The set of features to select</param>
        public override void DefineSelectionSet(FeatureList features)
        {
            // The feature list is converted to class-grouped IDs, so both overloads go through the
            // same selection code.
            MapFeatureClassFIDs fids = new MapFeatureClassFIDs();
            fids.Add(features);
            DefineSelectionSet(fids);
        }

        /// <summary>
        /// Raise the ViewPort with the ID given.
        /// </summary>
        /// <param name="boundaryID">The ID of the viewport to raise. NOTE: the viewport ID is same as the boundary name</param>
        public override void ZoomToBoundary(Guid boundaryID)
        {
            CheckMemberValidity(Members.ZoomToBoundary);

            if (_mapInterface == null)
            {
                return;                         // nothing to do
            }

            // Guid.Empty is passed as null, which asks for the default boundary instead of one
            // called "00000000-…".
            _mapInterface.ZoomToBoundary(_graphicsConnection, ((boundaryID == Guid.Empty) ? null : boundaryID.ToString()));

            SetFocus();                         // req by Raster10 bug fix

            // The viewport ID is recorded only after the zoom call returns. If the call throws,
            // the earlier ID stays in place.
            _lastViewPortId = boundaryID;
        }

        /// <summary>
        /// Exec a native graphic interface command.
        /// </summary>
        /// <param name="command">The command to execute</param>
        public override void ExecuteNativeCommand(string command)
        {
            CheckMemberValidity(Members.ExecuteNativeCommand);

            SetFocus();                 // req by Raster10 bug fix

            if (_mapInterface == null)
            {
                return;                 // nothing to do
            }

            _mapInterface.ExecuteNativeCommand(command);
        }

        /// <summary>
        /// Handle deleting the selected set of objects.
        /// </summary>
        /// <param name="prompt"> text to prompt with on digitizing </param>
        public override void DeleteFeatures(string prompt)
        {
            CheckMemberValidity(Members.DeleteFeatures);

            if (!IsConnected(false))          // connected?
            {
                return;                     // nothing to do
            }

            SetFocus();

            long[] FIDs = null;
            long[] TIDs = null;

            if (_mapInterface == null)
            {
                return;                     // nothing to do
            }

            bool deleted = _mapInterface.Delete(_graphicsConnection, Autodesk.Map.IM.Map.Properties.Resources.PleaseSelectFeaturesToDelete, out FIDs, out TIDs);

            // Only a confirmed, non-empty selection is removed from the database. Cancelling
            // removes nothing.
            if (deleted && (FIDs != null) && (FIDs.Length > 0))
            {
                FidTidArray fidTidArray = new FidTidArray(FIDs, TIDs);
                DeleteFidTidArray(fidTidArray);
            }
        }

        /// <summary>
        /// Allow a user to select a set of features and update those features.
        /// </summary>
        /// <param name="prompt">The text to display prompting the user to select features to modify</param>
        /// <returns>The updated features or null if user aborted</returns>
        public override FeatureList UpdateFeatures(string prompt)
        {
            CheckMemberValidity(Members.UpdateFeatures);

            if (!IsConnected(false)) // connected?
            {
                return null; // nothing to do
            }

            if (_mapInterface == null)
            {
                return null; // nothing to do
            }
            string msg = Properties.Resources.GraphicInterfaceCannotWrite;
            // Updating needs to read point and line geometries back from the map. If either one is
            // missing, the call fails before the user is asked to select anything.
            if ((_mapInterface.ImplementedMembers & MapInterface.ImplementedMask.GetPointGeometries) == 0)
            {
                throw new ApplicationException( string.Format(msg, "GetPointGeometries"));
            }
            if ((_mapInterface.ImplementedMembers & MapInterface.ImplementedMask.GetLSGeometry) == 0)
            {
                throw new ApplicationException( string.Format( msg, "GetLSGeometry"));
            }

            SetFocus();

            long[] FIDs = null;
            long[] TIDs = null;
            FeatureList updatedFeatures = new FeatureList();
            FeatureList regenList = new FeatureList();

            bool accepted = _mapInterface.Update(_graphicsConnection, prompt, out FIDs, out TIDs);

            // A cancelled or empty selection returns an empty list, not null, even though the
            // summary says null on abort.
            if (!accepted || ((FIDs == null) || (FIDs.Length == 0)))
            {
                return updatedFeatures;
            }

            using (MapDrawBurst mapDrawBurst = base.InitiateDrawBurst())
            {
                FeatureClasses fcs = _tbConnection.FeatureClasses; // the Feature classes
                FidTidArray fidTidArray = new FidTidArray(FIDs, TIDs);
                // The pairs are de-duplicated and then sorted by TID, so the loop can process each
                // feature class as one contiguous batch. fidTids[0] is only safe because the check
                // above rules out an empty selection.
                fidTidArray.RemoveDuplicateFIDs();
                fidTidArray.Sort(false);

                FidTidPair[] fidTids = fidTidArray.ToArray();
                long tid = fidTids[0].TID;
                FeatureClass fc = fcs[tid];
                ArrayList fidsToProcess = new ArrayList();

                for (int i = 0, count = fidTids.Length; i < count; i++)
                {
                    fidsToProcess.Add(fidTids[i].FID);
                    // The batch for the current class is flushed at the last pair, or when the
                    // next pair belongs to a different TID.
                    if (((i + 1) == count) || (fidTids[i + 1].TID != tid)) // if last one or changed TIDs
                    {
                        bool isReadOnly = IsReadOnly(fc, null);
                        if (isReadOnly)
                        {
                            Message(string.Format(Autodesk.Map.IM.Map.Properties.Resources.TheFeatureClassIsReadOnlyNotAllowed, fc.Caption));
                        }
                        else if (fidsToProcess.Count > 0)
                        {
                            try
                            {
                                Message(string.Format(Autodesk.Map.IM.Map.Properties.Resources.PleaseWaitUpdatingFeatureClass, fc.Caption));
                                long[] fidsToProcessArr = (long[])fidsToProcess.ToArray(typeof(long));
                                 
                                // If another update is already running, the method returns at once
                                // with what was updated so far. Batches that are still waiting are
                                // skipped, and the "Done" message is never shown.
                                if (featureHandlingFactory.IsBusy)
                                {
                                    this.Message(Properties.Resources.msgUpdateOperationInProgress);
                                    return updatedFeatures;
                                }

                                IFeatureHandling featureHandlingIfc = featureHandlingFactory.Create(fc.Type);
                                Feature[] newFeatures = null;
                                // Geometry types with no update handler are reported to the user
                                // and skipped. The remaining classes are still processed.
                                if (featureHandlingIfc == null)
                                {
                                    string updateNotSupportGeom = string.Format(Properties.Resources.UpdatingOfGeometryTypeNotSupported, fc.Type.ToString());
                                    this.Message("\n" + updateNotSupportGeom + "\n");
                                    System.Windows.Forms.MessageBox.Show((System.Windows.Forms.IWin32Window)null, updateNotSupportGeom, ProductInfo.CurrentProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                }
                                else
                                    using (featureHandlingIfc)
                                    {
                                        if ((newFeatures = featureHandlingIfc.UpdateFeatures(fidsToProcessArr, fc, _mapInterface, _graphicsConnection)) != null)
                                            foreach (Feature feature in newFeatures)
                                                if (feature != null)
                                                {
                                                    Feature featureNeedReGerate = feature;

                                                    // When UpdateFeature returns false, the feature is
                                                    // queued to be redrawn from the database rather than
                                                    // reported as updated.
                                                    if (fc.UpdateFeature(ref featureNeedReGerate, false))
                                                        updatedFeatures.Add(featureNeedReGerate);
                                                    else
                                                        regenList.Add(featureNeedReGerate); 
                                                }
                                    }
                            }
                            catch (System.Exception ex)
                            {
                                // A single-feature batch passes that FID for error reporting.
                                // Larger batches pass long.MinValue to mean "no single feature".
                                if (!MapCommon.HandleFeatureClassGeneric(_application, ex, fc,
                                     fidsToProcess.Count == 1 ? (long)fidsToProcess[0] : long.MinValue))
                                {
                                    throw; // not handled ... rethrow it
                                }
                            }
                        }
                        // After the last batch there is no next pair, so the state is advanced
                        // only when there is one.
                        if (i + 1 < count)
                        {
                            fc = fcs[tid = fidTids[i + 1].TID];
                            fidsToProcess.Clear();
                        }
                    }
                }

                // This runs inside the draw burst, so the redraws happen together with the update.
                RegenerateFeatures(true, regenList);

                // recreates the burst object after the call to reload the caches in the UI.
                // That burst has to be disposed of to be sure it's disposal event has
                // gotten out before we can send the Refreshed mesage.  This force it to
                // do nothing (may not be necessary, but this protects us from it).
                mapDrawBurst.RegenerateAfterDisposal = true;
            }

            Message(Autodesk.Map.IM.Map.Properties.Resources.Done);

            return updatedFeatures;
        }

        /// <summary>
        /// Allows the user to digitize some feature (e.g. points, lines, areas...).
        /// </summary>
        /// <param name="featureClass">The feature class in which to save the features</param>
        /// <param name="digiType">The type of feature to digitize</param>
        /// <param name="prompt">The word "Points" or similarly short text to show with each prompt</param>
        /// <param name="questionForCompounds">The question to ask before digitizing each feature.
        /// Only applies to compound features</param>
        /// <param name="onlyOne">If <c>True</c>, digitize only one feature</param>
        /// <returns>The digitized features</returns>
        public override FeatureList DigitizeFeatures(FeatureClass featureClass, FeatureClassType digiType,
            string prompt, string questionForCompounds, bool onlyOne)
        {
            return DigitizeFeatures(featureClass, digiType, prompt, questionForCompounds, onlyOne, null);
        } // DigitizeFeatures(5)

        /// <summary>
        /// Allows the user to digitize some feature that occurs within a compound.
        /// </summary>
        /// <param name="featureClass">The feature class in which to save the features</param>
        /// <param name="digiType">The type of feature to digitize</param>
        /// <param name="prompt">The word "Points" or similarly short text to show with each prompt</param>
        /// <param name="questionForCompounds">The question to ask before digitizing each feature.
        /// Only applies to compound features</param>
        /// <param name="onlyOne">If <c>True</c>, digitize only one feature</param>
        /// <param name="compoundParent">The parent of the digitized features. Must be a
        /// compound feature or null.</param>
        /// <returns>The digitized features</returns>
        public override FeatureList DigitizeFeatures(FeatureClass featureClass, FeatureClassType digiType,
            string prompt, string questionForCompounds, bool onlyOne, Feature compoundParent)
        {
            MapLogic.InsertFeatureDelegate insertDelegate;
            
            // This version has no stand-alone inner or outer polygon class types (the other version's
            // ones were inserted through their compound child class), so every class inserts into itself.
            insertDelegate = featureClass.InsertFeature;
            
            return DigitizeFeatures(featureClass, digiType, prompt, questionForCompounds, onlyOne, compoundParent,
                                    insertDelegate, null);
        }
        
        
        public override FeatureClass FireBeforeDigitizingEvent(FeatureClass originalFeatureClass)
        {
            FeatureClass featureClass = null;

            MapLogic.BeforeDigitizingCancelEventArgs beforeDigitizingEventArgs =
                new MapLogic.BeforeDigitizingCancelEventArgs(originalFeatureClass);

            // Fire the event
            if (BeforeDigitizing != null)
            {
                BeforeDigitizing(this, beforeDigitizingEventArgs);
            }

            // If proper to do so, set the feature class in use to be the result of the event
            if (!beforeDigitizingEventArgs.Cancel)
            {
                featureClass = beforeDigitizingEventArgs.FeatureClassToDigitize;
            }
            return featureClass;
        }

        public override FeatureList FireAfterDigitizingEvent(FeatureClass originalFeatureClass,
                                                             FeatureClass representationFeatureClass,
                                                             FeatureList locationFeatures)
        {
            MapLogic.AfterDigitizingEventArgs afterDigitizingEventArgs =
                new MapLogic.AfterDigitizingEventArgs(originalFeatureClass, representationFeatureClass, locationFeatures);

            // Fire the event
            if (AfterDigitizing != null)
            {
                AfterDigitizing(this, afterDigitizingEventArgs);
            }

            // Handlers can replace the result. Whatever list the event arguments hold afterwards
            // is returned, which may be the original location features.
            return afterDigitizingEventArgs.RealWorldFeatures;
        }

        /// <summary>
        /// Allows the user to digitize some feature (e.g. points, lines, areas...) that relies on a
        /// callback to store (insert) the feature in the database.
        /// </summary>
        /// <param name="featureClass">The feature class in which to save the features</param>
        /// <param name="digiType">The type of feature to digitize</param>
        /// <param name="prompt">The word "Points" or similarly short text to show with each prompt</param>
        /// <param name="questionForCompounds">The question to ask before digitizing each feature.
        /// Only applies to compound features</param>
        /// <param name="onlyOne">If <c>True</c>, digitize only one feature</param>
        /// <param name="compoundParent">The parent of the digitized features. Must be a
        /// compound feature or null.</param>
        /// <param name="insertDelegate">A callback to create the feature with the cretaed geometry.
        /// Typically this would be the <see cref="FeatureClass.InsertFeature(object[])"/> method but can
        /// be a database specific implementation to accommodate specialized features (such a rasters).</param>
        /// <param name="userDefinedOrientation">
        /// For use with <c>digiType</c> of <see cref="FeatureClassType.LineString"/> to indicate
        /// that the orientation to the linestrings should be established by the user and that the
        /// <see cref="Geometry.IsSimple()"/> method should <i>not</i> be called to change the
        /// order of the <see cref="Point"/>s in the <see cref="Geometry"/>.
        /// </param>
        /// <returns></returns>
        public override FeatureList DigitizeFeatures([JetBrains.Annotations.NotNull] FeatureClass featureClass, FeatureClassType digiType,
            string prompt, string questionForCompounds, bool onlyOne, [CanBeNull] Feature compoundParent,
            [JetBrains.Annotations.NotNull] MapLogic.InsertFeatureDelegate insertDelegate, bool? userDefinedOrientation)
        {
            return DigitizeFeatures(featureClass, digiType, prompt, questionForCompounds, onlyOne, compoundParent,
                                    insertDelegate, userDefinedOrientation, null);
        }

        /// <summary>
        /// Tells whether the database refuses the given operations on the class (a read-only table or
        /// missing privileges); no operations (null) asks for updating, as UpdateFeatures does.
        /// </summary>
        private static bool IsReadOnly([NotNull] FeatureClass featureClass, [CanBeNull] Autodesk.Map.IM.Data.Provider.PrivilegeType[] operations)
        {
            string message;
            return !featureClass.IsDatabaseOperationAllowed(operations ?? new[] { Autodesk.Map.IM.Data.Provider.PrivilegeType.Update }, out message);
        }
    }
}
