using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Administrator.DocumentSettings
{
    /// <summary>
    /// Shows the wait cursor until disposed, then restores the cursor shown before
    /// (JobSettingsPanel's history clean-up runs inside one).
    /// </summary>
    internal sealed class OverrideCursorWait : IDisposable
    {
        private readonly Cursor previous;

        public OverrideCursorWait()
        {
            previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = previous;
        }
    }
}
