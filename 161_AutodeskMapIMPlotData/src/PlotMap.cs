using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.SpatialService;
using Autodesk.Map.IM.Templates;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Color = System.Drawing.Color;

namespace Autodesk.Map.IM.Plot.Data
{
    [System.Diagnostics.DebuggerDisplay("Parent = {Parent}, DrawIndex = {DrawIndex}")]
    internal class PlotMap : PlotEntity, IPlotMap
    {
        private IPlotBase parent;

        internal PlotMap(IPlotConnection plotConnection, Feature topobaseFeature, IPlotBase plotBase)
            : this(plotConnection, topobaseFeature)
        {
            parent = plotBase;
        }

        internal PlotMap(IPlotConnection plotConnection, Feature topobaseFeature)
            : base(plotConnection, topobaseFeature)
        {
        }

        #region IPlotMap Members

        /// <summary>
        /// Access to the parent plot object
        /// </summary>
        public IPlotBase Parent
        {
            get
            {
                // The parent is loaded lazily on first access and refreshed on later ones. If
                // loading fails, the exception reports that the parent item no longer exists.
                if (parent == null)
                {
                    parent = GetParenPlotFeature();

                    // Could not be retrived, the DB must be corrupted or the plot object has been deleted
                    if (parent == null)
                    {
                        throw new LibraryItemDoesNotExistException();
                    }
                }
                else
                {
                    // Refresh in case that the parent object has somehow changed
                    parent.Refresh();
                }

                return parent;
            }
        }

        /// <summary>
        /// Gets or sets the attributes of the plot map object that identify the currently assigned display model and display model map.
        /// </summary>
        /// <value>
        /// A <see cref="IPlotDisplayModelInfo"/> object containing the display model's identifier and the identifier of the display model map.
        /// In case the attributes are unassigned, <c>null</c>.
        /// </value>
        public IPlotDisplayModelInfo DisplayModel
        {
            get
            {
                IPlotDisplayModelInfo dmInfo = null;

                Attribute externalDisplayModelIdAttribute = this.ReadAttribute("DISPLAYMODEL");
                Attribute externalDisplayMatIdAttribute = this.ReadAttribute("DISPLAYMODEL_MAP");

                string displayModelId = null == externalDisplayModelIdAttribute ? null : externalDisplayModelIdAttribute.ValueString;
                string displayMatId = null == externalDisplayMatIdAttribute ? null : externalDisplayMatIdAttribute.ValueString;

                // Both IDs must be present; with only one of them the display model counts as
                // unassigned and null is returned.
                if (!string.IsNullOrEmpty(displayModelId) && !string.IsNullOrEmpty(displayMatId))
                {
                    dmInfo = new PlotDisplayModelInfo();

                    // Add the DM.
                    dmInfo.DisplayModel = displayModelId;
                    dmInfo.DisplayModelMap = displayMatId;
                }

                return dmInfo;
            }
            set
            {
                // The two attributes are always written or cleared together, so the getter never
                // sees only one of them.
                if (value == null || string.IsNullOrEmpty(value.DisplayModel) || string.IsNullOrEmpty(value.DisplayModelMap))
                {
                    WriteAttribute("DISPLAYMODEL", null);
                    WriteAttribute("DISPLAYMODEL_MAP", null);
                }
                else
                {
                    WriteAttribute("DISPLAYMODEL", value.DisplayModel);
                    WriteAttribute("DISPLAYMODEL_MAP", value.DisplayModelMap);
                }

                ConditionalUpdate();
            }
        }

        /// <summary>
        /// The actual scale of the map.
        /// </summary>
        public Scale PlotMapScale
        {
            get
            {
                Attribute numerator = this.ReadAttribute("SCALE_NUMERATOR");
                Attribute denominator = this.ReadAttribute("SCALE_DENOMINATOR");

                // A missing part, or a pair that Scale rejects, yields a default Scale, which
                // callers test via its validity flags.
                if ((null == numerator) || (null == denominator))
                {
                    return new Scale();
                }

                Scale ret;
                try
                {
                    ret = new Scale(numerator.ValueDouble, denominator.ValueDouble);
                }
                catch (ArgumentException)
                {
                    ret = new Scale();
                }

                return ret;
            }
        }

        /// <summary>
        /// Moves plot in model space (keeping everything else but the insertion point constant).
        /// All scale, model insertion point definition attributes as well as orientation will remain unchanged
        /// </summary>
        /// <param name="newPosition">Coordinates of the new plot to be placed</param>
        internal void Move(Point newPosition)
        {
            Feature placeHolderRectangleFeature = Feature;
            TBConnection connection = Connection.Connection;
            MeasuringUnit modelUnit = connection.GetUnit(MeasuringUnitType.Azimuth);
            FeatureClass placeHolderFC = Feature.FeatureClass;

            PlotBase parentFeature = (PlotBase)this.Parent;
            double mapOrientation = this.Orientation;
            if (double.IsNaN(mapOrientation))
            {
                mapOrientation = 0.0;
            }

            Scale parentScale = parentFeature.PlotScale;
            MeasuringUnit textUnit = connection.GetUnit(MeasuringUnitType.Linear);

            Polygon oldPlaceHolderGeom = this.PlotCapture;

            // The place-holder rectangle is rotated back to orientation 0.0 to obtain its width and height, then rebuilt at the insertion point
            // and rotated forward again.
            Point oldInsertionPoint = this.WorldCapture;
            // Without a world capture, the first vertex of the cover serves as the old insertion
            // point.
            if (null == oldInsertionPoint)
            {
                oldInsertionPoint = oldPlaceHolderGeom[0];
            }

            Point newInsertionPoint = parentFeature.InsertionPoint;
            // Old and new parameters are identical here, so the translation is an identity and
            // scaling is null. Only the back and forward rotations matter.
            this.GetMatrices(
                oldInsertionPoint,
                mapOrientation,
                parentScale,
                oldInsertionPoint,
                mapOrientation,
                parentScale,
                modelUnit,
                placeHolderFC.SDOTolerance,
                out GeometryTransformation backRotation,
                out GeometryTransformation translation,
                out GeometryTransformation scaling,
                out GeometryTransformation forwardRotation);

            bool forwardRotationNotNull = forwardRotation != null;
            bool backRotationNotNull = backRotation != null;
            // The width and height are taken from the cover rotated back to orientation 0, for the
            // same reason as in ResetCapture.
            Polygon rotatedForCalulation = backRotationNotNull ? backRotation.Transform(oldPlaceHolderGeom) : oldPlaceHolderGeom;
            BoundingCube placeHolderExtents = rotatedForCalulation.Bounds;

            double newWidth = placeHolderExtents.Width;
            double newHeight = placeHolderExtents.Height;

            Polygon unrotatedPlaceHolderGeom = GeomUtils.BuildPolygon(oldInsertionPoint, newWidth, newHeight);

            Polygon parentPaperPolygon = parentFeature.UnrotatedPaperCover;
            Point newPaperInsertPoint;
            GeometryTransformation transformationToNewInsertPoint;

            // Use the DefFixedPositioning attribute values to find the new insert point...this ignores 'newPosition'
            DefFixedPaperPositioning pos = new DefFixedPaperPositioning(placeHolderRectangleFeature);
            // A fixed paper positioning overrides newPosition. The plot's insertion point is then
            // derived from the unrotated paper reference polygon.
            if (pos.IsValid)
            {
                // use the unrotated paper to calculate 'Reference' point offests...otherwise the reference points will be 'rotated' with the paper
                BoundingCube paperBounds = parentPaperPolygon.Bounds;
                Polygon rotatedReferencePoly = GeomUtils.GetReferencePolygon(
                    pos,
                    rotatedForCalulation,
                    parentScale,
                    paperBounds.Width,
                    paperBounds.Height,
                    textUnit);

                // if the map is rotated, rotate the insert point back as well
                if (backRotationNotNull)
                {
                    newInsertionPoint = backRotation.Transform(newInsertionPoint);
                }

                newPaperInsertPoint = rotatedReferencePoly[0];
                transformationToNewInsertPoint = GeometryTransformation.FeatureToFeature(
                    newInsertionPoint,
                    0d,
                    newPaperInsertPoint,
                    0d,
                    placeHolderFC.SDOTolerance);

                // if the map was rotated, rotate the reference point forward again
                newPaperInsertPoint = forwardRotationNotNull ? forwardRotation.Transform(newPaperInsertPoint) : newPaperInsertPoint;
            }
            else
            {
                // This first transformation only maps the parent's insertion point along by the
                // same offset. It is then replaced by the move used for the content, which is
                // expressed in the unrotated frame.
                transformationToNewInsertPoint = GeometryTransformation.FeatureToFeature(
                    newPosition,
                    0d,
                    oldInsertionPoint,
                    0d,
                    placeHolderFC.SDOTolerance);

                newPaperInsertPoint = transformationToNewInsertPoint.Transform(newInsertionPoint);

                Point transformablePlaceHolderMoveTarget = backRotationNotNull ? backRotation.Transform(newPosition) : newPosition;
                transformationToNewInsertPoint = GeometryTransformation.FeatureToFeature(
                    transformablePlaceHolderMoveTarget,
                    0d,
                    oldInsertionPoint,
                    0d,
                    placeHolderFC.SDOTolerance);
            }

            // -----   now we only need to transform the unrotated entries, and rotate those...
            using (PlotBase.LockPlot(parentFeature))
            {
                using (Transaction transaction = connection.BeginTransaction())
                {
                    {
                        Feature parentFeatureFeature = parentFeature.Feature;
                        parentFeatureFeature.Geometry = newPaperInsertPoint;

                        if (!parentFeatureFeature.FeatureClass.UpdateFeature(ref parentFeatureFeature))
                        {
                            throw new UpdateFailedException();
                        }
                    }

                    {
                        placeHolderRectangleFeature.Geometry = forwardRotationNotNull
                            ? forwardRotation.Transform(unrotatedPlaceHolderGeom)
                            : unrotatedPlaceHolderGeom;

                        if (!placeHolderFC.UpdateFeature(ref placeHolderRectangleFeature))
                        {
                            throw new UpdateFailedException();
                        }
                    }

                    // clear cached plot map cover and IIP (world capture) attributes
                    parentFeature.Refresh();
                    this.Refresh();

                    // call this after IIP cache has been cleared
                    parentFeature.ResetPlotCover();

                    // Move the content of the plot map relative to the new insertion point
                    Polygon unrotatedPaperCover = parentFeature.UnrotatedPaperCover;
                    // Scaling is null because Move never changes the scale. The old and new
                    // orientations are equal, so child orientations stay unchanged.
                    this.RebuildPlot(
                        mapOrientation,
                        parentScale,
                        mapOrientation,
                        backRotation,
                        transformationToNewInsertPoint,
                        null,
                        forwardRotation,
                        unrotatedPaperCover);

                    transaction.Commit();
                }
            }

            // The grid features are recreated only after commit, because they derive from the
            // moved cover.
            this.ResetGridCross();
        }

        /// <summary>
        /// Resets the capture settings of the plot map
        /// </summary>
        /// <param name="newInsertionPoint">The world coordinates of the plot map's insertion point</param>
        /// <param name="newOrientation">The new rotation angle of the plot map (in azimuths counted counter-clock-wise starting with north)</param>
        /// <param name="plotScaleDef">The new scale definition object, fixing the scale of the plot map to the scale definition passed and updating
        /// the plot map's <see cref="PlotMap.PlotMapScale"/> attribute accordingly</param>
        public void ResetCapture(Point newInsertionPoint, double newOrientation, IPlotScaleDef plotScaleDef)
        {
            if (null == newInsertionPoint)
            {
                throw new ArgumentNullException(nameof(newInsertionPoint));
            }

            if (double.IsNaN(newOrientation) || double.IsInfinity(newOrientation))
            {
                throw new ArgumentException(
                    "The plot map's new orientation is not a valid double number",
                    nameof(newOrientation));
            }

            if (null == plotScaleDef)
            {
                throw new ArgumentNullException(nameof(plotScaleDef));
            }

            this.ResetCapture(newInsertionPoint, newOrientation, plotScaleDef, plotScaleDef.Scale);
        }

        /// <summary>
        /// Resets the capture settings of the plot map
        /// </summary>
        /// <param name="newInsertionPoint">The world coordinates of the plot map's insertion point</param>
        /// <param name="newOrientation">The new rotation angle of the plot map (in azimuths counted counter-clock-wise starting with north)</param>
        /// <param name="newScale">The new scale of the plot map in relation to model space</param>
        public void ResetCapture(Point newInsertionPoint, double newOrientation, Scale newScale)
        {
            if (null == newInsertionPoint)
            {
                throw new ArgumentNullException(nameof(newInsertionPoint));
            }

            if (double.IsNaN(newOrientation) || double.IsInfinity(newOrientation))
            {
                throw new ArgumentException(
                    "The plot map's new orientation is not a valid double number",
                    nameof(newOrientation));
            }

            if (!newScale.IsDenominatorValid || !newScale.IsNumeratorValid)
            {
                throw new ArgumentException("Cannot handle invalid scale", nameof(newScale));
            }

            this.ResetCapture(newInsertionPoint, newOrientation, null, newScale);
        }

