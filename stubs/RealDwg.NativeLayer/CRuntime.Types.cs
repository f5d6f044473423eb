// Stands in for the C and C++ runtime types that the C++/CLI drawing loader (153) uses through
// pointers: the directory walker's records and the std library's opaque values. Plain structs.

public struct DirEnum
{
}

public struct DirParasite
{
}

public struct _DIR
{
}

namespace a
{
    public struct WideChar
    {
    }
}

namespace std
{
    public struct _Container_base_aux
    {
    }

    public struct logic_error
    {
    }

    public struct runtime_error
    {
    }

    public struct UnsafeValue28
    {
    }

    public struct NativeValueType03
    {
    }

    public struct NativeValueType04
    {
    }

    public struct NativeValueType05
    {
    }

    public struct NativeValueType06
    {
    }

    public struct NativeValueType07
    {
    }

    public struct NativeValueType08
    {
    }

    public struct NativeValueType09
    {
    }

    public struct NativeValueType10
    {
    }

    public struct NativeValueType11
    {
    }

    public struct NativeValueType12
    {
    }

    public struct NativeValueType13
    {
    }

    public struct NativeValueType14
    {
    }

    public struct NativeValueType15
    {
    }

    public struct NativeValueType16
    {
    }

    public struct NativeValueType17
    {
    }

    public struct NativeValueType18
    {
    }
}
