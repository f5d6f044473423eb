// Stands in for the ATL and MFC classes and COM types that the C++/CLI drawing loader (153) uses
// through pointers: plain structs, no behaviour.

namespace ATL
{
    public struct CComBSTR
    {
    }

    public struct CComVariant
    {
    }

    public struct CFileTimeSpan
    {
    }
}

public struct CArchive
{
}

public struct CDumpContext
{
}

public struct IUnknown
{
}

public struct InterfacePtr
{
}

public struct QueryInterfacePtr
{
}

public struct QueryInterfacePtrBase
{
}

public struct tagVARIANT
{
}

public struct InterfacePtrBase
{
}

public struct InterfacePtrCore
{
}

public struct ArchiveMember
{
}