        /// <summary>
        /// Resets the capture settings of the plot map
        /// </summary>
        /// <param name="newInsertionPoint">The world coordinates of the plot map's insertion point</param>
        /// <param name="newOrientation">The new rotation angle of the plot map (in azimuths counted counter-clock-wise starting with north)</param>
        /// <param name="plotScaleDef">The new scale definition object (if <c>null</c> the parameter <paramref name="newScale"/> determines
        /// the scale of the plot map, otherwise this value is used, fixing the scale of the plot map to the scale definition passed and updating
        /// the plot map's <see cref="PlotMap.PlotMapScale"/> attribute accordingly)</param>
        /// <param name="newScale">The new scale of the plot map in relation to model space (If <paramref name="plotScaleDef"/> is <c>null</c> this
        /// value determines the scale of the plot map. Otherwise this value is ignored.)</param>
        internal void ResetCapture(Point newInsertionPoint, double newOrientation, IPlotScaleDef plotScaleDef, Scale newScale)
        {
            var connection = this.Connection.Connection;
            var parentFeature = this.Parent;

            Point oldIip = parentFeature.InsertionPoint;
            FeatureClass plotFeatureClass = this.Connection.GetPlotFeatureClass("PLT_PLOT");
            FeatureClass plotMapFeatureClass = this.Connection.GetPlotFeatureClass("PLT_PLOT_MAP");
            Polygon pmPolygon = this.PlotCapture;
            if ((null == pmPolygon) || !pmPolygon.IsValid(plotMapFeatureClass.SDOTolerance))
            {
                throw new PlotDataCorruptedException(connection.DocumentName, plotMapFeatureClass.ID, this.Feature.FID, Resources.MsgNoPlaceHolderGeometry);
            }

            PlotBase p = (PlotBase)this.Parent;
            IPlotInfo pi = p.PlotInfo;
            double paperWidth = pi.PaperWidth;
            double paperHeight = pi.PaperHeight;
            bool landscape = pi.IsLandscape;

            if ((paperWidth <= 0) || (paperHeight <= 0))
            {
                throw new PlotDataCorruptedException(Resources.MsgIncorrectPaperSize(p.Name));
            }

            // The paper sides are swapped so that the longer side matches the orientation flag.
            // For example, landscape with width 0.21 and height 0.297 becomes width 0.297 and
            // height 0.21.
            if ((landscape && (paperHeight > paperWidth)) || (!landscape && (paperWidth > paperHeight)))
            {
                // swap paper sizes
                double tmpPaperSize = paperHeight;
                paperHeight = paperWidth;
                paperWidth = tmpPaperSize;
            }

            // Dependent maps (DrawIndex != 0) leave the parent plot and the other children
            // untouched. Only their own attributes and cover are rewritten.
            if (this.DrawIndex > 0)
            {
                // Secondary plot maps can't be rotated nor scaled ...  so there's nothing we have to take care of
                this.ResetSecondaryCapture(newInsertionPoint, newOrientation, newScale, plotScaleDef);
                ((PlotLibrary)plotConnection.Library).OnPlotMapCaptureUpdated(new PlotMapCaptureUpdatedEventArgs(this));
                return;
            }

            var modelUnit = connection.GetUnit(MeasuringUnitType.Azimuth);
            var textUnit = connection.GetUnit(MeasuringUnitType.Linear);
            var sdoTolerance = plotMapFeatureClass.SDOTolerance;
            var plotMapFeature = Feature;

            // Being here means that we're dealing with a plot map whose cover polygon we might rotate and scale arbitrarily
            Point oldInsertionPoint = WorldCapture ??
                                      GetNullWorldCapture(p, modelUnit);

            var oldDMOrientation = Orientation;
            if (double.IsNaN(oldDMOrientation))
            {
                oldDMOrientation = 0;
            }

            Point insertionPoint;
            if (null != newInsertionPoint)
            {
                insertionPoint = newInsertionPoint;
            }
            else
            {
                insertionPoint = pmPolygon[0];
            }

            double newDMOrientation;

            if (!double.IsNaN(newOrientation) && !double.IsInfinity(newOrientation))
            {
                newDMOrientation = newOrientation;
            }
            else
            {
                newDMOrientation = 0;
            }

            Scale newDMScale;
            if (newScale.IsScaleValid)
            {
                newDMScale = newScale;
            }
            else
            {
                newDMScale = p.PlotScale;
            }

            Scale oldDMScale = this.PlotMapScale;
            if (!oldDMScale.IsNumeratorValid || !oldDMScale.IsDenominatorValid)
            {
                oldDMScale = p.PlotScale;
            }

            GeometryTransformation translation;
            GeometryTransformation backRotation;
            GeometryTransformation scaling;
            GeometryTransformation forwardRotation;

            this.GetMatrices(
                oldInsertionPoint,
                oldDMOrientation,
                oldDMScale,
                insertionPoint,
                newDMOrientation,
                newDMScale,
                modelUnit,
                sdoTolerance,
                out backRotation,
                out translation,
                out scaling,
                out forwardRotation);

            var backRotationNotNull = (null != backRotation);
            var forwardRotationNotNull = (null != forwardRotation);
            var scalingNotNull = (null != scaling);

            // What width & height does the paper obtain in model space with the new scale?
            double newModelWidth = newDMScale.GetModelLength(paperWidth, MeasuringUnit.Meter, textUnit);
            double newModelHeight = newDMScale.GetModelLength(paperHeight, MeasuringUnit.Meter, textUnit);

            // Now we have to rotate the polygon (since from here on we're going to use poly bounds for calculations, we do need to rotate the polygon
            // having an orientation != 0
            var rotatedForCalculations = backRotationNotNull ? backRotation.Transform(pmPolygon) : pmPolygon;
            if (!rotatedForCalculations.IsValid(plotMapFeatureClass.SDOTolerance))
            {
                throw new PlotDataCorruptedException(connection.DocumentName, plotMapFeatureClass.ID, this.Feature.FID, Resources.MsgNoPlaceHolderGeometry);
            }

            Point relativeIip = null;
            Polygon relativePolygon = null;

            var placeHolderExtents = rotatedForCalculations.Bounds;
            var width = placeHolderExtents.Width;
            var height = placeHolderExtents.Height;
            if ((width <= 0) || (height <= 0))
            {
                throw new PlotCaptureSettingsInvalidException(plotMapFeature.FID, insertionPoint, newDMScale);
            }

            // The old model size is first converted back to a paper length at the old scale, then
            // forward to the new scale. This keeps the paper size of the map frame constant while
            // its model extent changes.
            var checkWidth = oldDMScale.GetPaperLength(width, textUnit, MeasuringUnit.Meter);
            var checkHeight = oldDMScale.GetPaperLength(height, textUnit, MeasuringUnit.Meter);
            if ((checkWidth <= 0) || (checkHeight <= 0))
            {
                throw new PlotCaptureSettingsInvalidException(plotMapFeature.FID, insertionPoint, newDMScale);
            }

            // we need the paper width / height in model coordinates --> used by spatial transformations
            var paperWidthModel = newDMScale.GetModelLength(checkWidth, MeasuringUnit.Meter, textUnit);
            var paperHeightModel = newDMScale.GetModelLength(checkHeight, MeasuringUnit.Meter, textUnit);

            if ((paperWidthModel <= 0) || (paperHeightModel <= 0))
            {
                throw new PlotCaptureSettingsInvalidException(plotMapFeature.FID, insertionPoint, newDMScale);
            }

            var relativePolygon0 = GeomUtils.BuildPolygon(insertionPoint, paperWidthModel, paperHeightModel);
            if (!relativePolygon0.IsValid(plotMapFeatureClass.SDOTolerance))
            {
                throw new PlotCaptureSettingsInvalidException(plotMapFeature.FID, insertionPoint, newDMScale);
            }

            // Use the DefFixedPositioning attribute values to find the new insert point...this ignores 'newInsertionPoint' and 'newScale'
            DefFixedPaperPositioning pos = new DefFixedPaperPositioning(plotMapFeature);
            // With a fixed paper positioning, the parent insertion point follows from the
            // reference polygon, and newInsertionPoint and newScale do not move it.
            if (pos.IsValid)
            {
                relativePolygon = GeomUtils.GetReferencePolygon(pos, relativePolygon0, newDMScale, newModelWidth, newModelHeight, textUnit);
                relativeIip = relativePolygon[0];
            }
            else
            {
                // rotate the old insert point back, translate it and scale it
                var newIip = backRotationNotNull ? backRotation.Transform(oldIip) : oldIip;

                // new insert point
                newIip = translation.Transform(newIip);
                relativeIip = scalingNotNull ? scaling.Transform(newIip) : newIip;
            }

            // The plot lock and the transaction cover both feature updates and RebuildPlot. A
            // failed update throws before Commit, so none of the changes are committed.
            using (PlotBase.LockPlot(p))
            {
                using (var transaction = connection.BeginTransaction())
                {
                    #region parent feature: new IIP, orientation and scale

                    Feature plotFeature = p.Feature;
                    plotFeature.Geometry = forwardRotationNotNull ? forwardRotation.Transform(relativeIip) : relativeIip;
                    plotFeature.GetPlotAttribute("ORIENTATION").Value = newDMOrientation;
                    plotFeature.GetPlotAttribute("SCALE_NUMERATOR").Value = newDMScale.Numerator;
                    plotFeature.GetPlotAttribute("SCALE_DENOMINATOR").Value = newDMScale.Denominator;

                    if (!plotFeatureClass.UpdateFeature(ref plotFeature))
                    {
                        throw new UpdateFailedException();
                    }

                    #endregion

                    #region plot map feature: cover and IIP attributes

                    plotMapFeature.Geometry = forwardRotationNotNull ? forwardRotation.Transform(relativePolygon0) : relativePolygon0;

                    if (null == newInsertionPoint)
                    {
                        plotMapFeature.GetPlotAttribute("MODEL_INSERTION_POINT_X").Value = null;
                        plotMapFeature.GetPlotAttribute("MODEL_INSERTION_POINT_Y").Value = null;
                    }
                    else
                    {
                        plotMapFeature.GetPlotAttribute("MODEL_INSERTION_POINT_X").Value = newInsertionPoint.X;
                        plotMapFeature.GetPlotAttribute("MODEL_INSERTION_POINT_Y").Value = newInsertionPoint.Y;
                    }

                    if (!double.IsNaN(newOrientation) && !double.IsInfinity(newOrientation))
                    {
                        plotMapFeature.GetPlotAttribute("ORIENTATION").Value = newOrientation;
                    }
                    else
                    {
                        plotMapFeature.GetPlotAttribute("ORIENTATION").Value = null;
                    }

                    // A predefined scale wins over newScale, and its FID is recorded. Without one,
                    // the FID link is cleared.
                    if (plotScaleDef != null)
                    {
                        newScale = plotScaleDef.Scale;
                        this.WriteAttribute("FID_PREDEFINED_SCALE", plotScaleDef.Feature.FID);
                    }
                    else
                    {
                        this.WriteAttribute("FID_PREDEFINED_SCALE", null);
                    }

                    if (newScale.IsScaleValid)
                    {
                        plotMapFeature.GetPlotAttribute("SCALE_NUMERATOR").Value = newScale.Numerator;
                        plotMapFeature.GetPlotAttribute("SCALE_DENOMINATOR").Value = newScale.Denominator;
                    }
                    else
                    {
                        plotMapFeature.GetPlotAttribute("SCALE_NUMERATOR").Value = null;
                        plotMapFeature.GetPlotAttribute("SCALE_DENOMINATOR").Value = null;
                    }

                    if (!plotMapFeatureClass.UpdateFeature(ref plotMapFeature))
                    {
                        throw new UpdateFailedException();
                    }

                    #endregion

                    // clear cached parent plot cover and PM IIP (world capture) attributes
                    p.Refresh();
                    // Both caches must be cleared before ResetPlotCover and RebuildPlot, because
                    // those read the new insertion point and cover.
                    this.Refresh();

                    // call this after IIP cache has been cleared
                    p.ResetPlotCover();

                    // The old orientation is passed so that RebuildPlot can add the difference
                    // between the orientations to each child's ORIENTATION attribute.
                    this.RebuildPlot(newDMOrientation, newDMScale, oldDMOrientation, backRotation, translation, scaling, forwardRotation, p.UnrotatedPaperCover);

                    transaction.Commit();
                }
            }

            ((PlotLibrary)plotConnection.Library).OnPlotMapCaptureUpdated(new PlotMapCaptureUpdatedEventArgs(this));

            // Grid lines and crosshairs depend on the new cover, so they are rebuilt after the
            // transaction. ResetGridCross takes its own lock.
            this.ResetGridCross();
        }

