/*
 * Lists four check outcomes, keeping enumeration results apart from plain fail and success.
 */
namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.TypeInfo;
public enum FacetCheckResult
{
    Fail,
    Success,
    EnumFail,
    EnumSuccess,
}
