/*
 * Parses and evaluates the entry keyword of a tag chain, either this or factory, and hands
 * evaluation on to the element parsed from the text after a following dot. With this, the chain
 * keeps the incoming CurrentComponent. With factory, GetValue swaps CurrentComponent for
 * TemplateFactory.Instance while BaseComponent keeps reporting the component the chain started
 * from.
 */
using System;
using System.Text.RegularExpressions;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    public class EntryTagElement : TemplateTagElement
    {
        private object baseComponent = null;

        public EntryTagElement() { }
        public EntryTagElement(string tagElements, int startIndex, TemplateTagElement parent)
            : base(tagElements, startIndex, parent)
        {
            // The pattern is not anchored, so the keyword is found anywhere in the text; it is
            // IsMatch that requires the keyword at the start.
            Match m = Regex.Match(tagElements, @"this|factory");
            if (!m.Success)
            {
                throw new ArgumentException(string.Format("\"{0}\" is not valid", tagElements));
            }
            this.TagElement = m.Value;
            string remaining = tagElements.Substring(this.Length);
            if (!string.IsNullOrEmpty(remaining))
            {
                if (remaining[0] == '.')
                {
                    this.Child = GetTemplateTagElement(remaining.Substring(1), startIndex + this.Length + 1, this);
                }
            }
        }

        public override object BaseComponent
        {
            get { return this.baseComponent ?? this.CurrentComponent; }
        }

        public override int ValidateOrder
        {
            get { return 100; }
        }

        public override bool IsMatch(string elementText)
        {
            return elementText.StartsWith("this", StringComparison.Ordinal) || elementText.StartsWith("factory", StringComparison.Ordinal);
        }

        public override object GetValue()
        {
            if (this.TagElement.Equals("factory"))
            {
                // Saved before the swap so that BaseComponent still returns the original component
                // after CurrentComponent points at the factory.
                this.baseComponent = this.CurrentComponent;
                this.CurrentComponent = TemplateFactory.Instance;
            }
            if (this.Child != null)
            {
                return this.Child.GetValue();
            }
            return CurrentComponent;
        }

    }
}
