using System.Collections.Generic;
using System.Text;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Templates.Forms
{
    /// <summary>
    /// Helpers that turn a collection of strings into one line per element.
    /// </summary>
    static class StringExtensions
    {
        /// <summary>
        /// Joins all elements in the given <paramref name="stringCollection"/> to a multi-line string.
        /// </summary>
        [NotNull]
        public static string Concatenate([CanBeNull]this ICollection<string> stringCollection)
        {
            return Concatenate(stringCollection, null);
        }

        /// <summary>
        /// Joins all elements in the given <paramref name="stringCollection"/> to a multi-line string, formatting each element with the given <paramref name="listItemPattern"/>.
        /// </summary>
        [NotNull]
        public static string Concatenate([CanBeNull]this ICollection<string> stringCollection, [CanBeNull]string listItemPattern)
        {
            // A null or empty collection gives an empty string, with no trailing newline.
            if (stringCollection == null || stringCollection.Count == 0)
            {
                return string.Empty;
            }

            // An empty pattern counts as no pattern, so items are appended as they are.
            bool useListItemPattern = !string.IsNullOrEmpty(listItemPattern);

            StringBuilder extendedMessageBuilder = new StringBuilder();
            foreach (string item in stringCollection)
            {
                if (useListItemPattern)
                {
                    // The pattern is a composite format string and each item fills {0}. For
                    // example, "- {0}" with "A" gives "- A" and then a newline.
                    extendedMessageBuilder.AppendFormat(listItemPattern, item);
                    extendedMessageBuilder.AppendLine();
                }
                else
                {
                    extendedMessageBuilder.AppendLine(item);
                }
            }

            return extendedMessageBuilder.ToString();
        }
    }
}
