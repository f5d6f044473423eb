/*
 * Value kinds a property tree node can hold, from primitives to Enum and Custom.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    using System;

    public enum PropertyTreeNodeDataType
    {
        Boolean,
        Date,
        DateTime,
        Double,
        Integer,
        String,
        Text,
        Enum,
        Custom,
        Unknow
    }
}
