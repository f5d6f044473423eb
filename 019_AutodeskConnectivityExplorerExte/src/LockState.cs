using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.Explorer.ExtensibilityTools
{
    [Serializable]
    [XmlType]
    public enum LockState
    {
        /// <summary>
        /// Unknown is the default value, distinct from Unlocked.
        /// </summary>
        Unknown,

        //indicates that the file is locked
        Locked,

        //indicates the file is not locked
        Unlocked
    }
}
