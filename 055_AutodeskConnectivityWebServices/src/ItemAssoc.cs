using System;

namespace Autodesk.Connectivity.WebServices
{
    // A parent/child link between item versions.
    public partial class ItemAssoc
    {
        public long ParItemID { get; set; }

        public long CldItemID { get; set; }
    }
}
