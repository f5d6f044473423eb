/*
 * Keeps the ordered list of report pages, a cursor to the page being written, vertical position
 * values, and an optional per-group page counter. Add appends a page built from a definition and
 * makes it current. SetCurrentPage can move the cursor to any page, and AllowPageCreation reports
 * whether the cursor sits on the last one. When UseGroupPageCounter is on, GroupPageIndexList
 * holds 1-based page positions used as group boundaries. UpdateGroupPageIndex walks GroupPageIndex
 * and LastGroupPage forward past those boundaries, and VirtualPageCount and VirtualPageIndex use
 * them to report page figures relative to the current group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Forms.Report.Content
{
    public class Pages : System.Collections.IEnumerable
    {
        /// <summary>
        /// Page objects in creation order; IndexOf positions here, plus one, are what the boundary
        /// entries are compared with.
        /// </summary>
        private System.Collections.ArrayList mItems;
        /// <summary>
        /// Page that content is written to; null after construction and after Clear.
        /// </summary>
        private Page mCurrentPage;
        private int mCurrentTop;
        private int mMaxTop;
        private int mMinTop;

        /// <summary>
        /// Index of the next boundary in mGroupPageIndexList; it starts at -1, so it must be set to
        /// a valid index before VirtualPageCount or UpdateGroupPageIndex read the list, or the list
        /// indexer throws.
        /// </summary>
        private int mGroupPageIndex;
        private System.Collections.Generic.List<int> mGroupPageIndexList;
        private bool mUseGroupPageCounter;
        private int mLastGroupPage;

        public Pages() : base()
        {
            mItems = new System.Collections.ArrayList();
            mMaxTop = 0;
            mMinTop = 0;
            mGroupPageIndex = -1;
            mGroupPageIndexList = new System.Collections.Generic.List<int>();
            mUseGroupPageCounter = false;
        }

        /// <summary>
        /// Only the page list and cursor are reset; top positions and group counter state keep
        /// their values.
        /// </summary>
        public void Clear()
        {
            mItems.Clear();
            mCurrentPage = null;
        }

        /// <summary>
        /// The new page becomes current even if the cursor had been moved back to an earlier page.
        /// </summary>
        public Page Add(Definition.Page definition)
        {
            var page = new Page(definition);
            mItems.Add(page);
            mCurrentPage = page;
            return page;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            System.Collections.IEnumerator result;
            result = mItems.GetEnumerator();
            return result;
        }

        public Page Item(int index)
        {
            Page result;
            result = (Page)mItems[index];
            return result;
        }

        public int IndexOf(Page value)
        {
            int result;
            result = mItems.IndexOf(value);
            return result;
        }

        public int Count
        {
            get
            {
                int result;
                result = mItems.Count;
                return result;
            }
        }

        public Page CurrentPage
        {
            get
            {
                Page result;
                result = mCurrentPage;
                return result;
            }
        }

        public Page LastPage
        {
            get
            {
                Page result;
                if (Count == 0)
                {
                    result = null;
                }
                else
                {
                    result = (Page)mItems[checked(Count - 1)];
                }
                return result;
            }
        }

        /// <summary>
        /// True when the cursor is on the last page, and also when there are no pages, since both
        /// references are then null.
        /// </summary>
        public bool AllowPageCreation
        {
            get
            {
                bool result;
                result = ReferenceEquals(LastPage, CurrentPage);
                return result;
            }
        }

        public void SetCurrentPage(Page page)
        {
            mCurrentPage = page;
        }

        public int CurrentTop
        {
            get
            {
                int result;
                result = mCurrentTop;
                return result;
            }
            set
            {
                mCurrentTop = (int)value;
            }
        }

        public int MinTop
        {
            get
            {
                int result;
                result = mMinTop;
                return result;
            }
            set
            {
                mMinTop = (int)value;
            }
        }

        public int MaxTop
        {
            get
            {
                int result;
                result = mMaxTop;
                return result;
            }
            set
            {
                mMaxTop = (int)value;
            }
        }

        public int GroupPageIndex
        {
            get
            {
                int result;
                result = mGroupPageIndex;
                return result;
            }
            set
            {
                mGroupPageIndex = (int)value;
            }
        }

        public System.Collections.Generic.List<int> GroupPageIndexList
        {
            get
            {
                System.Collections.Generic.List<int> result;
                result = mGroupPageIndexList;
                return result;
            }
        }

        public int LastGroupPage
        {
            get
            {
                int result;
                result = mLastGroupPage;
                return result;
            }
            set
            {
                mLastGroupPage = (int)value;
            }
        }

        /// <summary>
        /// With the counter off this is Count. With it on, boundaries [3, 7], GroupPageIndex 1 and
        /// LastGroupPage 3 give 7 - 3 = 4; once GroupPageIndex reaches the list's end, 9 pages give
        /// 9 - 7 = 2. The list must be non-empty when the counter is on.
        /// </summary>
        public int VirtualPageCount
        {
            get
            {
                int result;
                if (mUseGroupPageCounter)
                {
                    if (mGroupPageIndex >= GroupPageIndexList.Count)
                    {
                        result = checked(Count - GroupPageIndexList[GroupPageIndexList.Count - 1]);
                        return result;
                    }
                    else
                    {
                        result = checked(GroupPageIndexList[mGroupPageIndex] - mLastGroupPage);
                        return result;
                    }
                }
                else
                {
                    result = (int)Count;
                    return result;
                }
            }
        }

        /// <summary>
        /// With the counter on this is Count minus GroupPageIndex, for example 5 pages and
        /// GroupPageIndex 1 give 4.
        /// </summary>
        public int VirtualPageIndex
        {
            get
            {
                int result;
                if (mUseGroupPageCounter)
                {
                    result = checked((int)(Count - GroupPageIndex));
                }
                else
                {
                    result = (int)Count;
                }
                return result;
            }
        }

        public bool UseGroupPageCounter
        {
            get
            {
                bool result;
                result = mUseGroupPageCounter;
                return result;
            }
            set
            {
                mUseGroupPageCounter = (bool)value;
            }
        }

        /// <summary>
        /// When the next boundary equals the page's 1-based position, that boundary becomes
        /// LastGroupPage and the index moves on: with boundaries [3, 7] and index 0, the page at
        /// list position 2 sets LastGroupPage to 3 and the index to 1. A page not in the list gets
        /// position 0 and matches no positive boundary.
        /// </summary>
        public void UpdateGroupPageIndex(Page pageItem)
        {
            if (GroupPageIndexList.Count > 0)
            {
                if (GroupPageIndex < GroupPageIndexList.Count)
                {
                    if (GroupPageIndexList[GroupPageIndex] == checked(IndexOf(pageItem) + 1))
                    {
                        LastGroupPage = GroupPageIndexList[GroupPageIndex];
                        GroupPageIndex = checked(GroupPageIndex + 1);
                    }
                }
                else
                {
                    // Past the last boundary, LastGroupPage holds the number of pages after it.
                    LastGroupPage = checked(Count - GroupPageIndexList[GroupPageIndexList.Count - 1]);
                }
            }
        }
    }
}