        /// <summary>
        /// Rebuilds the plot's content by transforming each of the child features (except the place holder) with the desired transformations.
        /// Features with a fixed paper positioning are placed relative to the new paper polygon, all other features are translated, scaled
        /// and rotated. Orientation attributes are adjusted by the difference of the orientations.
        /// </summary>
        /// <param name="newOrientation"></param>
        /// <param name="newScale"></param>
        /// <param name="oldOrientation"></param>
        /// <param name="backRotation"></param>
        /// <param name="translation"></param>
        /// <param name="scaling"></param>
        /// <param name="forwardRotation"></param>
        /// <param name="newPaperPolygon"></param>
        private void RebuildPlot(
            double newOrientation,
            Scale newScale,
            double oldOrientation,
            GeometryTransformation backRotation,
            GeometryTransformation translation,
            GeometryTransformation scaling,
            GeometryTransformation forwardRotation,
            Polygon newPaperPolygon)
        {
            bool backRotationNotNull = (null != backRotation);
            bool scalingNotNull = (null != scaling);
            bool forwardRotationNotNull = (null != forwardRotation);
            bool translationNotNull = (null != translation);
            TBConnection connection = plotConnection.Connection;
            PlotBase plot = (PlotBase)this.Parent;
            MeasuringUnit textUnit = connection.GetUnit(MeasuringUnitType.Linear);

            FeatureClass mapPlaceHolderFC = connection.FeatureClasses["PLT_PLOT_MAP"];
            var fabs = plot.GetChildFeatures(false, true);
            Feature mapPlaceHolderFeature = this.Feature;
            GeometryTransformation plotMapNorthArrowRotation = null;

            // rotation of the fixed positioned features around the paper's insertion point
            if (forwardRotationNotNull)
            {
                double newDMDocOrientation = Conversion.FromUnitToUnit(
                    newOrientation,
                    connection.GetUnit(MeasuringUnitType.Azimuth),
                    MeasuringUnit.Radian);

                plotMapNorthArrowRotation = GeometryTransformation.Rotate(newPaperPolygon[0], newDMDocOrientation);
            }

            FeatureClass northArrowFeatureClass = this.GetFeatureClass("PLT_PLOT_NA");
            double oriDiff = newOrientation - oldOrientation;

            // Features with fixed paper positioning are re-anchored at their lower left corner
            // relative to the new paper polygon, unless BlockScaling is set, which keeps their
            // size. All other features follow back rotation, translation, scaling and forward
            // rotation in that order.
            foreach (var feature in fabs)
            {
                if (feature.FID == mapPlaceHolderFeature.FID)
                {
                    continue; // we skip the place-holder. We already have transformed it!
                }

                Geometry geom = feature.Geometry;

                if (null == geom)
                {
                    continue; // no geometry...no typical fab...go on
                }

                if (backRotationNotNull)
                {
                    geom = backRotation.Transform(geom);
                }

                IFixedPaperPositioning pos = new DefFixedPaperPositioning(feature);
                if (pos.IsValid)
                {
                    if (!pos.BlockScaling && scalingNotNull)
                    {
                        geom = scaling.Transform(geom);
                    }

                    double toleranceToUse = feature.FeatureClass.SDOTolerance;
                    var insertPoint = GeomUtils.GetPositioningInsertPoint(pos, geom, newScale, newPaperPolygon, textUnit);

                    BoundingCube extents = geom.Bounds;
                    Point oldGeomIIP = new Point(extents.MinX, extents.MinY, 0.0);
                    // This move takes the lower left corner of the bounds to the computed insert
                    // point, so the feature keeps its shape and only changes place.
                    var moveRelativeToOldIIP = GeometryTransformation.FeatureToFeature(
                        oldGeomIIP,
                        0.0,
                        insertPoint,
                        0.0,
                        toleranceToUse);

                    geom = moveRelativeToOldIIP.Transform(geom);

                    if (forwardRotationNotNull)
                    {
                        // Fixed features rotate around the first vertex of the new paper polygon,
                        // not the map insertion point, so they stay in place on the paper.
                        geom = plotMapNorthArrowRotation.Transform(geom);
                    }
                }
                else
                {
                    if (translationNotNull)
                    {
                        geom = translation.Transform(geom);
                    }

                    if (scalingNotNull)
                    {
                        geom = scaling.Transform(geom);
                    }

                    if (forwardRotationNotNull)
                    {
                        geom = forwardRotation.Transform(geom);
                    }
                }

                feature.Geometry = geom;

                // the orientation of the place holder and of the north arrow is not changed here
                Attribute orientationAttribute = feature.Attributes["ORIENTATION"];
                // Only Double orientation attributes are adjusted. A DBNull orientation is treated
                // as 0 before the difference is added. The map frame and north arrow keep their
                // own orientation.
                if ((null != orientationAttribute) && (DataType.Double == orientationAttribute.Type)
                    && !feature.FeatureClass.Equals(mapPlaceHolderFC) && !feature.FeatureClass.Equals(northArrowFeatureClass))
                {
                    double orientation = orientationAttribute.IsDBNull ? 0.0 : orientationAttribute.ValueDouble;
                    orientationAttribute.Value = orientation + oriDiff;
                }

                Feature f1 = feature;
                if (
                    !feature.FeatureClass.UpdateFeature(ref f1, true, true, true))
                {
                    throw new UpdateFailedException();
                }
            }
        }

        /// <summary>
        /// Calculates the transformation matrices useful to transform the plot map's plot cover polygon. The polygon first
        /// will be rotated using the <paramref name="backRotation"/> matrix. It then will be moved to its new insert point using the
        /// <paramref name="translation"/> matrix and scaled using the <paramref name="scaling"/> matrix. Finally the polygon will be rotated
        /// again using the <paramref name="forwardRotation"/> matrix. The rotation matrices are set to <c>null</c> if the respective
        /// orientation angle is zero, the scaling matrix is <c>null</c> if the scale does not change.
        /// </summary>
        /// <param name="oldInsertionPoint"></param>
        /// <param name="oldOrientation"></param>
        /// <param name="oldScale"></param>
        /// <param name="newInsertionPoint"></param>
        /// <param name="newOrientation"></param>
        /// <param name="newScale"></param>
        /// <param name="angleUnit"></param>
        /// <param name="sdoTolerance"></param>
        /// <param name="backRotation">The rotation by the negative <paramref name="oldOrientation"/> around the old insertion point</param>
        /// <param name="translation">The translation between the old and the new insertion point</param>
        /// <param name="scaling">The scaling around the new insertion point by
        /// <c>s = <paramref name="newScale"/> / <paramref name="oldScale"/></c></param>
        /// <param name="forwardRotation">The rotation by <paramref name="newOrientation"/> around the new insertion point</param>
        private void GetMatrices(
            Point oldInsertionPoint,
            double oldOrientation,
            Scale oldScale,
            Point newInsertionPoint,
            double newOrientation,
            Scale newScale,
            MeasuringUnit angleUnit,
            double sdoTolerance,
            out GeometryTransformation backRotation,
            out GeometryTransformation translation,
            out GeometryTransformation scaling,
            out GeometryTransformation forwardRotation)
        {
            double oldDMDocOrientation, newDMDocOrientation;
            // An orientation of exactly zero yields a null rotation. Every caller checks the
            // rotations for null before using them.
            if (0.0 != oldOrientation)
            {
                oldDMDocOrientation = Conversion.FromUnitToUnit(oldOrientation, angleUnit, MeasuringUnit.Radian);
                backRotation = GeometryTransformation.Rotate(oldInsertionPoint, -oldDMDocOrientation);
            }
            else
            {
                backRotation = null;
            }

            // Here we create a translation matrix. It translates everything relative to the current IIP to its new position
            translation = GeometryTransformation.FeatureToFeature(
                oldInsertionPoint,
                0.0,
                newInsertionPoint,
                0.0,
                sdoTolerance);

            // Calculate the scaling needed to ...
            double oldNormalizedDenom = oldScale.NormalizedDenominator;
            double newNormalizedDenom = newScale.NormalizedDenominator;

            // The scale factor is the ratio of the normalized denominators. For example, going
            // from 1:500 to 1:1000 gives 1000 / 500 = 2, so the model extent around the new
            // insertion point doubles. An exact 1 means the scale did not change, so no scaling
            // matrix is built and callers skip that step.
            var scale = newNormalizedDenom / oldNormalizedDenom;

            // The scaling is centred on the new insertion point, so callers must translate before
            // they scale, or the scaling pulls features towards the wrong origin.
            scaling = 1 == scale ? null : GeometryTransformation.Scale(newInsertionPoint, scale);

            // calculate how to rotate everything into the new insert point position
            if (0.0 != newOrientation)
            {
                newDMDocOrientation = Conversion.FromUnitToUnit(newOrientation, angleUnit, MeasuringUnit.Radian);
                forwardRotation = GeometryTransformation.Rotate(newInsertionPoint, newDMDocOrientation);
            }
            else
            {
                forwardRotation = null;
            }
        }

        /// <summary>
        /// This function simulates the world capture of a parent-plot map without world capture, assuming that a plot style is selected
        /// having a point as the insertion point definition mode, but no insertion point coordinates assigned. The lower left corner of
        /// the cover polygon is computed with respect to the orientation of the parent-plot.
        /// </summary>
        /// <param name="parentPlot"></param>
        /// <param name="angleUnit"></param>
        /// <returns></returns>
        internal protected Point GetNullWorldCapture(IPlotBase parentPlot, MeasuringUnit angleUnit)
        {
            Point oldInsertionPoint;
            Polygon originalCoverForNullWorldCapture = this.PlotCapture;
            var parentRotationAngle = parentPlot.Rotation;

            // The cover is rotated back around the parent's insertion point, its lower left corner
            // is taken from the bounds, and that corner is rotated forward again, so the corner
            // lies on the rotated frame.
            if (0.0 != parentRotationAngle)
            {
                // The rotation angle of the parent-plot tells us how much we have to rotate the place-holder-rect to raise it to the actual
                // orientation of the parent-plot, such that we're computing the lower left corner properly
                parentRotationAngle = Conversion.FromUnitToUnit(parentRotationAngle, angleUnit, MeasuringUnit.Radian);
                var backRotation = GeometryTransformation.Rotate(parentPlot.InsertionPoint, -parentRotationAngle);

                // get the rotated bounds of the polygon (relative to the parent plot)
                originalCoverForNullWorldCapture = backRotation.Transform(originalCoverForNullWorldCapture);
                var extents = originalCoverForNullWorldCapture.Bounds;
                oldInsertionPoint = new Point(extents.MinX, extents.MinY, 0.0);

                // rotate back to orientation of plot
                var rotation = GeometryTransformation.Rotate(parentPlot.InsertionPoint, parentRotationAngle);
                oldInsertionPoint = rotation.Transform(oldInsertionPoint);
            }
            else
            {
                // If the parent plot is not rotated, we do not need to account rotation, so let's just compute the bounds of the cover polygon
                // and its lower left corner
                var extents = originalCoverForNullWorldCapture.Bounds;
                oldInsertionPoint = new Point(extents.MinX, extents.MinY, 0.0);
            }

            return oldInsertionPoint;
        }

        /// <summary>
        /// This function resets the capture of a dependent plot maps. The call is delegated by <see cref="ResetCapture(Point,double,IPlotScaleDef)"/>
        /// or <see cref="ResetCapture(Point,double,Scale)"/> if the value of the property <see cref="PlotMap.DrawIndex"/> is considered
        /// to be non-<c>0</c> and as such (obviously) indicates a dependent plot map.
        /// </summary>
        /// <param name="newInsertionPoint"></param>
        /// <param name="newOrientation"></param>
        /// <param name="newScale"></param>
        /// <param name="fixedScaleDef"></param>
        private void ResetSecondaryCapture(Point newInsertionPoint, double newOrientation, Scale newScale, IPlotScaleDef fixedScaleDef)
        {
            // Handling a non-primary plot map is pretty much simpler than the case of a primary map widow, since the scale, orientation and
            // the IIP of the plot map could have completely arbitrary values due to the fact that this plot map's orientation and insert point
            // isn't related to the overall orientation and IIP the same way as the parent map's orientation and IIP is.
            using (PlotBase.LockPlot(this.Parent))
            {
                using (PlotEntityUpdateContext updateCtx = new PlotEntityUpdateContext(this))
                {
                    /***** Update the attributes first *****/
                    this.WorldCapture = newInsertionPoint;
                    this.Orientation = newOrientation;
                    if (fixedScaleDef != null)
                    {
                        newScale = fixedScaleDef.Scale;
                        this.WriteAttribute("FID_PREDEFINED_SCALE", fixedScaleDef.Feature.FID);
                    }
                    else
                    {
                        this.WriteAttribute("FID_PREDEFINED_SCALE", null);
                    }

                    this.WriteAttribute("SCALE_NUMERATOR", newScale.Numerator);
                    this.WriteAttribute("SCALE_DENOMINATOR", newScale.Denominator);

                    /***** Update the geometry now... *****/
                    // A PlotCaptureInfo instance determines the lower left corner and width and height of the uttermost polygon of the plot map.
                    PlotCaptureInfo plotCaptureInfo = new PlotCaptureInfo(this);
                    PlotCaptureInsertionPoint rootCapture = plotCaptureInfo.RootCapture;

                    // Here we're computing the polygon at orientation 0.0
                    Polygon polygon = GeomUtils.BuildPolygon(
                        rootCapture.PlotInsertion,
                        plotCaptureInfo.PlotCaptureModelWidth,
                        plotCaptureInfo.PlotCaptureModelHeight);

                    // Dependent maps are rebuilt as an upright rectangle at the root capture
                    // point, then rotated counterclockwise by the capture orientation.
                    if (0.0 != rootCapture.PlotOrientation)
                    {
                        // Rotate the polygon around its insertion point according to the desired orientation angle
                        GeometryTransformation forwardRotation = GeometryTransformation.Rotate(
                            rootCapture.PlotInsertion,
                            rootCapture.PlotOrientationRadianCCW);

                        polygon = forwardRotation.Transform(polygon);
                    }

                    ((Feature)this.Feature).Geometry = polygon;
                }
            }
        }

