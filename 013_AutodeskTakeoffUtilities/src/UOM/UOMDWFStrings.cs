/*
 * Gives the unit names as spelled in DWF data, using the same field names as UOMConstantStrings.
 * The same name therefore gives the DWF spelling here and the display abbreviation there. Plain
 * fields hold the singular name and _COMPLEX fields the plural, such as "foot" and "feet". The
 * class covers linear, area and volume units but has no time or weight fields. The fields are
 * public static and not readonly.
 */
using System.Collections.Generic;

namespace Autodesk.Takeoff.Utilities.UOM
{
    /// <summary>
    /// Dictionary of constant UOM strings
    /// UOM Strings used in DWF are abbreviated as per FPML UOM strings
    /// for Area, Weight, Linear, Volume categories
    /// </summary>
    public sealed class UOMDWFStrings
    {
        /// <summary>
        /// The private constructor blocks instances; the fields are read through the class name.
        /// </summary>
        private UOMDWFStrings() {}

        /// <summary>
        /// DEFAULT, UNKNOWN and EACH have the same text as their UOMConstantStrings partners.
        /// </summary>
        public static string DEFAULT = "";
        public static string UNKNOWN = "Unknown";
        public static string EACH = "EA";

        //Linear UOM
        public static string LINEAR_INCH ="inch";
        /// <summary>
        /// Linear names are full lowercase words, such as "foot" and "centimeter". Twips is "twips"
        /// in both singular and plural.
        /// </summary>
        public static string LINEAR_FOOT ="foot";
        public static string LINEAR_YARD ="yard";
        public static string LINEAR_MILE ="mile";
        public static string LINEAR_MILLIMETER ="millimeter";
        public static string LINEAR_CENTERMETER ="centimeter";
        public static string LINEAR_METER ="meter";
        public static string LINEAR_KILOMETER ="kilometer";
        public static string LINEAR_POINT ="point";
        public static string LINEAR_TWIP ="twips";
        public static string LINEAR_DECIMETER ="decimeter";
        /// <summary>
        /// Plural linear names, including the irregular pair "foot" and "feet".
        /// </summary>
        public static string LINEAR_INCH_COMPLEX ="inches";
        public static string LINEAR_FOOT_COMPLEX ="feet";
        public static string LINEAR_YARD_COMPLEX ="yards";
        public static string LINEAR_MILE_COMPLEX ="miles";
        public static string LINEAR_MILLIMETER_COMPLEX ="millimeters";
        public static string LINEAR_CENTERMETER_COMPLEX ="centimeters";
        public static string LINEAR_METER_COMPLEX ="meters";
        public static string LINEAR_KILOMETER_COMPLEX ="kilometers";
        public static string LINEAR_POINT_COMPLEX ="points";
        public static string LINEAR_TWIP_COMPLEX ="twips";
        public static string LINEAR_DECIMETER_COMPLEX ="decimeters";
        
        //Area UOM
        public static string AREA_INCH ="square_inch";
        /// <summary>
        /// Area names join "square" to the linear word with an underscore, such as "square_foot".
        /// Twips keeps its "s" even in the singular.
        /// </summary>
        public static string AREA_FOOT ="square_foot";
        public static string AREA_YARD ="square_yard";
        public static string AREA_MILE ="square_mile";
        public static string AREA_MILLIMETER ="square_millimeter";
        public static string AREA_CENTERMETER ="square_centimeter";
        public static string AREA_METER ="square_meter";
        public static string AREA_KILOMETER ="square_kilometer";
        public static string AREA_POINT ="square_point";
        public static string AREA_TWIP ="square_twips";
        public static string AREA_DECIMETER ="square_decimeter";
        /// <summary>
        /// Plural area names, such as "square_feet" and "square_inches".
        /// </summary>
        public static string AREA_INCH_COMPLEX ="square_inches";
        public static string AREA_FOOT_COMPLEX ="square_feet";
        public static string AREA_YARD_COMPLEX ="square_yards";
        public static string AREA_MILE_COMPLEX ="square_miles";
        public static string AREA_MILLIMETER_COMPLEX ="square_millimeters";
        public static string AREA_CENTERMETER_COMPLEX ="square_centimeters";
        public static string AREA_METER_COMPLEX ="square_meters";
        public static string AREA_KILOMETER_COMPLEX ="square_kilometers";
        public static string AREA_POINT_COMPLEX ="square_points";
        public static string AREA_TWIP_COMPLEX ="square_twips";
        public static string AREA_DECIMETER_COMPLEX ="square_decimeters";
       
        //Volume UOM
        public static string VOLUME_INCH ="cubic_inch";
        /// <summary>
        /// Volume names join "cubic" to the linear word with an underscore, such as "cubic_yard".
        /// </summary>
        public static string VOLUME_FOOT ="cubic_foot";
        public static string VOLUME_YARD ="cubic_yard";
        public static string VOLUME_MILE ="cubic_mile";
        public static string VOLUME_MILLIMETER ="cubic_millimeter";
        public static string VOLUME_CENTERMETER ="cubic_centimeter";
        public static string VOLUME_METER ="cubic_meter";
        public static string VOLUME_KILOMETER ="cubic_kilometer";
        public static string VOLUME_POINT ="cubic_point";
        public static string VOLUME_TWIP ="cubic_twips";
        public static string VOLUME_DECIMETER ="cubic_decimeter";
        /// <summary>
        /// Plural volume names. Twips reads "cubic_twips" in both forms.
        /// </summary>
        public static string VOLUME_INCH_COMPLEX ="cubic_inches";
        public static string VOLUME_FOOT_COMPLEX ="cubic_feet";
        public static string VOLUME_YARD_COMPLEX ="cubic_yards";
        public static string VOLUME_MILE_COMPLEX ="cubic_miles";
        public static string VOLUME_MILLIMETER_COMPLEX ="cubic_millimeters";
        public static string VOLUME_CENTERMETER_COMPLEX ="cubic_centimeters";
        public static string VOLUME_METER_COMPLEX ="cubic_meters";
        public static string VOLUME_KILOMETER_COMPLEX ="cubic_kilometers";
        public static string VOLUME_POINT_COMPLEX ="cubic_points";
        public static string VOLUME_TWIP_COMPLEX ="cubic_twips";
        public static string VOLUME_DECIMETER_COMPLEX ="cubic_decimeters";
    }
}
