/*
 * Holds the property-name strings for takeoff values and quantities. LENGTHVALUE and
 * LENGTHQUANTITY hold the same text, so a name alone cannot tell them apart.
 */
namespace Autodesk.Takeoff.Common.Data
{
    public class EntityProperties
    {
        public  static string HEIGHTVALUE = "Height";
        public  static string LENGTHVALUE = "Length";
        public  static string THICKNESSVALUE = "Thickness";

        public  static string COUNTQUANTITY = "Count";
        public  static string PERIMETERQUANTITY = "Perimeter";
        public  static string AREAQUANTITY = "Area";
        public  static string VOLUMEQUANTITY = "Volume";
        public  static string LENGTHQUANTITY = "Length";
    }
}
