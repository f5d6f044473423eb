/*
 * Gathers message objects and keeps at most one of each concrete type, ignoring null. Messages
 * keep the order in which they were first added, and callers read them through a read-only view or
 * by plain enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Takeoff.Core.CCP
{
    public sealed class CCPErrMsgCollection : IEnumerable
    {
        #region Methods
        /// <summary>
        /// Null and repeated types are dropped silently. For example, adding two
        /// CCPErrMSGItemLocked instances keeps only the first.
        /// </summary>
        public void AddErrMsg(CCPErrMsg errMsg)
        {
            if (errMsg == null || ErrMsgContained( errMsg))
            {
                return;
            }
            mCCPErrMsgs.Add(errMsg);
        }

        #endregion Methods

        #region Properties
        public ReadOnlyCollection<CCPErrMsg> ErrMsgs
        {
            get
            {  
                // A new wrapper is made on each call, but it wraps the live list rather than a
                // copy, so it shows later additions.
                return new ReadOnlyCollection<CCPErrMsg>(mCCPErrMsgs);
            }
        }
        #endregion Properties

        #region Helper Methods
        private bool ErrMsgContained( CCPErrMsg errMsg)
        {
            if (errMsg == null)
            {
                return true;
            }

            foreach (CCPErrMsg existingMsg in mCCPErrMsgs)
            {
                // This is an exact type match, so an instance of a further-derived class would
                // count as a different message.
                if (errMsg.GetType() == existingMsg.GetType())
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Helper Methods

        #region IEnumerable Members
        /// <summary>
        /// This enumerates the list itself, so adding a new message during a foreach over the
        /// collection makes the enumerator throw.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return mCCPErrMsgs.GetEnumerator();
        }

        #endregion

        #region Members

        IList<CCPErrMsg> mCCPErrMsgs = new List<CCPErrMsg>();
        #endregion Members

    }
}
