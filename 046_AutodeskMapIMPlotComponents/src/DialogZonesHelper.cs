/*
 * Builds two static lookup tables once, from the attributes placed on the DialogZones enum fields.
 * Fields marked SingleZone map to their index, and fields marked Layout form the set of layouts.
 * The static queries read only these tables, so a zone's category is decided entirely by its
 * attributes. GetLayoutZones splits the single zones into those whose flag bits overlap a given
 * layout and those that do not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Marks a DialogZones field as a single zone and gives it the index that GetDialogZoneIndex
    /// returns.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SingleZoneAttribute : Attribute
    {
        private readonly int index;

        public SingleZoneAttribute(int index)
        {
            this.index = index;
        }

        public int Index
        {
            get
            {
                return this.index;
            }
        }
    }

    /// <summary>
    /// Marks a DialogZones field as a layout, which makes it accepted by GetLayoutZones.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LayoutAttribute : Attribute
    {
        public LayoutAttribute()
        {
        }
    }

    public sealed class DialogZonesHelper
    {
        private static Dictionary<DialogZones, int> singleZones;
        private static HashSet<DialogZones> layouts;

        static DialogZonesHelper()
        {
            singleZones = new Dictionary<DialogZones, int>();
            layouts = new HashSet<DialogZones>();

            foreach (DialogZones singleZone in Enum.GetValues(typeof(DialogZones)))
            {
                // The attributes are looked up on the enum field found by its name, because enum
                // values themselves carry no attributes.
                Object[] attributes = typeof(DialogZones).GetField(Enum.GetName(typeof(DialogZones), singleZone)).GetCustomAttributes(false);
                if (attributes != null && attributes.Length > 0)
                {
                    // A field may carry both attributes, in which case it is recorded both as a
                    // single zone and as a layout.
                    foreach (object attribute in attributes)
                    {
                        if (attribute is SingleZoneAttribute)
                        {
                            singleZones.Add(singleZone, ((SingleZoneAttribute)attribute).Index);
                        }
                        else if (attribute is LayoutAttribute)
                        {
                            layouts.Add(singleZone);
                        }
                    }
                }
            }
        }

        public static IEnumerable<DialogZones> GetLayoutZones(DialogZones dialogLayout, bool returnLayoutZones)
        {
            // Because the method uses yield, this check runs only when enumeration starts, not
            // when the method is called.
            if (!IsLayout(dialogLayout))
            {
                throw new ArgumentException("Parameter is not a defined layout", "dialogLayout");
            }

            foreach (DialogZones singleZone in singleZones.Keys)
            {
                // A zone counts as part of the layout when the bitwise AND with the layout differs
                // from NONE, that is, when they share a flag.
                bool isLayoutZone = ((dialogLayout & singleZone) != DialogZones.NONE);

                // This is the same as returnLayoutZones == isLayoutZone: true yields the layout's
                // zones, and false yields the remaining single zones.
                if ((returnLayoutZones && isLayoutZone) || (!returnLayoutZones && !isLayoutZone)) 
                {
                    yield return singleZone;
                }
            }
        }

        public static IEnumerable<DialogZones> GetSingleZones()
        {
            // Hands out the dictionary's read-only key collection directly rather than a copy.
            return singleZones.Keys;
        }

        public static bool IsSingleZone(DialogZones dialogZone)
        {
            return singleZones.ContainsKey(dialogZone);
        }

        /// <summary>
        /// Only exact values declared with Layout match; any other combination of flags returns
        /// false.
        /// </summary>
        public static bool IsLayout(DialogZones layout)
        {
            return layouts.Contains(layout);
        }

        public static int GetDialogZoneIndex(DialogZones singleZone)
        {
            // Combined values, and fields without SingleZone, are rejected here instead of failing
            // on the dictionary lookup below.
            if (!IsSingleZone(singleZone))
            {
                throw new ArgumentException("Parameter is not a single dialog zone", "singleZone");
            }

            return singleZones[singleZone];
        }
    }
}
