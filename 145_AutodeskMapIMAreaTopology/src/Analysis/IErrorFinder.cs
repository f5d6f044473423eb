/*
 * Declares queries that each return a list of topology features of one kind, plus one that returns
 * an InteractionFinder; implementations must be disposed.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.AreaTopology.Analysis
{
    public interface IErrorFinder : IDisposable
    {
        /// <summary>
        /// Every query carries NotNull, so callers may skip null checks and should expect an empty
        /// list rather than null.
        /// </summary>
        [NotNull]
        FeatureList FindCentroidsWithoutPolygon();

        [NotNull]
        FeatureList FindCentroidsWithoutTcen();

        [NotNull]
        FeatureList FindLinesWithoutTedg();

        [NotNull]
        FeatureList FindHangingLines();

        [NotNull]
        FeatureList FindErrorPolygons();

        [NotNull]
        FeatureList FindPolygonsWithoutCentroids();

        [NotNull]
        FeatureList FindPolygonsWithMultipleCentroids();

        [NotNull]
        InteractionFinder FindInteractingLines();

        [NotNull]
        FeatureList FindModifiedPolygonOutsidePerimeter();
    }
}
