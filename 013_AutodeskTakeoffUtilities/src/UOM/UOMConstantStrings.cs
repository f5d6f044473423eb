/*
 * Gives the short unit labels used for display, one public static string per unit across the
 * linear, area, volume, time and weight groups. The fields are not readonly, so any code can
 * reassign them at runtime. In the linear, area, volume and time groups each _COMPLEX field holds
 * the same text as its plain partner. Only the weight group gives the _COMPLEX fields different,
 * plural labels.
 */
using System.Collections.Generic;

namespace Autodesk.Takeoff.Utilities.UOM
{
    /// <summary>
    /// Dictionary of constant UOM strings
    /// Linear, Area, Volume 
    /// </summary>
    public sealed class UOMConstantStrings
    {
        /// <summary>
        /// The private constructor blocks instances; the fields are reached through the class name.
        /// </summary>
        private UOMConstantStrings() {}

        /// <summary>
        /// Empty, so an unset unit shows as a blank cell.
        /// </summary>
        public static string DEFAULT = "";  //Display null or empty in listview
        public static string UNKNOWN = "Unknown";
        public static string EACH = "EA";

        //Linear UOM
        public static string LINEAR_INCH ="in";
        /// <summary>
        /// Linear labels are bare abbreviations, such as "ft" and "mm". Twips is spelled out as
        /// "twips".
        /// </summary>
        public static string LINEAR_FOOT ="ft";
        public static string LINEAR_YARD ="yd";
        public static string LINEAR_MILE ="mi";
        public static string LINEAR_MILLIMETER ="mm";
        public static string LINEAR_CENTERMETER ="cm";
        public static string LINEAR_METER ="m";
        public static string LINEAR_KILOMETER ="km";
        public static string LINEAR_POINT ="pt";
        public static string LINEAR_TWIP ="twips";
        public static string LINEAR_DECIMETER ="dm";
        /// <summary>
        /// Identical to the plain linear labels, so a display of a _COMPLEX name reads the same as
        /// the plain one.
        /// </summary>
        public static string LINEAR_INCH_COMPLEX ="in";
        public static string LINEAR_FOOT_COMPLEX ="ft";
        public static string LINEAR_YARD_COMPLEX ="yd";
        public static string LINEAR_MILE_COMPLEX ="mi";
        public static string LINEAR_MILLIMETER_COMPLEX ="mm";
        public static string LINEAR_CENTERMETER_COMPLEX ="cm";
        public static string LINEAR_METER_COMPLEX ="m";
        public static string LINEAR_KILOMETER_COMPLEX ="km";
        public static string LINEAR_POINT_COMPLEX ="pt";
        public static string LINEAR_TWIP_COMPLEX ="twips";
        public static string LINEAR_DECIMETER_COMPLEX ="dm";
        
        //Area UOM
        public static string AREA_INCH = "sq. in";
        /// <summary>
        /// Area labels put "sq. " before the linear abbreviation: "sq. ft" is square feet.
        /// </summary>
        public static string AREA_FOOT = "sq. ft";
        public static string AREA_YARD = "sq. yd";
        public static string AREA_MILE = "sq. mi";
        public static string AREA_MILLIMETER = "sq. mm";
        public static string AREA_CENTERMETER = "sq. cm";
        public static string AREA_METER = "sq. m";
        public static string AREA_KILOMETER = "sq. km";
        public static string AREA_POINT = "sq. pt";
        public static string AREA_TWIP = "sq. twips";
        public static string AREA_DECIMETER = "sq. dm";
        /// <summary>
        /// These repeat the plain area labels character for character.
        /// </summary>
        public static string AREA_INCH_COMPLEX = "sq. in";
        public static string AREA_FOOT_COMPLEX = "sq. ft";
        public static string AREA_YARD_COMPLEX = "sq. yd";
        public static string AREA_MILE_COMPLEX = "sq. mi";
        public static string AREA_MILLIMETER_COMPLEX = "sq. mm";
        public static string AREA_CENTERMETER_COMPLEX = "sq. cm";
        public static string AREA_METER_COMPLEX = "sq. m";
        public static string AREA_KILOMETER_COMPLEX = "sq. km";
        public static string AREA_POINT_COMPLEX = "sq. pt";
        public static string AREA_TWIP_COMPLEX = "sq. twips";
        public static string AREA_DECIMETER_COMPLEX = "sq. dm";
       
