using System;

namespace Autodesk.Connectivity.WebServices
{
    // A link from a folder or custom object to another entity.
    public partial class Lnk
    {
        public long Id { get; set; }

        public long ParentId { get; set; }

        public string LnkNum { get; set; }

        public long ToEntId { get; set; }

        public string ToEntClsId { get; set; }
    }
}
