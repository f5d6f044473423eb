/*
 * Converts in both directions between the product's geometries and MisaLor platform geometries,
 * with AGF bytes as a further input and output form. Reads decode bytes, when given, into an
 * MgGeometry and pass it to the one shared PlatformToTopobaseConverter. Writes build a fresh
 * TopobaseToPlatformConverter per call for the requested dimensionality, then return the platform
 * geometry as is or written out as AGF bytes. Each CanConvert method runs the full conversion and
 * reports only whether it produced a non-null result.
 */
using System;
using Autodesk.Map.IM.GeometryConverter.API;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.GeometryConverter.MisaLorPlatform
{
    /// <summary>
    /// Adapter between the product's geometry model and MisaLor platform geometries or their AGF
    /// byte encoding; every conversion failure surfaces as null rather than an exception.
    /// </summary>
    public class MgGeometryConverter : IConverter
    {
        /// <summary>
        /// Holds no per-call state, so this one instance serves every read conversion of the
        /// object.
        /// </summary>
        private readonly PlatformToTopobaseConverter platformToTopobaseConverter;

        public MgGeometryConverter()
        {
            // A factory is created and disposed straight away with no result kept, so constructing
            // the converter touches the MisaLor platform types once before any conversion runs.
            MgGeometryFactory factory = new MgGeometryFactory();
            factory.Dispose();

            platformToTopobaseConverter = new PlatformToTopobaseConverter();
        }

        public bool CanConvertFrom(object geometry, Type destinationType)
        {
            // Costs as much as a real conversion, since the result is computed and then dropped.
            return ConvertFrom(geometry, destinationType) != null;
        }

        public bool CanConvertFrom(object geometry)
        {
            return ConvertFrom(geometry) != null;
        }

        public bool CanConvertTo(Graphic.Geometry geometry, Type destinationType)
        {
            return ConvertTo(geometry, destinationType) != null;
        }

        public bool CanConvertTo(Graphic.Geometry geometry, Type destinationType, Dimensionality dimensionality)
        {
            return ConvertTo(geometry, destinationType, dimensionality) != null;
        }

        public bool CanConvertTo(Graphic.Geometry geometry)
        {
            return ConvertTo(geometry) != null;
        }

        public Graphic.Geometry ConvertFrom(object geometry, Type destinationType)
        {
            // Only the exact base geometry type is accepted as a target; any other type,
            // subclasses included, gives null.
            if (destinationType == typeof(Graphic.Geometry))
            {
                return ConvertFrom(geometry);
            }

            return null;
        }
        public Graphic.Geometry ConvertFrom(object geometry)
        {
            // The using declarations dispose the AGF reader, byte reader and decoded geometry when
            // this block ends, which is after Convert has copied the coordinate values into new
            // product objects.
            if (geometry is byte[] getBytes)
            {
                using MgAgfReaderWriter agfReader = new MgAgfReaderWriter();
                using MgByteReader byteReader = new MgByteReader(getBytes, getBytes.Length, "text/xml");
                using MgGeometry misaLorGeometry = agfReader.Read(byteReader);
                var convertedGeometry = platformToTopobaseConverter.Convert(misaLorGeometry);
                return convertedGeometry;
            }

            if (geometry is MgGeometry mgGeometry)
            {
                return platformToTopobaseConverter.Convert(mgGeometry);
            }

            // Any other input, null included, yields null.
            return null;
        }

        public object ConvertTo(Graphic.Geometry geometry, Type destinationType)
        {
            // Defaults to two-dimensional output, so Z values are dropped.
            return ConvertTo(geometry, destinationType, Dimensionality.XY);
        }
        public object ConvertTo(Graphic.Geometry geometry)
        {
            // Unlike the overloads with a destination type, this returns the platform geometry
            // itself or null, never AGF bytes, and always at XY.
            TopobaseToPlatformConverter platformConverter = new TopobaseToPlatformConverter(Dimensionality.XY);
            object platformGeometry = platformConverter.Convert(geometry);
            return platformGeometry;
        }

        public object ConvertTo(Graphic.Geometry geometry, Type destinationType, Dimensionality dimensionality)
        {
            TopobaseToPlatformConverter platformConverter = new TopobaseToPlatformConverter(dimensionality);
            MgGeometry platformGeometry = platformConverter.Convert(geometry);

            if (platformGeometry == null)
            {
                return null;
            }
            if (destinationType == typeof(MgGeometry))
            {
                // Returned undisposed, so the caller takes over the platform object.
                return platformGeometry;
            }
            if (destinationType == typeof(byte[]))
            {
                using MgAgfReaderWriter agfReader = new MgAgfReaderWriter();
                using MgByteReader byteReader = agfReader.Write(platformGeometry);
                // The buffer is sized from the writer's reported length and filled by one Read
                // call; the platform geometry is then disposed because only its bytes leave this
                // method.
                byte[] agf = new byte[byteReader.GetLength()];
                byteReader.Read(agf, (int) byteReader.GetLength());
                platformGeometry.Dispose();
                return agf;
            }
            // Any other destination type gives null.
            return null;
        }
    }
}
