/*
 * Runs the interactive workflows that create or rework an orthogonal dimension: the user picks
 * points and features in the map, and the picks become a dimension line plus a flat list of
 * crossing coordinates. PerformDimensioning and ModifyDimensioning both fix StartPoint and
 * EndPoint first, then repeat SelectOffsetPoint until it stops returning Skipped, then call
 * SelectEmbeddedFeatures, which appends to the shared listOfOffsets. The new-dimension path ends
 * in CreateFeatures, while the modify path hands the offsets to a database-specific
 * DimensioningHelper and regenerates from the index it returns. An Aborted result or a failed
 * data-model check ends either workflow before anything is written.
 */
using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.Construct
{
    /// <summary>
    /// The dimension line runs from StartPoint to EndPoint; the Dimensions value of
    /// parentFeatureClass decides whether each crossing adds two or three numbers to listOfOffsets.
    /// </summary>
    internal class OrthogonalDimensioning : Dimensioning
    {
        public OrthogonalDimensioning(Document doc, string dimType, FeatureClass dimensionFeatureClass) : base(doc, dimType, dimensionFeatureClass)
        {
        }

        public override void PerformDimensioning()
        {
            // MapOperations is disposed when the workflow leaves this block, including on every
            // early return.
            using (MapOperations mapOps = new MapOperations(doc))
            {
                if (!mapOps.EnsureCoGoDataModel(true))
                    return;

                if (!SelectStartPoint(mapOps))
                    return;

                if (!SelectEndPoint(mapOps))
                    return;

                // A zero-length dimension line has no direction, so equal picks end the workflow
                // with a message instead of asking again.
                if (StartPoint.Equals(EndPoint))
                {
                    doc.ApplicationObject.MessageBox(Resources.ErrorStartEndPointEqual, Resources.Error);
                    return;
                }

                SelectionResult result;
                // Skipped means the offset pick is requested again; only a valid selection or
                // Aborted leaves the loop.
                do
                    result = SelectOffsetPoint(mapOps);
                while (result == SelectionResult.Skipped);

                if (result == SelectionResult.Aborted)
                    return;

                var selectResult = SelectEmbeddedFeatures(mapOps);
                if (selectResult == SelectionResult.Aborted)
                    return;

                // Reached only after every pick succeeded, so StartPoint, EndPoint and the
                // collected offsets are all set.
                CreateFeatures(mapOps);
            }
        }
        /// <summary>
        /// Reworks an existing orthogonal dimension: the picked line's first and last vertices
        /// become StartPoint and EndPoint, new crossings are collected, and the database rewrites
        /// the parent dimension feature.
        /// </summary>
        public override void ModifyDimensioning()
        {
            using (MapOperations mapOps = new MapOperations(doc))
            {
                if (!mapOps.EnsureCoGoDataModel(true))
                    return;

                int index;
                bool aborted;
                Feature dimensionFeature;
                dimensionFeature = mapOps.SelectFeature(Resources.SelectExistingAbscissa, out index, out aborted);
                // A missing pick or a geometry that is not a LineString ends the method without
                // any message.
                if ((dimensionFeature != null) && ((dimensionFeature.Geometry as LineString) != null))
                {
                    // Only features whose class has a dimension-type parent class count as
                    // dimension features here.
                    if ((dimensionFeature.FeatureClass.ParentFeatureClass == null) ||
                        (dimensionFeature.FeatureClass.ParentFeatureClass.Type.CompareTo(FeatureClassType.Dimension) != 0))
                    {
                        doc.ApplicationObject.MessageBox(Resources.NoDimensionFeatureSelected);
                        return;
                    }

                    // Only LINE_TYPE values OA and OAB qualify, compared ordinally and so
                    // case-sensitively; a missing attribute is rejected too.
                    if ((dimensionFeature.Attributes["LINE_TYPE"] == null) ||
                        ((string.Compare(dimensionFeature.Attributes["LINE_TYPE"].ValueString, "OA", StringComparison.Ordinal) != 0) &&
                        (string.Compare(dimensionFeature.Attributes["LINE_TYPE"].ValueString, "OAB", StringComparison.Ordinal) != 0)))
                    {
                        doc.ApplicationObject.MessageBox(Resources.NoOrthogonalAbscissaSelected);
                        return;
                    }

                    var sdoGeometry = ((LineString) dimensionFeature.Geometry);

                    LinePoint startPoint = sdoGeometry.StartPoint;
                    LinePoint endPoint = sdoGeometry.EndPoint;

                    // Z is forced to 0, so the dimension is handled in plan view whatever heights
                    // the line stores.
                    StartPoint = new Autodesk.Map.IM.Math.Point3D(startPoint.X, startPoint.Y, 0);
                    EndPoint = new Autodesk.Map.IM.Math.Point3D(endPoint.X, endPoint.Y, 0);

                    var baseSourceCoordinates = new double[parentFeatureClass.Dimensions];
                    var startSourceCoordinates = new double[parentFeatureClass.Dimensions];
                    // The coordinate layout follows the class dimensionality: two values per point
                    // for 2D, otherwise three with Z set to 0.
                    if (parentFeatureClass.Dimensions == 2)
                    {
                        baseSourceCoordinates[0] = startPoint.X;
                        baseSourceCoordinates[1] = startPoint.Y;
                        startSourceCoordinates[0] = endPoint.X;
                        startSourceCoordinates[1] = endPoint.Y;
                    }
                    else
                    {
                        baseSourceCoordinates[0] = startPoint.X;
                        baseSourceCoordinates[1] = startPoint.Y;
                        baseSourceCoordinates[2] = 0;
                        startSourceCoordinates[0] = endPoint.X;
                        startSourceCoordinates[1] = endPoint.Y;
                        startSourceCoordinates[2] = 0;
                    }


                    SelectionResult result;
                    do
                        result = SelectOffsetPoint(mapOps);
                    while (result == SelectionResult.Skipped);

                    if (result == SelectionResult.Aborted)
                        return;

                    var selectResult = SelectEmbeddedFeatures(mapOps);
                    if (selectResult == SelectionResult.Aborted)
                        return;

                    // The helper is called only when at least one crossing was collected and the
                    // line belongs to exactly one parent feature, whose FID identifies the record
                    // to rewrite.
                    if ((listOfOffsets.Count > 0) && (dimensionFeature.ParentFeatures.Count == 1))
                    {
                        long fid = dimensionFeature.ParentFeatures[0].FID;
                        long newFeatureIndex = -1;

                        DimensioningHelper helper;
                        // The helper is looked up per connection; if none is registered yet,
                        // CommonDimensioningHelper is registered and the lookup is repeated.
                        if (!doc.Connection.TryGetDbSpecificInstance<DimensioningHelper>(out helper))
                        {
                            doc.Connection.RegisterDbSpecificType<DimensioningHelper, CommonDimensioningHelper>(false);
                            doc.Connection.TryGetDbSpecificInstance(out helper);
                        }
                        try
                        {
                            newFeatureIndex = helper.ModifyFeature(doc.Connection, fid,
                                dimensionFeature.FeatureClass.ParentFeatureClass.Name, listOfOffsets.ToArray());
                        }
                        catch (System.Exception e)
                        {
                            // HandleException decides whether the error was dealt with; if it
                            // returns false the exception is rethrown, otherwise newFeatureIndex
                            // stays -1.
                            if (!e.HandleException(doc, Resources.Construct))
                                throw;
                        }

                        // -1 means no modified feature index came back, so nothing is regenerated.
                        if (newFeatureIndex != -1)
                            RegenerateFeatures(mapOps, newFeatureIndex, dimensionFeature.FeatureClass.ParentFeatureClass);
                    }
                }
            }
        }

        /// <summary>
        /// Collects crossings between the dimension line and features the user picks one after
        /// another, until a pick returns no feature. Each defined intersection is appended to
        /// listOfOffsets as X then Y; for example, a line from (0,0) to (10,0) crossed by a feature
        /// at x=4 adds 4 and 0. Classes with 3 dimensions are handled by the 3D variant instead.
        /// </summary>
        protected SelectionResult SelectEmbeddedFeatures(MapOperations mapOps)
        {
            if (parentFeatureClass.Dimensions == 3)
                return SelectEmbeddedFeatures3D(mapOps);

            Feature embeddedFeature;
            LineString dimLine = new LineString();
            dimLine.Add(new LinePoint(StartPoint.X, StartPoint.Y));
            dimLine.Add(new LinePoint(EndPoint.X, EndPoint.Y));
            // Built once, so every picked feature is tested against the same segment.
            var line2D = dimLine.ToLine2D();

            do
            {
                bool aborted;
                int index;
                embeddedFeature = mapOps.SelectFeature(Resources.SelectEmbeddedFeatures, out index, out aborted);
                // An abort or a disposed MapOperations ends the loop, while offsets appended by
                // earlier picks remain in listOfOffsets.
                if (aborted || mapOps.IsDisposed)
                    return SelectionResult.Aborted;

                if (embeddedFeature != null)
                {
                    // Only line or polygon geometries are intersected; any other pick adds nothing
                    // and the user is asked again.
                    if ((embeddedFeature.Geometry as LineString) != null ||
                        (embeddedFeature.Geometry as Polygon) != null)
                    {
                        var polygon = (LineString) embeddedFeature.Geometry;
                        // The tolerance comes from the picked feature's own class, so the match
                        // distance can differ from one feature to the next.
                        var interactions = line2D.FindInteractions(polygon.ToLine2D(), 
                            Tolerance.CreateFromSDOTolerance(embeddedFeature.FeatureClass.Tolerance));
                        foreach (LineSegmentInteraction interaction in interactions)
                        {
                            var interactionLocation = interaction.Location;
                            // Interactions without a defined location add nothing to the list.
                            if (!interaction.Location.IsUndefined)
                            {
                                listOfOffsets.Add(interaction.Location.X);
                                listOfOffsets.Add(interaction.Location.Y);
                            }
                        }
                    }
                }
            }
            while (embeddedFeature != null);
            return SelectionResult.ValidSelection;
        }

        /// <summary>
        /// Same loop as the 2D version but in 3D geometry: the dimension line lies at Z=0 and each
        /// crossing adds three values, X, Y and 0.
        /// </summary>
        private SelectionResult SelectEmbeddedFeatures3D(MapOperations mapOps)
        {
            Feature embeddedFeature;
            LineString dimLine = new LineString();
            dimLine.Add(new LinePoint(StartPoint.X, StartPoint.Y, 0.0));
            dimLine.Add(new LinePoint(EndPoint.X, EndPoint.Y, 0.0));
            var line3D = dimLine.ToLine3D();

            do
            {
                bool aborted;
                int index;
                embeddedFeature = mapOps.SelectFeature(Resources.SelectEmbeddedFeatures, out index, out aborted);
                if (aborted || mapOps.IsDisposed)
                    return SelectionResult.Aborted;

                if (embeddedFeature != null)
                {
                    if ((embeddedFeature.Geometry as LineString) != null ||
                        (embeddedFeature.Geometry as Polygon) != null)
                    {
                        var polygon = (LineString)embeddedFeature.Geometry;
                        var interactions = line3D.FindInteractions(polygon.ToLine3D(), 
                            Tolerance.CreateFromSDOTolerance(embeddedFeature.FeatureClass.Tolerance));
                        foreach (LineSegment3DInteraction interaction in interactions)
                        {
                            var interactionLocation = interaction.Location;
                            if (!interaction.Location.IsUndefined)
                            {
                                listOfOffsets.Add(interaction.Location.X);
                                listOfOffsets.Add(interaction.Location.Y);
                                // Z is written as 0 to keep three values per point, matching a
                                // class with 3 dimensions.
                                listOfOffsets.Add(0);
                            }
                        }
                    }
                }
            }
            while (embeddedFeature != null);
            return SelectionResult.ValidSelection;
        }
    }
}
