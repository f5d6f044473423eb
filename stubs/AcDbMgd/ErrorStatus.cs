// Stands in for the CAD host's runtime API (Autodesk.AutoCAD.Runtime): the status that the host
// returns from its operations. Only the members that the style editor tests are listed.
namespace Autodesk.AutoCAD.Runtime
{
    public enum ErrorStatus
    {
        OK = 0,
        InvalidInput,
        FilerError,
        FileAccessErr,
        InvalidLayer
    }
}
