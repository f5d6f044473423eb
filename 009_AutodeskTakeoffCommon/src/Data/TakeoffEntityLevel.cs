/*
 * The three entity levels: group, item and object.
 */
using System;

namespace Autodesk.Takeoff.Common.Data
{    
    public enum TakeoffEntityLevel
    {       
        Group,      
        Item,       
        Object
    }
}
