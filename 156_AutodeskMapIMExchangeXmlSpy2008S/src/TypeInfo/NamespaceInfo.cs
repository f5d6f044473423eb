namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.TypeInfo;
/// <summary>
/// An entry that InfoBinderInterface lists for a bound version; no code of the program reads its members.
/// </summary>
public class NamespaceInfo
{
}
