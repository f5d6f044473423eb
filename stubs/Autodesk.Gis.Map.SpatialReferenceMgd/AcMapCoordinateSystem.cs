// Stand-in for the CAD host's map spatial reference API (Autodesk.Gis.Map.SpatialReferenceMgd): a
// thin layer over the map platform's coordinate systems (the OSGeo.MisaLor stand-in), as the host
// builds it on that platform.
using System.Collections.Generic;
using OSGeo.MisaLor;

namespace Autodesk.Gis.Map.SpatialReferenceMgd
{
    public enum AcMapCoordinateReferenceSystemDefType
    {
        None,
        Arbitrary,
        Geographic,
        Projected
    }

    public enum AcMapUnitType
    {
        Unitless,
        LinearUnits,
        AngularUnits
    }

    public enum AcMapUnitCode
    {
        acUnknown, acUnitless, acMeter, acMillimeter, acCentimeter, acDecimeter, acKilometer, acFoot, acFoot_US,
        acInch_US, acYard_US, acSurvey_Mile, acInternational_Nautical_Mile, acChain_Benoit, acChain_Sears, acFoot_Clarke,
        acFoot_Gold_Coast, acFoot_Indian, acFoot_Indian_1937, acFoot_Indian_1962, acFoot_Sear_1922_Truncated, acIndian_Yard,
        acLink, acLink_Benoit, acLink_Clarke, acLink_Sears, acRod, acPerch, acYard_Clarke, acYard_Indian_1937,
        acYard_Indian_1962, acYard_Sear_1922_Truncated, acDegree, acDegrees, acGrad, acMinute, acRadian
    }

    public partial class AcMapCoordinateSystemLoadFailedException : MgException
    {
        public AcMapCoordinateSystemLoadFailedException(string message) : base(message)
        {
        }
    }

    public partial class AcMapCoordinateSystemInitializationFailedException : MgException
    {
        public AcMapCoordinateSystemInitializationFailedException(string message) : base(message)
        {
        }
    }

    public partial class AcMapCoordinateSystemTransformationFailedException : MgException
    {
        public AcMapCoordinateSystemTransformationFailedException(string message) : base(message)
        {
        }
    }

    public partial class AcMapCoordinateSystem : MgDisposable
    {
        private static readonly Dictionary<int, AcMapUnitCode> UnitCodes = new Dictionary<int, AcMapUnitCode>
        {
            { 1, AcMapUnitCode.acMeter }, { 2, AcMapUnitCode.acFoot_US }, { 4, AcMapUnitCode.acFoot }, { 7, AcMapUnitCode.acCentimeter },
            { 8, AcMapUnitCode.acKilometer }, { 19, AcMapUnitCode.acMillimeter }, { 1001, AcMapUnitCode.acDegrees },
        };

        internal AcMapCoordinateSystem(MgCoordinateSystem system)
        {
            System = system;
        }

        internal MgCoordinateSystem System { get; }

        public static AcMapCoordinateSystem Load(string code)
        {
            using (var dictionary = new MgCoordinateSystemDictionary())
            {
                try
                {
                    return new AcMapCoordinateSystem(dictionary.GetCoordinateSystem(code));
                }
                catch (MgCoordinateSystemLoadFailedException e)
                {
                    throw new AcMapCoordinateSystemLoadFailedException(e.Message);
                }
            }
        }

        public static MgDisposableCollection LoadAll()
        {
            var result = new MgDisposableCollection();
            using (var dictionary = new MgCoordinateSystemDictionary())
            using (var systems = dictionary.GetEnum().Next(dictionary.GetSize()))
            {
                for (int i = 0; i < systems.GetCount(); i++)
                {
                    result.Add(new AcMapCoordinateSystem((MgCoordinateSystem)systems.GetItem(i)));
                }
            }

            return result;
        }

        public string Code
        {
            get { return System.CsCode; }
        }

        public string Description
        {
            get { return System.Description; }
        }

        public int EpsgCode
        {
            get { return System.EpsgCode; }
        }

        public int SridCode
        {
            get { return System.SridCode; }
        }

        public double OffsetX
        {
            get { return System.GetOffsetX(); }
        }

        public double OffsetY
        {
            get { return System.GetOffsetY(); }
        }

