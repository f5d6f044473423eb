/*
 * Declares a native C++ class type as an opaque 16-byte struct, sized by StructLayout rather than
 * its one 8-byte field.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.cleaner {
[global::System.Runtime.CompilerServices.NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct LcOpAirLookGlobalOption 
{
  private System.Int64 swigPlaceholder;
}
}
