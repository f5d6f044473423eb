/*
 * An opaque 8-byte block in native C++ class layout, filled entirely by _ptr. It nests an 80-byte
 * descriptor block whose first 8 bytes are _dataFormatPtr.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LcOglVertexDataGenerator
{
	private long _ptr;

	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 80)]
	[NativeCppClass]
	public struct LcOglVertexDataDescriptor
	{
		private long _dataFormatPtr;
	}
}
