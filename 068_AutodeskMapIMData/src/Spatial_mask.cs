/*
 * Converts between ten spatial relationship flags and a mask string whose names are joined with
 * '+', for example "Inside+Touch". GetString writes the names in a fixed order. It falls back to
 * AnyInteract when that flag is set or when no flag is set. GetStruct lowercases the string and
 * sets each flag by substring search. A null or empty string parses to AnyInteract alone.
 */
using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    public abstract class Spatial_Mask
    {
        /// <summary>
        /// Copies the ten arguments into a Struct and delegates to the Struct overload.
        /// </summary>
        [NotNull]
        public static string GetString(bool AnyInteract, bool Inside, bool CoveredBy, bool Touch, bool OverlapByDisjoint,
                                       bool OverlapByIntersect, bool Equal, bool Contains, bool Covers, bool On)
        {
            Spatial_Mask.Struct sms = new Spatial_Mask.Struct();
            sms.AnyInteract = AnyInteract;
            sms.Inside = Inside;
            sms.CoveredBy = CoveredBy;
            sms.Touch = Touch;
            sms.OverlapByDisjoint = OverlapByDisjoint;
            sms.OverlapByIntersect = OverlapByIntersect;
            sms.Equal = Equal;
            sms.Contains = Contains;
            sms.Covers = Covers;
            sms.On = On;
            return GetString(sms);
        }

        [NotNull]
        public static string GetString([NotNull] Spatial_Mask.Struct sms)
        {
            if (sms == null)
            {
                throw new System.ArgumentNullException("sms");
            }

            string result = string.Empty;
            // AnyInteract overrides the other flags: once it is set, none of the rest are written.
            if (sms.AnyInteract)
                result = "AnyInteract";
            else
            {
                // Each set flag appends its name plus '+'; with Inside and Touch set the text is
                // "Inside+Touch+", trimmed below to "Inside+Touch". The overlap flags are written
                // as OverlapBdyDisjoint and OverlapBdyIntersect, the spelling GetStruct searches
                // for.
                if (sms.Inside) result += "Inside+";
                if (sms.CoveredBy) result += "CoveredBy+";
                if (sms.Touch) result += "Touch+";
                if (sms.OverlapByDisjoint) result += "OverlapBdyDisjoint+";
                if (sms.OverlapByIntersect) result += "OverlapBdyIntersect+";
                if (sms.Equal) result += "Equal+";
                if (sms.Contains) result += "Contains+";
                if (sms.Covers) result += "Covers+";
                if (sms.On) result += "On+";
                // No flag set yields AnyInteract rather than an empty mask.
                if (result.Length == 0)
                    result = "AnyInteract";
                else
                    result = result.TrimEnd(new char[] { '+' });
            }
            return result;
        }

        [NotNull]
        public static Spatial_Mask.Struct GetStruct([CanBeNull] string spatialMask)
        {
            Spatial_Mask.Struct sms = new Spatial_Mask.Struct();
            if (!String.IsNullOrEmpty(spatialMask))
            {
                // Lowercasing makes the search case-insensitive, so "INSIDE" and "Inside" both set
                // Inside.
                spatialMask = spatialMask.ToLower();
                sms.AnyInteract = spatialMask.IndexOf("anyinteract", StringComparison.Ordinal) >= 0;
                sms.Inside = spatialMask.IndexOf("inside", StringComparison.Ordinal) >= 0;
                sms.CoveredBy = spatialMask.IndexOf("coveredby", StringComparison.Ordinal) >= 0;
                sms.Touch = spatialMask.IndexOf("touch", StringComparison.Ordinal) >= 0;
                sms.OverlapByDisjoint = spatialMask.IndexOf("overlapbdydisjoint", StringComparison.Ordinal) >= 0;
                sms.OverlapByIntersect = spatialMask.IndexOf("overlapbdyintersect", StringComparison.Ordinal) >= 0;
                sms.Equal = spatialMask.IndexOf("equal", StringComparison.Ordinal) >= 0;
                sms.Contains = spatialMask.IndexOf("contains", StringComparison.Ordinal) >= 0;
                sms.Covers = spatialMask.IndexOf("covers", StringComparison.Ordinal) >= 0;
                // On is matched only next to a '+' or as the whole string "on", so the "on" inside
                // a name such as "contains" does not set it.
                sms.On = (spatialMask.IndexOf("+on", StringComparison.Ordinal) >= 0
                    || spatialMask.IndexOf("on+", StringComparison.Ordinal) >= 0
                    || (spatialMask.Length == 2 && spatialMask.IndexOf("on", StringComparison.Ordinal) >= 0));
            }
            else
            {
                // Writing this result back with GetString gives "AnyInteract", the same text
                // produced when no flag is set.
                sms.AnyInteract = true;
                sms.Inside = false;
                sms.CoveredBy = false;
                sms.Touch = false;
                sms.OverlapByDisjoint = false;
                sms.OverlapByIntersect = false;
                sms.Equal = false;
                sms.Contains = false;
                sms.Covers = false;
                sms.On = false;
            }

            return sms;
        }

        /// <summary>
        /// Mutable holder of the ten flags; a new instance has all of them false, because bool
        /// fields default to false.
        /// </summary>
        public class Struct
        {
            public bool AnyInteract;
            public bool Inside;
            public bool CoveredBy;
            public bool Touch;
            public bool OverlapByDisjoint;
            public bool OverlapByIntersect;
            public bool Equal;
            public bool Contains;
            public bool Covers;
            public bool On;
        }
    }
}
