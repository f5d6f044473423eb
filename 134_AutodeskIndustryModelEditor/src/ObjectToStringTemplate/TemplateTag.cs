using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    /// <summary>
    /// Finds the tags in a template's text: a path that starts with <c>this</c> or
    /// <c>factory</c> between square brackets, such as <c>[this.Name]</c>.
    /// </summary>
    public static class TemplateTag
    {
        private static readonly Regex tagPattern = new Regex(@"\[(?<tag>(this|factory)\b[^\[\]\r\n]*)\]", RegexOptions.Compiled);

        /// <summary>Whether the text holds a tag.</summary>
        public static bool ContainsTags([CanBeNull] string text)
        {
            return !string.IsNullOrEmpty(text) && tagPattern.IsMatch(text);
        }

        /// <summary>
        /// One parsed element for each distinct tag of the template's content, with the white
        /// space that stands before the tag on its line.
        /// </summary>
        [NotNull]
        public static List<TemplateTagElement> GetTemplateTags([NotNull] Template template)
        {
            if (template == null)
                throw new ArgumentNullException(nameof(template));

            var result = new List<TemplateTagElement>();
            var seen = new HashSet<string>(StringComparer.Ordinal);
            string content = template.Content ?? string.Empty;

            foreach (Match match in tagPattern.Matches(content))
            {
                Group tag = match.Groups["tag"];
                if (!seen.Add(tag.Value))
                    continue;

                TemplateTagElement element = TemplateTagElement.GetTemplateTagElement(tag.Value, tag.Index, null);
                int lineStart = content.LastIndexOfAny(new[] { '\r', '\n' }, Math.Max(match.Index - 1, 0)) + 1;
                if (match.Index > 0 && lineStart <= match.Index)
                {
                    string before = content.Substring(lineStart, match.Index - lineStart);
                    if (before.Length > 0 && before.Trim().Length == 0)
                        element.Indent = before;
                }

                result.Add(element);
            }

            return result;
        }
    }
}
