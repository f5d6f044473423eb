using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    // A numbering-scheme field made of other fields, as the document server's services report it.
    [Serializable, XmlType]
    public partial class ComplexField : NumSchmField
    {
    }
}
