using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
    /// <summary>
    /// This structure is used as key in Dictionary for segments. These contain two nodes,
    /// a start point and an end point (so we know about direction).
    /// </summary>
    internal struct EndNodes
    {
        /// <summary>
        /// Holds exactly two points, start at index 0 and end at index 1; a default-constructed
        /// instance has a null list and its accessors throw.
        /// </summary>
        private readonly List<Point2D> endPoints;

        /// <summary>
        /// Constructor with parameters.
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        public EndNodes(Point2D startPoint, Point2D endPoint)
        {
            endPoints = new List<Point2D>(2);
            endPoints.Insert(0, startPoint);
            endPoints.Insert(1, endPoint);
        }

        //start and end points can return same value
        /// <summary>
        /// Gets StartPoint
        /// </summary>
        public Point2D StartPoint
        {
            get { return endPoints[0]; }
        }

        /// <summary>
        /// Gets EndPoint
        /// </summary>
        public Point2D EndPoint
        {
            get { return endPoints[1]; }
        }

        /// <summary>
        /// Tests for equality.
        /// </summary>
        /// <param name="o">Object to test</param>
        /// <returns>true if equal, else false</returns>
        public override bool Equals(Object o)
        {
            // Equality ignores direction: A-B equals B-A because both points only need to be
            // contained in this list.
            EndNodes e;
            if (o is EndNodes)
            {
                e= (EndNodes)o;
                if ((endPoints.Contains(e.StartPoint)) && (endPoints.Contains(e.EndPoint)))
                {
                    // A degenerate key whose start equals its end never equals anything, not even
                    // itself, so dictionary lookups for it always miss.
                    if (e.StartPoint.Equals(e.EndPoint))
                        return false;
                    return true;
                }
                else return false;
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            // XOR is order independent, so A-B and B-A hash alike, which keeps the hash consistent
            // with the direction-free Equals.
            return this.StartPoint.GetHashCode() ^ this.EndPoint.GetHashCode();
        }
    }
}
