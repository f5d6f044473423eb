/*
 * Opaque 64-byte native C++ record with a nested 32-byte EHParameters block; each exposes only one
 * long field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct EHExceptionRecord
{
	private long m_data;

	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[System.Runtime.CompilerServices.NativeCppClass]
	[CLSCompliant(false)]
	public struct EHParameters
	{
		private long m_data;
	}
}
