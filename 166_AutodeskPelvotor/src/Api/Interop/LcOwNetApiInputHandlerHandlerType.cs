/*
 * Input handler kinds, int-backed: override is 0 and tool is 1.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcOwNetApiInputHandlerHandlerType : int {
        eOVERRIDE,
        eTOOL,
    }
}
