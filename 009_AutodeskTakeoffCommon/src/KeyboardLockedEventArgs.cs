/*
 * Event data carrying one boolean, IsLock, set in the constructor and read-only afterwards.
 */
using System;

namespace Autodesk.Takeoff.Common
{
    public class KeyboardLockedEventArgs : EventArgs
    {
        private bool mLock = false;

        public KeyboardLockedEventArgs(bool isLock)
        {
            mLock = isLock;
        }

        public bool IsLock
        {
            get { return mLock; }
        }
    }
}
