/*
 * Declares the database layer behind takeoff entities: storing, deleting and moving entities,
 * user-defined fields and catalog parameters addressed by an entity's integer database id, and
 * instance property queries for takeoff objects. Many of its methods return a bool for success,
 * and two quick lookups return their result through out parameters. Item redefinition has three
 * calls that each take the item being redefined: a prepare step, a post step and a rollback.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITakeoffEntityDBHelper
    {
        /// <summary>
        /// store the input entity and all its child to database
        /// </summary>
        /// <param name="entity"></param>
        /// <returns>true if sucess.</returns>
        bool Store(ITakeoffEntity entity,bool storeChild);

        bool Delete(ITakeoffEntity takeoffEntity);
        bool Delete(IList<ITakeoffEntity> deletedEntites);

        bool MoveEntity(ITakeoffEntity moveEntity,ITakeoffEntity parent);

        /// <summary>
        /// These fields are addressed by integer database id, so the entity needs one first; the
        /// interface has no per-key update for them, so replacing the set goes through
        /// ClearUserDefinedProperties followed by AddUserDefinedProperty calls.
        /// </summary>
        bool AddUserDefinedProperty(int databaseID, string key, string value);
        
        bool ClearUserDefinedProperties(int entityId);
        
        List<UserDefinedField> GetUserDefinedProperty(int entityId);

        /// <summary>
        /// Catalog parameters carry units and an integer type; UpdateCatalogFormula is the only
        /// call here that changes an existing key in place.
        /// </summary>
        bool AddCatalogParameter(int databaseID, string key, string value, string units, int type);
        bool UpdateCatalogFormula(int databaseID, string key, string value);

        bool ClearCatalogParameters(int entityId);

        List<CatalogParameter> GetCatalogParameters(int entityId);

        /// <summary>
        /// The number and its unit of measure come back through the two ref parameters, which C#
        /// requires the caller to initialise first; the bool reports success.
        /// </summary>
        bool MapObjectValue(string guid, string mapItem, ref double dMapValue, ref Autodesk.Takeoff.Utilities.UOM.UnitOfMeasurement retUOM);

        /// <summary>
        /// RichProperty is passed as an int to every property query; the batch overloads return one
        /// list per ITakeoffObject.
        /// </summary>
        IDictionary<ITakeoffObject, List<InstanceDwfProperty>> GetObjectProperties(IEnumerable<ITakeoffObject> UndefObjects, int RichProperty);

        IList<InstanceDwfProperty> GetObjectProperties(ITakeoffObject TakeffObj, int RichProperty);

        /// <summary>
        /// The GetObjectProperty overloads narrow the query to a single named property.
        /// </summary>
        IDictionary<ITakeoffObject, List<InstanceDwfProperty>> GetObjectProperty(IEnumerable<ITakeoffObject> UndefObjects, string propName, int RichProperty);

        IList<InstanceDwfProperty> GetObjectProperty(ITakeoffObject TakeffObj, string propName, int RichProperty);

        void ModifyObjectProperties(IDictionary<string, IList<InstanceDwfProperty>> properties);
        void SaveDesignProperties(List<InstanceDwfProperty> properties);

        IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetMappableObjectProperties(IDictionary<ITakeoffObject, TakeoffEntityType> UndefObjects);

        IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetMappableObjectProperties(IEnumerable<ITakeoffObject> UndefObjects);

        /// <summary>
        /// Unlike the other overloads, this one is keyed by GUID strings and applies one entity
        /// type to all of them.
        /// </summary>
        IDictionary<string, List<InstanceDwfProperty>> GetMappableObjectProperties(IEnumerable<string> GUIDs, TakeoffEntityType type);
        
        IList<InstanceDwfProperty> GetMappableObjectProperties(ITakeoffObject UndefObject);

        /// <summary>
        /// This takes entities rather than objects and returns a single collection for the whole
        /// set.
        /// </summary>
        ICollection<InstanceDwfProperty> GetCommonMappableObjectProperties(IEnumerable<ITakeoffEntity> objects);

        IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappableObjectProperties(IDictionary<ITakeoffObject, TakeoffEntityType> UndefObjects);

        IList<InstanceDwfProperty> GetAllMappableObjectProperties(ITakeoffObject UndefObject);

        IList<InstanceDwfProperty> GetMappableObjectProperties(ITakeoffObject UndefObject, TakeoffEntityType MatchedObjType);

        /// <summary>
        /// Both quick lookups resolve a node id on a section href and return the match through an
        /// out parameter, with the bool saying whether the lookup succeeded.
        /// </summary>
        bool QuickGetTakeoffObject(int nodeID, string href, out ITakeoffObject takeoffObject);

        bool QuickGetMarkup(int nodeID, string href, out Markup markup);

        bool ResolveDB_PrepareRedefineItem(ITakeoffItem takeoffOldItem);

        bool ResolveDB_PostRedefineItem(ITakeoffItem takeoffOldItem);

        bool RollbackRedefinedItem(ITakeoffItem redefinedItem);
    }
}
