using System;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.GeometryConverter.API.Converters.WellKnownText
{
    /// <summary>
    /// Converts to and from well-known text, in the text form the product's AGF reader and writer
    /// use (arcs as CURVESTRING and CURVEPOLYGON).
    /// </summary>
    public class WellKnownTextConverter : ConverterBase
    {
        protected override Type DefaultType => typeof(string);

        protected override Graphic.Geometry Read(object geometry)
        {
            if (!(geometry is string text))
                return null;
            return AGFGeometryConverter.TryParseAgf(text, out Graphic.Geometry parsed, out _) ? parsed : null;
        }

        protected override object Write(Graphic.Geometry geometry, Dimensionality dimensionality) =>
            AGFGeometryConverter.ConvertToAgf(geometry, dimensionality == Dimensionality.XYZ
                ? AGFGeometryConverter.Dimensionality.XYZ
                : AGFGeometryConverter.Dimensionality.XY);
    }
}
