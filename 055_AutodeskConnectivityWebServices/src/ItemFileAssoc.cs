using System;

namespace Autodesk.Connectivity.WebServices
{
    // A link from an item to a file.
    public partial class ItemFileAssoc
    {
        public long CldFileId { get; set; }
    }
}
