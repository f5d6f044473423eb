/*
 * Pairs an enum value with display text from its GetEnumDescription extension, sorts such pairs by
 * that text, and builds the list of values meant for display, skipping obsolete and non-browsable
 * members. Empty, with both parts null, stands for no value in nullable lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Localization
{
    /// <summary>
    /// An entry in a enum type
    /// </summary>
    [DebuggerDisplay("Localized: {Localized}, Entry: {Entry}")]
    internal class LocalizedEnumEntry : IComparable<LocalizedEnumEntry>
    {
        public Enum Entry { get; private set; }
        public string Localized { get; private set; }

        /// <summary>
        /// Shared instance; the editor compares entries by Entry, so its null Entry matches a null
        /// value.
        /// </summary>
        public static LocalizedEnumEntry Empty = new LocalizedEnumEntry();

        public LocalizedEnumEntry(Enum entry)
        {
            Entry = entry;
            Localized = entry.GetEnumDescription();
        }
        private LocalizedEnumEntry()
        {
            Entry = null;
            Localized = null;
        }

        public int CompareTo(LocalizedEnumEntry other)
        {
            // Ordinal comparison sorts by exact character codes, not by culture; a null Localized
            // sorts before any text.
            return string.Compare(Localized, other.Localized, StringComparison.Ordinal);
        }

        [NotNull]
        public static List<LocalizedEnumEntry> GetEntries([NotNull]Type enumType)
        {
            var enums = Enum.GetValues(enumType);
            var result = new List<LocalizedEnumEntry>();
            foreach (Enum e in enums)
            {
                var mi = e.GetMemberInfo();
                if (mi.IsDefinedCached(typeof(ObsoleteAttribute), false))
                {
                    continue;
                }
                var browsable = mi.GetCustomAttribute<BrowsableAttribute>(false);
                // Members without BrowsableAttribute are shown; only Browsable(false) hides one.
                if (browsable == null || browsable.Browsable)
                {
                    result.Add(new LocalizedEnumEntry(e));
                }
            }
            return result;
        }
    }
}
