/*
 * Event arguments that wrap a save-file event object and expose its file name, completion flag and
 * publish flag as read-only properties. Each property queries the wrapped object on every read and
 * caches nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api
{
    using Autodesk.Pelvotor.Api.Interop;
    public class FileSaveEventArgs : EventArgs
    {
        private LcOpSaveFileEvent m_evnt;

        public string FileName
        {
            get
            {
                string result = m_evnt.GetFilename();
                // KeepAlive keeps this object reachable until the call on m_evnt has returned, so
                // it cannot be collected while that call runs.
                GC.KeepAlive(this);
                return result;
            }
        }

        public bool SaveComplete
        {
            // The bool is marshalled as a single byte.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = m_evnt.HasSaveCompleted();
                GC.KeepAlive(this);
                return result;
            }
        }

        public bool IsPublish
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = m_evnt.IsPublish();
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The constructor is internal, so only this library creates these arguments around an
        /// event it already holds.
        /// </summary>
        internal FileSaveEventArgs(LcOpSaveFileEvent evnt)
        {
            m_evnt = evnt;
        }
    }
}
