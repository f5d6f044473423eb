using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// A signed-in session: its id (the ticket every call carries) and its user.
    /// </summary>
    [Serializable, XmlType]
    public class Session
    {
        public Session()
        {
        }

        public Session(Session other)
        {
            Id = other.Id;
            UserId = other.UserId;
            KnowledgeVault = other.KnowledgeVault;
        }

        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public long UserId { get; set; }

        [XmlAttribute]
        public string KnowledgeVault { get; set; }
    }
}
