/*
 * Keeps an ordered list of strings in an ArrayList, either empty or filled from a |-separated
 * string such as the ones LoadConfig builds.
 */
using System.Collections;


namespace Autodesk.Map.IM.Batch
{
    public class StringCollection : IEnumerable
    {

        private ArrayList mItems;

        public StringCollection()
        {
            mItems = new ArrayList();
        }

        /// <summary>
        /// For example, a|b gives two items, a||b keeps an empty middle item, and an empty string
        /// gives one empty item.
        /// </summary>
        public StringCollection(string value)
        {
            mItems = new ArrayList();
            string[] values = value.Split("|");
            foreach(string val in values)
            {
                Add(val);
            }
        }

        public void Add(string item)
        {
            mItems.Add(item);
        }

        public int Count
        {
            get
            {
                int Count = mItems.Count;
                return Count;
            }
        }

        public void Remove(string item)
        {
            mItems.Remove(item);
        }

        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }
}
