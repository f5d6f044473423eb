/*
 * Declares fixed-size value types that mirror native zone classes. Each is marked NativeCppClass
 * with an explicit byte size, so the layout has the extent native code expects when these types
 * are used through pointers. Each holds one private long field that nothing here reads; the
 * declared Size, not the field, sets how large the struct is.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct LcOpZoneSpec
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 152)]
[UnsafeValueType]
[NativeCppClass]
internal struct LcOpZone
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LcOpZoneCreator
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 200)]
[UnsafeValueType]
[NativeCppClass]
internal struct LcOpZoneCuboid
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 152)]
[UnsafeValueType]
[NativeCppClass]
internal struct LcOpZoneCuboidCreator
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 200)]
[UnsafeValueType]
[NativeCppClass]
internal struct LcOpZoneCuboidEditor
{
  private long data;

  /// <summary>
  /// This nested type has its own 40-byte size, separate from the 200-byte enclosing editor.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size = 40)]
  [UnsafeValueType]
  [NativeCppClass]
  internal struct EditData
  {
    private long data;
  }
}

[StructLayout(LayoutKind.Sequential, Size = 136)]
[UnsafeValueType]
[NativeCppClass]
internal struct LcOpZoneCuboidRawData
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct LcOpZoneEditor
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 160)]
[NativeCppClass]
[UnsafeValueType]
internal struct LcOpZoneItem
{
  private long data;
}
