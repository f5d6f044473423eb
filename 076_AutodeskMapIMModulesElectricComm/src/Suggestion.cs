/*
 * Defines the suggestions shown to the user while a workflow runs, each of which can list the
 * features to highlight for it. A snappoint suggestion holds a segment and a position number, and
 * it highlights the snappoints that the segment's logical cross section returns for that number. A
 * duct suggestion holds a duct and highlights its cross-section ducts. Both build a new list on
 * every call, so each caller gets its own collection.
 */
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// The base class for a suggestion being made to the user.
    /// </summary>
    public abstract class Suggestion
    {
        /// <summary>
        /// Returns the features that are to be highlighted for this suggestion.
        /// </summary>
        /// <returns>A collection of Snappoints/CrossSectionDucts that are to be highlighted due to the suggestion.</returns>
        public abstract ICollection<IGeometryFeatureItem> GetHighlightFeatures();
    }

    /// <summary>
    /// Names one snappoint position on one segment. When the conductor workflow confirms this
    /// suggestion, it attaches the conductor to Segment at PositionNumber.
    /// </summary>
    internal class SnappointSuggestion : Suggestion
    {
        private readonly ISegment segment;
        private readonly long positionNumber;

        public SnappointSuggestion(Electric.Common.API.ISegment segment, long positionNumber)
        {
            this.segment = segment;
            this.positionNumber = positionNumber;
        }

        public Electric.Common.API.ISegment Segment
        {
            get { return segment; }
        }

        public long PositionNumber
        {
            get { return positionNumber; }
        }

        public override ICollection<IGeometryFeatureItem> GetHighlightFeatures()
        {
            List<IGeometryFeatureItem> returnObject = new List<IGeometryFeatureItem>();
            IEnumerable<Snappoint> snappoints = segment.GetLogicalCrossSection().GetSnappoints(this.positionNumber, true);
            foreach (Snappoint sp in snappoints)
            {
                returnObject.Add(sp);
            }

            return returnObject;
        }
    }

    /// <summary>
    /// When the conductor workflow confirms this suggestion, it adds the conductor to the whole
    /// Duct and marks all of the duct's segments as treated.
    /// </summary>
    internal class DuctSuggestion : Suggestion
    {
        private readonly IDuct duct;

        public DuctSuggestion(IDuct duct)
        {
            this.duct = duct;
        }

        public IDuct Duct
        {
            get { return duct; }
        }

        public override ICollection<IGeometryFeatureItem> GetHighlightFeatures()
        {
            List<IGeometryFeatureItem> returnObject = new List<IGeometryFeatureItem>();
            var crossSectionDucts = Duct.GetCrossSectionDucts();
            foreach (CrossSectionDuct sp in crossSectionDucts)
            {
                returnObject.Add(sp);
            }

            return returnObject;
        }
    }
}