        //Volume UOM
        public static string VOLUME_INCH ="cubic in";
        /// <summary>
        /// Volume labels put "cubic " before the linear abbreviation, with a space and no period.
        /// </summary>
        public static string VOLUME_FOOT ="cubic ft";
        public static string VOLUME_YARD ="cubic yd";
        public static string VOLUME_MILE ="cubic mi";
        public static string VOLUME_MILLIMETER ="cubic mm";
        public static string VOLUME_CENTERMETER ="cubic cm";
        public static string VOLUME_METER ="cubic m";
        public static string VOLUME_KILOMETER ="cubic km";
        public static string VOLUME_POINT ="cubic pt";
        public static string VOLUME_TWIP ="cubic twips";
        public static string VOLUME_DECIMETER ="cubic dm";
        /// <summary>
        /// These repeat the plain volume labels exactly.
        /// </summary>
        public static string VOLUME_INCH_COMPLEX ="cubic in";
        public static string VOLUME_FOOT_COMPLEX ="cubic ft";
        public static string VOLUME_YARD_COMPLEX ="cubic yd";
        public static string VOLUME_MILE_COMPLEX ="cubic mi";
        public static string VOLUME_MILLIMETER_COMPLEX = "cubic mm";
        public static string VOLUME_CENTERMETER_COMPLEX ="cubic cm";
        public static string VOLUME_METER_COMPLEX ="cubic m";
        public static string VOLUME_KILOMETER_COMPLEX ="cubic km";
        public static string VOLUME_POINT_COMPLEX = "cubic pt";
        public static string VOLUME_TWIP_COMPLEX = "cubic twips";
        public static string VOLUME_DECIMETER_COMPLEX ="cubic dm";

        //Time UOM
        public static string TIME_MONTH    ="mo";
        /// <summary>
        /// Time labels: "mo", "wk", "d", "hr", and "min" below.
        /// </summary>
        public static string TIME_WEEK      ="wk";
        public static string TIME_DAY       ="d";
        public static string TIME_HOUR      ="hr";
        /// <summary>
        /// These equal the plain time labels. TIME_MINUTE and its _COMPLEX partner, added after
        /// them, are also equal.
        /// </summary>
        public static string TIME_MONTH_COMPLEX ="mo";
        public static string TIME_WEEK_COMPLEX   ="wk";
        public static string TIME_DAY_COMPLEX    ="d";
        public static string TIME_HOUR_COMPLEX   ="hr";
        public static string TIME_MINUTE = "min";
        public static string TIME_MINUTE_COMPLEX = "min";

        //Weight UOM
        public static string WEIGHT_TONNE = "Ton";
        /// <summary>
        /// Weight labels mix cases: "Ton" and "Lb", but "KG" is all capitals.
        /// </summary>
        public static string WEIGHT_POUND = "Lb";
        public static string WEIGHT_KILOGRAM = "KG";
        public static string WEIGHT_METRICTONNE = "Metric Ton";
        /// <summary>
        /// The only _COMPLEX fields in this class that differ from their plain partners: each adds
        /// an "s", so "Ton" becomes "Tons" and "KG" becomes "KGs".
        /// </summary>
        public static string WEIGHT_TONNE_COMPLEX = "Tons";
        public static string WEIGHT_POUND_COMPLEX = "Lbs";
        public static string WEIGHT_KILOGRAM_COMPLEX = "KGs";
        public static string WEIGHT_METRICTONNE_COMPLEX = "Metric Tons";
    }
}
