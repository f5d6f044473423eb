/*
 * Gathers area topology errors in one list per kind and renders them as text. Each recording
 * method locks only the list it adds to, so the methods may be called from several threads at
 * once. ToString reads the lists without taking those locks. The text order is fixed: interacting
 * lines first, then hanging lines, error polygons, polygons without centroids, polygons with
 * several centroids, and centroids without polygon.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Autodesk.Map.IM.AreaTopology.Analysis
{
    /// <summary>
    /// Collects the errors found while an area topology is initialized: interacting and hanging
    /// lines, error polygons, polygons with no or several centroids and centroids outside every
    /// polygon.
    /// </summary>
    public class TopologyErrorLog
    {
        private readonly string lineClassCaption;
        private readonly string centroidClassCaption;
        private readonly string polygonClassCaption;
        /// <summary>
        /// Each interaction carries two line fids and the type of their interaction, which is
        /// printed between them.
        /// </summary>
        private readonly List<InteractionFinder.LineInteraction> interactingLines = new List<InteractionFinder.LineInteraction>();
        /// <summary>
        /// Fids are stored as given, so the same fid recorded twice appears twice in the log.
        /// </summary>
        private readonly List<long> hangingLines = new List<long>();
        private readonly List<long> errorPolygons = new List<long>();
        private readonly List<long> polygonsWithoutCentroids = new List<long>();
        private readonly List<long> polygonsWithMultipleCentroids = new List<long>();
        private readonly List<long> centroidsWithoutPolygon = new List<long>();

        internal TopologyErrorLog(string lineClassCaption, string centroidClassCaption, string polygonClassCaption)
        {
            this.lineClassCaption = lineClassCaption;
            this.centroidClassCaption = centroidClassCaption;
            this.polygonClassCaption = polygonClassCaption;
        }

        internal void InteractingLines(IEnumerable<InteractionFinder.LineInteraction> interactions)
        {
            // AddRange enumerates the interactions inside the lock, so a lazy sequence is
            // evaluated while other callers of this method wait.
            lock (interactingLines)
                interactingLines.AddRange(interactions);
        }

        internal void HangingLine(long fid) { lock (hangingLines) hangingLines.Add(fid); }

        internal void ErrorPolygon(long fid) { lock (errorPolygons) errorPolygons.Add(fid); }

        internal void PolygonWithoutCentroids(long fid) { lock (polygonsWithoutCentroids) polygonsWithoutCentroids.Add(fid); }

        internal void PolygonWithMultipleCentroids(long fid) { lock (polygonsWithMultipleCentroids) polygonsWithMultipleCentroids.Add(fid); }

        internal void CentroidWithoutPolygon(long fid) { lock (centroidsWithoutPolygon) centroidsWithoutPolygon.Add(fid); }

        /// <summary>
        /// The log as text, one line per error, naming the feature class and the fids.
        /// </summary>
        public override string ToString()
        {
            var log = new StringBuilder();
            foreach (InteractionFinder.LineInteraction interaction in interactingLines)
                log.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}: {2} {3}", lineClassCaption, interaction.FirstFid, interaction.Type, interaction.SecondFid));
            Append(log, lineClassCaption, "hanging line", hangingLines);
            Append(log, polygonClassCaption, "error polygon", errorPolygons);
            Append(log, polygonClassCaption, "polygon without centroid", polygonsWithoutCentroids);
            Append(log, polygonClassCaption, "polygon with several centroids", polygonsWithMultipleCentroids);
            Append(log, centroidClassCaption, "centroid without polygon", centroidsWithoutPolygon);
            return log.ToString();
        }

        private static void Append(StringBuilder log, string caption, string error, List<long> fids)
        {
            // Caption Parcels, fid 7 and error "error polygon" give "Parcels 7: error polygon"; an
            // empty list adds nothing.
            foreach (long fid in fids)
                log.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}: {2}", caption, fid, error));
        }
    }
}
