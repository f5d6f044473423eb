/*
 * Hands out one shared boxed true and one boxed false, so each Box call reuses them rather than
 * allocating.
 */
using System;

namespace Autodesk.Map.IM.Forms.WpfControls.DatePicker.MonthCalendar
{
    internal static class BooleanBoxes
    {
        internal static Object TrueBox = true;
        internal static Object FalseBox = false;
        internal static Object Box(bool value)  
        { 
            return value ? TrueBox : FalseBox; 
        }
    }
}
