/*
 * Consumability status values, serializable; a default-initialized value is Unknown because it is
 * zero.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.Explorer.ExtensibilityTools
{
    [Serializable]
    [XmlType]
    public enum ConsumableState
    {
        Unknown,
        LatestConsumable,
        NotLatestConsumable
    }
}
