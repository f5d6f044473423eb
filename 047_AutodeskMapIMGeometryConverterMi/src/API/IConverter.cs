/*
 * Declares two-way conversion between the product's Graphic.Geometry and one outside geometry
 * format. ConvertFrom reads an outside object in and ConvertTo writes a geometry out, each with a
 * matching CanConvert check and overloads that take a destination type.
 */
using System;

namespace Autodesk.Map.IM.GeometryConverter.API
{
    /// <summary>
    /// Converts between the product's geometries and one outside geometry format.
    /// </summary>
    public interface IConverter
    {
        bool CanConvertFrom(object geometry, Type destinationType);

        bool CanConvertFrom(object geometry);

        bool CanConvertTo(Graphic.Geometry geometry, Type destinationType);

        bool CanConvertTo(Graphic.Geometry geometry, Type destinationType, Dimensionality dimensionality);

        bool CanConvertTo(Graphic.Geometry geometry);

        Graphic.Geometry ConvertFrom(object geometry, Type destinationType);

        Graphic.Geometry ConvertFrom(object geometry);

        object ConvertTo(Graphic.Geometry geometry, Type destinationType);

        object ConvertTo(Graphic.Geometry geometry);

        /// <summary>
        /// The Dimensionality argument chooses whether XY or XYZ ordinates are written.
        /// </summary>
        object ConvertTo(Graphic.Geometry geometry, Type destinationType, Dimensionality dimensionality);
    }
}
