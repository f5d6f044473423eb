using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
    // The revision of a file version, as the document server's document service reports it.
    [Serializable, XmlType]
    public partial class FileRev
    {
        public long RevId { get; set; }

        public long MaxRevId { get; set; }

        public long RevDefId { get; set; }

        public string Label { get; set; }

        public long Order { get; set; }

        public long MaxFileId { get; set; }

        public long MaxConsumeFileId { get; set; }
    }
}
