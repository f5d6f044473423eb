/*
 * Holds one dialog tab page's index, caption text and governing user group name, and decides from
 * the current user's group permissions whether the page is suspended.
 */
using Autodesk.Map.IM.Data;
using System;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
    public class DialogTabPage
    {
        string mGroupSuspend;
        string mText;
        int mIndex;

        public int Index
        {
            get { return mIndex; }
            set
            {
                mIndex = value;
            }
        }

        public string GroupSuspend
        {
            get { return mGroupSuspend; }
            set
            {
                mGroupSuspend = value;
            }
        }

        public string Text
        {
            get { return mText; }
            set
            {
                mText = value;
            }
        }

        /// <summary>
        /// Internal constructor, so only code in this assembly creates pages.
        /// </summary>
        internal DialogTabPage()
        {
        }

        public bool IsSuspendedForCurrentUser
        {
            get
            {
                // string.Compare(GroupSuspend, "") > 0 holds only for a non-null, non-empty group,
                // so an unset GroupSuspend never suspends; otherwise the page is suspended when
                // the user's groups lack that permission.
                if (string.Compare(GroupSuspend, "") > 0 && !Application.Active.User.UserGroups.HasPermission(GroupSuspend))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
