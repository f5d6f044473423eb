using Autodesk.Map.IM.Services;
using JetBrains.Annotations;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;

namespace Autodesk.Map.IM.LRS.API;

/// <summary>
/// A <see cref="IService"/> that provides methods for LRS calculations..
/// </summary>
[PublicAPI]
public interface ILrsCalculationService : IService
{
    /// <summary>
    /// Gets the priority of the service. If multiple services are provided the one with the highest prio is used.
    /// </summary>
    [PublicAPI]
    int Priority { get; }

    /// <summary>
    /// Denotes if the calculation requires some sort of user interaction, e.g. to quickly change the geometry of a segment.
    /// Consumers of LRS services can then prevent some actions that would be not suited for background processing, e.g. when consuming a WebApi.
    /// </summary>
    bool InteractionRequired(CalculateSegmentArgs args);

    /// <summary>
    /// Tries to get measure and offset of a point in 2D space with a given tolerance.
    /// </summary>
    /// <param name="args">The args with the given start geometry, start tolerance and offset geometry.</param>
    /// <param name="abscissaOf">Outputs the abscissa of the input point.</param>
    /// <param name="closestPoint">Outputs closet point.</param>
    /// <param name="vectorAtClosestPoint">Outputs the vector at closet point.</param>
    /// <returns>True if successful; else false.</returns>
    [PublicAPI]
    bool TryGetMeasureAndOffset([NotNull] CalculatePointInfo2DArgs args, out double abscissaOf,
                                out Point2D closestPoint, out Vector2D vectorAtClosestPoint);

    /// <summary>
    /// Tries to get measure and offset of a point in 3D space with a given tolerance.
    /// </summary>
    /// <param name="args">The args with the given start geometry, start tolerance and offset geometry.</param>
    /// <param name="abscissaOf">Outputs the abscissa of the input point.</param>
    /// <param name="closestPoint">Outputs closet point.</param>
    /// <param name="vectorAtClosestPoint">Outputs the vector at closet point.</param>
    /// <returns>True if successful; else false.</returns>
    [PublicAPI]
    bool TryGetMeasureAndOffset([NotNull] CalculatePointInfo3DArgs args, out double abscissaOf,
                                out Point3D closestPoint, out Vector3D vectorAtClosestPoint);

    /// <summary>
    /// Tries to get point and vector at an abscissa in 2D space with a given tolerance.
    /// </summary>
    /// <param name="args">The args with the given geometry and tolerance.</param>
    /// <param name="abscissa">The requested abscissa.</param>
    /// <param name="pointAtAbscissa">Outputs point at abscissa.</param>
    /// <param name="vectorAtAbscissa">Outputs vector at abscissa.</param>
    /// <returns>True if successful; else false.</returns>
    [PublicAPI]
    public bool TryGetPointAndVectorAtAbscissa([NotNull] CalculatePointVectorAtAbscissa2DArgs args, double abscissa,
                                            out Point2D pointAtAbscissa, out Vector2D vectorAtAbscissa);

    /// <summary>
    /// Tries to get point and vector at an abscissa in 3D space with a given tolerance.
    /// </summary>
    /// <param name="args">The args with the given geometry and tolerance.</param>
    /// <param name="abscissa">The requested abscissa.</param>
    /// <param name="pointAtAbscissa">Outputs point at abscissa.</param>
    /// <param name="vectorAtAbscissa">Outputs vector at abscissa.</param>
    /// <returns>True if successful; else false.</returns>
    [PublicAPI]
    public bool TryGetPointAndVectorAtAbscissa([NotNull] CalculatePointVectorAtAbscissa3DArgs args, double abscissa,
                                            out Point3D pointAtAbscissa, out Vector3D vectorAtAbscissa);

    /// <summary>
    /// Tries to calculate the segments length/abscissa.
    /// </summary>
    /// <param name="args">The calculation args.</param>
    /// <param name="length">Outputs the segment length/abscissa.</param>
    /// <returns>True if successful; else false.</returns>
    [PublicAPI]
    bool TryCalculateSegmentLength(CalculateSegmentLengthArgs args, out double length);
}
