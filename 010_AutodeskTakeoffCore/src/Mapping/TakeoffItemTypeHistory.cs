/*
 * Each history entry pairs a drawing property name and its value (PropertyName, PropertyValue)
 * with an item type stored as a string. Find locates an entry with a linear scan. Every method
 * first reduces an object to that pair through the helper's GetFamilyNameStyle, then calls Find.
 * Dimension mappings are kept apart in mHistoryObjects, keyed by the HistoryItem they belong to.
 * The helper loads both collections in the constructor and saves both in SaveToXML.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Mapping
{
    /// <summary>
    /// The core's item-type history: which item type the user gave objects of a family, name or
    /// style (a drawing property and its value), and how their dimensions were mapped. It is read from
    /// the user's history file when the core starts and written back by SaveToXML, through
    /// ItemTypeHistoryHelper.
    /// </summary>
    internal class TakeoffItemTypeHistory : ITakeoffItemTypeHistory
    {
        private readonly ItemTypeHistoryHelper mHelper;
        private readonly IList<HistoryItem> mHistories;
        /// <summary>
        /// GetItemTypeHistories fills this through ref, so it cannot be readonly.
        /// </summary>
        private IDictionary<HistoryItem, IList<HistoryObject>> mHistoryObjects = new Dictionary<HistoryItem, IList<HistoryObject>>();

        public TakeoffItemTypeHistory(ITakeoffInstance takeoffInstance)
        {
            mHelper = new ItemTypeHistoryHelper(takeoffInstance);
            // The returned list becomes mHistories, and Add, AddMapping, RemoveHistory and Clear
            // change it in place.
            mHistories = mHelper.GetItemTypeHistories(ref mHistoryObjects);
        }

        public void Add(IList<ITakeoffEntity> entityList)
        {
            foreach (ITakeoffEntity entity in entityList)
            {
                Add(entity);
            }
        }

        /// <summary>
        /// An item records its type under the family, name or style of each of its objects.
        /// </summary>
        public void Add(ITakeoffEntity entity)
        {
            // Entities that are not items, such as a bare object, record nothing.
            ITakeoffItem item = entity as ITakeoffItem;
            if (item == null)
            {
                return;
            }
            foreach (ITakeoffEntity child in item.Children)
            {
                string type = null, value = null;
                // No property list is passed here, whereas AddMapping passes its own. Children for
                // which no pair is found are skipped.
                if (mHelper.GetFamilyNameStyle(child as ITakeoffObject, null, ref type, ref value))
                {
                    // The old entry is removed before the new one is appended. This keeps one
                    // entry per pair, and the latest item type wins.
                    HistoryItem old = Find(type, value);
                    if (old != null)
                    {
                        mHistories.Remove(old);
                    }
                    mHistories.Add(new HistoryItem(type, value, mHelper.EntityType2String(item.Type)));
                }
            }
        }

        public void AddMapping(ITakeoffObject obj, IList<InstanceDwfProperty> objProperties)
        {
            string type = null, value = null;
            if (!mHelper.GetFamilyNameStyle(obj, objProperties, ref type, ref value))
            {
                return;
            }
            // An existing entry keeps its recorded type. A new entry is created from the object's
            // own type only when none exists.
            HistoryItem history = Find(type, value);
            if (history == null)
            {
                history = new HistoryItem(type, value, mHelper.EntityType2String(obj.Type));
                mHistories.Add(history);
            }
            // Any earlier mapping list is replaced with one HistoryObject, so only the latest
            // mapping is kept.
            mHistoryObjects[history] = new List<HistoryObject>
            {
                new HistoryObject(obj.Name, obj.MapLength, obj.MapArea, obj.MapHeight, obj.MapThickness, obj.MapVolume, obj.MapPerimeter)
            };
        }

        public IList<HistoryItem> GetHistory()
        {
            // Callers get a copy, so changing it does not alter the history.
            return new List<HistoryItem>(mHistories);
        }

        /// <summary>
        /// The type recorded for the first of the item's objects that has a history.
        /// </summary>
        public TakeoffEntityType GetHistory(ITakeoffItem item)
        {
            // Children are checked in order and the first one with an entry decides. No children,
            // or no matches, gives None.
            foreach (ITakeoffEntity child in item.Children)
            {
                string type = null, value = null;
                if (mHelper.GetFamilyNameStyle(child as ITakeoffObject, null, ref type, ref value) && Find(type, value) != null)
                {
                    return GetHistory(type, value);
                }
            }
            return TakeoffEntityType.None;
        }

        public TakeoffEntityType GetHistory(string type, string value)
        {
            HistoryItem history = Find(type, value);
            // The type is stored as a string and turned back into an enum value by the helper.
            return history == null ? TakeoffEntityType.None : mHelper.String2EntityType(history.Value);
        }

        public HistoryObject GetMappingHistory(ITakeoffObject takeoffObject)
        {
            string type = null, value = null;
            IList<HistoryObject> objects;
            // The result is null when no pair is found, when the pair has no entry, or when the
            // entry has no mapping list or an empty one.
            if (mHelper.GetFamilyNameStyle(takeoffObject, null, ref type, ref value) && Find(type, value) != null
                && mHistoryObjects.TryGetValue(Find(type, value), out objects) && objects.Count > 0)
            {
                return objects[0];
            }
            return null;
        }

        public void RemoveHistory(IList<HistoryItem> historyList)
        {
            foreach (HistoryItem history in historyList)
            {
                // Both collections are cleared for the entry, so no orphan mapping stays behind.
                mHistories.Remove(history);
                mHistoryObjects.Remove(history);
            }
        }

        public void Clear()
        {
            mHistories.Clear();
            mHistoryObjects.Clear();
        }

        public void SaveToXML()
        {
            // Nothing is persisted until this is called.
            mHelper.SaveToXml(mHistories, mHistoryObjects);
        }

        /// <summary>
        /// This and the next two methods pass straight through to the helper and return its
        /// results.
        /// </summary>
        public bool PreGetObjectProperties(IList<ITakeoffObject> objectList)
        {
            return mHelper.GetObjectProperties(objectList);
        }

        public bool ClearPreObjectProperties()
        {
            return mHelper.ClearObjectProperties();
        }

        public bool MatchMappingString(string str)
        {
            return mHelper.MatchMappingString(str);
        }

        private HistoryItem Find(string type, string value)
        {
            foreach (HistoryItem history in mHistories)
            {
                // The == operator compares strings exactly and with case, and the first match is
                // returned.
                if (history.PropertyName == type && history.PropertyValue == value)
                {
                    return history;
                }
            }
            return null;
        }
    }
}
