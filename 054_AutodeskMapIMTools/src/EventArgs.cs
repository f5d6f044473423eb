/*
 * Event arguments carrying one value of any type, fixed at construction and exposed read-only
 * through Value.
 */
using System;

namespace Autodesk.Map.IM.Tools
{
    public class EventArgs<T> : EventArgs
    {
        #region Fields

        private readonly T m_value;

        #endregion

        #region Public Constructors

        public EventArgs(T value)
        {
            m_value = value;
        }

        #endregion

        #region Public Properties

        public T Value
        {
            get { return m_value; }
        }

        #endregion
    }
}
