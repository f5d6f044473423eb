using System;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// This interface is used for Geometry-transformations that preserve linearity of
    /// Straight2D and arcs.
    /// </summary>
    public interface ICoordinateTransformation : ICloneable
    {
        /// <summary>
        /// When true, Transform is expected to return inputs with unchanged coordinates, so callers
        /// may skip transforming.
        /// </summary>
        bool IsIdentity { get; }

        Point2D Transform(Point2D point);

        Straight2D Transform(Straight2D straight);

        /// <summary>
        /// Circles map to circles, so this transformation family cannot include non-uniform scaling
        /// or shear.
        /// </summary>
        Circle2D Transform(Circle2D circle);

        Line2D Transform(Line2D line);

        Polygon2D Transform(Polygon2D poly);

        /// <summary>
        /// This method allows cloning of the transformation. It it is safe to assume, that the clone contains
        /// all the information of the original, but they will be completely unrelated in all other regards, i.e.
        /// they are not the same under the identity operation.
        /// </summary>
        /// <returns> An exact content clone of the object.</returns>
        new ICoordinateTransformation Clone();
    }
}
