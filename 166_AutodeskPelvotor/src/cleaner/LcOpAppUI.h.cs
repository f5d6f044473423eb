/*
 * Declares a sequential struct, marked as a native C++ class, fixed at 16 bytes.
 */
using System.Windows;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Autodesk.Pelvotor.cleaner
{
  [NativeCppClass]
  [StructLayout(LayoutKind.Sequential, Size = 16)]
  internal struct LcOpAppUI
  {
    /// <summary>
    /// The long takes 8 bytes, and the Size setting pads the struct to 16.
    /// </summary>
    private long nativeData;
  }
}