        public double OriginLatitude
        {
            get { return System.GetOriginLatitude(); }
        }

        public double OriginLongitude
        {
            get { return System.GetOriginLongitude(); }
        }

        public string Group
        {
            get { return System.GetGroup(); }
        }

        public AcMapCoordinateReferenceSystemDefType Type
        {
            get { return (AcMapCoordinateReferenceSystemDefType)System.Type; }
        }

        public AcMapUnitCode UnitCode
        {
            get
            {
                AcMapUnitCode code;
                return UnitCodes.TryGetValue(System.GetUnitCode(), out code) ? code : AcMapUnitCode.acUnknown;
            }
        }

        public AcMapEllipsoid EllipsoidDefinition
        {
            get
            {
                MgCoordinateSystemEllipsoid ellipsoid = System.GetEllipsoidDefinition();
                return ellipsoid == null ? null : new AcMapEllipsoid(ellipsoid);
            }
        }

        public double MeasureGreatCircleDistance(double x1, double y1, double x2, double y2)
        {
            return System.MeasureGreatCircleDistance(x1, y1, x2, y2);
        }

        public override void Dispose()
        {
            System.Dispose();
            base.Dispose();
        }
    }

    public partial class AcMapEllipsoid : MgDisposable
    {
        private readonly MgCoordinateSystemEllipsoid ellipsoid;

        internal AcMapEllipsoid(MgCoordinateSystemEllipsoid ellipsoid)
        {
            this.ellipsoid = ellipsoid;
        }

        public string Code
        {
            get { return ellipsoid.GetElCode(); }
        }

        public string Description
        {
            get { return ellipsoid.GetDescription(); }
        }

        public double EquatorialRadius
        {
            get { return ellipsoid.GetEquatorialRadius(); }
        }

        public double PolarRadius
        {
            get { return ellipsoid.GetPolarRadius(); }
        }

        public double FlatteningRatio
        {
            get { return ellipsoid.GetFlatteningRatio(); }
        }

        public double Eccentricity
        {
            get { return ellipsoid.GetEccentricity(); }
        }
    }

    public partial class AcMapCoordinateSystemTransformation : MgDisposable
    {
        private readonly MgCoordinateSystemTransform transform;

        private AcMapCoordinateSystemTransformation(MgCoordinateSystemTransform transform)
        {
            this.transform = transform;
        }

        public static AcMapCoordinateSystemTransformation Load(AcMapCoordinateSystem source, AcMapCoordinateSystem target)
        {
            try
            {
                return new AcMapCoordinateSystemTransformation(new MgCoordinateSystemFactory().GetTransform(source.System, target.System));
            }
            catch (MgCoordinateSystemTransformFailedException e)
            {
                throw new AcMapCoordinateSystemLoadFailedException(e.Message);
            }
        }

        public void Transform(ref double x, ref double y)
        {
            MgCoordinate result = transform.Transform(x, y);
            x = result.GetX();
            y = result.GetY();
        }
    }

    public static partial class CoordinateSystemUtility
    {
        public static string AdskIdToWkt(string code)
        {
            using (var converter = new MgCoordinateSystemFormatConverter())
            {
                return converter.CodeToWkt(0, code, 0);
            }
        }

        /// <summary>
        /// The system built from the WKT, with the code of the dictionary entry it matches (empty
        /// when none matches).
        /// </summary>
        public static AcMapCoordinateSystem WktToDefinition(string wkt)
        {
            using (var converter = new MgCoordinateSystemFormatConverter())
            {
                string code = converter.WktToCode(0, wkt, 0);
                return string.IsNullOrEmpty(code) ? new AcMapCoordinateSystem(new MgCoordinateSystemFactory().Create(wkt)) : AcMapCoordinateSystem.Load(code);
            }
        }

        /// <summary>The stand-in's dictionary has no categories: always false.</summary>
        public static bool TryGetCoordinateSystemFirstCategory(string code, out string category)
        {
            category = null;
            return false;
        }

        public static AcMapUnitType UnitType(AcMapUnitCode code)
        {
            if (code >= AcMapUnitCode.acDegree)
            {
                return AcMapUnitType.AngularUnits;
            }

            return code <= AcMapUnitCode.acUnitless ? AcMapUnitType.Unitless : AcMapUnitType.LinearUnits;
        }
    }
}
