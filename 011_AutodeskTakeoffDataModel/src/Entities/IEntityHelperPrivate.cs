using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.DataModel.Entities
{
    /// <summary>
    /// This is the private Entities Helper
    /// </summary>
    public interface IEntityHelperPrivate : IEntityHelper
    {

        /// <summary>
        /// Stores the entity
        /// </summary>
        bool Store(ITakeoffEntity te);
        /// <summary>
        /// Modifies the entity
        /// </summary>
        bool Modify(ITakeoffEntity te);
        /// <summary>
        /// Deletes the entity
        /// </summary>
        bool Delete(ITakeoffEntity takeoffEntity);

        /// <summary>
        ///   Redefines the object
        /// </summary>
        /// <param name="newParent"> The new parent. </param>
        /// <param name="OldTakeoffObj"> The old takeoff obj. </param>
        /// <param name="DwfProperties"> The DWF properties. </param>
        bool RedefineObject(ITakeoffItem newParent, ITakeoffObject OldTakeoffObj, IList<InstanceDwfProperty> DwfProperties);

        /// <summary>
        ///   Redefines the object
        /// </summary>
        /// <param name="newParent"> The new parent. </param>
        /// <param name="OldTakeoffObj"> The old takeoff obj. </param>
        /// <param name="DwfProperties"> The DWF properties. </param>
        /// <param name="newTakeoffObj"> The new takeoff obj. </param>
        bool RedefineObject(ITakeoffItem newParent, ITakeoffObject OldTakeoffObj, IList<InstanceDwfProperty> DwfProperties, out  ITakeoffObject newTakeoffObj);

        /// <summary>
        /// Performs the mapping
        /// </summary>
        bool DoMapping(ITakeoffObject takeoffObject, string dimensionName, string mappingValue, IList<InstanceDwfProperty> objProperties);
        /// <summary>
        /// Adds the mapping to History
        /// </summary>
        void AddMappingToHistory(ITakeoffObject takeoffObject);

        /// <summary>
        /// Adds the mapping to history for the given object.  Now has ability to add DWF
        /// to trailing takeoff entitys mapped to the takeoff object
        /// </summary>
        /// <param name="takeoffObject"> The takeoff object. </param>
        /// <param name="objProperties"> The object DWF properties. </param>
        void AddMappingToHistory(ITakeoffObject takeoffObject, IList<InstanceDwfProperty> objProperties);

        /// <summary>
        ///   Gets all mapped object properties.
        /// </summary>
        ICollection<InstanceDwfProperty> GetAllObjectProperties(ITakeoffEntity entity);

        /// <summary>
        ///   Gets all mapped object properties.
        /// </summary>
        /// <param name="entity"> The entity. </param>
        IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(ITakeoffEntity entity);

        /// <summary>
        ///   Gets all object instance properties for the given takeoff entity at the sheet level.
        /// </summary>
        /// <param name="entity"> The entity. </param>
        ICollection<InstanceDwfProperty> GetAllObjectProperties(ITakeoffEntity entity, string href);

        /// <summary>
        ///   Gets all mapped object properties.
        /// </summary>
        /// <param name="entity"> The entity. </param>
        IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(ITakeoffEntity entity,string href);


    }
}
