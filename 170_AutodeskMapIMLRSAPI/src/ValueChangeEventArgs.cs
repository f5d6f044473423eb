/*
 * Event data holding an old and a new value as objects, with a generic subclass that casts them
 * back to T.
 */
using System;

namespace Autodesk.Map.IM.LRS.API
{
    public class ValueChangeEventArgs : EventArgs
    {
        public ValueChangeEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }
    }

    public class ValueChangeEventArgs<T> : ValueChangeEventArgs
    {
        public ValueChangeEventArgs(T oldValue, T newValue) : base(oldValue, newValue)
        {
        }

        /// <summary>
        /// These properties hide the base ones rather than override them, so code holding the base
        /// type still sees plain object values.
        /// </summary>
        public new T OldValue
        {
            get { return (T) base.OldValue; }
        }

        public new T NewValue
        {
            get { return (T) base.NewValue; }
        }
    }
}
