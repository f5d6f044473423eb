/*
 * Hands out geometry converters for several formats, either as new objects or as shared cached
 * ones. A static constructor builds the single factory instance that Instance returns.
 * CreateConverter builds a new converter on every call. GetConverter fills one static field per
 * converter type the first time that type is asked for, then returns the same object on later
 * calls. Both methods map each ConverterType to the same constructors, and a value with no case
 * throws NotSupportedException.
 */
namespace Autodesk.Map.IM.GeometryConverter.Factory
{
    using System;
    using Autodesk.Map.IM.GeometryConverter.API;
    using Autodesk.Map.IM.GeometryConverter.API.Converters.WellKnownBinary;
    using Autodesk.Map.IM.GeometryConverter.API.Converters.WellKnownText;
    using Autodesk.Map.IM.GeometryConverter.Fgf;
    using Autodesk.Map.IM.GeometryConverter.Gml;
    using Autodesk.Map.IM.GeometryConverter.MisaLorPlatform;

    public class GeometryConverterFactory
    {
        /// <summary>
        /// Cache fields used only by GetConverter: each starts null, is set on the first request
        /// for its type, and is never cleared by this class.
        /// </summary>
        private static IConverter mgGeometryConverter;
        private static IConverter fgfConverter;
        private static IConverter gmlGeometryConverter;
        private static IConverter acadGeometryConverter;
        private static IConverter fdoGeometryConverter;
        private static IConverter wellKnownTextConverter;
        private static IConverter wellKnownBinaryConverter;
        private static readonly GeometryConverterFactory singleton;

        public enum ConverterType
        {
            AcadGeoemtry,
            FdoGeometry,
            WellKnownText,
            WellKnownBinary,
            GmlGeometry,
            Fgf,
            /// <summary>
            /// Because the attribute's error flag is true, any source reference to MapPlatform
            /// fails to compile; an integer cast to this value matches no switch case and throws
            /// NotSupportedException.
            /// </summary>
            [Obsolete("Obsolete - use ConverterType.MisaLorPlatform instead", true)]MapPlatform,
            MisaLorPlatform
        }

        public static GeometryConverterFactory Instance
        {
            get { return singleton; }
        }

        /// <summary>
        /// Every call returns a distinct object that the caller owns, e.g. two calls with
        /// WellKnownText yield two different WellKnownTextConverter instances.
        /// </summary>
        public IConverter CreateConverter(ConverterType type)
        {
            switch (type)
            {
                case ConverterType.FdoGeometry:
                    return CreateFdoGeometryConverter();
                case ConverterType.AcadGeoemtry:
                    return CreateAcadGeometryConverter();
                case ConverterType.WellKnownText:
                    return new WellKnownTextConverter();
                case ConverterType.WellKnownBinary:
                    return new WellKnownBinaryConverter();
                case ConverterType.GmlGeometry:
                    return CreateGmlGeometryConverter();
                case ConverterType.Fgf:
                    return CreateFgfConverter();
                case ConverterType.MisaLorPlatform:
                    return CreateMisaLorPlatformConverter();
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// For example, the first call with Fgf finds fgfConverter null, so it creates a converter
        /// and stores it; a second call returns that stored object.
        /// </summary>
        public IConverter GetConverter(ConverterType type)
        {
            switch (type)
            {
                case ConverterType.FdoGeometry:
                    return fdoGeometryConverter ?? (fdoGeometryConverter = CreateFdoGeometryConverter());
                case ConverterType.AcadGeoemtry:
                    return acadGeometryConverter ?? (acadGeometryConverter = CreateAcadGeometryConverter());
                case ConverterType.WellKnownText:
                    return (wellKnownTextConverter ?? (wellKnownTextConverter = new WellKnownTextConverter()));
                case ConverterType.WellKnownBinary:
                    return (wellKnownBinaryConverter ?? (wellKnownBinaryConverter = new WellKnownBinaryConverter()));
                case ConverterType.GmlGeometry:
                    return gmlGeometryConverter ?? (gmlGeometryConverter = CreateGmlGeometryConverter());
                case ConverterType.Fgf:
                    return fgfConverter ?? (fgfConverter = CreateFgfConverter());
                case ConverterType.MisaLorPlatform:
                    // The MisaLorPlatform converter is cached in mgGeometryConverter, a field
                    // whose name does not match its enum value.
                    return mgGeometryConverter ?? (mgGeometryConverter = CreateMisaLorPlatformConverter());
            }
            throw new NotSupportedException();
        }

        private IConverter CreateMisaLorPlatformConverter()
        {
            return new MgGeometryConverter();
        }

        private IConverter CreateFgfConverter()
        {
            return new FgfConverter();
        }

        private static IConverter CreateGmlGeometryConverter()
        {
            return new GmlGeometryConverter();
        }

        private static IConverter CreateAcadGeometryConverter()
        {
            return new AutoCAD.Converter();
        }

        private static IConverter CreateFdoGeometryConverter()
        {
            return new Fdo.Converter();
        }

        #region ctors

        /// <summary>
        /// Runs before Instance is first read, so Instance never returns null.
        /// </summary>
        static GeometryConverterFactory()
        {
            singleton = new GeometryConverterFactory();
        }

        /// <summary>
        /// Private, so the static constructor is the only place an instance is made.
        /// </summary>
        private GeometryConverterFactory()
        {
        }

        #endregion
    }
}
