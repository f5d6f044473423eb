using System;
using System.Collections.Generic;
using DevExpress.Utils;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// A truth value as a combo box item and as the names the property grid shows; items with the
    /// same value are equal, so a new item selects the matching one.
    /// </summary>
    public class TrueOrFalse
    {
        public TrueOrFalse(bool value)
        {
            Value = value;
        }

        public bool Value { get; set; }

        public static string ToString(bool value)
        {
            return value ? bool.TrueString : bool.FalseString;
        }

        /// <summary>Anything but the true name reads as false.</summary>
        public static bool Parse(string value)
        {
            return string.Equals(value, bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return ToString(Value);
        }

        public override bool Equals(object obj)
        {
            var other = obj as TrueOrFalse;
            return other != null && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }

    /// <summary>
    /// A yes/no property value as a combo box item; items with the same value are equal.
    /// </summary>
    public class YesOrNo
    {
        public YesOrNo(bool value)
        {
            Value = value;
        }

        public bool Value { get; set; }

        public override string ToString()
        {
            return Value ? "Yes" : "No";
        }

        public override bool Equals(object obj)
        {
            var other = obj as YesOrNo;
            return other != null && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }

    /// <summary>
    /// The names the property grid shows for the side a caption stands on.
    /// </summary>
    public static class TextLocationName
    {
        private static readonly Dictionary<Locations, string> names = new Dictionary<Locations, string>
        {
            { Locations.Left, "Left" },
            { Locations.Top, "Top" },
        };

        public static string[] Names
        {
            get { return new List<string>(names.Values).ToArray(); }
        }

        public static string GetName(Locations location)
        {
            string name;
            return names.TryGetValue(location, out name) ? name : names[Locations.Left];
        }

        /// <summary>An unknown name reads as Left, the default place.</summary>
        public static Locations GetEnumValue(string name)
        {
            foreach (KeyValuePair<Locations, string> pair in names)
            {
                if (pair.Value == name)
                    return pair.Key;
            }
            return Locations.Left;
        }
    }
}
