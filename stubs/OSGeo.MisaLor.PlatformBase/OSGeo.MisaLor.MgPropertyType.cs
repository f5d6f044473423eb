// Stand-in for the map platform's property type codes (OSGeo.MisaLor.MgPropertyType).
namespace OSGeo.MisaLor
{
    public partial class MgPropertyType
    {
        public const int Null = 0;
        public const int Boolean = 1;
        public const int Byte = 2;
        public const int DateTime = 3;
        public const int Single = 4;
        public const int Double = 5;
        public const int Int16 = 6;
        public const int Int32 = 7;
        public const int Int64 = 8;
        public const int String = 9;
        public const int Blob = 10;
        public const int Clob = 11;
        public const int Feature = 12;
        public const int Geometry = 13;
        public const int Raster = 14;
        public const int Decimal = 15;
    }
}
