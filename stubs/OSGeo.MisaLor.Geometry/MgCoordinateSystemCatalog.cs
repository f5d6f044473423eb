// Stand-in for the map platform's (OSGeo.MisaLor) coordinate system factory, catalog, dictionary,
// format converter, unit information and transform. The dictionary is a small one built into the
// stand-in: WGS 84 geographic, UTM zone 32N on WGS 84 and arbitrary XY systems in a few units.
using System;
using System.Collections.Generic;
using System.Linq;
using ProjNet.CoordinateSystems.Transformations;

namespace OSGeo.MisaLor
{
    public partial class MgCoordinateSystemFactory : MgDisposable
    {
        public MgCoordinateSystem Create(string wkt)
        {
            return new MgCoordinateSystem(null, null, wkt);
        }

        public MgCoordinateSystemCatalog GetCatalog()
        {
            return new MgCoordinateSystemCatalog();
        }

        public MgCoordinateSystemTransform GetTransform(MgCoordinateSystem source, MgCoordinateSystem target)
        {
            return new MgCoordinateSystemTransform(source, target);
        }
    }

    public partial class MgCoordinateSystemCatalog : MgDisposable
    {
        private const string Wgs84 = "GEOGCS[\"LL84\",DATUM[\"WGS84\",SPHEROID[\"WGS84\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.0174532925199433],AUTHORITY[\"EPSG\",\"4326\"]]";

        /// <summary>Code, description and WKT of the systems the dictionary knows.</summary>
        internal static readonly string[][] Entries =
        {
            new[] { "LL84", "WGS84 datum, Latitude-Longitude; Degrees", Wgs84 },
            new[] { "UTM84-32N", "UTM with WGS84, zone 32 North, Meter", "PROJCS[\"UTM84-32N\"," + Wgs84.Replace(",AUTHORITY[\"EPSG\",\"4326\"]", string.Empty) + ",PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\",9],PARAMETER[\"scale_factor\",0.9996],PARAMETER[\"false_easting\",500000],PARAMETER[\"false_northing\",0],UNIT[\"Meter\",1],AUTHORITY[\"EPSG\",\"32632\"]]" },
            Local("XY-M", "Meter", 1),
            Local("XY-KM", "Kilometer", 1000),
            Local("XY-CM", "Centimeter", 0.01),
            Local("XY-MM", "Millimeter", 0.001),
            Local("XY-IFT", "Foot", 0.3048),
            Local("XY-FT", "US Survey Foot", 1200.0 / 3937),
        };

        private static string[] Local(string code, string unit, double metersPerUnit)
        {
            return new[] { code, "Arbitrary X-Y Coordinates; " + unit, string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "LOCAL_CS[\"{0}\",LOCAL_DATUM[\"Local Datum\",0],UNIT[\"{1}\",{2:R}],AXIS[\"X\",EAST],AXIS[\"Y\",NORTH]]", code, unit, metersPerUnit) };
        }

        public MgCoordinateSystemDictionary GetCoordinateSystemDictionary()
        {
            return new MgCoordinateSystemDictionary();
        }

        public MgCoordinateSystemFormatConverter GetFormatConverter()
        {
            return new MgCoordinateSystemFormatConverter();
        }

        public MgCoordinateSystemUnitInformation GetUnitInformation()
        {
            return new MgCoordinateSystemUnitInformation();
        }

