using System;

namespace Autodesk.Connectivity.WebServices
{
    // A property of a content source.
    public partial class CtntSrcPropDef
    {
        public long CtntSrcId { get; set; }

        public string Moniker { get; set; }
    }
}
