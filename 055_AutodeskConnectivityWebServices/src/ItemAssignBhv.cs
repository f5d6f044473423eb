/*
 * Item assignment behavior with three values (None, Existing or All), marked serializable and
 * XML-typed for use in service calls.
 */
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
  [global::System.Serializable, global::System.Xml.Serialization.XmlType, global::System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
  public enum ItemAssignBhv { None, Existing, All }
}
