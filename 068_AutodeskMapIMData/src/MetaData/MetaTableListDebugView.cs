/*
 * Turns a metadata table list into a flat array of MetaDataEntry items so the debugger can show
 * them, and can be switched off globally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Autodesk.Map.IM.Data.MetaData
{
    public class MetaTableListDebugView
    {
        private readonly object metaTableList;
        /// <summary>
        /// Static and shared by all instances: when set, Items throws instead of enumerating the
        /// list.
        /// </summary>
        internal static bool disabled = false;

        public MetaTableListDebugView(object metaTableList)
        {
            this.metaTableList = metaTableList;
        }

        /// <summary>
        /// RootHidden makes the debugger show the array's elements directly in place of an Items
        /// node.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public MetaDataEntry[] Items
        {
            get
            {
                if (MetaTableListDebugView.disabled)
                {
                    throw new InvalidOperationException ("DebugView is disabled");
                }


                List<MetaDataEntry> all = new List<MetaDataEntry> (100);

                // A list that is not enumerable yields an empty array, and every element is cast,
                // so an item that is not a MetaDataEntry throws.
                if (metaTableList is IEnumerable)
                {
                    foreach (object o in (IEnumerable)metaTableList)
                    {
                        all.Add ((MetaDataEntry)o);
                    }
                }

                return all.ToArray ();
            }
        }
    }
}