        /// <summary>
        /// Retrieves/changes the model space insertion point associated with the plot map. It is <c>null</c> if the insertion point
        /// attributes are not set.
        /// </summary>
        public Point WorldCapture
        {
            get
            {
                Attribute ix = ReadAttribute("MODEL_INSERTION_POINT_X");
                Attribute iy = ReadAttribute("MODEL_INSERTION_POINT_Y");

                if (null != ix && null != iy)
                {
                    return new Point(ix.ValueDouble, iy.ValueDouble);
                }

                return null;
            }

            set
            {
                double? x;
                double? y;

                if (null == value)
                {
                    x = null;
                    y = null;
                }
                else
                {
                    x = value.X;
                    y = value.Y;
                }

                this.WriteAttribute("MODEL_INSERTION_POINT_X", x);
                this.WriteAttribute("MODEL_INSERTION_POINT_Y", y);

                this.ConditionalUpdate();
            }
        }

        /// <summary>
        /// Retrieves / changes the orientation of the plot map relative to the north of model space. The orientation is
        /// measured in the actual azimuth unit of the document. If the attribute is not set, <see cref="double.NaN"/> is returned.
        /// </summary>
        public double Orientation
        {
            get
            {
                Attribute orientationAttribute = this.ReadAttribute("ORIENTATION");

                if (null == orientationAttribute)
                {
                    return double.NaN;
                }

                return orientationAttribute.ValueDouble;
            }

            set
            {
                this.WriteAttribute("ORIENTATION", value);
                this.ConditionalUpdate();
            }
        }

        /// <summary>
        /// Gets the plot cover (place holder) of the plot map. The cover is a polygon in world space which determines the area
        /// drawn by the plot map. If the plot map does not have a polygonal cover this property returns null.
        /// </summary>
        public Polygon PlotCapture
        {
            get
            {
                return (this.Feature as Feature).Geometry as Polygon;
            }
        }

        /// <summary>
        /// Gets or sets the draw order of the plot map. A value of 0 indicates the primary plot map, any other value a dependent plot map.
        /// </summary>
        public long DrawIndex
        {
            get
            {
                // This assumes DRAWORDER is always present, since ReadAttribute is dereferenced
                // without a null check.
                return ReadAttribute("DRAWORDER").ValueLong;
            }

            set
            {
                this.WriteAttribute("DRAWORDER", value);
                this.ConditionalUpdate();
            }
        }

        /// <summary>
        /// Indicates that this plot map is an island map
        /// </summary>
        public bool IsIslandMap
        {
            get
            {
                FeatureClass islandCoverFC = this.Connection.GetPlotFeatureClass("PLT_PLOT_ISLAND_COVER");

                List<DataParameter> filterParms = new List<DataParameter>();
                // A map counts as an island map as soon as any island cover references its FID.
                filterParms.Add(new DataParameter("parentPlotMapId", DbDataType.Long, this.Feature.FID, ParameterDirection.Input));
                return islandCoverFC.GetFeatureCount(
                    string.Format("{0} = :parentPlotMapId", "FID_PARENT_MAP"),
                    filterParms) != 0;
            }
        }

        public bool? IsBackgroundOpaque
        {
            get
            {
                Attribute opaqueAttribute = this.ReadAttribute("IS_BACKGROUND_OPAQUE");
                // A missing attribute counts as opaque. A present attribute passes its nullable
                // value through unchanged.
                return null == opaqueAttribute ? true : opaqueAttribute.ValueBool;
            }

            set
            {
                this.WriteAttribute("IS_BACKGROUND_OPAQUE", value);
                this.ConditionalUpdate();
            }
        }

        /// <summary>
        /// Gets or sets the opaque background color parameter
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                Attribute bkColorAttribute = this.ReadAttribute("BACKGROUND_COLOR");

                // the default value is white
                if (null == bkColorAttribute)
                {
                    return Color.FromArgb(255, 255, 255);
                }

                String strValue = bkColorAttribute.ValueString;
                long lValue;
                if (!long.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out lValue))
                {
                    return Color.FromArgb(255, 255, 255);
                }

                // keep the low four bytes only and make the color fully opaque
                lValue = lValue & 0xffffffff;
                lValue = lValue | 0xff000000;

