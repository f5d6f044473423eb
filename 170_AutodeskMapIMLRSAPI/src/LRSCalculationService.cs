using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;
using DoubleWithTolerance = Autodesk.Map.IM.PlaneGeometry.DoubleWithTolerance;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// Represents a Service, which resolves all registered <see cref="ILrsCalculationService"/> instances, to calculate operations over linear referencing
    /// </summary>
    internal class LRSCalculationService : IDisposable
    {
        /// <summary>
        /// Resolved once from the global registry at construction, so services registered later are
        /// not seen by this instance.
        /// </summary>
        private ICollection<ILrsCalculationService> services;

        public LRSCalculationService()
        {
            services = Services.ServiceRegistry.GlobalServices.GetServices<ILrsCalculationService>();
        }

        /// <summary>
        /// Is true, if the <paramref name="segment"/> has any interaction through a registered <see cref="ILrsCalculationService"/> implementation 
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public bool IsServiceInteractionRequired([CanBeNull] ISegment segment)
        {
            // A null segment never needs a service.
            if (segment == null) return false;

            if (services.Count > 0)
            {
                // The tags passed to services are a copy of the segment tags plus the line string,
                // keyed by its runtime type name. Adding this key throws if the segment tags
                // already hold that key.
                var tags = new Dictionary<string, object>(segment.Tags) {{segment.LineString.GetType().ToString(), segment.LineString}};
                var presortedServices = services.OrderBy(x => x.Priority);
                foreach (var calculationService in presortedServices)
                {
                    if (calculationService.InteractionRequired(new CalculateSegmentArgs(tags)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #region CalculationMethods

        /// <summary>
        /// Attempts to get the measure value at the point closest to the specified <paramref name="point3D"/>, if the <see cref="segment"/> is using an external calculation service
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="point3D"></param>
        /// <param name="baseMeasure">The base measure to compare calculated measure with (*)</param>
        /// <param name="abscissaOf"></param>
        /// <param name="vectorAtClosestPoint"></param>
        /// <param name="closestPointOnSegment"></param>
        /// <returns>true, if the measure value could be calculated</returns>
        /// <para>
        ///     (*) <paramref name="baseMeasure"/> if set to <see cref="double.MinValue"/> nothing will be 
        ///         compared and the check will therefore be ignored!
        /// </para>
        public bool TryGetClosestPoint3DService([CanBeNull] ISegment segment, Point3D point3D,
                                                double baseMeasure, out double abscissaOf, 
                                                out Vector2D? vectorAtClosestPoint, 
                                                out Point3D closestPointOnSegment)
        {
            // A null segment yields no service result: abscissa 0, no vector, undefined point.
            if (segment == null)
            {
                abscissaOf = 0;
                vectorAtClosestPoint = null;
                closestPointOnSegment = Point3D.Undefined;
                return false;
            }

            // A measure start is required, because the service abscissa is converted into a
            // measure relative to it.
            if (!segment.MeasureStart.HasValue)
            {
                throw new InvalidOperationException("Measure start is not defined");
            }

            if (services.Count > 0)
            {
                var tags = new Dictionary<string, object>(segment.Tags) { { segment.LineString.GetType().ToString(), segment.LineString } };
                var presortedServices = services.OrderBy(x => x.Priority);
                // The first service by Priority that succeeds wins, and later services are not
                // asked.
                foreach (var calculationService in presortedServices)
                {
                    Vector3D vectorAtClosestPoint3D;
                    if (calculationService.TryGetMeasureAndOffset(
                        new CalculatePointInfo3DArgs(tags, point3D, baseMeasure, segment.Tolerance), 
                            out abscissaOf,
                            out closestPointOnSegment,
                            out vectorAtClosestPoint3D))
                    {
                        /*///////////////////////////////////////////////////////////////////////////////////////////////////
                                                                    UPDATE BY ABSCISSA VALUE

                             Abscissa need not to fit measure. Therefore we need to calculate the correct abscissa factor.
                         *///////////////////////////////////////////////

                        // calculate abscissa factor, to convert abscissa to "real" measure!
                        var abscissaFactor = 1.0;

                        // The factor stays 1.0 unless both ends are defined. The start is already
                        // checked above, so only the end matters here. Example: start 100, end
                        // 150, length 25 gives a factor of 2, so abscissa 10 maps to measure 120.
                        // A zero length makes the factor infinite or NaN.
                        if (segment.MeasureStart.HasValue)
                            if (segment.MeasureEnd.HasValue)
                                abscissaFactor = Math.Abs(segment.MeasureEnd.Value.Value - segment.MeasureStart.Value.Value) / segment.Length;

                        var measure = segment.MeasureStart.Value + (abscissaOf * abscissaFactor);

                        // double.MinValue turns the check off. Otherwise the calculated measure
                        // must be strictly greater than the base measure, or the method throws
                        // instead of returning false.
                        if (baseMeasure != Double.MinValue)
                            if (measure <= baseMeasure)
                                throw new MeasureNotValidException(Properties.Resources.Exception_TheCalculatedMeasureIsSmallerOrEqualsTheBaseMeasure(
                                    measure, baseMeasure));

                        // Z is dropped here because callers receive a 2D tangent.
                        vectorAtClosestPoint = new Vector2D(vectorAtClosestPoint3D.X, vectorAtClosestPoint3D.Y);
                        return true;
                    }
                }
            }

            // When no service applies, the abscissa is NaN, unlike the 0 returned for a null
            // segment.
            abscissaOf = Double.NaN;
            vectorAtClosestPoint = null;
            closestPointOnSegment = Point3D.Undefined;
            return false;
        }

        /// <summary>
        /// The plan form of <see cref="TryGetClosestPoint3DService"/>, with the same rules.
        /// </summary>
        public bool TryGetClosestPoint2DService([CanBeNull] ISegment segment, Point2D point2D,
                                                double baseMeasure, out double abscissaOf,
                                                out Vector2D? vectorAtClosestPoint,
                                                out Point2D closestPointOnSegment)
        {
            if (segment == null)
            {
                abscissaOf = 0;
                vectorAtClosestPoint = null;
                closestPointOnSegment = Point2D.Undefined;
                return false;
            }

            if (!segment.MeasureStart.HasValue)
            {
                throw new InvalidOperationException("Measure start is not defined");
            }

            if (services.Count > 0)
            {
                var tags = new Dictionary<string, object>(segment.Tags) { { segment.LineString.GetType().ToString(), segment.LineString } };
                foreach (var calculationService in services.OrderBy(x => x.Priority))
                {
                    Vector2D vector;
                    if (calculationService.TryGetMeasureAndOffset(
                        new CalculatePointInfo2DArgs(tags, point2D, baseMeasure, segment.Tolerance),
                            out abscissaOf,
                            out closestPointOnSegment,
                            out vector))
                    {
                        var abscissaFactor = 1.0;
                        if (segment.MeasureEnd.HasValue)
                            abscissaFactor = Math.Abs(segment.MeasureEnd.Value.Value - segment.MeasureStart.Value.Value) / segment.Length;

                        var measure = segment.MeasureStart.Value + (abscissaOf * abscissaFactor);
                        if (baseMeasure != Double.MinValue)
                            if (measure <= baseMeasure)
                                throw new MeasureNotValidException(Properties.Resources.Exception_TheCalculatedMeasureIsSmallerOrEqualsTheBaseMeasure(
                                    measure, baseMeasure));

                        vectorAtClosestPoint = vector;
                        return true;
                    }
                }
            }

            abscissaOf = Double.NaN;
            vectorAtClosestPoint = null;
            closestPointOnSegment = Point2D.Undefined;
            return false;
        }

        /// <summary>
        /// Attempts to get the point geometry at the specified abscissa value <paramref name="abscissa"/> of the specified <paramref name="segment"/>, if the <see cref="segment"/> 
        /// is using an external calculation service
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="abscissa">Abscissa values are in the interval [0, 1]</param>
        /// <param name="point">The point on the calculated position</param>
        /// <param name="vectorAtAbscissa">The tangent vector at the calculated position (abscissa factor respected)</param>
        /// <returns>true, if the geometry could be calculated</returns>
        public bool TryGetPointAndVectorAtAbscissaService([CanBeNull]ISegment segment, double abscissa, out Point2D point, out Vector2D vectorAtAbscissa)
        {
            // Despite the CanBeNull attribute, a null segment throws here when MeasureStart is
            // read.
            if (!segment.MeasureStart.HasValue)
            {
                throw new InvalidOperationException("Measure start is not defined");
            }

            if (services.Count > 0)
            {
                var tags = new Dictionary<string, object>(segment.Tags) { { segment.LineString.GetType().ToString(), segment.LineString } };
                var presortedServices = services.OrderBy(x => x.Priority);
                foreach (var calculationService in presortedServices)
                {
                    // The abscissa is passed on unchanged, with no measure-factor conversion, and
                    // the first successful service by Priority wins.
                    if (calculationService.TryGetPointAndVectorAtAbscissa(
                        new CalculatePointVectorAtAbscissa2DArgs(tags, segment.Tolerance), 
                            abscissa, out point, out vectorAtAbscissa))
                    {
                        return true;
                    }
                }
            }

            // On failure the outputs are default values and must not be used.
            point = new Point2D();
            vectorAtAbscissa = new Vector2D();
            return false;
        }

        /// <summary>
        /// Attempts to get the point geometry at the specified abscissa value <paramref name="abscissa"/> of the specified <paramref name="segment"/>, if the <see cref="segment"/> 
        /// is using an external calculation service
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="abscissa">Abscissa values are in the interval [0, 1]</param>
        /// <param name="point">The point on the calculated position</param>
        /// <param name="vectorAtAbscissa">The tangent vector at the calculated position (abscissa factor respected)</param>
        /// <returns>true, if the geometry could be calculated</returns>
        public bool TryGetPointAndVectorAtAbscissaService([CanBeNull]ISegment segment, double abscissa, out Point3D point, out Vector3D vectorAtAbscissa)
        {
            // Despite the CanBeNull attribute, a null segment throws here when MeasureStart is
            // read.
            if (!segment.MeasureStart.HasValue)
            {
                throw new InvalidOperationException("Measure start is not defined");
            }

            if (services.Count > 0)
            {
                var tags = new Dictionary<string, object>(segment.Tags) { { segment.LineString.GetType().ToString(), segment.LineString } };
                var presortedServices = services.OrderBy(x => x.Priority);
                foreach (var calculationService in presortedServices)
                {
                    // The 3D variant keeps the same rule: services are tried by ascending Priority
                    // and the first success wins.
                    if (calculationService.TryGetPointAndVectorAtAbscissa(
                        new CalculatePointVectorAtAbscissa3DArgs(tags, segment.Tolerance),
                            abscissa, out point, out vectorAtAbscissa))
                    {
                        return true;
                    }
                }
            }
            point = new Point3D();
            vectorAtAbscissa = new Vector3D();
            return false;
        }

        #endregion CalculationMethods

        public void Dispose()
        {
            // Only drops the reference. After disposal any call throws on the null collection.
            services = null;
        }
    }
}
