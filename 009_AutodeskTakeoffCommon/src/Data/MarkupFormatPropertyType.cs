/*
 * Markup format properties numbered upward from 50000, one per setting such as font, color, line,
 * fill, border, label or legend option.
 */
namespace Autodesk.Takeoff.Common.Data
{    
    public enum MarkupFormatPropertyType
    {        
        /// <summary>
        /// Each later member counts up by one from here, so Fontface is 50001 and
        /// LegendShowQuantities is 50018.
        /// </summary>
        FormatProperty_None = 50000,
        FormatProperty_Fontface,       
        FormatProperty_Fontsize,       
        FormatProperty_Bold,       
        FormatProperty_Italic,       
        FormatProperty_Underline,       
        FormatProperty_TextAlignment,       
        FormatProperty_TextColor,       
        FormatProperty_LineColor,       
        FormatProperty_FillColor,       
        FormatProperty_LineWeight,       
        FormatProperty_LineStyle,  
        FormatProperty_ArrowStyle,       
        FormatProperty_NoFill,       
        FormatProperty_NoBorder,       
        FormatProperty_NoTransparency,       
        FormatProperty_LabelPosition,
	    FormatProperty_LabelStyle,
        FormatProperty_LegendShowQuantities
    }
}