                return Color.FromArgb((int)lValue);
            }

            set
            {
                if (value.IsEmpty)
                {
                    this.WriteAttribute("BACKGROUND_COLOR", null);
                }
                else
                {
                    // The setter stores the colour with alpha forced to 0xff, matching the getter,
                    // so a transparent input colour comes back opaque.
                    this.WriteAttribute("BACKGROUND_COLOR", 0xff000000 | (uint)value.ToArgb());
                }

                this.ConditionalUpdate();
            }
        }

        public void CreateIslandMap(FeatureList islandFeatures, double[] buffers)
        {
            // paranoid checks
            if (null == islandFeatures)
            {
                throw new ArgumentNullException();
            }

            if (islandFeatures.Count == 0)
            {
                throw new ArgumentException(@"The feature list length must not be 0", nameof(islandFeatures));
            }

            // Used in the 'catch' below...so must be declared ahead of the 'try'
            FeatureClass nc = null;
            Geometry mergedIslandGeometry = null;

            // have to union the features
            using (SpatialServiceWrapper ods = new SpatialServiceWrapper(Connection))
            {
                var ss = ods.SpatialService;
                if (null == ss)
                {
                    throw new InvalidOperationException();
                }

                // get the pointer to the feature collection
                nc = Connection.GetPlotFeatureClass("PLT_PLOT_ISLAND_COVER");

                Geometry union = null;
                List<Geometry> islandGeometries = new List<Geometry>();

                foreach (Feature f in islandFeatures)
                {
                    if (null == f)
                    {
                        throw new ArgumentException(@"At least one feature is null", nameof(islandFeatures));
                    }

                    union = f.Geometry;
                    if (null == union)
                    {
                        throw new ArgumentException(
                            @"At least one feature contains a null geometry",
                            nameof(islandFeatures));
                    }

                    if (!(union is Polygon))
                    {
                        throw new ArgumentException(
                            @"At least one feature contains a geometry which is not of type Polygon or is not valid",
                            nameof(islandFeatures));
                    }

                    islandGeometries.Add(union);
                }

                try
                {
                    // Any failure of the union is swallowed here and surfaces below as a null
                    // result with an ArgumentException.
                    mergedIslandGeometry = ss.UnionPolygon(islandGeometries);
                }
                catch (InvalidGeometryException)
                {
                }
                catch (LinesNotConsecutiveException)
                {
                }
                catch (LineNotClosedException)
                {
                }
                catch (System.Exception)
                {
                }
            }

            if (null == mergedIslandGeometry)
            {
                throw new ArgumentException(
                    @"Cannot process the list of features passed, the geometric union of all polygonal geometries is null",
                    nameof(islandFeatures));
            }

            List<Polygon> finalizedIslandGeometries = new List<Polygon>();
            try
            {
                // Each resulting polygon becomes its own island entry. Anything other than Polygon
                // or MultiPolygon is rejected, and the catch rewraps every failure in the same
                // ArgumentException.
                if (mergedIslandGeometry is Polygon)
                {
                    // It is possible the union operation returned a single polygon - simply add
                    Polygon plyCover = new Polygon(mergedIslandGeometry as LineString);
                    finalizedIslandGeometries.Add(plyCover);
                }
                else if (mergedIslandGeometry is MultiPolygon)
                {
                    // Must break down multipolygons
                    foreach (Polygon currA in (MultiPolygon)mergedIslandGeometry)
                    {
                        Polygon plyCover = new Polygon(currA);
                        finalizedIslandGeometries.Add(plyCover);
                    }
                }
                else
                {
                    throw new ArgumentException(
                        @"The list of features passed contain at least one feature whose geometry is not of type Polygon or MultiPolygon",
                        nameof(islandFeatures));
                }
            }
            catch (System.Exception)
            {
                throw new ArgumentException(
                    @"The list of features passed in could not be joined into a polygon / multi-polygon that can be used as an island-cover geometry",
                    nameof(islandFeatures));
            }

            // Existing island covers are removed before the new ones are inserted, so a map never
            // holds two sets of covers.
            this.RemoveIslandMap();

            try
            {
                this.CreateIslandCoverFeatures(nc, finalizedIslandGeometries, buffers);
            }
            catch (InvalidGeometryException)
            {
                throw new ArgumentException(
                    @"Cannot process the list of features passed, the geometric union of all polygonal geometries is null",
                    nameof(islandFeatures));
            }
            catch (LinesNotConsecutiveException)
            {
                throw new ArgumentException(
                    @"Cannot process the list of features passed, the geometric union of all polygonal geometries is null",
                    nameof(islandFeatures));
            }
            catch (LineNotClosedException)
            {
                throw new ArgumentException(
                    @"Cannot process the list of features passed, the geometric union of all polygonal geometries is null",
                    nameof(islandFeatures));
            }
        }

        public void RemoveIslandMap()
        {
            FeatureClass islandCoverFeatureClass = Connection.GetPlotFeatureClass("PLT_PLOT_ISLAND_COVER");

            List<DataParameter> filterParms = new List<DataParameter>();
            filterParms.Add(
                new DataParameter("parentPlotMapId", DbDataType.Long, Feature.FID, ParameterDirection.Input));

            long[] fids = islandCoverFeatureClass.GetFeatureIDs(
                string.Format("{0} = :parentPlotMapId", "FID_PARENT_MAP"),
                filterParms);

            // Nothing to delete when no island cover references this map.
            if ((null == fids) || (fids.Length == 0))
            {
                return;
            }

            islandCoverFeatureClass.DeleteFeatures(new List<long>(fids));
        }

        public bool IsCaptureDefined(CaptureDefinitions requiredCaptureParameters)
        {
            bool isWorldCaptureNull = null == this.WorldCapture;
            if (isWorldCaptureNull && ((CaptureDefinitions.WorldCapture & requiredCaptureParameters) != 0))
            {
                return false;
            }

            bool isPlotMapScaleInvalid = !this.PlotMapScale.IsScaleValid;
            if (isPlotMapScaleInvalid && ((CaptureDefinitions.Scale & requiredCaptureParameters) != 0))
            {
                return false;
            }

            bool isOrientationNull = double.IsNaN(this.Orientation) || double.IsInfinity(this.Orientation);
            if (isOrientationNull && ((CaptureDefinitions.Orientation & requiredCaptureParameters) != 0))
            {
                return false;
            }

            bool isDependentDisplayModelNull = null == this.DisplayModel;
            if (isDependentDisplayModelNull && ((CaptureDefinitions.DependentDisplayModel & requiredCaptureParameters) != 0))
            {
                return false;
            }

            // without requested flags the result is true only if none of the capture parameters is defined
            return ((0 != (long)requiredCaptureParameters) || (isWorldCaptureNull && isPlotMapScaleInvalid && isOrientationNull && isDependentDisplayModelNull));
        }

        #endregion

        #region PlotEntity Members

        /// <summary>
        /// Called when the python object is refreshed.
        /// </summary>
        protected override void OnRefresh()
        {
            base.OnRefresh();

            // A refresh always reloads the parent, and throws if it no longer exists.
            parent = this.GetParenPlotFeature();

            // Could not be retrived, the DB must be corrupted or the plot object has been deleted
            if (parent == null)
            {
                throw new LibraryItemDoesNotExistException();
            }
        }

        #endregion

        #region Private helper

        /// <summary>
        /// Obtains the parent map plot feature.
        /// </summary>
        /// <returns>
        /// The parent plot map if it exists, <c>null</c> otherwise
        /// </returns>
        private IPlotBase GetParenPlotFeature()
        {
            FeatureClass plotFeatureClass = Connection.GetPlotFeatureClass("PLT_PLOT");

            Attribute fidAttribute = this.ReadAttribute("FID_PARENT_PLOT");

            if (null == fidAttribute)
            {
                return null;
            }

            long parentFID = fidAttribute.ValueLong;

            // Null is returned when the parent link is missing or points to no existing plot.
            var parentFeature = this.GetParentFeature(plotFeatureClass, "FID", parentFID);
            if (null == parentFeature)
            {
                return null;
            }

            return PlotBase.Create(parentFeature, plotConnection);
        }

        /// <summary>
        /// Worker method which creates the island cover features for the input pieces of data
        /// </summary>
        /// <param name="islandCoverFeatureClass">The targeted feature class</param>
        /// <param name="islandPolygons">The polygon to create the Islands</param>
        /// <param name="buffers">Optional buffering values</param>
        private void CreateIslandCoverFeatures(FeatureClass islandCoverFeatureClass, List<Polygon> islandPolygons, double[] buffers)
        {
            // get the geometries we will be using and add them to the island cover feature class
            using (SpatialServiceWrapper spatialServiceWrapper = new SpatialServiceWrapper(Connection))
            {
                var spatialService = spatialServiceWrapper.SpatialService;

                // collection to store the island plot feautres
                List<Geometry> islandPlotFeatures = new List<Geometry>();

                // With a single island, the buffers produce plain polygons. Otherwise each buffer
                // level becomes one MultiPolygon holding all buffered islands.
                bool isPlotMapPolygonSimple = 1 == islandPolygons.Count;

                if (islandPolygons.Count > 1)
                {
                    MultiPolygon islands = new MultiPolygon();
                    foreach (Polygon polygon in islandPolygons)
                    {
                        islands.Add(polygon);
                    }

                    islandPlotFeatures.Add(islands);
                }
                else
                {
                    islandPlotFeatures.Add(islandPolygons[0]);
                }

                bool bufferAnalysis = buffers != null && buffers.Length != 0;
                if (bufferAnalysis)
                {
                    for (int i = 0; i < buffers.Length; i++)
                    {
                        double currBuffer = buffers[i];

                        // A buffer of 0 passes this check despite the message. Only negative, NaN
                        // and infinite values throw.
                        if (double.IsNaN(currBuffer) || double.IsInfinity(currBuffer) || currBuffer < 0)
                        {
                            throw new ArgumentException(
                                @"The array must not contain any invalid double values and each value has to be greater than 0",
                                nameof(buffers));
                        }

                        Geometry plotFeature = null;
                        MultiPolygon multiPolygon = isPlotMapPolygonSimple ? null : new MultiPolygon();

                        foreach (Polygon islandPoly in islandPolygons)
                        {
                            // compute the buffer...
                            Polygon bufferedPolygon = spatialService.BufferPolygon(islandPoly, currBuffer) as Polygon;

                            if (null == bufferedPolygon)
                            {
                                throw new ArgumentException(
                                    @"The island polygons could not be buffered using the array of buffers passed");
                            }

                            if (isPlotMapPolygonSimple)
                            {
                                plotFeature = bufferedPolygon;
                                break;
                            }

                            multiPolygon.Add(bufferedPolygon); // it is a compound geometry and not a simple polygon
                        }

                        if (!isPlotMapPolygonSimple)
                        {
                            plotFeature = multiPolygon;
                        }

                        islandPlotFeatures.Add(plotFeature);
                    }
                }

                Polygon plotMapPolygon = this.PlotCapture;

                // COVER_INDEX is the position in islandPlotFeatures: 0 for the unbuffered islands,
                // then i for buffers[i - 1]. Entries with an empty difference are skipped, so
                // indices can have gaps.
                for (int i = 0; i < islandPlotFeatures.Count; i++)
                {
                    Geometry placesForIslands = this.CreateIslandCoverGeometry(
                        spatialService,
                        plotMapPolygon,
                        islandPlotFeatures[i],
                        islandCoverFeatureClass.SDOTolerance);

                    if (placesForIslands == null)
                    {
                        continue;
                    }

                    Feature f = islandCoverFeatureClass.CreateFeature();
                    f.GetPlotAttribute("COVER_INDEX").Value = i;
                    f.GetPlotAttribute("FID_PARENT_MAP").Value = this.Feature.FID;
                    f.Geometry = placesForIslands;

                    if (!islandCoverFeatureClass.InsertFeature(ref f))
                    {
                        throw new UpdateFailedException();
                    }
                }
            }
        }

        /// <summary>
        /// Differences the outer polygon with the buffered island geometry.
        /// The island geometry may cross the boundary of the plot map several times.
        /// </summary>
        /// <param name="spatialService">The spatial service.</param>
        /// <param name="outerPolygon">The outer polygon.</param>
        /// <param name="positiveBufferedGeometry">The buffered island geometry - not yet reduced to fit the plot map boundary. May be type Polygon or MultiPolygon</param>
        /// <param name="spatialTolerance">The spatial tolerance.</param>
        /// <returns>
        /// The geometry of the new island cover
        /// May be of type Polygon or MultiPolygon
        /// </returns>
        private Geometry CreateIslandCoverGeometry(ISpatialService spatialService, Polygon outerPolygon, Geometry positiveBufferedGeometry, double spatialTolerance)
        {
            Geometry retVal;

            if (positiveBufferedGeometry is Polygon)
            {
                // positive buffer is a simple polygon...do differencing in on shot
                retVal = spatialService.DifferencePolygon(outerPolygon, positiveBufferedGeometry as Polygon);
                // Results that are neither Polygon nor MultiPolygon are treated as no cover.
                if (retVal != null && !(retVal is Polygon || retVal is MultiPolygon))
                {
                    retVal = null;
                }

                return retVal;
            }
            else
            {
                // positive buffer are a collection of islands...do differencing gradually...keeping track of which islands need help!
                MultiPolygon multiPolyIslands = (MultiPolygon)positiveBufferedGeometry;
                // The cover is cut by one island at a time. When a cut splits it into several
                // parts, each part is cut again only by the islands from i onwards that still
                // overlap it, and the pieces are united.
                for (int i = 0; i < multiPolyIslands.Count; i++)
                {
                    var currIsland = multiPolyIslands[i];
                    Geometry difference = spatialService.DifferencePolygon(outerPolygon, currIsland);
                    if (null == difference)
                    {
                        return null;
                    }

                    if (difference is Polygon)
                    {
                        outerPolygon = (Polygon)difference;
                    }
                    else if (difference is MultiPolygon)
                    {
                        List<Geometry> fixes = new List<Geometry>();
                        foreach (Polygon retry in (MultiPolygon)difference)
                        {
                            bool retryCurr = true;
                            for (int j = i; j < multiPolyIslands.Count; j++)
                            {
                                var intersects = spatialService.IntersectPolygon(retry, multiPolyIslands[j]);
                                if (null != intersects)
                                {
                                    if (intersects is Polygon || intersects is MultiPolygon)
                                    {
                                        retryCurr = false;
                                        Geometry nextCut = this.CreateIslandCoverGeometry(
                                            spatialService,
                                            retry,
                                            multiPolyIslands[j],
                                            spatialTolerance);

                                        if (nextCut != null)
                                        {
                                            fixes.Add(nextCut);
                                        }
                                    }
                                }
                            }

                            if (retryCurr)
                            {
                                fixes.Add(retry);
                            }
                        }

                        if (fixes.Count > 0)
                        {
                            return spatialService.UnionPolygon(fixes);
                        }

                        return null;
                    }
                    else
                    {
                        // fell off the rails...give up
                        return null;
                    }
                }
            }

            return outerPolygon;
        }

        /// <summary>
        /// Deletes and recreates the grid, crosshair, frame and leader features of the plot map.
        /// </summary>
        public void ResetGridCross()
        {
            this.ResetGridCross(true);
        }

        internal void ResetGridCross(bool accquireLock)
        {
            // Grids and crosshairs exist only for the primary map, so dependent maps throw here.
            if (0 != this.DrawIndex)
            {
                throw new InvalidOperationException(
                    "Grids / Crosshairs can only be created for primary map placeholders only");
            }

            // When accquireLock is false, the caller must already hold the plot lock. A null in a
            // using block is allowed and disposes nothing.
            using (accquireLock ? PlotBase.LockPlot(this.Parent) : null)
            {
                // delete() previous gridcross
                var filterParms2 = new List<DataParameter>();
                filterParms2.Add(new DataParameter("plotMapFid", DbDataType.Long, this.Feature.FID, ParameterDirection.Input));

                {
                    FeatureClass itemCl = this.GetFeatureClass("PLT_PLOT_GRID");
                    itemCl.DeleteFeatures(
                        string.Format("{0} = :plotMapFid", "FID_PARENT_MAP"),
                        filterParms2);
                }
                filterParms2 = new List<DataParameter>();
                filterParms2.Add(new DataParameter("plotMapFid", DbDataType.Long, this.Feature.FID, ParameterDirection.Input));
                {
                    FeatureClass itemCl = this.GetFeatureClass("PLT_PLOT_CROSSHAIR");
                    itemCl.DeleteFeatures(
                        string.Format("{0} = :plotMapFid", "FID_PARENT_MAP"),
                        filterParms2);
                }
                filterParms2 = new List<DataParameter>();
                filterParms2.Add(new DataParameter("plotMapFid", DbDataType.Long, this.Feature.FID, ParameterDirection.Input));

                {
                    FeatureClass itemCl = this.GetFeatureClass("PLT_PLOT_GRID_EXTLINE");
                    itemCl.DeleteFeatures(
                        string.Format("{0} = :plotMapFid", "FID_PARENT_MAP"),
                        filterParms2);
                }

                filterParms2 = new List<DataParameter>();
                filterParms2.Add(new DataParameter("plotMapFid", DbDataType.Long, this.Feature.FID, ParameterDirection.Input));
                {
                    FeatureClass itemCl = this.GetFeatureClass("PLT_PLOT_GRID_FRAME");
                    itemCl.DeleteFeatures(
                        string.Format("{0} = :plotMapFid", "FID_PARENT_MAP"),
                        filterParms2);
                }
                Attribute gridCrossTypeAttribute = this.ReadAttribute("ID_GRIDCROSS_TYPE");
                long gridCrossType = null == gridCrossTypeAttribute ? long.MinValue : gridCrossTypeAttribute.ValueLong;

                // Types at or below 0 and type 1 draw nothing. Only 100 (grid) and 101 (crosshair)
                // draw lines, and any other positive type still gets a band and leaders.
                if ((gridCrossType <= 0) || (gridCrossType == 1))
                {
                    return;
                }
                Attribute frameInAttribute = this.ReadAttribute("GRIDCROSS_FRAME_INSIDE");
                bool gridCrossFrameIn = (null != frameInAttribute) && frameInAttribute.ValueBool;

                MeasuringUnit plotunit = this.Connection.Connection.GetUnit(MeasuringUnitType.Azimuth);
                MeasuringUnit plottunit = this.Connection.Connection.GetUnit(MeasuringUnitType.Linear);

                Polygon ipb;
                GeometryTransformation rotateBackRectangle;
                GeometryTransformation backRotator;
                double plotMapOrientationDocUnit = this.Orientation;
                var parentPlot = this.Parent;
                if (double.IsNaN(plotMapOrientationDocUnit))
                {
                    plotMapOrientationDocUnit = 0.0;
                }

                plotMapOrientationDocUnit = Conversion.NormalizeAzimuth(plotMapOrientationDocUnit, plotunit);

                // Obtain the rotated place-holder polygon
                Polygon placeHolder = (Polygon)((Feature)this.Feature).Geometry;
                {
                    var filterForMapPlaceHolder = placeHolder;

                    // The cover is rotated back around the parent's insertion point and replaced
                    // by its axis-aligned bounds, so all band and grid arithmetic below works on
                    // an upright rectangle. backRotator later restores the orientation.
                    if (GeomUtils.CreateRotationMatrices(
                        parentPlot.InsertionPoint,
                        plotMapOrientationDocUnit,
                        plotunit,
                        out rotateBackRectangle,
                        out backRotator))
                    {
                        filterForMapPlaceHolder = rotateBackRectangle.Transform(placeHolder);

                        // use the axis-aligned bounds of the rotated place holder
                        filterForMapPlaceHolder = this.CreatePolygonFromBounds(filterForMapPlaceHolder.Bounds);
                    }

                    ipb = filterForMapPlaceHolder;
                }

                Polygon ipbBandwidth = null;
                double sdoToleranceOuter = this.topobaseFeature.FeatureClass.SDOTolerance;

                #region Get the bandwidth (square frame) polygon

                Attribute bandWidthAttribute = this.ReadAttribute("GRIDCROSS_BANDWIDTH");
                double bandwidthDimension = 0.0;
                Polygon[] surroundingPolygons = new Polygon[4];
                if (null != bandWidthAttribute)
                {
                    // get the bandwidth dimension
                    double currBandwidth = bandWidthAttribute.ValueDouble;
                    bandwidthDimension = currBandwidth;
                    // The band must be wider than twice the tolerance, and the frame must stay
                    // wider than twice the tolerance on both sides after removing the band from
                    // each edge. Otherwise bandwidthDimension is reset to 0 and no band is drawn.
                    if ((currBandwidth > 0) && bandwidthDimension > (2 * sdoToleranceOuter))
                    {
                        var unit = MeasuringUnit.Meter;
                        if (DataType.Double == bandWidthAttribute.Type)
                        {
                            UnitDefinition bu = bandWidthAttribute.Unit;
                            if (bu != null && bu.UnitType == MeasuringUnitType.Linear)
                            {
                                unit = bu.Unit;
                            }
                        }

                        bandwidthDimension = bandWidthAttribute.ValueDouble;
                        // The band width is a paper length, defaulting to metres, converted to
                        // model length at the parent plot's scale. For example, 5 mm at 1:1000
                        // gives 5 m.
                        bandwidthDimension = parentPlot.PlotScale.GetModelLength(bandwidthDimension, unit, plottunit);
                        if (ipb.IsValid(sdoToleranceOuter))
                        {
                            BoundingCube bsize = ipb.Bounds;
                            var bandTest1 = bsize.Width;
                            var bandTest2 = bsize.Height;

                            if (bandTest1 > (2.0 * bandwidthDimension) && ((bandTest1 - (2.0 * bandwidthDimension)) > (2.0 * sdoToleranceOuter)))
                            {
                                if ((bandTest2 > (2.0 * bandwidthDimension)) && ((bandTest2 - (2.0 * bandwidthDimension)) > (2.0 * sdoToleranceOuter)))
                                {
                                    // apply the calculated bandwidth dimensions
                                    if (gridCrossFrameIn)
                                    {
                                        // subtract the bandwidth dimensions
                                        ipbBandwidth = ipb;
                                        ipb = GeomUtils.ShrinkRectangle(ipbBandwidth, bandwidthDimension, surroundingPolygons);
                                    }
                                    else
                                    {
                                        // add the bandwidth dimensions
                                        ipbBandwidth = this.BlowupPolygon(ipb, bandwidthDimension, surroundingPolygons);
                                    }

                                    if (null != backRotator)
                                    {
                                        // Had to rotate ipb back to north alignment, so rotate back into the correct orientation
                                        for (int n = 0; n < 4; ++n)
                                        {
                                            surroundingPolygons[n] = backRotator.Transform(surroundingPolygons[n]);
                                        }
                                    }
                                }
                                else
                                {
                                    bandwidthDimension = 0.0;
                                }
                            }
                            else
                            {
                                bandwidthDimension = 0.0;
                            }
                        }
                        else
                        {
                            bandwidthDimension = 0.0;
                        }
                    }
                    else
                    {
                        bandwidthDimension = 0.0;
                    }
                }

                bool noBandwidth = bandwidthDimension <= 0;
                if (noBandwidth)
                {
                    // no inset...so the inner, displayable & grid bounds are the same
                    ipbBandwidth = ipb;
                }

                Polygon ipbUnrotatedInnerBounds = null != backRotator
                    ? backRotator.Transform(ipbBandwidth)
                    : ipbBandwidth;

                BoundingCube gridBoundsExtents = ipbUnrotatedInnerBounds.Bounds;

                // Apply the backrotation matrix to the inner polygon to rotate it into its actual orientation
                Polygon ipbRotatedInnerBounds = null != backRotator
                    ? backRotator.Transform(ipb)
                    : ipb;

                // Let's draw the 'displayable' as well
                Polygon ipbUnrotatedOuterPolygon = this.CreatePolygonFromBounds(gridBoundsExtents);
                // The grid lines are computed over a rectangle enlarged by its own width, so that
                // after rotation they still span the whole frame before being clipped.
                ipbUnrotatedOuterPolygon = this.BlowupPolygon(ipbUnrotatedOuterPolygon, gridBoundsExtents.Width, null); // use large outer bounds

                #endregion

                List<LineString> eastingLines = null;
                List<LineString> northingLines = null;

                #region Calculate the lines to create

                Attribute intervalEA = this.ReadAttribute("GRIDCROSS_EASTING_INTERVAL");
                Attribute intervalNO = this.ReadAttribute("GRIDCROSS_NORTHING_INTERVAL");
                double intervalEastingsSize = null == intervalEA ? double.NaN : intervalEA.ValueDouble;
                double intervalNorthingsSize = null == intervalNO ? double.NaN : intervalNO.ValueDouble;

                // Here we handle easting and northing lines
                if (!double.IsNaN(intervalEastingsSize) && !double.IsNaN(intervalNorthingsSize) && !double.IsInfinity(intervalEastingsSize) && !double.IsInfinity(intervalNorthingsSize) && ((intervalEastingsSize > 0) && (intervalNorthingsSize > 0)))
                {
                    Attribute paperAttr = this.ReadAttribute("GRIDCROSS_INTERVAL_PAPERSPACE");
                    bool interpreteIntervalsAsPaperspace = (null != paperAttr) && (paperAttr.ValueBool);
                    // Paper-space intervals are converted to model length at the map's scale,
                    // falling back to the plot's scale when the map's scale is invalid.
                    if (interpreteIntervalsAsPaperspace)
                    {
                        // The grid line intervalls are expressed in paper space, e.g. cm or in. So we have to interpret them
                        Scale pmScale = this.PlotMapScale;
                        if (!pmScale.IsScaleValid)
                        {
                            pmScale = parentPlot.PlotScale;
                        }

                        MeasuringUnit eaUnit = MeasuringUnit.Meter;
                        UnitDefinition eaUD = intervalEA.Unit;
                        if (eaUD != null && (eaUD).UnitType == MeasuringUnitType.Linear)
                        {
                            eaUnit = eaUD.Unit;
                        }

                        MeasuringUnit noUnit = MeasuringUnit.Meter;
                        UnitDefinition noUD = intervalNO.Unit;
                        if (noUD != null && (noUD).UnitType == MeasuringUnitType.Linear)
                        {
                            noUnit = noUD.Unit;
                        }

                        var modelLinearUnit = this.Connection.Connection.GetUnit(MeasuringUnitType.Linear);

                        intervalEastingsSize = pmScale.GetModelLength(intervalEastingsSize, eaUnit, modelLinearUnit);
                        intervalNorthingsSize = pmScale.GetModelLength(intervalNorthingsSize, noUnit, modelLinearUnit);
                    }

                    eastingLines = this.CalculateGridLines(ipbUnrotatedOuterPolygon, intervalEastingsSize, true);
                    northingLines = this.CalculateGridLines(ipbUnrotatedOuterPolygon, intervalNorthingsSize, false);

                    if (100 == gridCrossType)
                    {
                        this.CreateGrid(eastingLines, northingLines, ipbRotatedInnerBounds);
                    }
                    else if (101 == gridCrossType)
                    {
                        this.CreateCrosshair(eastingLines, northingLines, ipbRotatedInnerBounds);
                    }
                }
                #endregion

                // Leaders need the band, since they span the gap between the inner frame and the
                // outer band edge, and they also need grid lines computed above.
                if (bandwidthDimension > 0)
                {
                    this.CreateBandwidth(gridCrossFrameIn ? ipbRotatedInnerBounds : ipbUnrotatedInnerBounds);

                    Attribute showExtlinesAttr = this.ReadAttribute("GRIDCROSS_SHOWEXTLINES");

                    if (null != showExtlinesAttr && showExtlinesAttr.ValueBool && eastingLines != null &&
                        northingLines != null)
                    {
                        this.CreateLeaders(ipbUnrotatedInnerBounds, ipbRotatedInnerBounds, plotMapOrientationDocUnit, eastingLines, northingLines, surroundingPolygons);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the crosshair lines
        /// </summary>
        /// <param name="eastingLines">The easting lines to draw.</param>
        /// <param name="northingLines">The northing lines to draw.</param>
        /// <param name="innerBounds">The inner bound for draw.</param>
        private void CreateCrosshair(List<LineString> eastingLines, List<LineString> northingLines, Polygon innerBounds)
        {
            FeatureClass plotCrosshairFC = this.Connection.GetPlotFeatureClass("PLT_PLOT_CROSSHAIR");
            long parentPlotMapId = this.Feature.FID;
            double sdoTolerance = plotCrosshairFC.SDOTolerance;
            Tolerance ipbTolerance = Tolerance.CreateFromSDOTolerance(sdoTolerance);
            Polygon2D innerBound = innerBounds.ToPolygon2D();

            // Creates the inside crosshair
            foreach (LineString el in eastingLines)
            {
                foreach (LineString nl in northingLines)
                {
                    Line2D eLine = el.ToLine2D();
                    Line2D nLine = nl.ToLine2D();

                    var eastingInterSections = eLine.FindInteractions(nLine, ipbTolerance);
                    foreach (var r in eastingInterSections)
                    {
                        if (r.Type == Interaction.Intersection)
                        {
                            Point2D p = r.Location;
                            if (innerBound.IsInPolygon(p))
                            {
                                Point pt = new Point(p.X, p.Y, 0);
                                // Each crosshair is a point at a grid crossing strictly inside the
                                // inner frame. Its orientation is fixed to 0.
                                Feature g = plotCrosshairFC.CreateFeature();
                                g.Geometry = pt;
                                g.GetPlotAttribute("ORIENTATION").Value = 0.0;
                                g.GetPlotAttribute("FID_PARENT_MAP").Value = parentPlotMapId;
                                plotCrosshairFC.InsertFeature(ref g, false, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the leaders lines from PM border to bandwidth.
        /// </summary>
        /// <param name="outerRotatedBandwidthPolygon">The outer rotated bandwidth polygon.</param>
        /// <param name="mapPlaceHolderPolygon">The map place holder polygons.</param>
        /// <param name="plotMapOrientationDocUnit">The orientation of the plot map in the document's azimuth unit.</param>
        /// <param name="eastingLines">The easting lines to use for leaders.</param>
        /// <param name="northingLines">The northing lines to use for leaders.</param>
        /// <param name="surroundingPolygons">The 4 sides around the bandwidth.</param>
        private void CreateLeaders(
            Polygon outerRotatedBandwidthPolygon,
            Polygon mapPlaceHolderPolygon,
            double plotMapOrientationDocUnit,
            List<LineString> eastingLines,
            List<LineString> northingLines,
            Polygon[] surroundingPolygons)
        {
            FeatureClass leaderFC = this.GetFeatureClass("PLT_PLOT_GRID_EXTLINE");

            Attribute gridCrossTypeAttribute = this.ReadAttribute("ID_GRIDCROSS_LABELTYPE");
            long gridCrossType = null != gridCrossTypeAttribute ? gridCrossTypeAttribute.ValueLong : long.MinValue;
            // Labels are only made for label types 100 and 101, and only if label definition 1150
            // exists.
            bool wantLabels = gridCrossType > 0 && (gridCrossType == 100 || gridCrossType == 101);

            LabelDef labelDef = null;
            if (wantLabels)
            {
                labelDef = this.Connection.Connection.LabelDefs[1150L];
                wantLabels = labelDef != null;
            }

            double sdoTolerance = leaderFC.SDOTolerance;
            Line2D innerBound = mapPlaceHolderPolygon.ToLine2D();
            Line2D outerBound = outerRotatedBandwidthPolygon.ToLine2D();
            Tolerance ipbTolerance = Tolerance.CreateFromSDOTolerance(sdoTolerance);
            MeasuringUnit planarUnit = this.Connection.Connection.GetUnit(MeasuringUnitType.Azimuth);

            plotMapOrientationDocUnit = Conversion.NormalizeAzimuth(plotMapOrientationDocUnit, planarUnit);

            string label = null;
            double labelOrientation;
            string hAlignment = null;
            string vAlignment = null;

            double plotOrientationMathRad = Conversion.NormalizeAzimuth(
                Conversion.FromUnitToUnit(plotMapOrientationDocUnit, planarUnit, MeasuringUnit.RadianMath),
                MeasuringUnit.RadianMath);

            // Non-crosshair easting labels are turned 100 gon, or 300 gon once the map is rotated
            // past half a turn, so the text never reads upside down.
            double matchessPlacement = (plotOrientationMathRad > Math.PI) ? 300 : 100;
            bool mapIsTilted = 0 != plotOrientationMathRad;

            // if it is a crosshair (101), then this is just a small half-line leader
            bool isGridCross = 101 == gridCrossType;
            if (isGridCross)
            {
                labelOrientation = 0;
                hAlignment = "Left";
                vAlignment = "Halfline";
            }
            else
            {
                labelOrientation = Conversion.FromUnitToUnit(matchessPlacement, MeasuringUnit.Gradian, MeasuringUnit.Radian);
                hAlignment = "Center";
                vAlignment = "Bottom";
            }

            Polygon2D[] surroundPolygons = new Polygon2D[4];
            for (int i = 0; i < 4; i++)
            {
                surroundPolygons[i] = surroundingPolygons[i].ToPolygon2D();
            }

            double fullExtlineCutoff = 0.0;
            var extlineCutoff = this.ReadAttribute("GRIDCROSS_SUPPRESS_LABELS");

            // make sure we have a zoom cutoff
            if (null != extlineCutoff)
            {
                fullExtlineCutoff = extlineCutoff.ValueDouble;
                if (!double.IsInfinity(fullExtlineCutoff) && !double.IsNaN(fullExtlineCutoff) && fullExtlineCutoff > 0)
                {
                    // Get the Unit
                    MeasuringUnit unit = MeasuringUnit.Meter;
                    UnitDefinition ud = extlineCutoff.Unit;
                    if (ud != null && ud.UnitType == MeasuringUnitType.Linear && ud.Unit != MeasuringUnit.Unknown)
                    {
                        unit = ud.Unit;
                    }

                    // The zoom cutoff is expressed in paper space, e.g. cm or in. So we have to interpret them
                    IPlotBase pm = this.Parent;
                    fullExtlineCutoff = pm.PlotScale.GetModelLength(
                        fullExtlineCutoff,
                        unit,
                        this.Connection.Connection.GetUnit(MeasuringUnitType.Linear));

                    // The conversion from paper to model unit may produce invalid values
                    if (double.IsNaN(fullExtlineCutoff) || double.IsInfinity(fullExtlineCutoff) || fullExtlineCutoff <= (2 * sdoTolerance))
                    {
                        fullExtlineCutoff = 0.0;
                    }
                }
                else
                {
                    fullExtlineCutoff = 0.0;
                }
            }

            LabelGrid labelGrid = null;
            // The label grid thins labels so that at most one is placed per cell of the cutoff
            // size, measured from the band's lower left corner.
            if (fullExtlineCutoff > 0)
            {
                var bounds = outerRotatedBandwidthPolygon.Bounds;
                labelGrid = new LabelGrid(bounds.MinX, bounds.MinY, fullExtlineCutoff);
            }

            // Create easting lines
            foreach (LineString el in eastingLines)
            {
                Line2D eLine = el.ToLine2D();
                Point2D eInnerIntersectA;
                Point2D eInnerIntersectB;
                Point2D eOuterIntersectA;
                Point2D eOuterIntersectB;

                // Only lines that cross both the outer band edge and the inner frame exactly twice
                // get leaders. The names Inner and Outer are swapped relative to the bounds used
                // here, but each pair of points still spans the band.
                if ((this.GetPairedIntersectionPoints(eLine, outerBound, ipbTolerance, out eInnerIntersectA, out eInnerIntersectB))
                    && this.GetPairedIntersectionPoints(eLine, innerBound, ipbTolerance, out eOuterIntersectA, out eOuterIntersectB))
                {
                    // each easting crosses both bounds twice
                    if (wantLabels)
                    {
                        // The label is the 'x' value of the intersection point
                        label = Math.Round(eInnerIntersectA.X, 2).ToString(); // round the value to 2 places
                    }

                    // order the points of each pair such that the lower point comes first
                    if (eInnerIntersectB.Y < eInnerIntersectA.Y)
                    {
                        Point2D t = eInnerIntersectB;
                        eInnerIntersectB = eInnerIntersectA;
                        eInnerIntersectA = t;
                    }

                    if (eOuterIntersectB.Y < eOuterIntersectA.Y)
                    {
                        Point2D t = eOuterIntersectB;
                        eOuterIntersectB = eOuterIntersectA;
                        eOuterIntersectA = t;
                    }

                    if (isGridCross && mapIsTilted)
                    {
                        // place the label in the middle of the leader and orient it along the side it lies on
                        Vector2D dir = new Vector2D(eInnerIntersectA, eOuterIntersectA);
                        dir.Multiply(0.5);

                        // we let the text float 'in the middle' of the line.
                        Point2D testPoint = new Point2D(
                            eInnerIntersectA.X + dir.X,
                            eInnerIntersectA.Y + dir.Y);

                        // Test points in the bottom or top band strips get the map's angle. Those
                        // in the side strips are turned a further quarter turn.
                        if (surroundPolygons[0].IsInPolygon(testPoint) || surroundPolygons[2].IsInPolygon(testPoint))
                        {
                            labelOrientation = Conversion.NormalizeAzimuth(
                                Conversion.FromUnitToUnit(plotOrientationMathRad, MeasuringUnit.RadianMath, MeasuringUnit.Radian),
                                MeasuringUnit.Radian);
                        }
                        else
                        {
                            labelOrientation = Conversion.NormalizeAzimuth(
                                Conversion.FromUnitToUnit(
                                    (Math.PI / 2) + plotOrientationMathRad,
                                    MeasuringUnit.RadianMath,
                                    MeasuringUnit.Radian),
                                MeasuringUnit.Radian);
                        }

                        this.CreateLeader(
                            leaderFC,
                            eInnerIntersectA,
                            eOuterIntersectA,
                            testPoint,
                            labelDef,
                            label,
                            labelOrientation,
                            hAlignment,
                            vAlignment,
                            labelGrid);

                        dir = new Vector2D(eOuterIntersectB, eInnerIntersectB);
                        dir.Multiply(0.5);

                        testPoint = new Point2D(eOuterIntersectB.X + dir.X, eOuterIntersectB.Y + dir.Y);

                        if (surroundPolygons[0].IsInPolygon(testPoint) || surroundPolygons[2].IsInPolygon(testPoint))
                        {
                            labelOrientation = Conversion.NormalizeAzimuth(
                                Conversion.FromUnitToUnit(plotOrientationMathRad, MeasuringUnit.RadianMath, MeasuringUnit.Radian),
                                MeasuringUnit.Radian);
                        }
                        else
                        {
                            labelOrientation = Conversion.NormalizeAzimuth(
                                Conversion.FromUnitToUnit(
                                    (Math.PI / 2) + plotOrientationMathRad,
                                    MeasuringUnit.RadianMath,
                                    MeasuringUnit.Radian),
                                MeasuringUnit.Radian);
                        }

                        this.CreateLeader(
                            leaderFC,
                            eOuterIntersectB,
                            eInnerIntersectB,
                            testPoint,
                            labelDef,
                            label,
                            labelOrientation,
                            hAlignment,
                            vAlignment,
                            labelGrid);
                    }
                    else
                    {
                        // need to do two leaders, one on the upper and one on the lower wall...but the label orientation is the same for both we go with the same
                        this.CreateLeader(leaderFC, eInnerIntersectA, eOuterIntersectA, null, labelDef, label, labelOrientation, hAlignment, vAlignment, labelGrid);
                        this.CreateLeader(leaderFC, eOuterIntersectB, eInnerIntersectB, null, labelDef, label, labelOrientation, hAlignment, vAlignment, labelGrid);
                    }
                }
            }

            // Northing labels flip by 200 gon when the map points between a quarter and three
            // quarters of a turn, again to stay readable.
            matchessPlacement = (plotOrientationMathRad >= (Math.PI / 2) && plotOrientationMathRad <= (3 * (Math.PI / 2))) ? 200 : 0;

            if (isGridCross)
            {
                labelOrientation = Conversion.FromUnitToUnit(Math.PI / 2, MeasuringUnit.RadianMath, MeasuringUnit.Radian);
                hAlignment = "Left";
                vAlignment = "Halfline";
            }
            else
            {
                labelOrientation = Conversion.FromUnitToUnit(matchessPlacement, MeasuringUnit.Gradian, MeasuringUnit.Radian);
                hAlignment = "Center";
                vAlignment = "Bottom";
            }

            // Create northing lines
            foreach (LineString nl in northingLines)
            {
                Point2D nInnerIntersectA;
                Point2D nInnerIntersectB;
                Point2D nOuterIntersectA;
                Point2D nOuterIntersectB;
                Line2D nLine = nl.ToLine2D();

                if ((this.GetPairedIntersectionPoints(nLine, outerBound, ipbTolerance, out nInnerIntersectA, out nInnerIntersectB))
                    && this.GetPairedIntersectionPoints(nLine, innerBound, ipbTolerance, out nOuterIntersectA, out nOuterIntersectB))
                {
                    // each northing crosses both bounds twice
                    if (wantLabels)
                    {
                        // The label is the 'y' value of the intersection point
                        label = Math.Round(nInnerIntersectA.Y, 2).ToString(); // round the value to 2 places
                    }

                    // order the points of each pair such that the left point comes first
                    if (nInnerIntersectB.X < nInnerIntersectA.X)
                    {
                        Point2D t = nInnerIntersectB;
                        nInnerIntersectB = nInnerIntersectA;
                        nInnerIntersectA = t;
                    }

                    if (nOuterIntersectB.X < nOuterIntersectA.X)
                    {
                        Point2D t = nOuterIntersectB;
                        nOuterIntersectB = nOuterIntersectA;
                        nOuterIntersectA = t;
                    }

                    if (isGridCross && mapIsTilted)
                    {
                        // place the label in the middle of the leader and orient it along the side it lies on
                        Vector2D dir = new Vector2D(nInnerIntersectA, nOuterIntersectA);
                        dir.Multiply(0.5);

                        // we let the text float 'in the middle' of the line.
                        Point2D testPoint = new Point2D(
                            nInnerIntersectA.X + dir.X,
                            nInnerIntersectA.Y + dir.Y);

                        if (surroundPolygons[0].IsInPolygon(testPoint) || surroundPolygons[2].IsInPolygon(testPoint))
                        {
                            labelOrientation = Conversion.NormalizeAzimuth(
                                Conversion.FromUnitToUnit(plotOrientationMathRad, MeasuringUnit.RadianMath, MeasuringUnit.Radian),
                                MeasuringUnit.Radian);
                        }
                        else
                        {
                            labelOrientation = Conversion.NormalizeAzimuth(
                                Conversion.FromUnitToUnit(
                                    (Math.PI / 2) + plotOrientationMathRad,
                                    MeasuringUnit.RadianMath,
                                    MeasuringUnit.Radian),
                                MeasuringUnit.Radian);
                        }

                        this.CreateLeader(
                            leaderFC,
                            nInnerIntersectA,
                            nOuterIntersectA,
                            testPoint,
                            labelDef,
                            label,
                            labelOrientation,
                            hAlignment,
                            vAlignment,
                            labelGrid);

                        dir = new Vector2D(nOuterIntersectB, nInnerIntersectB);
                        dir.Multiply(0.5);

                        testPoint = new Point2D(nOuterIntersectB.X + dir.X, nOuterIntersectB.Y + dir.Y);

                        if (surroundPolygons[0].IsInPolygon(testPoint) || surroundPolygons[2].IsInPolygon(testPoint))
                        {
                            labelOrientation = Conversion.NormalizeAzimuth(
                                Conversion.FromUnitToUnit(plotOrientationMathRad, MeasuringUnit.RadianMath, MeasuringUnit.Radian),
                                MeasuringUnit.Radian);
                        }
                        else
                        {
                            labelOrientation = Conversion.NormalizeAzimuth(
                                Conversion.FromUnitToUnit(
                                    (Math.PI / 2) + plotOrientationMathRad,
                                    MeasuringUnit.RadianMath,
                                    MeasuringUnit.Radian),
                                MeasuringUnit.Radian);
                        }

                        this.CreateLeader(
                            leaderFC,
                            nOuterIntersectB,
                            nInnerIntersectB,
                            testPoint,
                            labelDef,
                            label,
                            labelOrientation,
                            hAlignment,
                            vAlignment,
                            labelGrid);
                    }
                    else
                    {
                        // need to do two leaders, one on the left and one on the right wall...but the label orientation is the same for both we go with the same
                        this.CreateLeader(leaderFC, nInnerIntersectA, nOuterIntersectA, null, labelDef, label, labelOrientation, hAlignment, vAlignment, labelGrid);
                        this.CreateLeader(leaderFC, nOuterIntersectB, nInnerIntersectB, null, labelDef, label, labelOrientation, hAlignment, vAlignment, labelGrid);
                    }
                }
            }
        }

        private void CreateLeader(
            FeatureClass leaderFC,
            Point2D pointA,
            Point2D pointB,
            Point2D? lineCenterPoint,
            LabelDef labelDef,
            string labelText,
            double labelOrientation,
            string hAlignment,
            string vAlignment,
            LabelGrid labelGrid)
        {
            bool labelGridInUse = null != labelGrid;

            // Construct the leader line
            LineString leader = new LineString();
            leader.Add(new LinePoint(pointA.X, pointA.Y, 0.0));
            leader.Add(new LinePoint(pointB.X, pointB.Y, 0.0));

            var leaderFeature = leaderFC.CreateFeature();
            leaderFeature.Geometry = leader;
            leaderFeature.GetPlotAttribute("FID_PARENT_MAP").Value = this.Feature.FID;
            leaderFC.InsertFeature(ref leaderFeature, true, true);

            // AutoLabel definitions place their own label. Otherwise the label goes at the
            // leader's midpoint, or at the given centre point, and is skipped when its grid cell
            // is already taken.
            if (labelDef != null && !labelDef.AutoLabel)
            {
                // Construct and add the labels
                if (labelDef.UserSelectsPosition)
                {
                    Point leaderLabelPoint;
                    if (!lineCenterPoint.HasValue)
                    {
                        Vector2D direction = new Vector2D(pointA, pointB);
                        direction.Multiply(0.5);

                        leaderLabelPoint = new Point(pointA.X + direction.X, pointA.Y + direction.Y);
                    }
                    else
                    {
                        leaderLabelPoint = new Point(lineCenterPoint.Value.X, lineCenterPoint.Value.Y);
                    }

                    bool shouldPlaceLabel =
                        !labelGridInUse
                        || labelGrid.AddLabel(leaderLabelPoint);

                    if (shouldPlaceLabel)
                    {
                        if (leaderFC.Dimensions == 2)
                        {
                            leaderFC.InsertLabelFeature(
                                leaderFeature.FID,
                                labelDef,
                                leaderLabelPoint.X,
                                leaderLabelPoint.Y,
                                labelOrientation);
                        }
                        else
                        {
                            leaderFC.InsertLabelFeature(
                                leaderFeature.FID,
                                labelDef,
                                leaderLabelPoint.X,
                                leaderLabelPoint.Y,
                                leaderLabelPoint.Z,
                                labelOrientation);
                        }
                    }
                }
                else
                {
                    leaderFC.InsertLabelFeature(leaderFeature.FID, labelDef);
                }
            }

            // Update each child label with needed information
            var lbls = leaderFeature.LabelChildFeatures;
            // Without label text, any child labels that were created are deleted again, so leaders
            // without text carry no empty labels.
            if (null != labelDef && !string.IsNullOrEmpty(labelText))
            {
                // update the label child features
                if ((null != lbls) && (lbls.Count > 0))
                {
                    // only set the alignments that are given, so user definitions on the label are kept
                    bool doHAlign = !string.IsNullOrEmpty(hAlignment);
                    bool doVAlign = !string.IsNullOrEmpty(vAlignment);

                    Feature g = null;
                    foreach (Feature f in lbls)
                    {
                        g = f;

                        // set the labels
                        g.GetPlotAttribute("LABEL_TEXT").Value = labelText;

                        // align text center
                        if (doHAlign)
                        {
                            g.GetPlotAttribute("HORIZONTAL_ALIGNMENT").Value = hAlignment;
                        }

                        // align on line
                        if (doVAlign)
                        {
                            g.GetPlotAttribute("VERTICAL_ALIGNMENT").Value = vAlignment;
                        }

                        g.FeatureClass.UpdateFeature(ref g, false, false);
                    }
                }
            }
            else if ((null != lbls) && (lbls.Count > 0))
            {
                // delete child label feature
                List<long> l = new List<long>();
                foreach (Feature f in lbls)
                {
                    l.Add(f.FID);
                }

                leaderFC.LabelFeatureClass.DeleteFeatures(l);
            }
        }

        /// <summary>
        /// Creates the grid mark lines.
        /// </summary>
        /// <param name="eastingLines">The easting lines to make into grid squares.</param>
        /// <param name="northingLines">The northing lines to make into grid squares.</param>
        /// <param name="innerBounds">The bounds in which to draw.</param>
        private void CreateGrid(List<LineString> eastingLines, List<LineString> northingLines, Polygon innerBounds)
        {
            FeatureClass plotGridFC = Connection.GetPlotFeatureClass("PLT_PLOT_GRID");
            Line2D innerBound = innerBounds.ToLine2D();
            long parentPlotMapId = Feature.FID;
            double spatialTolerance = plotGridFC.SDOTolerance;
            Tolerance spatialTol = Tolerance.CreateFromSDOTolerance(spatialTolerance);

            // Draw grid lines
            foreach (LineString el in eastingLines)
            {
                Line2D eLine = el.ToLine2D();
                // Each grid line is clipped to the inner frame. Lines that do not cross it exactly
                // twice are dropped.
                LineString inb = GetDirectIntersectionLine(eLine, innerBound, spatialTol);
                if (null != inb)
                {
                    Feature f = plotGridFC.CreateFeature();
                    f.Geometry = inb;
                    f.GetPlotAttribute("FID_PARENT_MAP").Value = parentPlotMapId;
                    plotGridFC.InsertFeature(ref f, false, false);
                }
            }

            foreach (LineString nl in northingLines)
            {
                Line2D nLine = nl.ToLine2D();
                LineString inb = GetDirectIntersectionLine(nLine, innerBound, spatialTol);
                if (null != inb)
                {
                    Feature f = plotGridFC.CreateFeature();
                    f.Geometry = inb;
                    f.GetPlotAttribute("FID_PARENT_MAP").Value = parentPlotMapId;
                    plotGridFC.InsertFeature(ref f, false, false);
                }
            }
        }

        /// <summary>
        /// Gets the first two points from the intersection(s)
        /// </summary>
        /// <param name="lineA">The first line.</param>
        /// <param name="lineB">The second line.</param>
        /// <param name="pointA">The resulting first point.</param>
        /// <param name="pointB">The resulting second point.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>
        /// <c>true</c> if it intersects, <c>false</c> if not.
        /// </returns>
        private bool GetPairedIntersectionPoints(Line2D lineA, Line2D lineB, Tolerance tolerance, out Point2D pointA, out Point2D pointB)
        {
            var interaction = lineA.FindInteractions(lineB, tolerance);

            // Exactly two crossings are required. A line that touches a corner, or runs along an
            // edge, yields no pair.
            if (interaction != null && interaction.Count == 2)
            {
                LineSegmentInteraction firstLS = interaction[0];
                LineSegmentInteraction secondLS = interaction[1];

                if (firstLS.Type == Interaction.Intersection && secondLS.Type == Interaction.Intersection)
                {
                    // Two crossings at the same location within the tolerance count as one, so a
                    // line through a corner produces no segment of length zero.
                    if (!firstLS.Location.Equals(secondLS.Location, tolerance))
                    {
                        pointA = firstLS.Location;
                        pointB = secondLS.Location;
                        return true;
                    }
                }
            }
            pointA = default(Point2D);
            pointB = default(Point2D);
            return false;
        }

        /// <summary>
        /// Gets the direct intersection line.  Could be null if they don't inter sect in 2 places
        /// </summary>
        /// <param name="lineA">The line A.</param>
        /// <param name="lineB">The line B.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        private LineString GetDirectIntersectionLine(Line2D lineA, Line2D lineB, Tolerance tolerance)
        {
            Point2D ptA;
            Point2D ptB;
            if (GetPairedIntersectionPoints(lineA, lineB, tolerance, out ptA, out ptB))
            {
                LineString retVal = new LineString();
                retVal.Add(new LinePoint(ptA.X, ptA.Y, 0.0));
                retVal.Add(new LinePoint(ptB.X, ptB.Y, 0.0));
                return retVal;
            }
            return null;
        }

        /// <summary>
        /// Calculates the grid lines
        /// </summary>
        /// <param name="outerBoundsPolygon">The polygon to compute grid lines to.</param>
        /// <param name="interval">The interval between lines.</param>
        /// <param name="isEastingInterval">(True for easting, False for northing)</param>
        /// <returns>
        /// Collection of LineStrings.
        /// </returns>
        private List<LineString> CalculateGridLines(Polygon outerBoundsPolygon, double interval, bool isEastingInterval)
        {
            List<LineString> retVal = new List<LineString>();
            BoundingCube outerBounds = outerBoundsPolygon.Bounds;

            if (isEastingInterval)
            {
                double maxX = outerBounds.MaxX;
                double minY = outerBounds.MinY;
                double maxY = outerBounds.MaxY;
                double minX = outerBounds.MinX;

                // The first line sits on a multiple of the interval at or below the left edge, so
                // grid lines fall on round model coordinates. For example, minX = 1234 and
                // interval = 100 give remaining = 34, so lines start at 1200, 1300, and so on up
                // to maxX. The loop relies on interval > 0, which ResetGridCross checks before
                // calling.
                double remaining = minX % interval;
                for (double currX = minX - remaining; currX <= maxX; currX += interval)
                {
                    LineString newLine = new LineString();
                    newLine.Add(new LinePoint(currX, minY, 0.0));
                    newLine.Add(new LinePoint(currX, maxY, 0.0));

                    retVal.Add(newLine);
                }
            }
            else
            {
                double maxX = outerBounds.MaxX;
                double minY = outerBounds.MinY;
                double maxY = outerBounds.MaxY;
                double minX = outerBounds.MinX;

                // Same snapping as for eastings, applied to Y. For example, minY = 5070 and
                // interval = 50 give a first northing at 5050.
                double remaining = minY % interval;
                for (double currY = minY - remaining; currY <= maxY; currY += interval)
                {
                    LineString newLine = new LineString();
                    newLine.Add(new LinePoint(minX, currY, 0.0));
                    newLine.Add(new LinePoint(maxX, currY, 0.0));

                    retVal.Add(newLine);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Creates the polygon from bounds object.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        /// <returns></returns>
        private Polygon CreatePolygonFromBounds(BoundingCube bounds)
        {
            List<LinePoint> pts = new List<LinePoint>();
            pts.Add(new LinePoint(bounds.MinX, bounds.MinY, 0.0));
            pts.Add(new LinePoint(bounds.MaxX, bounds.MinY, 0.0));
            pts.Add(new LinePoint(bounds.MaxX, bounds.MaxY, 0.0));
            pts.Add(new LinePoint(bounds.MinX, bounds.MaxY, 0.0));
            pts.Add(new LinePoint(bounds.MinX, bounds.MinY, 0.0));

            return new Polygon(pts);
        }

        /// <summary>
        /// Blows up the polygon.
        /// </summary>
        /// <param name="innerPolygon">The inner polygon.</param>
        /// <param name="diff">The diff.</param>
        /// <param name="surroundingPolygons">The surrounding polygons.</param>
        /// <returns></returns>
        private Polygon BlowupPolygon(Polygon innerPolygon, double diff, Polygon[] surroundingPolygons)
        {
            BoundingCube bounds = innerPolygon.Bounds;
            LineString l = new LineString();
            l.Add(new LinePoint(bounds.MinX - diff, bounds.MinY - diff));
            l.Add(new LinePoint(bounds.MaxX + diff, bounds.MinY - diff));
            l.Add(new LinePoint(bounds.MaxX + diff, bounds.MaxY + diff));
            l.Add(new LinePoint(bounds.MinX - diff, bounds.MaxY + diff));
            l.Add(new LinePoint(bounds.MinX - diff, bounds.MinY - diff));
            Polygon retVal = new Polygon(l);

            // The four strips are bottom, right, top and left, in that order. Bottom and top span
            // the full enlarged width, while the sides cover only the original height, so the
            // corners belong to bottom and top.
            if (surroundingPolygons != null && surroundingPolygons.Length == 4)
            {
                l = new LineString();
                l.Add(new LinePoint(bounds.MinX - diff, bounds.MinY - diff));
                l.Add(new LinePoint(bounds.MaxX + diff, bounds.MinY - diff));
                l.Add(new LinePoint(bounds.MaxX + diff, bounds.MinY));
                l.Add(new LinePoint(bounds.MinX - diff, bounds.MinY));
                l.Add(new LinePoint(bounds.MinX - diff, bounds.MinY - diff));
                surroundingPolygons[0] = new Polygon(l);

                l = new LineString();
                l.Add(new LinePoint(bounds.MaxX, bounds.MinY));
                l.Add(new LinePoint(bounds.MaxX + diff, bounds.MinY));
                l.Add(new LinePoint(bounds.MaxX + diff, bounds.MaxY));
                l.Add(new LinePoint(bounds.MaxX, bounds.MaxY));
                l.Add(new LinePoint(bounds.MaxX, bounds.MinY));
                surroundingPolygons[1] = new Polygon(l);

                l = new LineString();
                l.Add(new LinePoint(bounds.MinX - diff, bounds.MaxY));
                l.Add(new LinePoint(bounds.MaxX + diff, bounds.MaxY));
                l.Add(new LinePoint(bounds.MaxX + diff, bounds.MaxY + diff));
                l.Add(new LinePoint(bounds.MinX - diff, bounds.MaxY + diff));
                l.Add(new LinePoint(bounds.MinX - diff, bounds.MaxY));
                surroundingPolygons[2] = new Polygon(l);

                l = new LineString();
                l.Add(new LinePoint(bounds.MinX - diff, bounds.MinY));
                l.Add(new LinePoint(bounds.MinX, bounds.MinY));
                l.Add(new LinePoint(bounds.MinX, bounds.MaxY));
                l.Add(new LinePoint(bounds.MinX - diff, bounds.MaxY));
                l.Add(new LinePoint(bounds.MinX - diff, bounds.MinY));
                surroundingPolygons[3] = new Polygon(l);
            }

            return retVal;
        }

        /// <summary>
        /// Creates the bandwidth (frame) line.
        /// </summary>
        /// <param name="rotatedOuterPolygon">The outer polygon that has been rotated.</param>
        private void CreateBandwidth(Polygon rotatedOuterPolygon)
        {
            FeatureClass plotGridFrameFC = this.Connection.GetPlotFeatureClass("PLT_PLOT_GRID_FRAME");

            // The frame is stored as a single closed line
            LineString f = new LineString();

            // The frame copies the polygon's points, including the closing point, so the line is
            // closed.
            foreach (LinePoint point in rotatedOuterPolygon)
            {
                f.Add(point);
            }

            var plotGridFrame = plotGridFrameFC.CreateFeature();
            plotGridFrame.Geometry = f;
            plotGridFrame.GetPlotAttribute("FID_PARENT_MAP").Value = this.Feature.FID;
            plotGridFrameFC.InsertFeature(ref plotGridFrame, false, false);
        }

        #endregion private helper
    }
}
