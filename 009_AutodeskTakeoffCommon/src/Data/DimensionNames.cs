/*
 * Holds dimension names as string constants and maps a dimension name to its TakeoffValueType.
 */
namespace Autodesk.Takeoff.Common.Data
{
    public static class DimensionNames
    {
        public const string Length = "Length";
        public const string Area = "Area";
        public const string Volume = "Volume";
        public const string Height = "Height";
        public const string Thickness = "Thickness";
        public const string Count = "Count";
        public const string Undefined = "Undefined";
        public const string Perimeter = "Perimeter";

        /// <summary>
        /// Matching uses exact, case-sensitive string equality. Null, unknown names and the
        /// "Undefined" constant itself all fall through to TakeoffValueType.Undefined. For example,
        /// "Area" gives TakeoffValueType.Area, but "area" gives Undefined.
        /// </summary>
        public static TakeoffValueType DimensionNameToValueType(string dimensionName)
        {
            // This default is returned when no branch below matches.
            TakeoffValueType type = TakeoffValueType.Undefined;
            if (dimensionName == Length)
            {
                type = TakeoffValueType.Length;
            }
            else if (dimensionName == Area)
            {
                type = TakeoffValueType.Area;
            }
            else if (dimensionName == Height)
            {
                type = TakeoffValueType.Height;
            }
            else if (dimensionName == Thickness)
            {
                type = TakeoffValueType.Thickness;
            }
            else if (dimensionName == Volume)
            {
                type = TakeoffValueType.Volume;
            }
            else if (dimensionName == Count)
            {
                type = TakeoffValueType.Count;
            }
            else if (dimensionName == Perimeter)
            {
                type = TakeoffValueType.Perimeter;
            }

            return type;
        }
    }
}
