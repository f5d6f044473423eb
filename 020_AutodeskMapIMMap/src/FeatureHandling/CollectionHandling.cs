/*
 * Updates features of a mixed-geometry class by sorting the given IDs by the geometry stored for
 * each feature and passing each batch to a single-type handler. Points go to a PointHandling and
 * line strings to a LineHandling, each created on first need and called once with its whole batch.
 * The results are merged into one array. Digitizing is not offered: it creates no feature and
 * names no digitize member.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;

using System.Collections.Generic;

namespace Autodesk.Map.IM.Map.FeatureHandling
{
    /// <summary>
    /// Handler for Collection
    /// </summary>
    internal class CollectionHandling : AbstractFeatureHandling
    {
        /// <summary>
        /// Returns null when no class is given; otherwise the array holds only what the
        /// sub-handlers return.
        /// </summary>
        public override Feature[] UpdateFeatures(long[] FIDs, FeatureClass fc, MapInterface mapInterface, int graphicsConnection)
        {
            if (fc == null)
            {
                return null;
            }

            var updatedFeatures = new List<Feature>();

            Feature feature = null;
            Geometry geom = null;

            // Each handler and its ID list are created together, so a non-null list below means
            // its handler exists.
            PointHandling pointHandler = null;
            List<long> pointList = null;
            LineHandling lineHandler = null;
            List<long> lineList = null;

            for (int counter = 0; counter < FIDs.Length; counter++)
            {
                // An ID whose feature is not found or has no geometry is skipped without error.
                if ((feature = fc.GetFeature(FIDs[counter])) != null &&
                    (geom = feature.Geometry) != null)
                {
                    if (geom is Point)
                    {
                        if (pointHandler == null)
                        {
                            pointHandler = new PointHandling();
                            pointList = new List<long>();
                        }
                        pointList.Add(FIDs[counter]);
                    }

                    else if (geom is LineString)
                    {
                        if (lineHandler == null)
                        {
                            lineHandler = new LineHandling();
                            lineList = new List<long>();
                        }
                        lineList.Add(FIDs[counter]);
                    }

                    // If geom is Polygon or something else we don't have to do
                    // anything here. These would only be to implement in this 
                    // class
                }
            }

            // Points are appended before lines, so input order is not kept: IDs 5 (line), 7
            // (point) and 9 (line) form batches [7] and [5, 9], and if all are updated the result
            // order is 7, 5, 9.
            if (pointList != null)
            {
                updatedFeatures.AddRange(
                    pointHandler.UpdateFeatures(pointList.ToArray(), fc, mapInterface, graphicsConnection));
            }

            if (lineList != null)
            {
                updatedFeatures.AddRange(
                    lineHandler.UpdateFeatures(lineList.ToArray(), fc, mapInterface, graphicsConnection));
            }

            return updatedFeatures.ToArray();
        } // cls UpdateFeatures

        public override Feature DigitizeFeatures(FeatureClass featureClass, MapInterface mapInterface, int graphicsConnection, string prompt, bool onlyOne)
        {
            // Always null, whatever the arguments.
            return null;
        }

        /// <summary>
        /// Liefert bevorzugte Element-Art, basierter Behaelter
        /// </summary>
        /// <returns>Element-Art (inbes. auch Fehler- und NULL-Behaelter)</returns>
        public override MapLogic.Members GetDigitizeMember()
        {
            return MapLogic.Members.None;
        }
    } // cls CollectionHandling
}
