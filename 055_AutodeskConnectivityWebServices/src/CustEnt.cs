using System;

namespace Autodesk.Connectivity.WebServices
{
    // A custom object as the document server's custom entity service reports it.
    public partial class CustEnt
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public bool Cloaked { get; set; }

        public long CustEntDefId { get; set; }

        public CatInfo Cat { get; set; }
    }
}
