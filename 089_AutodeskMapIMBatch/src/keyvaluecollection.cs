/*
 * Holds string pairs in a Hashtable, keyed exactly as given, so case and spaces matter. It is
 * either built empty or parsed from one pipe-separated string of alternating keys and values.
 * Enumeration yields DictionaryEntry items in hash order, not insertion order.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections;

namespace Autodesk.Map.IM.Batch
{
    public class KeyValueCollection : IEnumerable
    {
        private Hashtable mItems;

        public KeyValueCollection()
        {
            mItems = new Hashtable();
        }

        public KeyValueCollection(string value)
        {
            mItems = new Hashtable();
            string[] parts = Strings.Split(value, "|", -1, CompareMethod.Binary);
            // Parts are taken two at a time, and an odd trailing part is dropped: "a|1|b|2|c"
            // splits into 5 parts, so the loop runs for i=0 and i=2 and ignores "c". A key
            // repeated in the string throws through Add.
            for (int i = 0; i + 1 <= parts.Length - 1; i += 2)
            {
                Add(parts[i], parts[i + 1]);
            }
        }

        public string Item(string key)
        {
            string Item_PRIVATEGET = default;
            // Returns null for a key that is not present.
            Item_PRIVATEGET = (string)mItems[key];
            return Item_PRIVATEGET;
        }

        public bool ContainsKey(string key)
        {
            bool ContainsKey_PRIVATEGET = default;
            ContainsKey_PRIVATEGET = mItems.ContainsKey(key);
            return ContainsKey_PRIVATEGET;
        }

        public bool ContainsValue(string value)
        {
            bool ContainsValue_PRIVATEGET = default;
            ContainsValue_PRIVATEGET = mItems.ContainsValue(value);
            return ContainsValue_PRIVATEGET;
        }

        public void Add(string key, string value)
        {
            // A duplicate key throws ArgumentException, unlike DataNode.Add, which overwrites.
            mItems.Add(key, value);
        }

        public int Count
        {
            get
            {
                int Count_PRIVATEGET = default;
                Count_PRIVATEGET = mItems.Count;
                return Count_PRIVATEGET;
            }
        }

        public void Remove(string key)
        {
            // Removing an absent key does nothing.
            mItems.Remove(key);
        }

        public IEnumerator GetEnumerator()
        {
            IEnumerator GetEnumerator_PRIVATEGET = default;
            GetEnumerator_PRIVATEGET = mItems.GetEnumerator();
            return GetEnumerator_PRIVATEGET;
        }
    }
}
