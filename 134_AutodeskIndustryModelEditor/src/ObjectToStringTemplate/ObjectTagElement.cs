/*
 * Resolves a property-name tag by reading that property from the parent element's CurrentComponent
 * and passing the result on to a dotted child element. The PropertyInfo is looked up once from the
 * parent component's runtime type and reused on later evaluations.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    public class ObjectTagElement : TemplateTagElement
    {
        private PropertyInfo propertyInfo = null;

        public ObjectTagElement() { }
        public ObjectTagElement(string tagElements, int startIndex, TemplateTagElement parent)
            : base(tagElements, startIndex, parent)
        {
            // Only the match length is used, and the prefix of that length is taken; this relies
            // on IsMatch having required word characters at the start.
            Match m = Regex.Match(tagElements, @"[\d\w_]+");
            this.TagElement = tagElements.Substring(0, m.Length);
            string remaining = tagElements.Substring(this.Length);
            if (!string.IsNullOrEmpty(remaining))
            {
                if (remaining[0] == '.')
                {
                    this.Child = GetTemplateTagElement(remaining.Substring(1), startIndex + this.Length + 1, this);
                }
            }
        }

        public override int ValidateOrder
        {
            get { return 1000; }
        }

        public override bool IsMatch(string elementText)
        {
            return Regex.IsMatch(elementText, @"^[\d\w_]+");
        }

        public override object GetValue()
        {
            // Cache property info
            if (this.propertyInfo == null)
            {
                Type parentType = this.Parent.CurrentComponent.GetType();
                // GetProperty with just a name finds public properties only; a missing one raises
                // ApplicationException naming the property and the type.
                this.propertyInfo = parentType.GetProperty(this.TagElement);
                if (this.propertyInfo == null)
                {
                    throw new ApplicationException(string.Format("property \"{0}\" not found on \"{1}\"", this.TagElement, parentType));
                }
            }

            // get value from parent component.
            // ignore component type
            this.CurrentComponent = this.propertyInfo.GetValue(Parent.CurrentComponent, null);
            // A null property value ends the chain: the child is not evaluated and null is
            // returned.
            if (this.CurrentComponent != null && this.Child != null)
            {
                return this.Child.GetValue();
            }
            return CurrentComponent;
        }

    }
}
