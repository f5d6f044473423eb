/*
 * Tracks two independent sets of sheets keyed by href: a dirty flag per sheet and a list of sheets
 * that need handling. HasPendingVisiting asks whether any sheet is dirty, while NeedVisited asks
 * whether some sheet is both dirty and in the need-handle list. Each set is cleared separately, so
 * callers must clear both to reset the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core
{
    public class SheetVisitingManager
    {
        /// <summary>
        /// Keys stay after being set to false, so GetDirty and the scans treat false and missing
        /// alike; a null href throws when used as a key.
        /// </summary>
        private Dictionary<string, bool> mSheetDirtyDictionary;
        private List<string> mSheetNeedHandleList;

        public SheetVisitingManager()
        {
            mSheetDirtyDictionary = new Dictionary<string, bool>();
            mSheetNeedHandleList = new List<string>();
        }

        public void SetDirty(string href, bool bFlag)
        {
            if (!mSheetDirtyDictionary.ContainsKey(href))
                mSheetDirtyDictionary.Add(href, bFlag);
            else
                mSheetDirtyDictionary[href] = bFlag;
        }

        public bool GetDirty(string href)
        {
            return mSheetDirtyDictionary.ContainsKey(href) && mSheetDirtyDictionary[href];
        }

        public bool HasPendingVisiting()
        {
            foreach (KeyValuePair<string,bool> item in mSheetDirtyDictionary)
            {
                if (item.Value)
                    return true;
            }
            return false;
        }

        public bool NeedVisited()
        {
            foreach (KeyValuePair<string, bool> item in mSheetDirtyDictionary)
            {
                // E.g. sheets A and B dirty with only B in the need-handle list gives true; with
                // only C listed it gives false.
                if (item.Value && mSheetNeedHandleList.Contains(item.Key))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Clear dirty list
        /// </summary>
        public void ClearDirty()
        {
            mSheetDirtyDictionary.Clear();
        }

        /// <summary>
        /// Clear need handle list
        /// </summary>
        public void ClearSheetNeedHandles()
        {
            mSheetNeedHandleList.Clear();
        }

        public void SetSheetNeedHandle(string href, bool bFlag)
        {
            if (bFlag)
            {
                // Checked first so the list holds each href once; removing an unlisted href does
                // nothing.
                if (!mSheetNeedHandleList.Contains(href))
                    mSheetNeedHandleList.Add(href);
            }
            else
            {
                mSheetNeedHandleList.Remove(href);
            }
        }

        public bool GetSheetNeedHandle(string href)
        {
            // A linear search over the list, as are the add and remove checks.
            if (mSheetNeedHandleList.Contains(href))
                return true;
            else
                return false;
        }
    }
}
