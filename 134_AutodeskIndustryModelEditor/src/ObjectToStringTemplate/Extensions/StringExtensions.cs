using System;
using System.Globalization;
using System.Linq;
using System.Text;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate.Extensions
{
    /// <summary>
    /// Turns the data model's names (table and column names such as <c>WA_PIPE_SEGMENT</c>) into
    /// the names that generated code gives them.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>A class name: each part between underscores, blanks or dashes capitalized, the rest lower case (WA_PIPE → WaPipe).</summary>
        [NotNull]
        public static string ToClassName([CanBeNull] this string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            var result = new StringBuilder(name.Length);
            foreach (string part in name.Split(new[] { '_', ' ', '-' }, StringSplitOptions.RemoveEmptyEntries))
            {
                result.Append(char.ToUpper(part[0], CultureInfo.InvariantCulture));
                result.Append(part.Substring(1).ToLower(CultureInfo.InvariantCulture));
            }

            // A name must not start with a digit.
            if (result.Length > 0 && char.IsDigit(result[0]))
                result.Insert(0, '_');

            return result.ToString();
        }

        /// <summary>A property name: as a class name; an ID part stays upper case (FID → FID, ID_PARENT → IDParent).</summary>
        [NotNull]
        public static string ToPropertyName([CanBeNull] this string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            string[] parts = name.Split(new[] { '_', ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
            string result = string.Concat(parts.Select(part => part.EndsWith("ID", StringComparison.OrdinalIgnoreCase) && part.Length <= 3
                                                                 ? part.ToUpper(CultureInfo.InvariantCulture)
                                                                 : part.ToClassName()));
            return result.Length > 0 && char.IsDigit(result[0]) ? "_" + result : result;
        }
    }
}
