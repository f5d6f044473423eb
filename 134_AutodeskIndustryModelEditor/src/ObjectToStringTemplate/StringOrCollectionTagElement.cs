/*
 * Handles a quoted tag. With no parent element it is a string constant; otherwise it is an indexer
 * key applied to the parent element's CurrentComponent. The key is the literal text between the
 * quotes or, when that text parses as an entry element such as this.Name, the value that element
 * yields from BaseComponent. GetValueFromCollection looks the key up through an Item indexer,
 * falling back to enumerating the parent component, and the found item then feeds any dotted
 * child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    public class StringOrCollectionTagElement : TemplateTagElement
    {
        private TemplateTagElement stringContentTagElement = null;

        public StringOrCollectionTagElement() { }
        /// <summary>
        /// Without a parent the quoted text is string content.
        /// With a parent it is the key of a collection item.
        /// </summary>
        /// <param name="tagElements"></param>
        /// <param name="startIndex"></param>
        /// <param name="parent"></param>
        public StringOrCollectionTagElement(string tagElements, int startIndex, TemplateTagElement parent)
            : base(tagElements, startIndex, parent)
        {
            // The search starts after the opening quote. For "Key".Name endIndex is 4, so
            // TagElement is the quoted key with both quotes, and the remaining text starts with
            // the dot.
            int endIndex = tagElements.IndexOf('"', 1);
            if (endIndex == -1){
                throw new FormatException("Missing quote");
            }

            this.TagElement = tagElements.Substring(0, endIndex + 1);
            // Without a parent no child is parsed, so text after the closing quote is not read
            // here.
            if (parent == null) {
                this.CurrentComponent = tagElements.Substring(1, endIndex - 1);
                return;
            }
            TemplateTagElement contentElement = GetTemplateTagElement(TagElement.Substring(1, TagElement.Length - 2), startIndex + 1, null);
            // Only an entry element makes the key dynamic; any other parse result is discarded and
            // the literal text is used as the key.
            if (contentElement is EntryTagElement)
            {
                this.stringContentTagElement = contentElement;
                string remaining = tagElements.Substring(this.Length);
                if (!string.IsNullOrEmpty(remaining))
                {
                    if (remaining[0] == '.')
                    {
                        this.Child = GetTemplateTagElement(remaining.Substring(1), startIndex + this.Length + 1, this);
                    }
                }
            }
            else
            {
                this.CurrentComponent = tagElements.Substring(1, endIndex - 1);
                string remaining = tagElements.Substring(this.Length);
                if (!string.IsNullOrEmpty(remaining) && remaining[0] == '.')
                {
                    this.Child = GetTemplateTagElement(remaining.Substring(1), startIndex + this.Length + 1, this);
                }
            }
        }

        public override int ValidateOrder
        {
            get { return 10000; }
        }

        public override bool IsMatch(string elementText)
        {
            return elementText.StartsWith(@"""", StringComparison.Ordinal); // "
        }

        public override object GetValue()
        {
            if (Parent == null)
            {
                return TagElement.Substring(1, TagElement.Length - 2);
            }
            object key;
            if (this.stringContentTagElement != null)
            {
                // The dynamic key is re-evaluated from BaseComponent on every call, so it follows
                // the component being evaluated.
                key = this.stringContentTagElement.GetValue(BaseComponent);
            }
            else
            {
                key = TagElement.Substring(1, TagElement.Length - 2);
            }
            this.CurrentComponent = GetValueFromCollection(key);
            if (this.Child != null)
            {
                return this.Child.GetValue();
            }
            return CurrentComponent;
        }

        private object GetValueFromCollection(object keyValue)
        {
            // assume use only item[key].item2[key], item[key][key]
            object parentComponent = Parent.CurrentComponent;
            Type parentType = parentComponent.GetType();
            // Indexer getters invoked by reflection wrap their exceptions in
            // TargetInvocationException, which the catch below unwraps.
            try
            {
                // First tries an indexer whose parameter type is the key's runtime type, then a
                // string indexer. The key's text is passed to the latter.
                PropertyInfo property = parentType.GetProperty("Item", null, new Type[] { keyValue.GetType() });
                if (property != null)
                {
                    return property.GetValue(parentComponent, new object[] { keyValue });
                }
                else {
                    property = parentType.GetProperty("Item", null, new Type[] { typeof(String) });
                    if (property != null)
                    {
                        return property.GetValue(parentComponent, new object[] { keyValue.ToString() });
                    }
                }
            }
            catch (TargetInvocationException e)
            {
                // A missing key becomes an ApplicationException naming the key; any other inner
                // exception is rethrown in place of the wrapper.
                if (e.InnerException is KeyNotFoundException)
                {
                    throw new ApplicationException(string.Format("The key \"{0}\" was not found in the collection", keyValue), e.InnerException);
                }
                else if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                throw;
            }
            // from IEnumerable.
            string key = keyValue.ToString();
            // Reached when the parent type has neither indexer; a parent that is not IEnumerable
            // fails this cast with InvalidCastException.
            foreach (object item in (IEnumerable)parentComponent)
            {
                // An item implementing IEquatable<string> must equal the key text and then equal
                // the key itself. For a list "a","b" and key "b", "a" is skipped and "b" is
                // returned.
                IEquatable<string> tmpKey = item as IEquatable<string>;
                if (tmpKey == null || tmpKey.Equals(key))
                {
                    if (null == item || item.Equals(keyValue))
                    {
                        return item;
                    }
                }
            }

            // No item matched, so the lookup fails with the key in the message.
            throw new ApplicationException(string.Format("Key \"{0}\" was not found in the collection", keyValue))
;
        }


    }
}
