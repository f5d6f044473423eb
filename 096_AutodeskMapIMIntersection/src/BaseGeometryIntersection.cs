using Autodesk.Map.IM.Graphic;

using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Intersection.ResultSet;

namespace Autodesk.Map.IM.Intersection
{
    /// <summary>
    /// Handles Primary and Secondary geometry intersecton
    /// </summary>
    internal abstract class BaseGeometryIntersection
    {
        /// <summary>
        /// BaseGeometryIntersection empty constructor
        /// </summary>
        protected BaseGeometryIntersection()
        {
            // intentionally left empty
        }

        /// <summary>
        /// IntersectFeatures
        /// </summary>
        /// <param name="primaryGeom">primaryGeom</param>
        /// <param name="secondaryGeom">secondaryGeom</param>
        /// <returns>IList</returns>
        public abstract IList<IIntersectionResultSet> IntersectFeatures(Geometry primaryGeom, Geometry secondaryGeom);
        
        /// <summary>
        /// AfterIntersection
        /// </summary>
        public virtual void AfterIntersection()
        {
            // intentionally left empty
        }
    }
}
