/*
 * Hands out names that are unique within one registry. UniqueName records each name it returns,
 * and AddName registers an existing name so that later calls avoid it.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.iLogic.UiBuilder
{
    internal class ItemNameRegistry
    {
        /// <summary>
        /// Names are compared case-insensitively under the invariant culture, so "Button" and
        /// "button" collide.
        /// </summary>
        private HashSet<String> names = new HashSet<string>(StringComparer.Create(System.Globalization.CultureInfo.InvariantCulture, true));
        private string separator;
        private int startIndex;
        private bool alwaysAddSuffix;

        /// <summary>
        /// The defaults are separator "_" and counting from 0, and the bare base name is tried
        /// first.
        /// </summary>
        internal ItemNameRegistry()
        {
            this.separator = "_";
        }

        internal ItemNameRegistry(string separator, int startIndex, bool alwaysAddSuffix)
        {
            this.separator = separator;
            this.startIndex = startIndex;
            this.alwaysAddSuffix = alwaysAddSuffix;
        }

        internal string UniqueName(string baseName)
        {
            // Null, empty and whitespace-only names all become empty. An empty candidate always
            // counts as taken, so with the defaults the result is "_1".
            if (string.IsNullOrEmpty(baseName) || string.IsNullOrEmpty(baseName.Trim()))
            {
                baseName = string.Empty;
            }
            string uniqueName = baseName;
            int index = this.startIndex;
            if (this.alwaysAddSuffix)
            {
                uniqueName = baseName + this.separator + index;
            }
            bool exists = false;

            // With the defaults, asking for "Text" twice yields "Text" and then "Text_1". With
            // alwaysAddSuffix and start 0, the results are "Text_0" and then "Text_1".
            do
            {
                exists = string.IsNullOrEmpty(uniqueName) || this.names.Contains(uniqueName);
                if (exists)
                {
                    index++;
                    uniqueName = baseName + this.separator + index;
                }

            } while (exists);
            this.names.Add(uniqueName);
            return uniqueName;
        }

        internal void AddName(System.String name)
        {
            this.names.Add(name);
        }
    }
}
