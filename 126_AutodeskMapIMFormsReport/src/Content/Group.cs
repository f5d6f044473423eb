using System.Collections;

namespace Autodesk.Map.IM.Forms.Report.Content
{
    /// <summary>
    /// The content of one group of the report definition: its head, body and foot sections with
    /// the records read for them, the reader of the body rows and the running sums.
    /// </summary>
    internal class Group
    {
        private Group mParentGroup;
        private Definition.Group mDefinition;
        private Section mHeadSection;
        private Section mBodySection;
        private Section mFootSection;
        private Hashtable mSum = new Hashtable();

        public Group(Group parentGroup, Definition.Group definition)
        {
            mParentGroup = parentGroup;
            mDefinition = definition;
            mHeadSection = new Section(this, definition.HeadSection);
            mBodySection = new Section(this, definition.BodySection);
            mFootSection = new Section(this, definition.FootSection);
        }

        public Group ParentGroup => mParentGroup;

        public Definition.Group Definition => mDefinition;

        public Section HeadSection => mHeadSection;

        public Section BodySection => mBodySection;

        public Section FootSection => mFootSection;

        /// <summary>
        /// The reader positioned on the current body row; set by the body section.
        /// </summary>
        public Autodesk.Map.IM.Data.Tools.IRecordReader RecordReader { get; set; }

        /// <summary>
        /// Column name to running total, for REPORT.SUM and REPORT.AVG.
        /// </summary>
        public Hashtable Sum => mSum;

        public int AreaHeight =>
            checked(mHeadSection.Records.AreaHeight + mBodySection.Records.AreaHeight + mFootSection.Records.AreaHeight);

        /// <summary>
        /// Reads head, body and foot. The sum columns are registered first, so the body rows add
        /// to them and the foot shows the totals. Without body rows a group marked
        /// SuppressIfNoRecords keeps no head and no foot.
        /// </summary>
        public void ReadContent()
        {
            mSum.Clear();
            mHeadSection.PreScan();
            mBodySection.PreScan();
            mFootSection.PreScan();
            if (mDefinition.ShowHead)
            {
                mHeadSection.ReadContent();
            }
            mBodySection.ReadContent();
            if (mDefinition.ShowFoot)
            {
                mFootSection.ReadContent();
            }
            if (mDefinition.SuppressIfNoRecords && mBodySection.Records.Count == 0)
            {
                mHeadSection.Records.Clear();
                mFootSection.Records.Clear();
            }
        }

        /// <summary>
        /// Places head, body and foot on the pages. A group that resets the page counter starts
        /// on a page of its own and marks its last page as a group boundary.
        /// </summary>
        public void CreatePages()
        {
            Pages pages = mDefinition.Report.PagesContent;
            if (mDefinition.ResetPageCounter)
            {
                pages.UseGroupPageCounter = true;
                Page page = pages.CurrentPage;
                if (page.Elements.Count > page.BodyElementCount)
                {
                    page.Definition.Content.CreateBodyPage(page.Definition);
                }
            }
            mHeadSection.CreatePages();
            mBodySection.CreatePages();
            mFootSection.CreatePages();
            if (mDefinition.ResetPageCounter)
            {
                pages.GroupPageIndexList.Add(pages.Count);
            }
        }

        /// <summary>
        /// Starts a page of the page definition this group is the content of: its head, the
        /// current body record and its foot at the bottom are placed, and the room between them
        /// is left to the groups. When an earlier page is current (parallel groups), the next
        /// existing page is used instead of a new one.
        /// </summary>
        public void CreateBodyPage(Definition.Page definition)
        {
            Pages pages = definition.Report.PagesContent;
            if (!pages.AllowPageCreation)
            {
                Page next = pages.Item(checked(pages.IndexOf(pages.CurrentPage) + 1));
                next.CurrentTop = next.MinTop;
                pages.SetCurrentPage(next);
                return;
            }
            Page page = pages.Add(definition);
            page.BodyMode = true;
            page.MinTop = definition.Top;
            page.CurrentTop = definition.Top;
            page.MaxTop = checked(PaperHeight(definition.Report) - definition.Top);
            mHeadSection.CreatePages();
            mBodySection.CreatePages();
            page.MinTop = page.CurrentTop;
            page.MaxTop = checked(page.MaxTop - mFootSection.Records.AreaHeight);
            page.CurrentTop = page.MaxTop;
            mFootSection.CreatePages();
            page.CurrentTop = page.MinTop;
            page.BodyElementCount = page.Elements.Count;
            page.BodyMode = false;
        }

        /// <summary>
        /// Paper height in tenths of a millimetre (the paper width in landscape); A4 when no
        /// paper is chosen.
        /// </summary>
        private static int PaperHeight(Definition.Report report)
        {
            System.Drawing.Printing.PaperSize paper = report.PaperSize;
            if (paper == null)
            {
                return report.Landscape ? 2100 : 2970;
            }
            int hundredthsOfInch = report.Landscape ? paper.Width : paper.Height;
            return (int)System.Math.Round(hundredthsOfInch * 2.54);
        }
    }

    /// <summary>
    /// The sub-groups read for one record. Groups marked Parallel start at the same page and
    /// height as the group before them; the next content follows the one that reached furthest.
    /// </summary>
    internal class Groups : IEnumerable
    {
        private ArrayList mItems = new ArrayList();
        private Group mParentGroup;

        public Groups(Group parentGroup)
        {
            mParentGroup = parentGroup;
        }

        public Group ParentGroup => mParentGroup;

        public void Add(Group group)
        {
            mItems.Add(group);
        }

        public Group Item(int index)
        {
            return (Group)mItems[index];
        }

        public int Count => mItems.Count;

        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        public void ReadContent()
        {
            foreach (Group group in mItems)
            {
                group.ReadContent();
            }
        }

        public void CreatePages()
        {
            Page startPage = null;
            int startTop = 0;
            Page endPage = null;
            int endTop = 0;
            Pages pages = null;
            foreach (Group group in mItems)
            {
                pages = group.Definition.Report.PagesContent;
                if (group.Definition.Parallel && startPage != null)
                {
                    pages.SetCurrentPage(startPage);
                    startPage.CurrentTop = startTop;
                }
                else
                {
                    if (endPage != null)
                    {
                        pages.SetCurrentPage(endPage);
                        endPage.CurrentTop = endTop;
                    }
                    startPage = pages.CurrentPage;
                    startTop = startPage.CurrentTop;
                    endPage = null;
                }
                group.CreatePages();
                Page page = pages.CurrentPage;
                if (endPage == null || pages.IndexOf(page) > pages.IndexOf(endPage)
                    || (page == endPage && page.CurrentTop > endTop))
                {
                    endPage = page;
                    endTop = page.CurrentTop;
                }
            }
            if (endPage != null)
            {
                pages.SetCurrentPage(endPage);
                endPage.CurrentTop = endTop;
            }
        }
    }
}
