using System.Linq;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.DataModel.Entities
{
    /// <summary>
    /// This interface describes internal methods that TakeoffEntitys expose
    /// </summary>
    internal interface IInternalTakeoffEntity
    {
        /// <summary>
        /// Sets the parent member in a takeoff entity
        /// </summary>
        /// <returns>true if succeeded</returns>
        bool SetParent(ITakeoffEntity parent);

        /// <summary>
        /// Approprietly adds the new child to its mapped entity's child collection
        /// </summary>
        bool AppendChild(ITakeoffEntity te);

        /// <summary>
        /// Removes a specified child from a takeoff entity
        /// </summary>
        void RemoveChild(ITakeoffEntity te);

        /// <summary>
        /// Removes all child items from a takeoff entity
        /// </summary>
        void RemoveAll();
    }
}
