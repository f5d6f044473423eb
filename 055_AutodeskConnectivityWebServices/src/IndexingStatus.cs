/*
 * Three indexing states, either complete or still working on properties or on content, marked
 * serializable and XML-typed so they can cross the service boundary.
 */
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices
{
  [global::System.Serializable, global::System.Xml.Serialization.XmlType, global::System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
  public enum IndexingStatus { IndexingComplete, IndexingProperties, IndexingContent }
}
