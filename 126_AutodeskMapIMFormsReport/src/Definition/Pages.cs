using System;

using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report.Definition
{
    /// <summary>
    /// Represents a collection of pages in a report.
    ///  A page has pagewidth, pageheight, marginleft, marginright, margintop, marginbottom.
    /// </summary>
    public class Pages : System.Collections.IEnumerable
    {
        /// <summary>
        /// Field: items of a Pages collection.
        /// </summary>
        private System.Collections.ArrayList mItems;

        /// <summary>
        /// Field: parent report of a Pages collection.
        /// </summary>
        private Report mReport;

        /// <summary>
        /// Initializes a new Pages instance.
        /// </summary>
        /// <param name="report">Report to be used (not null/nothing)</param>
        internal Pages(Report report) : base()
        {
            mItems = new System.Collections.ArrayList();
            mReport = report;
        }
        /// <summary>
        /// Returns the parent report of a Pages collection.
        /// </summary>
        internal Report Report
        {
            get
            {
                return mReport;
            }
        }

        /// <summary>
        /// For each ... in ... support.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        /// <summary>
        /// Returns a page from a Pages collection by its index.
        /// </summary>
        /// <param name="index">Index of a page (0..Pages.Count - 1)</param>
        /// <returns>Requested page.</returns>
        public Page Item(int index)
        {
            return (Page)(mItems[index]);
        }

        /// <summary>
        /// Adds a page to a Pages collection.
        /// </summary>
        /// <param name="page">Page to be added (not null/nothing).</param>
        /// <returns>Added page.</returns>
        internal Page Add(Page page)
        {
            mItems.Add(page);
            Report.HasChanged = true;
            return page;
        }

        /// <summary>
        /// Returns the amount of pages in a Pages collection.
        /// </summary>
        public int Count
        {
            get
            {
                return mItems.Count;
            }
        }

        /// <summary>
        /// Adds a page to a Pages collection.
        /// </summary>
        /// <returns>Added page.</returns>
        public Page Add()
        {
            // A new page always starts with a top-level group named "Page" and one subgroup named
            // "Detail".
            Page page = new Page(this, Report);
            mItems.Add(page);
            Group group = page.Groups.Add();
            group.Name = "Page";
            group.Groups.Add().Name = "Detail";
            Report.HasChanged = true;
            return page;
        }

        /// <summary>
        /// Removes a page from a Pages collection.
        /// </summary>
        /// <param name="page">Page to be removed.</param>
        internal void Remove(Page page)
        {
            // The page's row deletion is queued through UpdateMemory. Its groups are then cleared
            // recursively so their rows are deleted too.
            Report.UpdateMemory("delete from tb_rpt_page where id=" + Conversions.ToString(page.Id));
            page.Groups.Clear();
            mItems.Remove(page);
            Report.HasChanged = true;
        }

        /// <summary>
        /// Removes a page from a Pages collection.
        /// </summary>
        /// <param name="index">Index of a page (0..Pages.Count- 1).</param>
        internal void Remove(int index)
        {
            // The index must be in the range 0 to Count-1; otherwise ArrayList throws before
            // anything is deleted.
            Page page = (Page)(mItems[index]);
            Report.UpdateMemory("delete from tb_rpt_page where id=" + Conversions.ToString(page.Id));
            page.Groups.Clear();
            mItems.Remove(page);
            Report.HasChanged = true;
        }

        /// <summary>
        /// Clears a Pages collection and removes all pages from the database!
        /// </summary>
        internal void Clear()
        {
            foreach (Page page in mItems)
            {
                Report.UpdateMemory("delete from tb_rpt_page where id=" + Conversions.ToString(page.Id));
                page.Groups.Clear();
            }
            mItems.Clear();
            Report.HasChanged = true;
        }

        /// <summary>
        /// Restores a Pages collection from the database.
        /// </summary>
        internal void Load()
        {
            RecordReader rr = new RecordReader(Report.Connection);

            rr.Open("select * from tb_rpt_page where report_id=:p1 order by order_index", Report.Id);
            while (rr.Read())
            {
                Page page = new Page(this, Report);
                // The page is added before its properties and groups are read.
                mItems.Add(page);
                rr.ReadProperties(page);

                // Groups load after ReadProperties, because Groups.Load selects them by this
                // page's ID.
                page.Groups.Load();
            }
            rr.Close();
        }

        /// <summary>
        /// Saves a Pages collection to the database.
        /// </summary>
        internal void Save()
        {
            RecordWriter wr = new RecordWriter(Report.Connection, "tb_rpt_page");
            int index = 0;

            foreach (Page page in mItems)
            {
                // order_index starts at 1 and follows the current list order.
                index = index + 1;
                if (page.Id == 0L)
                {
                    // An unsaved page (ID 0) takes the next sequence value. This must happen
                    // before Groups.Save, which writes page_id.
                    page.Id = Report.ConnectionTools.NextValue("tb_rpt_page", "ID");
                }

                wr.Clear();
                wr.WriteKey("ID", page.Id);
                wr.WriteProperties(page);
                wr.Write("order_index", index);     // not part of page; saved in db!
                wr.Write("report_id", Report.Id);
                wr.UpdateOrInsert();
                page.Groups.Save();
            }
        }

        /// <summary>
        /// Moves the page up in a Pages collection.
        /// </summary>
        /// <param name="page">Page to be moved.</param>
        internal void MoveUp(Page page)
        {
            int index = mItems.IndexOf(page);
            // The first page cannot move up. Reversing a two-element range swaps the page with its
            // neighbour.
            if (index != 0)
            {
                // move to one left
                mItems.Reverse(index - 1, 2);
                Report.HasChanged = true;
            }
        }

        /// <summary>
        /// Moves the page down in a Pages collection.
        /// </summary>
        /// <param name="page">Page to be moved.</param>
        internal void MoveDown(Page page)
        {
            int index = mItems.IndexOf(page);
            // The last page cannot move down.
            if (index < mItems.Count - 1)
            {
                // move to one right
                mItems.Reverse(index, 2);
                Report.HasChanged = true;
            }
        }
    }
}
