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

    /// <summary>A host object that wraps a native one; it is disposed when the host lets the native object go.</summary>
    public class DisposableWrapper : System.IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
