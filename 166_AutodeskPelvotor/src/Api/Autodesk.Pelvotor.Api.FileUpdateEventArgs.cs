/*
 * Event arguments that wrap an update-files event and report, through AnyFilesUpdated, whether any
 * file was updated.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api
{
    using Autodesk.Pelvotor.Api.Interop;
    public class FileUpdateEventArgs : EventArgs
    {
        private LcOpUpdateFilesEvent m_evnt;

        public bool AnyFilesUpdated
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = m_evnt.AnyFilesUpdated();
                // KeepAlive holds this object reachable until the query on m_evnt finishes.
                GC.KeepAlive(this);
                return result;
            }
        }

        internal FileUpdateEventArgs(LcOpUpdateFilesEvent evnt)
        {
            m_evnt = evnt;
        }
    }
}
