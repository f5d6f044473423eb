namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.TypeInfo;
/// <summary>
/// Interface for Bound Versions
/// </summary>
public interface InfoBinderInterface
{
    /// <summary>
    /// Namespaces, types and members that a bound version exposes as arrays.
    /// </summary>
    NamespaceInfo[] Namespaces
    {
        get;
    }

    TypeInfo[] Types
    {
        get;
    }

    MemberInfo[] Members
    {
        get;
    }
}
