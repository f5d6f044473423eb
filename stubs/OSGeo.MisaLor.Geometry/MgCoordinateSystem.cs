// Stand-in for the map platform's (OSGeo.MisaLor) coordinate system API. Definitions are read from
// WKT; the geodetic work (projections, datum shifts) is handed on to ProjNET. The catalog holds a
// small dictionary of systems (see MgCoordinateSystemCatalog), not the platform's full one.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using ProjNet.CoordinateSystems;

namespace OSGeo.MisaLor
{
    public partial class MgCoordinateSystem : MgDisposable
    {
        /// <summary>MgCoordinateSystemType: arbitrary (local), geographic, projected.</summary>
        public const int Arbitrary = 1, Geographic = 2, Projected = 3;

        internal MgCoordinateSystem(string code, string description, string wkt)
        {
            Wkt = wkt;
            CsCode = code ?? string.Empty;
            Match local = Regex.Match(wkt, @"^\s*LOCAL_CS\s*\[\s*""([^""]*)"".*UNIT\s*\[\s*""([^""]*)""\s*,\s*([0-9.eE+-]+)", RegexOptions.Singleline);
            if (local.Success)
            {
                Type = Arbitrary;
                Description = description ?? local.Groups[1].Value;
                UnitScale = double.Parse(local.Groups[3].Value, CultureInfo.InvariantCulture);
                return;
            }

            try
            {
                Definition = new CoordinateSystemFactory().CreateFromWkt(wkt);
            }
            catch (Exception e)
            {
                throw new MgCoordinateSystemInitializationFailedException("Invalid coordinate system definition: " + e.Message);
            }

            Description = description ?? Definition.Name;
            EpsgCode = string.Equals(Definition.Authority, "EPSG", StringComparison.OrdinalIgnoreCase) ? (int)Definition.AuthorityCode : 0;
            var projected = Definition as ProjectedCoordinateSystem;
            if (projected != null)
            {
                Type = Projected;
                UnitScale = projected.LinearUnit.MetersPerUnit;
                GeographicSystem = projected.GeographicCoordinateSystem;
            }
            else if (Definition is GeographicCoordinateSystem)
            {
                Type = Geographic;
                GeographicSystem = (GeographicCoordinateSystem)Definition;
                UnitScale = GeographicSystem.AngularUnit.RadiansPerUnit;
            }
            else
            {
                throw new MgCoordinateSystemInitializationFailedException("Unsupported coordinate system: " + Definition.GetType().Name);
            }
        }

        /// <summary>The definition, null for an arbitrary system.</summary>
        internal CoordinateSystem Definition { get; }

        internal GeographicCoordinateSystem GeographicSystem { get; }

        /// <summary>Meters (arbitrary, projected) or radians (geographic) per unit.</summary>
        internal double UnitScale { get; }

        internal string Wkt { get; }

        public string CsCode { get; internal set; }

        public string Description { get; }

        public int Type { get; }

        public int EpsgCode { get; }

        public int SridCode
        {
            get { return EpsgCode; }
        }

        public string GetCsCode()
        {
            return CsCode;
        }

        public string GetDescription()
        {
            return Description;
        }

        /// <summary>The group of the system in the dictionary; the stand-in's dictionary has no legacy group.</summary>
        public string GetGroup()
        {
            return "WORLD";
        }

        public MgCoordinateSystemCatalog GetCatalog()
        {
            return new MgCoordinateSystemCatalog();
        }

        public double GetOffsetX()
        {
            return GetProjectionParameter("false_easting");
        }

        public double GetOffsetY()
        {
            return GetProjectionParameter("false_northing");
        }

        public double GetOriginLatitude()
        {
            return GetProjectionParameter("latitude_of_origin");
        }

        public double GetOriginLongitude()
        {
            return GetProjectionParameter("central_meridian");
        }

        private double GetProjectionParameter(string name)
        {
            var projected = Definition as ProjectedCoordinateSystem;
            ProjectionParameter parameter = projected == null ? null : projected.Projection.GetParameter(name);
            return parameter == null ? 0 : parameter.Value;
        }

        public MgCoordinateSystemEllipsoid GetEllipsoidDefinition()
        {
            return GeographicSystem == null ? null : new MgCoordinateSystemEllipsoid(GeographicSystem.HorizontalDatum.Ellipsoid);
        }

        /// <summary>
        /// Unit code of the system: 1001 for degrees, else the linear unit's code (0 when unknown).
        /// </summary>
        public int GetUnitCode()
        {
            return Type == Geographic ? 1001 : MgCoordinateSystemUnitInformation.LinearCode(UnitScale);
        }

        /// <summary>
        /// Great circle distance, in the units of the system (meters for a geographic one), on a
        /// sphere of the ellipsoid's mean radius.
        /// </summary>
        public double MeasureGreatCircleDistance(double x1, double y1, double x2, double y2)
        {
            if (GeographicSystem == null)
            {
                throw new MgCoordinateSystemConversionFailedException("An arbitrary system has no great circle.");
            }

            double[] p1 = ToLonLat(x1, y1), p2 = ToLonLat(x2, y2);
            double lat1 = p1[1] * Math.PI / 180, lat2 = p2[1] * Math.PI / 180;
            double dLat = lat2 - lat1, dLon = (p2[0] - p1[0]) * Math.PI / 180;
            double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
            Ellipsoid ellipsoid = GeographicSystem.HorizontalDatum.Ellipsoid;
            double radius = (2 * ellipsoid.SemiMajorAxis + ellipsoid.SemiMinorAxis) / 3;
            double meters = 2 * radius * Math.Asin(Math.Min(1, Math.Sqrt(h)));
            return Type == Projected ? meters / UnitScale : meters;
        }

        private double[] ToLonLat(double x, double y)
        {
            if (Type == Geographic)
            {
                double toDegrees = UnitScale * 180 / Math.PI;
                return new[] { x * toDegrees, y * toDegrees };
            }

            var inverse = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory()
                .CreateFromCoordinateSystems(Definition, GeographicCoordinateSystem.WGS84).MathTransform;
            var lonLat = inverse.Transform(x, y);
            return new[] { lonLat.x, lonLat.y };
        }
    }

    public partial class MgCoordinateSystemEllipsoid : MgDisposable
    {
        private readonly Ellipsoid ellipsoid;

        internal MgCoordinateSystemEllipsoid(Ellipsoid ellipsoid)
        {
            this.ellipsoid = ellipsoid;
        }

        public string GetElCode()
        {
            return ellipsoid.Name;
        }

        public string GetDescription()
        {
            return ellipsoid.Name;
        }

        public double GetEquatorialRadius()
        {
            return ellipsoid.SemiMajorAxis;
        }

        public double GetPolarRadius()
        {
            return ellipsoid.SemiMinorAxis;
        }

        public double GetFlatteningRatio()
        {
            return (ellipsoid.SemiMajorAxis - ellipsoid.SemiMinorAxis) / ellipsoid.SemiMajorAxis;
        }

        public double GetEccentricity()
        {
            double ratio = ellipsoid.SemiMinorAxis / ellipsoid.SemiMajorAxis;
            return Math.Sqrt(1 - ratio * ratio);
        }
    }
}
