using System;

namespace Autodesk.Connectivity.WebServices
{
    // A link a new file version keeps to another file.
    public partial class FileAssocParam
    {
        public long CldFileId { get; set; }

        public string RefId { get; set; }

        public string Source { get; set; }

        public AssociationType Typ { get; set; }

        public string ExpectedVaultPath { get; set; }
    }
}
