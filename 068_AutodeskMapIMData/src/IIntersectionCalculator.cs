namespace Autodesk.Map.IM.Data
{
    using Autodesk.Map.IM.Data.Jobs3;

    /// <summary>
    /// Interface defining the IsIntersected methods for the three intersection types featureclass1/featureclass2,
    /// featureclass/TopologyObject and TopologyObject/TopologyObject, that is, it acts as a function pointer object.
    /// This can be used to <c>filter by intersection</c> either with
    /// in-memory elements or features which are stored in database.
    /// </summary>
    /// <seealso cref="Schema.Data.Intersection"/>
    /// <seealso cref="CS_Map.Data.SpatialContext"/>
    public interface IIntersectionCalculator
    {
        /// <summary>
        /// This method performs an intersection between the given Intersection inter and the
        /// IIntersectable objects returned by it. It creates an Operation of the type of the intersection.
        /// </summary>
        /// <param name="inter">
        /// The Intersection with which the IIntersectables are intersected.
        /// </param>
        /// <param name="job">
        /// The edit job the operation should be apart of.
        /// </param>
        /// <param name="conn">
        /// The connection where additional work is needed.
        /// </param>
        void Intersect(Intersection inter, Job job, TBConnection conn);
    }
}