        public override string ToString()
        {
            return "Stand-in catalog";
        }
    }

    public partial class MgCoordinateSystemDictionary : MgDisposable
    {
        public int GetSize()
        {
            return MgCoordinateSystemCatalog.Entries.Length;
        }

        public MgCoordinateSystemEnum GetEnum()
        {
            return new MgCoordinateSystemEnum();
        }

        public MgCoordinateSystem GetCoordinateSystem(string code)
        {
            string[] entry = MgCoordinateSystemCatalog.Entries.FirstOrDefault(e => string.Equals(e[0], code, StringComparison.OrdinalIgnoreCase));
            if (entry == null)
            {
                throw new MgCoordinateSystemLoadFailedException("No coordinate system with the code " + code);
            }

            return new MgCoordinateSystem(entry[0], entry[1], entry[2]);
        }
    }

    public partial class MgCoordinateSystemEnum : MgDisposable
    {
        private int position;

        public MgDisposableCollection Next(int count)
        {
            var result = new MgDisposableCollection();
            var dictionary = new MgCoordinateSystemDictionary();
            for (; count > 0 && position < MgCoordinateSystemCatalog.Entries.Length; count--, position++)
            {
                result.Add(dictionary.GetCoordinateSystem(MgCoordinateSystemCatalog.Entries[position][0]));
            }

            return result;
        }
    }

    public partial class MgCoordinateSystemFormatConverter : MgDisposable
    {
        /// <summary>
        /// The code of the dictionary system that the WKT defines, empty when none does.
        /// </summary>
        public string WktToCode(int wktFlavor, string wkt, int codeFormat)
        {
            // The stub ignores wktFlavor and codeFormat and always answers with its own dictionary
            // code, while the platform's converter returns the code in the asked code format.
            var system = new MgCoordinateSystem(null, null, wkt);
            foreach (string[] entry in MgCoordinateSystemCatalog.Entries)
            {
                var known = new MgCoordinateSystem(entry[0], entry[1], entry[2]);
                bool same = system.Definition == null
                    ? known.Definition == null && known.UnitScale == system.UnitScale
                    : known.Definition != null && known.Definition.EqualParams(system.Definition);
                if (same)
                {
                    return entry[0];
                }
            }

            return string.Empty;
        }

        public string CodeToWkt(int wktFlavor, string code, int codeFormat)
        {
            // The stub ignores wktFlavor and codeFormat and returns the dictionary entry's WKT
            // text as it stands, while the platform's converter writes the WKT in the asked
            // flavor.
            return new MgCoordinateSystemDictionary().GetCoordinateSystem(code).Wkt;
        }
    }

    public partial class MgCoordinateSystemUnitInformation : MgDisposable
    {
        private static readonly Dictionary<int, double> LinearUnits = new Dictionary<int, double>
        {
            { 1, 1 }, { 2, 1200.0 / 3937 }, { 4, 0.3048 }, { 7, 0.01 }, { 8, 1000 }, { 19, 0.001 },
        };

        /// <summary>1 for an angular unit code (from 1001 on), 2 for a linear one, 0 when unknown.</summary>
        public int GetUnitType(int unitCode)
        {
            return unitCode > 1000 ? 1 : LinearUnits.ContainsKey(unitCode) ? 2 : 0;
        }

        internal static int LinearCode(double metersPerUnit)
        {
            return LinearUnits.Where(u => Math.Abs(u.Value - metersPerUnit) < 1e-12 * u.Value).Select(u => u.Key).FirstOrDefault();
        }
    }

    public partial class MgCoordinate
    {
        private readonly double x, y;

        internal MgCoordinate(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double GetX()
        {
            return x;
        }

        public double GetY()
        {
            return y;
        }
    }

    public partial class MgCoordinateSystemTransform : MgDisposable
    {
        private readonly MgCoordinateSystem source, target;
        private readonly MathTransform transform;

        internal MgCoordinateSystemTransform(MgCoordinateSystem source, MgCoordinateSystem target)
        {
            this.source = source;
            this.target = target;
            if ((source.Definition == null) != (target.Definition == null))
            {
                throw new MgCoordinateSystemTransformFailedException("An arbitrary system converts only to another arbitrary one.");
            }

            if (source.Definition != null)
            {
                transform = new CoordinateTransformationFactory().CreateFromCoordinateSystems(source.Definition, target.Definition).MathTransform;
            }
        }

        public MgCoordinate Transform(double x, double y)
        {
            if (transform == null)
            {
                double factor = source.UnitScale / target.UnitScale;
                return new MgCoordinate(x * factor, y * factor);
            }

            var result = transform.Transform(x, y);
            return new MgCoordinate(result.x, result.y);
        }
    }
}
