using System;
using System.Windows.Forms;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// Shows the wait cursor while a rule runs and puts the previous cursor back when disposed.
    /// </summary>
    internal sealed class WaitCursor : IDisposable
    {
        private readonly Cursor m_previous;

        internal WaitCursor()
        {
            m_previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = m_previous;
        }
    }
}
