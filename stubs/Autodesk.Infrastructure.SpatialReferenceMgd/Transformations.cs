// Stand-in for the CAD host's geodetic transformation parameters and the transformation lookup
// between two coordinate systems (Autodesk.Infrastructure.SpatialReferenceMgd): the lookup
// searches the DefinitionDictionary for paths and transformations between the systems' datums.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Gis.Map.SpatialReferenceMgd;

namespace Autodesk.Infrastructure.SpatialReferenceMgd
{
    /// <summary>
    /// Enums and property bags for transformation parameters and grid files, plus a lookup class
    /// that keeps the two system definitions passed to Load. Datum ids are compared ordinally,
    /// ignoring case, and a definition matches when it runs in either direction. When GetDatumShift
    /// builds a path from a single transformation, it marks the element inversed if that
    /// transformation runs from the target datum. LoadAvailableTransformationInfo lists every
    /// matching transformation before every matching path, and returns an empty list if either code
    /// loads as null.
    /// </summary>
    public enum TransformationAnalyticalMethodCode
    {
        Analytical2DGEODETIC,
        Analytical2D,
        Analytical2DWITHSCALE,
        Analytical2DWITHSCALEGEODETIC,
        AnalyticalGEODETIC,
        AnalyticalWITHSCALE,
        AnalyticalWITHSCALEGEODETIC,
        AnalyticalGEOCENTRIC,
        AnalyticalMolodensky
    }

    /// <summary>
    /// NullType, GridInterpolation and Gridfile are other names of None and Interpolation.
    /// </summary>
    public enum TransformationDefinitionType
    {
        None,
        Analytical,
        Interpolation,
        Regression,
        Multiple,
        NullType = None,
        GridInterpolation = Interpolation,
        Gridfile = Interpolation
    }

    public enum GridFileFormat
    {
        Unknown,
        NTV1,
        NTV2,
        NADCON,
        RGF93,
        ATS77,
        JAPPAR,
        GEOCON,
        OST97,
        OST02,
        OST15
    }

    public abstract partial class GeodeticTransformationParameters
    {
    }

    public partial class GeodeticTransformationAnalytical : GeodeticTransformationParameters
    {
        public TransformationAnalyticalMethodCode Method { get; set; }

        public double DeltaX { get; set; }

        public double DeltaY { get; set; }

        public double DeltaZ { get; set; }

        public double RotateX { get; set; }

        public double RotateY { get; set; }

        public double RotateZ { get; set; }

        public double TranslateX { get; set; }

        public double TranslateY { get; set; }

        public double TranslateZ { get; set; }

        public double Scale { get; set; }
    }

    public partial class GridFile
    {
        public string Filename { get; set; }

        public GridFileFormat Format { get; set; }

        public bool IsInversed { get; set; }

        public static GridFile CreateInstance()
        {
            return new GridFile();
        }
    }

    public partial class GridFileArray : List<GridFile>
    {
        public static GridFileArray CreateInstance()
        {
            return new GridFileArray();
        }
    }

    public partial class GeodeticTransformationInterpolation : GeodeticTransformationParameters
    {
        public string FallbackTransformationId { get; set; }

        public GridFileArray GridFiles { get; set; } = new GridFileArray();
    }

    public partial class TransformationInfo
    {
        public string Name { get; set; }

        public AcMapTransformationSourceType SourceType { get; set; }
    }

    public partial class TransformationInfoArray : List<TransformationInfo>
    {
    }

    public partial class DatumShift
    {
        public GeodeticPathDefinition GeodeticPath { get; set; }
    }

    public partial class CoordinateReferenceSystemTransformation
    {
        private readonly CoordinateReferenceSystemDefinition source;
        private readonly CoordinateReferenceSystemDefinition target;

        private CoordinateReferenceSystemTransformation(CoordinateReferenceSystemDefinition source, CoordinateReferenceSystemDefinition target)
        {
            this.source = source;
            this.target = target;
        }

        public static CoordinateReferenceSystemTransformation Load(CoordinateReferenceSystemDefinition source, CoordinateReferenceSystemDefinition target)
        {
            return new CoordinateReferenceSystemTransformation(source, target);
        }

        /// <summary>
        /// The dictionary's path between the two datums, else a path without Id made of the one
        /// transformation between them; null when the datums are equal or nothing joins them.
        /// </summary>
        public DatumShift GetDatumShift()
        {
            if (string.IsNullOrEmpty(source.DatumId) || string.IsNullOrEmpty(target.DatumId) || Same(source.DatumId, target.DatumId))
            {
                return null;
            }

            GeodeticPathDefinition path = DefinitionDictionary.GetAll<GeodeticPathDefinition>()
                .FirstOrDefault(p => Joins(p.SourceDatumId, p.TargetDatumId, source.DatumId, target.DatumId));
            if (path == null)
            {
                GeodeticTransformationDefinition transformation = DefinitionDictionary.GetAll<GeodeticTransformationDefinition>()
                    .FirstOrDefault(t => Joins(t.SourceDatumId, t.TargetDatumId, source.DatumId, target.DatumId));
                if (transformation == null)
                {
                    return null;
                }

                path = new GeodeticPathDefinition { SourceDatumId = source.DatumId, TargetDatumId = target.DatumId };
                path.PathElements.Add(new GeodeticPathElement { GeodeticTransformationId = transformation.Id, IsInversed = !Same(transformation.SourceDatumId, source.DatumId) });
            }

            return new DatumShift { GeodeticPath = path };
        }

        /// <summary>
        /// The dictionary's transformations (Builtin) and paths (Cs2CsDictionary) between the two
        /// systems' datums.
        /// </summary>
        public static TransformationInfoArray LoadAvailableTransformationInfo(string sourceCode, string targetCode)
        {
            var result = new TransformationInfoArray();
            CoordinateReferenceSystemDefinition source = CoordinateReferenceSystemDefinition.Load(sourceCode);
            CoordinateReferenceSystemDefinition target = CoordinateReferenceSystemDefinition.Load(targetCode);
            if (source == null || target == null)
            {
                return result;
            }

            foreach (GeodeticTransformationDefinition transformation in DefinitionDictionary.GetAll<GeodeticTransformationDefinition>())
            {
                if (Joins(transformation.SourceDatumId, transformation.TargetDatumId, source.DatumId, target.DatumId))
                {
                    result.Add(new TransformationInfo { Name = transformation.Id, SourceType = AcMapTransformationSourceType.Builtin });
                }
            }

            foreach (GeodeticPathDefinition path in DefinitionDictionary.GetAll<GeodeticPathDefinition>())
            {
                if (Joins(path.SourceDatumId, path.TargetDatumId, source.DatumId, target.DatumId))
                {
                    result.Add(new TransformationInfo { Name = path.Id, SourceType = AcMapTransformationSourceType.Cs2CsDictionary });
                }
            }

            return result;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, System.StringComparison.OrdinalIgnoreCase);
        }

        private static bool Joins(string from, string to, string source, string target)
        {
            return (Same(from, source) && Same(to, target)) || (Same(from, target) && Same(to, source));
        }
    }
}
