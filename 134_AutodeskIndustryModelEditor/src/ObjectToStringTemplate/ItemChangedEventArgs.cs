/*
 * Immutable event data naming a template, the property that changed and the value it held before
 * the change; all three are fixed in the constructor and exposed read-only.
 */
using System;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    public class ItemChangedEventArgs : EventArgs
    {
        private readonly Template template;
        private readonly string propertyName;
        private readonly object oldValue;

        public ItemChangedEventArgs(Template template, string propertyName, object oldValue)
        {
            this.template = template;
            this.propertyName = propertyName;
            this.oldValue = oldValue;
        }

        public Template Template
        {
            get { return this.template; }
        }

        public string PropertyName
        {
            get { return this.propertyName; }
        }

        public object OldValue
        {
            get { return this.oldValue; }
        }

    }
}
