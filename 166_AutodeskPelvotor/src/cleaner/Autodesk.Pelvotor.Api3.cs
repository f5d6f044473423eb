/*
 * Declares a 16-byte opaque type, distinct from the global 24-byte type of the same name.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Autodesk.Pelvotor.cleaner;

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct LcOpElementItemSelection
{
  private long data;
}
