using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// This interface will be used by all the takeoff objects (items, groups and property) for now, and may be used
    /// by all the containers and containees.
    /// It should not change frequently!!! There are many child classes.
    /// </summary>
    public interface ITakeoffEntity
    {
        /// <summary>
        /// primary key, used for faster retrieval
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Display name of the entity, for example, group's name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Read-only here; the parent relation is set by the implementation.
        /// </summary>
        ITakeoffEntity Parent { get; }

        /// <summary>
        /// Color code for the entity
        /// As for now all the entity will have a color except PROPERTY entity type
        /// Used for addDB
        /// </summary>
        Color Color { get; set; }

        string URI { get; set; }

        TakeoffEntityType Type { get; }

        /// <summary>
        /// The quantity of the entity
        /// </summary>
        IValue Quantity { get; }

        /// <summary>
        /// might be used to get all the children's child, just set to the needed type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        IList<ITakeoffEntity> GetAbsoluteChildren(TakeoffEntityType type);
    }
}
