/*
 * Marker attribute carrying no data, allowed only on properties.
 */
using System;

namespace Autodesk.Map.IM.Batch
{
    [AttributeUsage(AttributeTargets.Property)]
    public class Parameter : Attribute
    {
        public Parameter()
        {
        }
    }
    
}
