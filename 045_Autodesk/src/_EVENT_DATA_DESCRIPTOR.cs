/*
 * Opaque 16-byte native C++ value with four nested 4-byte variants; each is an explicit-layout
 * block over one int, with an inner 4-byte block holding a short.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
internal struct _EVENT_DATA_DESCRIPTOR
{
	private long m_data;

	/// <summary>
	/// Explicit layout puts the int at offset 0, so it spans the full 4-byte size.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 4)]
	[NativeCppClass]
	internal struct EventDataValueA
	{
		[FieldOffset(0)]
		private int m_data;

		/// <summary>
		/// Size = 4 reserves two bytes beyond the short field, matching the enclosing block.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 4)]
		[NativeCppClass]
		internal struct EventDataShortA
		{
			private short m_data;
		}
	}

	[StructLayout(LayoutKind.Explicit, Size = 4)]
	[NativeCppClass]
	internal struct EventDataValueB
	{
		[FieldOffset(0)]
		private int m_data;

		[StructLayout(LayoutKind.Sequential, Size = 4)]
		[NativeCppClass]
		internal struct EventDataShortB
		{
			private short m_data;
		}
	}

	[StructLayout(LayoutKind.Explicit, Size = 4)]
	[NativeCppClass]
	internal struct EventDataValueC
	{
		[FieldOffset(0)]
		private int m_data;

		[StructLayout(LayoutKind.Sequential, Size = 4)]
		[NativeCppClass]
		internal struct EventDataShortC
		{
			private short m_data;
		}
	}

	/// <summary>
	/// Fourth variant, identical in layout to EventDataValueA.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 4)]
	[NativeCppClass]
	internal struct EventDataValueD
	{
		[FieldOffset(0)]
		private int m_data;

		[StructLayout(LayoutKind.Sequential, Size = 4)]
		[NativeCppClass]
		internal struct EventDataShortD
		{
			private short m_data;
		}
	}
}
