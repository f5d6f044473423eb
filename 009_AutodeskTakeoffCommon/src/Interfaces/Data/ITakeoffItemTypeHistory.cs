using System.Collections.Generic;

using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Common.Interfaces.Data
{
    /// <summary>
    /// An ITakeoffItemTypeHistory interface provides the abilities to save the history info
    /// and retrieve the history info
    /// </summary>
    public interface ITakeoffItemTypeHistory
    {
        /// <summary>
        /// Add the item into the history manager based on the item types
        /// </summary>
        /// <param name="entityList"></param>
        void Add(IList<ITakeoffEntity> entityList);

        /// <summary>
        /// Add the item into the history manager based on the item type
        /// </summary>
        /// <param name="entity"></param>
        void Add(ITakeoffEntity entity);

        /// <summary>
        /// Add the item into the history manager based on the object mapping to it
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="objProperties"></param>
        void AddMapping(ITakeoffObject obj, IList<InstanceDwfProperty> objProperties);

        /// <summary>
        /// Get the history list for the history manager
        /// </summary>
        /// <returns></returns>
        IList<HistoryItem> GetHistory();

        /// <summary>
        /// Get the entity type from the takeoff item
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        TakeoffEntityType GetHistory(ITakeoffItem item);

        /// <summary>
        /// Get the entity type from the property type and value
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        TakeoffEntityType GetHistory(string type, string value);

        /// <summary>
        /// Get the mapping string from association list
        /// </summary>
        /// <param name="takeoffObject"></param>
        /// <returns></returns>
        HistoryObject GetMappingHistory(ITakeoffObject takeoffObject);

        /// <summary>
        /// remove history from current history list
        /// </summary>
        /// <param name="historyList"></param>
        void RemoveHistory(IList<HistoryItem> historyList);

        /// <summary>
        /// Clear the history list before logging
        /// </summary>
        void Clear();
        
        /// <summary>
        /// Save to recent xml files
        /// </summary>
        void SaveToXML();

        /// <summary>
        /// Load properties from db
        /// </summary>
        /// <param name="objectList">Takeoff object List</param>
        bool PreGetObjectProperties(IList<ITakeoffObject> objectList);

        /// <summary>
        /// Clear properties from db
        /// </summary>
        bool ClearPreObjectProperties();

        /// <summary>
        /// Whether the target string match the AVP
        /// </summary>
        /// <param name="str">the string to match</param>
        /// <returns></returns>
        bool MatchMappingString(string str);
    }
}
