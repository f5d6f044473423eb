/*
 * DataNode stores string values under keys that are trimmed and upper-cased, so lookups ignore
 * surrounding spaces and letter case. DataNodes keeps such nodes in insertion order and supports
 * foreach, whose items arrive as object and must be cast to DataNode.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Batch
{
    public class DataNode
    {
        private Hashtable mItems;

        public DataNode()
        {
            mItems = new Hashtable();
        }

        public void Add(string key, string value)
        {
            // A repeated key replaces the value instead of throwing: Add(" name ", "a") then
            // Add("NAME", "b") leaves NAME holding "b". A null key throws at Trim.
            key = key.Trim().ToUpper();
            if (mItems.ContainsKey(key))
            {
                mItems[key] = value;
            }
            else
                mItems.Add(key, value);
        }

        public string Item(string key)
        {
            key = key.Trim().ToUpper();
            string Item_PRIVATEGET = default;
            // An absent key yields null, because the Hashtable indexer returns null for missing
            // keys.
            Item_PRIVATEGET = (string)mItems[key];
            return Item_PRIVATEGET;
        }
    }
    public class DataNodes : IEnumerable
    {
        private ArrayList mItems;

        public DataNodes()
        {
            mItems = new ArrayList();
        }

        public void Clear()
        {
            mItems.Clear();
        }

        public void Add(DataNode node)
        {
            // Duplicates and null entries are accepted and kept in the order they were added.
            mItems.Add(node);
        }

        public int Count()
        {
            int Count_PRIVATEGET = default;
            Count_PRIVATEGET = mItems.Count;
            return Count_PRIVATEGET;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            IEnumerator GetEnumerator_PRIVATEGET = default;
            GetEnumerator_PRIVATEGET = mItems.GetEnumerator();
            return GetEnumerator_PRIVATEGET;
        }
    }
}
