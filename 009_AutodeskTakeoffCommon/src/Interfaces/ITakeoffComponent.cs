/*
 * Declares a component: a takeoff item that records an owner item, a referenced item and a unit
 * string.
 */
using System;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITakeoffComponent : ITakeoffItem
    {
        ITakeoffItem Owner { get; set; }

        ITakeoffItem Reference { get; set; }

        String Unit { set; get;}
       
    }
}
