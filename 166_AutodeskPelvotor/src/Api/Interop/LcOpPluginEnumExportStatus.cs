/*
 * Export outcome codes, where eEXPORT_OK is zero and every other code is nonzero.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpPluginEnumExportStatus {
        eEXPORT_NA = 6,
        eEXPORT_CANCELED = 5,
        eEXPORT_UNIMPLEMENTED = 4,
        eEXPORT_FAIL = 3,
        eEXPORT_NO_ROOM = 2,
        eEXPORT_CANT_OPEN = 1,
        eEXPORT_OK = 0,
    }
}
