using System;

namespace Autodesk.Connectivity.WebServices
{
    // An entity reference: its id and entity class.
    public partial class Ent
    {
        public long Id { get; set; }

        public string EntClassId { get; set; }
    }
}
