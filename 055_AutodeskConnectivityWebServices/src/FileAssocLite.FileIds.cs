using System;

namespace Autodesk.Connectivity.WebServices
{
    // A parent/child link between file versions.
    public partial class FileAssocLite
    {
        public long ParFileId { get; set; }

        public long CldFileId { get; set; }
    }
}
