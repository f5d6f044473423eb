// Stand-in for the map platform's (OSGeo.MisaLor) coordinate system: the unit name and the
// conversion of a distance to meters and its definition as WKT, which the coordinate system wrappers of part 002 ask for.
using System;
using System.Text.RegularExpressions;
using ProjNet.CoordinateSystems;

namespace OSGeo.MisaLor
{
    public partial class MgCoordinateSystem
    {
        public string ToWkt()
        {
            return Wkt;
        }

        /// <summary>
        /// The name of the unit the coordinates are in, as the definition names it.
        /// </summary>
        public string GetUnits()
        {
            var projected = Definition as ProjectedCoordinateSystem;
            if (projected != null)
            {
                return projected.LinearUnit.Name;
            }
            if (Definition is GeographicCoordinateSystem)
            {
                return ((GeographicCoordinateSystem)Definition).AngularUnit.Name;
            }
            return Regex.Match(Wkt, @"UNIT\s*\[\s*""([^""]*)""").Groups[1].Value;
        }

        /// <summary>
        /// A distance in the units of the system, in meters; for a geographic system, measured
        /// along the equator.
        /// </summary>
        public double ConvertCoordinateSystemUnitsToMeters(double units)
        {
            return Type == Geographic ? MeasureGreatCircleDistance(0, 0, units, 0) : units * UnitScale;
        }
    }
}
