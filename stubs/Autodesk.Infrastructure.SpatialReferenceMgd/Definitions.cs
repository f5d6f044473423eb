// Stand-in for the CAD host's coordinate system definitions (Autodesk.Infrastructure.SpatialReferenceMgd),
// which no registry serves: plain definition objects with the members the coordinate system UI
// calls, held in the in-memory DefinitionDictionary.
using System.Collections.Generic;

namespace Autodesk.Infrastructure.SpatialReferenceMgd
{
    public abstract partial class DefinitionBase
    {
        public string Id { get; set; }

        public string Description { get; set; }

        public string Group { get; set; }

        public string Source { get; set; }

        public bool IsProtected { get; set; }

        public int EpsgCode { get; set; }
    }

    public enum CoordinateReferenceSystemDefinitionType
    {
        ArbitraryCartesian,
        Geographic,
        Projected
    }

    public enum CoordinateReferenceSystemProjectionCode
    {
        Cartesian,
        Geographic,
        LambertConformalConicLA
    }

    public enum UnitCode
    {
        Arc_Degree
    }

    public partial class CoordinateReferenceSystemDefinition : DefinitionBase
    {
        public CoordinateReferenceSystemDefinitionType Type { get; set; }

        public CoordinateReferenceSystemProjectionCode ProjectionCode { get; set; }

        /// <summary>The datum of a geodetic system; null for the others.</summary>
        public string DatumId { get; set; }

        /// <summary>The ellipsoid of a system without datum; null for the others.</summary>
        public string EllipsoidId { get; set; }

        public string Unit { get; set; }

        public static CoordinateReferenceSystemDefinition Load(string id)
        {
            return DefinitionDictionary.Get<CoordinateReferenceSystemDefinition>(id);
        }
    }

    public partial class EllipsoidDefinition : DefinitionBase
    {
        public double EquatorialRadius { get; set; }

        public double PolarRadius { get; set; }

        /// <summary>f = 1 - b/a, from the two radii.</summary>
        public double FlatteningRatio
        {
            get { return EquatorialRadius == 0 ? 0 : 1 - PolarRadius / EquatorialRadius; }
        }

        /// <summary>e = sqrt(2f - f²).</summary>
        public double Eccentricity
        {
            get { return System.Math.Sqrt(2 * FlatteningRatio - FlatteningRatio * FlatteningRatio); }
        }

        public static EllipsoidDefinition CreateInstance()
        {
            return new EllipsoidDefinition();
        }
    }

    public partial class DatumDefinition : DefinitionBase
    {
        private EllipsoidDefinition ellipsoid;
        private string ellipsoidId;

        public double DeltaX { get; set; }

        public double DeltaY { get; set; }

        public double DeltaZ { get; set; }

        public double RotX { get; set; }

        public double RotY { get; set; }

        public double RotZ { get; set; }

        public double Scale { get; set; }

        public short To84Via { get; set; }

        /// <summary>The ellipsoid set, else the dictionary's entry for EllipsoidId.</summary>
        public EllipsoidDefinition Ellipsoid
        {
            get { return ellipsoid ?? DefinitionDictionary.Get<EllipsoidDefinition>(ellipsoidId); }
            set
            {
                ellipsoid = value;
                ellipsoidId = value == null ? null : value.Id;
            }
        }

        public string EllipsoidId
        {
            get { return ellipsoidId; }
            set
            {
                ellipsoid = null;
                ellipsoidId = value;
            }
        }

        public static DatumDefinition CreateInstance()
        {
            return new DatumDefinition();
        }
    }

    public partial class GeodeticPathElement
    {
        public string GeodeticTransformationId { get; set; }

        public bool IsInversed { get; set; }
    }

    public partial class GeodeticPathElementArray : List<GeodeticPathElement>
    {
    }

    public partial class GeodeticPathDefinition : DefinitionBase
    {
        public string SourceDatumId { get; set; }

        public string TargetDatumId { get; set; }

        public GeodeticPathElementArray PathElements { get; set; } = new GeodeticPathElementArray();

        public static GeodeticPathDefinition Load(string id)
        {
            return DefinitionDictionary.Get<GeodeticPathDefinition>(id);
        }
    }

    public partial class GeodeticTransformationDefinition : DefinitionBase
    {
        public string SourceDatumId { get; set; }

        public string TargetDatumId { get; set; }

        public GeodeticTransformationParameters Parameters { get; set; }

        public static GeodeticTransformationDefinition Load(string id)
        {
            return DefinitionDictionary.Get<GeodeticTransformationDefinition>(id);
        }
    }
}
