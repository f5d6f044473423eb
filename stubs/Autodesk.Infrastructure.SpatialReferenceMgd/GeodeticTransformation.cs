// Stand-in for the CAD host's geodetic transformation engine (Autodesk.Infrastructure.SpatialReferenceMgd):
// runs a transformation or a path of them on a longitude/latitude in degrees. An analytical
// transformation is handed on to ProjNET as a geocentric shift between the datums' ellipsoids, a
// null one leaves the point as it is; grid files are not read.
using System.Collections.Generic;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace Autodesk.Infrastructure.SpatialReferenceMgd
{
    public partial class GeodeticTransformation
    {
        private readonly List<MathTransform> steps = new List<MathTransform>();

        /// <summary>Null when a datum or its ellipsoid is unknown or the transformation uses grid files.</summary>
        public static GeodeticTransformation Create(GeodeticTransformationDefinition definition)
        {
            var result = new GeodeticTransformation();
            return result.Add(definition, false) ? result : null;
        }

        /// <summary>The path's transformations in order, each inversed as the path says; null when one cannot run.</summary>
        public static GeodeticTransformation Create(GeodeticPathDefinition definition)
        {
            var result = new GeodeticTransformation();
            foreach (GeodeticPathElement element in definition.PathElements)
            {
                if (!result.Add(DefinitionDictionary.Get<GeodeticTransformationDefinition>(element.GeodeticTransformationId), element.IsInversed))
                {
                    return null;
                }
            }

            return result;
        }

        public void Transform(ref double longitude, ref double latitude)
        {
            foreach (MathTransform step in steps)
            {
                var point = step.Transform(longitude, latitude);
                longitude = point.x;
                latitude = point.y;
            }
        }

        private bool Add(GeodeticTransformationDefinition definition, bool inversed)
        {
            if (definition == null || definition.Parameters is GeodeticTransformationInterpolation)
            {
                return false;
            }

            var analytical = definition.Parameters as GeodeticTransformationAnalytical;
            if (analytical == null)
            {
                return true;
            }

            GeographicCoordinateSystem source = Geographic(definition.SourceDatumId, new Wgs84ConversionInfo(analytical.DeltaX, analytical.DeltaY, analytical.DeltaZ,
                analytical.RotateX, analytical.RotateY, analytical.RotateZ, analytical.Scale));
            GeographicCoordinateSystem target = Geographic(definition.TargetDatumId, new Wgs84ConversionInfo());
            if (source == null || target == null)
            {
                return false;
            }

            MathTransform step = new CoordinateTransformationFactory().CreateFromCoordinateSystems(source, target).MathTransform;
            steps.Add(inversed ? step.Inverse() : step);
            return true;
        }

        private static GeographicCoordinateSystem Geographic(string datumId, Wgs84ConversionInfo shift)
        {
            DatumDefinition datum = DefinitionDictionary.Get<DatumDefinition>(datumId);
            EllipsoidDefinition ellipsoid = datum == null ? null : datum.Ellipsoid;
            if (ellipsoid == null || ellipsoid.EquatorialRadius <= 0 || ellipsoid.PolarRadius <= 0)
            {
                return null;
            }

            var factory = new CoordinateSystemFactory();
            Ellipsoid adEllipsoid = factory.CreateEllipsoid(ellipsoid.Id, ellipsoid.EquatorialRadius, ellipsoid.PolarRadius, LinearUnit.Metre);
            HorizontalDatum horizontalDatum = factory.CreateHorizontalDatum(datum.Id, DatumType.HD_Geocentric, adEllipsoid, shift);
            return factory.CreateGeographicCoordinateSystem(datum.Id, AngularUnit.Degrees, horizontalDatum, PrimeMeridian.Greenwich,
                new AxisInfo("Lon", AxisOrientationEnum.East), new AxisInfo("Lat", AxisOrientationEnum.North));
        }
    }
}
