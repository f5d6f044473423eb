namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// The standard names of the native name table (LcUName::StandardNameEnum), whose internal
    /// strings NamedConstant.StandardInternalName gives.
    /// </summary>
    public enum LcUNameStandardNameEnum
    {
        eSTANDARD_USER_NAME,
        eSTANDARD_CLASS_USER_NAME,
        eSTANDARD_CLASS_NAME,
        eSTANDARD_NODE_ICON,
        eSTANDARD_NODE_HIDDEN,
        eSTANDARD_NODE_REQUIRED,
        eSTANDARD_NODE_MATERIAL,
        eSTANDARD_NODE_LAYER,
        eSTANDARD_NODE_GUID,
        eSTANDARD_NODE_SOURCE_FILE,
        eSTANDARD_CLASS_NODE,
        eSTANDARD_CLASS_MATERIAL,
        eSTANDARD_CLASS_TRANSFORM,
        eSTANDARD_CLASS_URL,
        eSTANDARD_CLASS_XREF,
        eSTANDARD_PARTITION_FILENAME,
        eSTANDARD_PARTITION_SOURCE_FILENAME,
    }
}
