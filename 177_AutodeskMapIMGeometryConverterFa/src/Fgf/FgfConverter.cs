using System;
using Autodesk.Map.IM.GeometryConverter.API;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.GeometryConverter.Fgf
{
    /// <summary>
    /// Converts to and from the feature data access library's binary geometry format (FGF).
    /// </summary>
    public class FgfConverter : ConverterBase
    {
        protected override Type DefaultType => typeof(byte[]);

        protected override Graphic.Geometry Read(object geometry) =>
            geometry is byte[] fgf ? FgfGeometryConverter.BuildGeometry(fgf) : null;

        protected override object Write(Graphic.Geometry geometry, Dimensionality dimensionality) =>
            FgfGeometryConverter.ConvertToFgf(geometry, dimensionality == Dimensionality.XYZ ? 3 : 2);
    }
}
