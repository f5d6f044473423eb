/*
 * Forwards each resolver member to the host's native resolver. Every member gets its pointer
 * through CheckedPtr, makes one NativeMethods call, then keeps this wrapper alive until that call
 * has returned. Members that only read pass true to the checks, while ResolveSwig and the setters,
 * which change the native resolver, pass false.
 */
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The generated members of FileReferenceResolver that no file holds, over the host's resolver.
  /// </summary>
  public partial class FileReferenceResolver
  {
    /// <summary>
    /// Runs the runtime checks before handing out the pointer, so no native call here is made with
    /// a pointer that has not passed them.
    /// </summary>
    private unsafe global::LcOpFileResolver* CheckedPtr(bool readOnly)
    {
      NativeHandleImpl.RuntimeChecks(this, readOnly);
      return GetNativePtr();
    }

    /// <summary>
    /// The native return value is cast straight to FileResolutionResponse, so its numbers must
    /// match the enum's: 0 Cancel, 1 UpdateReference, 2 IgnoreAll. Both out strings come from the
    /// native call.
    /// </summary>
    internal unsafe FileResolutionResponse ResolveSwig(string fileReference, bool resolveToOpen, out string fileNameToOpen, bool interactive, out string resolvedFileReference)
    {
      FileResolutionResponse ret = (FileResolutionResponse)global::NativeMethods.FileResolverResolve(CheckedPtr(false), fileReference, resolveToOpen, out fileNameToOpen, interactive, out resolvedFileReference);
      // Keeps the wrapper reachable until the native call has returned, so it can't be collected
      // while its pointer is in use.
      global::System.GC.KeepAlive(this);
      return ret;
    }

    internal unsafe bool IsDownloadFile()
    {
      bool ret = global::NativeMethods.FileResolverIsDownloadFile(CheckedPtr(true));
      global::System.GC.KeepAlive(this);
      return ret;
    }

    internal unsafe void SetDownloadFile(bool download)
    {
      global::NativeMethods.FileResolverSetDownloadFile(CheckedPtr(false), download);
      global::System.GC.KeepAlive(this);
    }

    internal unsafe string GetReferFilename()
    {
      string ret = global::NativeMethods.FileResolverGetReferFilename(CheckedPtr(true));
      global::System.GC.KeepAlive(this);
      return ret;
    }

    internal unsafe void SetReferFilename(string value)
    {
      global::NativeMethods.FileResolverSetReferFilename(CheckedPtr(false), value);
      global::System.GC.KeepAlive(this);
    }

    internal unsafe string GetReferFilenameAsSaved()
    {
      string ret = global::NativeMethods.FileResolverGetReferFilenameAsSaved(CheckedPtr(true));
      global::System.GC.KeepAlive(this);
      return ret;
    }

    internal unsafe void SetReferFilenameAsSaved(string value)
    {
      global::NativeMethods.FileResolverSetReferFilenameAsSaved(CheckedPtr(false), value);
      global::System.GC.KeepAlive(this);
    }

    internal unsafe string GetInteractivePrompt()
    {
      string ret = global::NativeMethods.FileResolverGetInteractivePrompt(CheckedPtr(true));
      global::System.GC.KeepAlive(this);
      return ret;
    }

    internal unsafe void SetInteractivePrompt(string value)
    {
      global::NativeMethods.FileResolverSetInteractivePrompt(CheckedPtr(false), value);
      global::System.GC.KeepAlive(this);
    }
  }
}
