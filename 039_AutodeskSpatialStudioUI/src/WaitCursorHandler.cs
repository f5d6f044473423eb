/*
 * Swaps in a cursor and keeps the old one so it can be restored. SetCursor puts the cursor on the
 * outermost container above a control and returns the previous cursor. CursorManager saves the
 * prior cursor when constructed and restores it once on Dispose.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI
{
    class WaitCursorHandler
    {

        public static Cursor SetCursor(Control current, Cursor cursor)
        {

            // Logic to traverse up the stack trying to find the topmost Owning form.
            Control oldOwner = current;
            ContainerControl owner = current as ContainerControl;
            // Climbs the parent chain while each step is a ContainerControl. If current is not
            // one, the cursor is set on current itself.
            while (owner != null)
            {
                oldOwner = current;
                current = owner.Parent;
                owner = current as ContainerControl;
            }
            Cursor saved = oldOwner.Cursor;
            oldOwner.Cursor = cursor;
            return saved;
        }

    }

    class CursorManager : IDisposable
    {
        private bool m_bDisposed = false;

        private Control m_oOwner = null;
        private Cursor m_oCursorOriginal = null;

        /// <summary>
        /// With no owner, Dispose restores Cursor.Current rather than a control's cursor.
        /// </summary>
        public CursorManager(Cursor cursor)
        {
            m_oOwner = null;
            m_oCursorOriginal = Cursor.Current;
            Cursor.Current = cursor;
        }

        public CursorManager(Control owner, Cursor cursor)
        {
            m_oOwner = owner;
            m_oCursorOriginal = m_oOwner.Cursor;
            m_oOwner.Cursor = cursor;
        }

        ~CursorManager()
        {
            Dispose();
        }

        public void Dispose()
        {
            // The flag makes repeated Dispose calls restore the cursor only once.
            if (!m_bDisposed)
            {
                if (m_oOwner != null)
                {
                    m_oOwner.Cursor = m_oCursorOriginal;
                }
                else
                {
                    Cursor.Current = m_oCursorOriginal;
                }

                m_bDisposed = true;
            }
            GC.SuppressFinalize(this);
        }

    }
}
