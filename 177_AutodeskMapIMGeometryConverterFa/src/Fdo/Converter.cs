using System;
using Autodesk.Map.IM.GeometryConverter.API;
using Autodesk.Map.IM.Graphic;
using OSGeo.FDO.Geometry;

namespace Autodesk.Map.IM.GeometryConverter.Fdo
{
    /// <summary>
    /// Converts to and from the feature data access library's geometries, through their FGF bytes.
    /// </summary>
    public class Converter : ConverterBase
    {
        protected override Type DefaultType => typeof(IGeometry);

        protected override Graphic.Geometry Read(object geometry)
        {
            if (!(geometry is IGeometry fdoGeometry))
                return null;
            using (var factory = new FgfGeometryFactory())
            {
                return FgfGeometryConverter.BuildGeometry(factory.GetFgf(fdoGeometry));
            }
        }

        protected override object Write(Graphic.Geometry geometry, Dimensionality dimensionality)
        {
            byte[] fgf = FgfGeometryConverter.ConvertToFgf(geometry, dimensionality == Dimensionality.XYZ ? 3 : 2);
            if (fgf == null)
                return null;
            using (var factory = new FgfGeometryFactory())
            {
                return factory.CreateGeometryFromFgf(fgf);
            }
        }
    }
}
