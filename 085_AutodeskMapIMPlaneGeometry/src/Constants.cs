using System;

namespace Autodesk.Map.IM.PlaneGeometry
{
    [Serializable]
    public enum Interaction
    {
        /// <summary>
        /// The shapes share interior points.
        /// </summary>
        Intersect,
        /// <summary>
        /// The shapes meet only on their boundaries.
        /// </summary>
        Touch,
    }

    /// <summary>
    /// The byte underlying type keeps each segment tag to one byte per segment.
    /// </summary>
    [Serializable]
    public enum SegmentType : byte
    {
        StraightSegment = 0,
        ArcSegment = 1,
        /// <summary>
        /// A gap between consecutive points that is not drawn as part of the line.
        /// </summary>
        Jump = 2,
    }

    public enum PolygonIntersectionType
    {
        Disjunctive,    //these polygons don't interact at all
        Interacting,    //these polygons interact
        Containing,     //the 1st polygon contains the 2nd completely
        ContainedIn     //the 2nd polygon contains the 1st completely
    }
}
