/*
 * Error values, serializable; None is zero, so default-initialized fields read as None.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.Explorer.ExtensibilityTools
{
    [Serializable]
    [XmlType]
    public enum ErrorState
    {
        None,
        FilePathTooLong,
        CouldNotComputeChecksum,
        NoWorkingFolder
    }
}
