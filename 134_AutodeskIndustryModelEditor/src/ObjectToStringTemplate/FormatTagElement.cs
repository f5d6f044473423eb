/*
 * Handles tags of the form value|format. The text before the first pipe is parsed as its own
 * element, and the rest is kept as a string.Format pattern that is checked at construction.
 * GetValue formats the value element's result and continues any child chain from the formatted
 * string.
 */
using System;
using System.Text.RegularExpressions;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    public class FormatTagElement : TemplateTagElement
    {
        private readonly TemplateTagElement valueTagElement;
        private readonly string formatTagString;

        public FormatTagElement() { }
        public FormatTagElement(string tagElements, int startIndex, TemplateTagElement parent)
            : base(tagElements, startIndex, parent)
        {
            // For "Name|{0:D3}" this yields "Name" as the value text and "|{0:D3}" as the
            // remainder.
            string tagElementText = tagElements.Substring(0, tagElements.IndexOf('|'));
            valueTagElement = GetTemplateTagElement(tagElementText, startIndex, parent);

            string formatted = tagElements.Substring(tagElementText.Length);
            if (formatted[0] != '|')
            {
                throw new ArgumentException(string.Format("\"{0}\" is not valid", tagElements));
            }
            formatted = formatted.Substring(1); // remove '|'
            Match m = Regex.Match(formatted, @"(?<format>.*)["")]?");
            formatTagString = m.Groups["format"].Value;
            try
            {
                // A trial format with one dummy argument rejects patterns such as "{1}" or an
                // unclosed brace before any component is evaluated.
                string.Format(formatTagString, new object());
            }
            catch (Exception e)
            {
                throw new ArgumentException(string.Format("{0} has invalid string.Format definition", tagElements), e);
            }
            this.TagElement = tagElements.Substring(0, valueTagElement.Length + 1 + formatTagString.Length);
        }

        public TemplateTagElement ValueTagElement
        {
            get { return valueTagElement; }
        }

        public string FormatTagString
        {
            get { return formatTagString; }
        }

        public override int ValidateOrder
        {
            get { return 250; }
        }

        public override bool IsMatch(string elementText)
        {
            int index = elementText.IndexOf('|');
            if (index == -1)
            {
                return false;
            }
            // A pipe alone is not enough: if a this or factory keyword appears after the first
            // character, as in "Name.factory|x", the text is not taken as a format tag.
            if (elementText.IndexOf("this", StringComparison.Ordinal) > 0 || elementText.IndexOf("factory", StringComparison.Ordinal) > 0)
            {
                return false;
            }
            return true;
        }

        public override object GetValue()
        {
            object value = ValueTagElement.GetValue(BaseComponent);
            // The value element is evaluated against BaseComponent, and the formatted string
            // becomes CurrentComponent so that a child reads from it.
            this.CurrentComponent = string.Format(FormatTagString, value);
            if (this.Child != null)
            {
                return this.Child.GetValue();
            }
            return CurrentComponent;
        }
    }
}
