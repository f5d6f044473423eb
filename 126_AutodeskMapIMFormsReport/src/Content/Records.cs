/*
 * Ordered collection of Record objects owned by one Section, together with an SQL string and a
 * total height. Callers build each Record against this collection and append it through Add; the
 * collection never creates records itself.
 */
using Autodesk.Map.IM.Forms.Report.Definition;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms.Report.Content
{
    internal class Records : System.Collections.IEnumerable
    {
        private System.Collections.ArrayList mItems;
        private Section mParentSection;
        /// <summary>
        /// Stored and returned as given; nothing in this class reads it.
        /// </summary>
        private string mSql;

        public Records(Section parentSection) : base()
        {
            mItems = new System.Collections.ArrayList();
            mParentSection = parentSection;
        }

        public Section ParentSection
        {
            get
            {
                Section result;
                result = mParentSection;
                return result;
            }
        }

        /// <summary>
        /// Casts the stored entry; an index outside 0 to Count - 1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Record Item(int index)
        {
            Record result;
            result = (Record)mItems[index];
            return result;
        }

        /// <summary>
        /// Returns -1 when the record is not in the list.
        /// </summary>
        public int IndexOf(Record value)
        {
            return mItems.IndexOf(value);
        }
        public string Sql
        {
            get
            {
                string result;
                result = mSql;
                return result;
            }
            set
            {
                mSql = (string)value;
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            System.Collections.IEnumerator result;
            result = mItems.GetEnumerator();
            return result;
        }

        public void Clear()
        {
            mItems.Clear();
        }

        /// <summary>
        /// Duplicates are not rejected, so the same record can be counted twice in AreaHeight.
        /// </summary>
        public void Add(Record record)
        {
            mItems.Add(record);
        }

        public int Count
        {
            get
            {
                return mItems.Count;
            }
        }

        /// <summary>
        /// Sum of each record's AreaHeight, which itself adds that record's zones and groups; 0
        /// when empty, OverflowException on overflow.
        /// </summary>
        public int AreaHeight
        {
            get
            {
                int height;
                height = 0;
                foreach (Record record in mItems)
                {
                    height = checked(height + record.AreaHeight);
                }
                return height;
            }
        }

    }
}
