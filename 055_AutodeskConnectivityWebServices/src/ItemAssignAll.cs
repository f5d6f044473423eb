/*
 * Three-valued choice of Default, No or Yes, marked serializable and XML-typed so it can cross the
 * service boundary.
 */
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
  [global::System.Serializable, global::System.Xml.Serialization.XmlType, global::System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
  public enum ItemAssignAll { Default, No, Yes }
}
