/*
 * A 16-byte native exception_ptr whose copying and destruction go through
 * Module1.__ExceptionPtrCopy and Module1.__ExceptionPtrDestroy, each given raw pointers; Size
 * reserves room beyond the single long pPtr.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
	internal struct exception_ptr
	{
		[SpecialName]
		public unsafe static void CopyFrom(exception_ptr* target, exception_ptr* source)
		{
			Module1.__ExceptionPtrCopy((void*)target, (void*)source);
		}

		[SpecialName]
		public unsafe static void Destroy(exception_ptr* pointer)
		{
			Module1.__ExceptionPtrDestroy((void*)pointer);
		}

		long pPtr;
	}
}
