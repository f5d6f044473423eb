/*
 * Wraps a getter delegate, and in the subclass a setter too, so a value stored elsewhere can be
 * read or written through an object that is passed around. Every read of Value calls the getter
 * again, so it shows the source's current value rather than a snapshot.
 */
using System;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class ReferenceReadonly<T>
    {
        private readonly Func<T> m_getValueFunc;

        public ReferenceReadonly(Func<T> getValueFunc)
        {
            if (getValueFunc == null)
            { throw new ArgumentNullException("getter"); }

            m_getValueFunc = getValueFunc;
        }

        public T Value
        {
            get
            {
                return m_getValueFunc();
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class Reference<T> : ReferenceReadonly<T>
    {
        private readonly Action<T> m_setValueFunc;

        /// <summary>
        /// The base constructor runs first, so a null getter is rejected before the setter is
        /// checked.
        /// </summary>
        public Reference(Func<T> getValueFunc, Action<T> setValueFunc)
            : base(getValueFunc)
        {
            if (setValueFunc == null)
            { throw new ArgumentNullException("setter"); }

            m_setValueFunc = setValueFunc;
        }

        /// <summary>
        /// new hides the base read-only property. Through a ReferenceReadonly&lt;T&gt; variable
        /// only reading is possible, while a Reference&lt;T&gt; variable can also assign.
        /// </summary>
        public new T Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                m_setValueFunc(value);
            }
        }
    }
}
