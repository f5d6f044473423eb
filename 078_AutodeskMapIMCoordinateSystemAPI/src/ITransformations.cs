using System;

namespace Autodesk.Map.IM.CoordinateSystem.API
{
    /// <summary>
    /// COS only interface.
    /// </summary>
    public interface ITransformations : IDisposable
    {
        /// <summary>
        /// Constructs a transformation.
        /// </summary>
        /// <param name="from">The coordinate system from.</param>
        /// <param name="to">The coordinate system to.</param>
        /// <returns>A transformation object.</returns>
        ITransformation Create( ICoordinateSystem from, ICoordinateSystem to );
        
        /// <summary>
        /// Constructs a transformation.
        /// </summary>
        /// <param name="from">The coordinate system from.</param>
        /// <param name="to">The coordinate system to.</param>
        /// <param name="autoDispose">Should the source and target Coordinate Systems automatically be disposed when the Transformation is disposed</param>
        /// <returns>A transformation object</returns>
        ITransformation Create( ICoordinateSystem from, ICoordinateSystem to, bool autoDispose );
    }
}
