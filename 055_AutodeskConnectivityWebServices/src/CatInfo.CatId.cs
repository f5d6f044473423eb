using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    // The category an entity is in, as the document server's services report it with the entity.
    [Serializable, XmlType]
    public partial class CatInfo
    {
        public long CatId { get; set; }
    }
}
