// Stands in for the ATL, MFC, COM and shell functions that the C++/CLI drawing loader (153) calls.
// No COM object or BSTR is ever held: the pointer helpers do nothing, a BSTR copy fails (null), a
// variant copy is not implemented, no path is a URL; the MFC throw helpers throw as they must.
using System;
using System.Runtime.InteropServices;

public static unsafe partial class RealDwgNative
{
    private const int E_NOTIMPL = unchecked((int)0x80004001);

    public static void SetInterfacePointer(InterfacePtrBase* pointer, IUnknown* value)
    {
    }

    public static void SetInterfaceCore(InterfacePtrCore* pointer, IUnknown* value)
    {
    }

    public static void ReleaseInterfacePointer(InterfacePtrCore* pointer)
    {
    }

    public static char* SysAllocStringByteLen(int source, uint length)
    {
        return null;
    }

    public static uint SysStringByteLen(int bstr)
    {
        return 0;
    }

    public static int VariantCopy(tagVARIANT* destination, tagVARIANT* source)
    {
        return E_NOTIMPL;
    }

    public static int PathIsURLW(char* path)
    {
        return 0;
    }

    public static void InitArchiveMember(ArchiveMember* member)
    {
    }

    public static void AfxThrowMemoryException()
    {
        throw new OutOfMemoryException();
    }

    public static void AfxThrowOleException(int hr)
    {
        throw new COMException(null, hr);
    }
}
