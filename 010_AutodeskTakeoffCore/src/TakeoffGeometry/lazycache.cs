/*
 * Collects pending markup actions per section href so they can be written out later. AddNode
 * merges each new action with any action already held for the same markup, using a 3-by-3 lookup
 * table; Load adds restored actions without merging. Save flattens every bucket into create,
 * modify and delete lists of database id and markup type for the geometry data service. Buckets
 * can be read or dropped by href, and the set of hrefs is exposed as a live key collection. Save
 * clears nothing, so entries stay until Remove drops their href.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Core.TakeoffGeometry
{
    /// <summary>
    /// Lazy Cache is used as pool to hold geometry item edited externally.
    /// It will cache the geometry item that was added, remove and updated externally.
    /// All edited geometry item will be sync in the next auto save.
    /// </summary>
    internal class LazyCache
    {
        /// <summary>
        /// The outer key is the markup's URI; the inner map holds one pending action per markup. A
        /// bucket is created on its first insert and removed only by Remove.
        /// </summary>
        private Dictionary<String, Dictionary<IMarkup, SyncParam>> mCache;

        /// <summary>
        /// Indexed as [incoming action, stored action] by the enum's integer values, so both must
        /// be 0, 1 or 2 or the lookup throws IndexOutOfRangeException. A result of Update replaces
        /// the stored action, Remove drops the markup, and DoNothing or UnDefined keep the stored
        /// action.
        /// </summary>
        private SyncParam[,] mergeTable;

        public LazyCache()
        {
            // Example: incoming 2 over stored 1 reads row 2, column 1, which is Update, so the
            // entry takes the incoming action. Incoming 0 over stored 2 gives Remove, so the
            // markup leaves the bucket and Save writes nothing for it.
            mergeTable = new SyncParam[3, 3] { {SyncParam.UnDefined, SyncParam.UnDefined, SyncParam.Remove},
                                    {SyncParam.DoNothing, SyncParam.DoNothing, SyncParam.UnDefined},
                                    {SyncParam.Remove, SyncParam.Update, SyncParam.UnDefined}};
            mCache = new Dictionary<String, Dictionary<IMarkup, SyncParam>>();
        }

        public void AddNode(IMarkup node, SyncParam inAction)
        {
            if(node == null)
                return;

            String href = node.URI;
            // A markup not yet cached, whether in a new or an existing bucket, is stored with the
            // incoming action unchanged. Only a repeat goes through the merge table.
            if(mCache.ContainsKey(href))
            {
                Dictionary<IMarkup, SyncParam> dict = mCache[href];
                if(dict.ContainsKey(node))
                {
                    int preAction = (int)dict[node];
                    switch (mergeTable[(int)inAction, preAction])
                    {
                        case SyncParam.DoNothing :
                            {
                                break;
                            }
                        case SyncParam.Remove :
                            {
                                // The two actions cancel out. The bucket itself stays, even if it
                                // is now empty.
                                dict.Remove(node);
                                break;
                            }
                        case SyncParam.Update :
                            {
                                dict[node] = inAction;
                                break;
                            }
                        default :
                            {
                                break;
                            }
                    }
                }
                else
                {
                    dict.Add(node, inAction);
                }
            }
            else
            {
                Dictionary<IMarkup, SyncParam> dict = new Dictionary<IMarkup,SyncParam>();
                dict.Add(node, inAction);
                mCache.Add(href, dict);
            }
        }

        /// <summary>
        /// Drops every pending action for one href; an unknown key is ignored.
        /// </summary>
        public void Remove(String key)
        {
            if(mCache.ContainsKey(key))
            {
                mCache.Remove(key);
            }
        }

        /// <summary>
        /// Returns the live inner dictionary, so changes the caller makes change the cache. Returns
        /// null for an empty or unknown href.
        /// </summary>
        public Dictionary<IMarkup, SyncParam> GetLazyNodesByHref(String href)
        {
            if(String.IsNullOrEmpty(href) || !mCache.ContainsKey(href))
            {
                return null;
            }

            return mCache[href];
        }


        /// <summary>
        /// Reads each markup's DataBaseId and MarkupType at save time and skips stored values other
        /// than Create, Delete and Modify. It makes at most three StoreLazyAction calls, in the
        /// order create, modify, delete, each only when its list is not empty, and leaves the cache
        /// as it was.
        /// </summary>
        public void Save(Autodesk.Takeoff.Common.Interfaces.IDbConnection connection)
        {
            Collection<KeyValuePair<int, int>> keyCreate = new Collection<KeyValuePair<int,int>>();

            Collection<KeyValuePair<int, int>> keyDelete = new Collection<KeyValuePair<int,int>>();

            Collection<KeyValuePair<int, int>> keyModify = new Collection<KeyValuePair<int,int>>();

            foreach(KeyValuePair<String, Dictionary<IMarkup, SyncParam>> pair in mCache)
            {
                foreach (KeyValuePair<IMarkup, SyncParam> kvPair in pair.Value)
                {
                    int iKey = kvPair.Key.DataBaseId;
                    int markupType = (int)kvPair.Key.MarkupType;
                    switch (kvPair.Value)
                    { 
                        case SyncParam.Create :
                            {
                                keyCreate.Add(new KeyValuePair<int, int>(iKey, markupType));
                                break;
                            }
                        case SyncParam.Delete :
                            {
                                keyDelete.Add(new KeyValuePair<int, int>(iKey, markupType));
                                break;
                            }
                        case SyncParam.Modify :
                            {
                                keyModify.Add(new KeyValuePair<int, int>(iKey, markupType));
                                break;
                            }
                        default :
                            {
                                break;
                            }
                    }
                }
            }

            if(keyCreate.Count > 0)
            {
                Autodesk.Takeoff.DbService.GeometryDataInterface.StoreLazyAction(connection, keyCreate, DbService.LazyActionType.Create);
            }
            if (keyModify.Count > 0)
            {
                Autodesk.Takeoff.DbService.GeometryDataInterface.StoreLazyAction(connection, keyModify, DbService.LazyActionType.Modify);
            }
            if (keyDelete.Count > 0)
            {
                Autodesk.Takeoff.DbService.GeometryDataInterface.StoreLazyAction(connection, keyDelete, DbService.LazyActionType.Delete);
            }
        }

        /// <summary>
        /// Unlike AddNode, this never merges: an action already held for the markup is kept and the
        /// new one is ignored. A markup with a null or empty URI is skipped.
        /// </summary>
        public void Load(IMarkup node, SyncParam action)
        {
            if (node == null)
                return;

            String href = node.URI;
            if (!String.IsNullOrEmpty(href))
            {
                if (mCache.ContainsKey(href))
                {
                    Dictionary<IMarkup, SyncParam> dict = mCache[href];
                    if (!dict.ContainsKey(node))
                    {
                        dict.Add(node, action);
                    }
                }
                else
                {
                    Dictionary<IMarkup, SyncParam> dict = new Dictionary<IMarkup, SyncParam>();
                    dict.Add(node, action);
                    mCache.Add(href, dict);
                }
            }
        }


        /// <summary>
        /// The key collection is live, so adding or removing an href while a caller enumerates it
        /// makes the enumeration throw.
        /// </summary>
        public IEnumerable<String> LazySections()
        {
            return mCache.Keys;
        }

    }
}
