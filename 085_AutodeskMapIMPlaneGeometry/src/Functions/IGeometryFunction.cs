namespace Autodesk.Map.IM.PlaneGeometry.Functions
{
    /// <summary>
    /// This interface is used to implement functions that are dispatched on the type of the geometry.
    /// </summary>
    /// <typeparam name="TResult"> 
    /// The generic type that is the return type of the switch-function.
    /// </typeparam>
    public interface IGeometryFunction<TResult>
    {
        /// <summary>
        /// The <c>switch</c>-function-dispatcher for <c>Point2D</c>.
        /// </summary>
        /// <param name="point"> The <c>Point2D</c>.</param>
        /// <returns> An object of type <c>TResult</c>.</returns>
        TResult Calculate(Point2D point);

        /// <summary>
        /// The <c>switch</c>-function-dispatcher for <c>Line2D</c>.
        /// </summary>
        /// <param name="line"> The <c>Line2D</c>.</param>
        /// <returns> An object of type <c>TResult</c>.</returns>
        TResult Calculate(Line2D line);

        /// <summary>
        /// The <c>switch</c>-function-dispatcher for <c>Polygon2D</c>.
        /// </summary>
        /// <param name="polygon"> The <c>Polygon2D</c>.</param>
        /// <returns> An object of type <c>TResult</c>.</returns>
        TResult Calculate(Polygon2D polygon);

        /// <summary>
        /// The <c>switch</c>-function-dispatcher for <c>IBoundingBox</c>.
        /// </summary>
        /// <param name="box"> The <c>IBoundingBox</c>.</param>
        /// <returns> An object of type <c>TResult</c>.</returns>
        TResult Calculate(IBoundingBox box);
    }
}
