/*
 * Carries out the core's persistence contract by handing each write or delete to the entity
 * itself, through StoreInDatabase and DeleteFromDatabase. The recursive store and the batch delete
 * keep going after a failure and report false if any single step failed. Every other member gives
 * a fixed answer: writes report false or do nothing, look-ups return a fresh empty collection or a
 * null out value, and the redefinition hooks report success.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.EntityHelper
{
    /// <summary>
    /// The core's entity persistence: storing, deleting and moving entities go to each entity's own
    /// helper, which writes its row in the project database under its parent. The drawing-object
    /// property look-ups (design properties, mapping, redefinition) have no store in this version's
    /// project database, so they find nothing.
    /// </summary>
    internal class TakeoffEntityDbHelper : ITakeoffEntityDBHelper
    {
        public bool Store(ITakeoffEntity entity, bool storeChild)
        {
            // A null entity, or one whose own store fails, gives false at once and its children
            // are not visited.
            if (entity == null || !entity.StoreInDatabase())
            {
                return false;
            }
            bool stored = true;
            // With storeChild the whole subtree is stored depth first, each parent before its
            // children.
            if (storeChild)
            {
                foreach (ITakeoffEntity child in entity.Children)
                {
                    // &= still calls Store for every remaining child after a failure, and the
                    // result is true only when every node was stored. Example: children A stored,
                    // B failed, C stored gives false, with A and C written.
                    stored &= Store(child, true);
                }
            }
            return stored;
        }

        public bool Delete(ITakeoffEntity takeoffEntity)
        {
            // A null entity counts as not deleted.
            return takeoffEntity != null && takeoffEntity.DeleteFromDatabase();
        }

        public bool Delete(IList<ITakeoffEntity> deletedEntites)
        {
            // Every entity is attempted even after one fails; an empty list gives true, and a null
            // entry makes the result false.
            bool deleted = true;
            foreach (ITakeoffEntity entity in deletedEntites)
            {
                deleted &= Delete(entity);
            }
            return deleted;
        }

        /// <summary>
        /// The entity's row is written again under the parent it now has.
        /// </summary>
        public bool MoveEntity(ITakeoffEntity moveEntity, ITakeoffEntity parent)
        {
            // A null entity gives false; otherwise the result is that of the entity's own store.
            return moveEntity != null && moveEntity.StoreInDatabase();
        }

        /// <summary>
        /// User-defined and catalog fields have no store here: writes report false and reads give
        /// an empty list.
        /// </summary>
        public bool AddUserDefinedProperty(int databaseID, string key, string value) { return false; }
        public bool ClearUserDefinedProperties(int entityId) { return false; }
        public List<UserDefinedField> GetUserDefinedProperty(int entityId) { return new List<UserDefinedField>(); }
        public bool AddCatalogParameter(int databaseID, string key, string value, string units, int type) { return false; }
        public bool UpdateCatalogFormula(int databaseID, string key, string value) { return false; }
        public bool ClearCatalogParameters(int entityId) { return false; }
        public List<CatalogParameter> GetCatalogParameters(int entityId) { return new List<CatalogParameter>(); }
        /// <summary>
        /// No mapping is done: the ref value and unit are left as the caller passed them and false
        /// is returned.
        /// </summary>
        public bool MapObjectValue(string guid, string mapItem, ref double dMapValue, ref UnitOfMeasurement retUOM) { return false; }
        /// <summary>
        /// Each look-up returns a new empty collection rather than null, so callers can enumerate
        /// the result without a null check.
        /// </summary>
        public IDictionary<ITakeoffObject, List<InstanceDwfProperty>> GetObjectProperties(IEnumerable<ITakeoffObject> UndefObjects, int RichProperty) { return new Dictionary<ITakeoffObject, List<InstanceDwfProperty>>(); }
        public IList<InstanceDwfProperty> GetObjectProperties(ITakeoffObject TakeffObj, int RichProperty) { return new List<InstanceDwfProperty>(); }
        public IDictionary<ITakeoffObject, List<InstanceDwfProperty>> GetObjectProperty(IEnumerable<ITakeoffObject> UndefObjects, string propName, int RichProperty) { return new Dictionary<ITakeoffObject, List<InstanceDwfProperty>>(); }
        public IList<InstanceDwfProperty> GetObjectProperty(ITakeoffObject TakeffObj, string propName, int RichProperty) { return new List<InstanceDwfProperty>(); }
        /// <summary>
        /// Property writes are accepted and discarded.
        /// </summary>
        public void ModifyObjectProperties(IDictionary<string, IList<InstanceDwfProperty>> properties) { }
        public void SaveDesignProperties(List<InstanceDwfProperty> properties) { }
        public IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetMappableObjectProperties(IDictionary<ITakeoffObject, TakeoffEntityType> UndefObjects) { return new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>(); }
        public IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetMappableObjectProperties(IEnumerable<ITakeoffObject> UndefObjects) { return new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>(); }
        public IDictionary<string, List<InstanceDwfProperty>> GetMappableObjectProperties(IEnumerable<string> GUIDs, TakeoffEntityType type) { return new Dictionary<string, List<InstanceDwfProperty>>(); }
        public IList<InstanceDwfProperty> GetMappableObjectProperties(ITakeoffObject UndefObject) { return new List<InstanceDwfProperty>(); }
        public ICollection<InstanceDwfProperty> GetCommonMappableObjectProperties(IEnumerable<ITakeoffEntity> objects) { return new List<InstanceDwfProperty>(); }
        public IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappableObjectProperties(IDictionary<ITakeoffObject, TakeoffEntityType> UndefObjects) { return new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>(); }
        public IList<InstanceDwfProperty> GetAllMappableObjectProperties(ITakeoffObject UndefObject) { return new List<InstanceDwfProperty>(); }
        public IList<InstanceDwfProperty> GetMappableObjectProperties(ITakeoffObject UndefObject, TakeoffEntityType MatchedObjType) { return new List<InstanceDwfProperty>(); }
        /// <summary>
        /// Fast look-ups always miss: the out value is set to null and the result is false.
        /// </summary>
        public bool QuickGetTakeoffObject(int nodeID, string href, out ITakeoffObject takeoffObject) { takeoffObject = null; return false; }
        public bool QuickGetMarkup(int nodeID, string href, out Markup markup) { markup = null; return false; }
        /// <summary>
        /// The redefinition hooks report success without touching the database, so a redefinition
        /// is neither prepared for nor rolled back here.
        /// </summary>
        public bool ResolveDB_PrepareRedefineItem(ITakeoffItem takeoffOldItem) { return true; }
        public bool ResolveDB_PostRedefineItem(ITakeoffItem takeoffOldItem) { return true; }
        public bool RollbackRedefinedItem(ITakeoffItem redefinedItem) { return true; }
    }
}
