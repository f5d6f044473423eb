using System;

namespace Autodesk.Connectivity.WebServices
{
    // The entities one change order holds.
    public partial class ChangeOrderEntAssoc
    {
        public long[] EntIdArray { get; set; }
    }
}
