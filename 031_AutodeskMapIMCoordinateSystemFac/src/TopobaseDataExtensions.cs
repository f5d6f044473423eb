/*
 * Resolves coordinate-system names, coordinate-system objects and transformations from the WKT
 * text held in an ICsDescription. The name and object lookups each build a fresh factory and
 * coordinate-systems service, parse the Wkt, and turn a CoordinateSystemException into null. The
 * transformation lookup runs the object lookup once for each description and passes both results
 * to the factory's transformation service. The overloads that take CallerType ignore it and
 * forward to the versions without it.
 */
using System;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.CoordinateSystem.Factory
{
    public static class TopobaseDataExtensions
    {
        #region Public methods

        [CanBeNull, Obsolete]
        public static string GetCoordinateSystemCode([NotNull] this ICsDescription csDescription, CallerType callerType)
        {
            return GetCoordinateSystemCode(csDescription);
        }

        [CanBeNull]
        public static string GetCoordinateSystemCode([NotNull] this ICsDescription csDescription)
        {
            // A null argument is rejected up front rather than reported as null, so a null result
            // comes from the WKT lookup and not from a missing description.
            if (csDescription == null)
                throw new ArgumentNullException("csDescription");
            try
            {
                var factory = new CoordinateSystemFactory();

                using (ICoordinateSystems coordinateSystems = factory.CoordinateSystems())
                using (ICoordinateSystem coordinateSystem = coordinateSystems.CreateFromWKT(csDescription.Wkt))
                {
                    // The name is read before the using block disposes the coordinate system, and
                    // ?. turns a null parse result into a null name.
                    return coordinateSystem?.Name;
                }
            }
            catch (CoordinateSystemException)
            {
                return null;
            }
        }

        [CanBeNull, Obsolete]
        public static ICoordinateSystem GetCoordinateSystem([NotNull] this ICsDescription csDescription, CallerType callerType)
        {
            return GetCoordinateSystem(csDescription);
        }

        [CanBeNull]
        public static ICoordinateSystem GetCoordinateSystem([NotNull] this ICsDescription csDescription)
        {
            if (csDescription == null)
                throw new ArgumentNullException("csDescription");
            try
            {
                var factory = new CoordinateSystemFactory();

                // Only the coordinate-systems service is disposed here, while the returned
                // coordinate system stays undisposed and the caller owns it.
                using (ICoordinateSystems coordinateSystems = factory.CoordinateSystems())
                {
                    ICoordinateSystem coordinateSystem = coordinateSystems.CreateFromWKT(csDescription.Wkt);

                    return coordinateSystem;
                }
            }
            catch (CoordinateSystemException)
            {
                return null;
            }
        }

        [CanBeNull, Obsolete]
        public static ITransformation GetCoordinateSystemTransformation(
            [NotNull] this ICsDescription sourceCsDescription,
            [NotNull] ICsDescription targetCsDescription,
            CallerType callerType)
        {
            return GetCoordinateSystemTransformation(sourceCsDescription, targetCsDescription);
        }

        [CanBeNull]
        public static ITransformation GetCoordinateSystemTransformation(
            [NotNull] this ICsDescription sourceCsDescription,
            [NotNull] ICsDescription targetCsDescription)
        {
            if (sourceCsDescription == null)
                throw new ArgumentNullException("sourceCsDescription");
            if (targetCsDescription == null)
                throw new ArgumentNullException("targetCsDescription");

            ICoordinateSystem sourceCs = sourceCsDescription.GetCoordinateSystem();
            if (sourceCs == null)
                return null;

            ICoordinateSystem targetCs = targetCsDescription.GetCoordinateSystem();
            if (targetCs == null)
            {
                // The source system was created for this call, so it is disposed before returning
                // null when the target cannot be resolved.
                sourceCs.Dispose();
                return null;
            }

            var factory = new CoordinateSystemFactory();
            // Unlike the two lookups, this step catches no CoordinateSystemException, so a failure
            // inside Create reaches the caller.
            return factory.Transformations().Create(sourceCs, targetCs, true);
        }
        #endregion
    }
}
